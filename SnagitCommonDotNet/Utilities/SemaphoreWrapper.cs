/*
 * Wraps a counting Semaphore behind ISemaphoreWrapper, forwarding Release and WaitOne; WaitOne
 * blocks with no timeout.
 */
using System;
using System.Threading;

namespace SnagitCommonDotNet.Utilities
{
    public class SemaphoreWrapper : ISemaphoreWrapper, IDisposable
    {
        private Semaphore _semaphore;

        public SemaphoreWrapper(int initialCount, int maximumCount)
        {
            _semaphore = new Semaphore(initialCount, maximumCount);
        }

        public void Dispose()
        {
            // Nulling the field makes repeat Dispose calls do nothing; Release and WaitOne must
            // only run before disposal.
            if (_semaphore != null)
            {
                _semaphore.Dispose();
                _semaphore = null;
            }
        }

        public int Release()
        {
            return _semaphore.Release();
        }

        public bool WaitOne()
        {
            return _semaphore.WaitOne();
        }
    }
}
