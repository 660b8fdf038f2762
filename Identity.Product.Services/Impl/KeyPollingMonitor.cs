using System;

namespace Identity.Product.Services.Impl
{
    /// <summary>
    /// Monitors accesses to customer portal searching for denial. 
    /// </summary>
    internal class KeyPollingMonitor
    {
        private Action _denialAction;

        public bool Active { get; set; }

        /// <summary>
        /// While inactive any action replaces the stored one, null included; while active only the
        /// first non-null registration sticks, so repeated registrations keep the first.
        /// </summary>
        public void RegisterDenialAction(Action action)
        {
            if (!Active || (_denialAction == null) && action != null)
                _denialAction = action;
        }

        public void Denied()
        {
            // The copy is taken before Reset so the stored action can be invoked once after state
            // is cleared; a nested Denied call finds nothing to run.
            var action = (Action)_denialAction?.Clone();

            Reset();

            // It's possible that the same action could be registered twice, since checking credentials calls into key polling, which may need to check credentials.
            // To prevent a scenario where the second call to Denied() could cause an attempt to logout after we already logged out (potentially signing in again in the interim)
            // we need to guard against it being called twice. Cloning the action before calling Reset() then calling the clone means that any attempt to call the denial action will appear
            // to have been called twice, but it's actually the clone that's getting called. The two calls will effectively be each other's shadow, with only one actually executing.

            action?.Invoke();
        }

        /// <summary>
        /// Clears both the flag and the action, so a later Denied with no new registration runs
        /// nothing.
        /// </summary>
        public void Reset()
        {
            Active = false;
            _denialAction = null;
        }
    }
}
