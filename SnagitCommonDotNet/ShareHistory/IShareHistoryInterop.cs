/*
 * Lets interop callers ask the share history to refresh.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.ShareHistory
{
    [GenerateInteropInterface]
    public interface IShareHistoryInterop
    {
        void Refresh();
    }
}
