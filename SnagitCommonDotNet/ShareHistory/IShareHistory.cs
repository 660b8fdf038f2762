/*
 * Opens the share history window and logs shares, taking the document bitmap as a native handle.
 */
using System;

namespace SnagitCommonDotNet.ShareHistory
{
    public interface IShareHistory
    {
        void OpenShareHistoryWindow();

        void AddShareEvent(string documentName, string destinationName, string destinationLink, IntPtr documentHBitmap);
    }
}
