using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace SnagitCommonDotNet.Utilities
{
    /// <summary>
    /// Class of static Extension Methods.  Implement new extension methods here.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Takes a list, and orderes it by some value. So we have an ObservableCollection, so when you set the list as
        /// an enumerable collection, it gets pretty ugly. We want to keep the transitional effects that we already have,
        /// so we can't just create a new list, but we need to move the items within the same list
        /// Cannot use the conventional Move function, because items need to move.  Say there are 3 items, and we want
        /// to move them backwards, so the index is reversed.  Since we are moving through the list, after we've moved
        /// one item, the index values will have changed.  This way we are getting where an item is new, moving it and
        /// then recording the change where necessary  so, as we are moving through, we get the correct indices for
        /// where we want things
        /// SnagIt 13 did it based on tag, since the list positions were consistent with tags, but SnagIt 14 changed that
        /// </summary>
        /// <typeparam name="T">Type of thing to sort</typeparam>
        /// <typeparam name="TU">Type of thing to sort by</typeparam>
        /// <param name="collection">Collection we want hte order changed of</param>
        /// <param name="func">Property to use when comparing</param>
        public static void Sort<T, TU>(this ObservableCollection<T> collection, System.Func<T, TU> func)
        {
            // ToList here is important, because if we didn't have a list and literally just moved each thing in the
            // original collection, we would be moving things as we were iterating, which would cause problems.  This
            // way we iterate over the list we want once, and we move the items we have
            var list = collection.OrderBy(func).ToList();
            // For each item in now sorted collection, move the item in the original to where it is new, overlapping the
            // two so we can be sure we move all and exactly what we want to
            foreach (T item in list)
            {
                // IndexOf is looked up again on every pass because earlier moves shift positions.
                // This needs items that are distinct under Equals: with duplicates, IndexOf finds
                // the first match and the result can be out of order. The cost is quadratic in the
                // item count.
                collection.Move(collection.IndexOf(item), list.IndexOf(item));
            }
        }

        /// <summary>
        /// Restores the window to it's un-minimized state, and activates focus on it
        /// </summary>
        /// <param name="window">Window to act on</param>
        public static void RestoreAndActivate(this Window window)
        {
            // Activating a minimized window does not restore it, so the state is set to Normal
            // first.
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }
            window.Activate();
        }

        /// <summary>
        /// Shows as a dialog with an owner instead of setting the owner to the active editor
        /// window
        /// </summary>
        /// <param name="window">Window to act on</param>
        /// <param name="owner">New owner of window.</param>
        /// <returns>Same as the original method. Return true if it returns true etc.</returns>
        public static bool? ShowDialog(this Window window, System.IntPtr owner)
        {
            // Sets the native owner handle because there is no WPF Window to assign; this keeps
            // the dialog above that window.
            var helper = new WindowInteropHelper(window)
            {
                Owner = owner
            };
            // ShowDialog blocks until the dialog closes, so the owner is cleared only after the
            // user dismisses it.
            var toReturn = window.ShowDialog();

            // Clearing the owner drops the link to the native window once the dialog is done.
            helper.Owner = System.IntPtr.Zero;

            return toReturn;
        }

        /// <summary>
        /// Sets the owner of the window and shows it as a dialog
        /// </summary>
        /// <param name="window">Window to act on</param>
        /// <param name="owner">New owner of window.</param>
        /// <returns>Same as the original method. Return true if it returns true etc.</returns>
        public static bool? ShowDialog(this Window window, Window owner)
        {
            // The owner must be set before ShowDialog, since it cannot change once the window is
            // shown modally.
            window.Owner = owner;
            return window.ShowDialog();
        }

        /// <summary>
        /// Causes a window to return an owner in a scope. Like ShowDialog except the window continues to operate.
        /// You can get the owner, but when the help dialog operates, if you close the window underneath, the window will disappear
        /// and help is orphaned. Setting the owner causes the tutorial to remain on top of its owner in this particular circumstance
        /// </summary>
        /// <param name="window">help window</param>
        /// <param name="owner">the SnagIt Editor window</param>
        public static void Show(this Window window, Window owner)
        {
            // Owner is set before Show so the window opens on top of the owner and stays there
            // while both are open.
            window.Owner = owner;
            window.Show();
        }

        /// <summary>
        /// We are stuffing the SnagIt editor windows handle into the Windows owner. We have to get the windows handle on the html dialog
        /// set the owner, show the window, then clear the owner. For now the windows handle on the Editor is stored on the view, we can 
        /// always pass a handle in, and ditch the view handle stuffing. We are trying to do minimal refactoring for SnagIt 11
        /// </summary>
        /// <param name="window">Window being shown. Extension method on it</param>
        /// <param name="owner">IntPtr of the owner window</param>
        public static void Show(this Window window, System.IntPtr owner)
        {
            // Unlike the dialog overload, Show returns at once, so the owner is cleared right
            // after the window appears.
            var helper = new WindowInteropHelper(window)
            {
                Owner = owner
            };
            
            window.Show();

            helper.Owner = System.IntPtr.Zero;
        }
    }
}
