using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SnagitCommonDotNet.Controls
{
    /// <summary>
    /// A most recently used list of items. As items are added if the item is already in the list, it is
    /// moved to the front of the list. Otherwise, it is inserted at the front of the list.
    /// Items are equal as defined by the IEqualityComparer<T> and the instance variable
    /// itemComparer if is is non-null. If a MaxSize is configured then inserts will ensure that
    /// only MaxSize items are in the list.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObservableMruList<T> : ObservableCollection<T>
    {
        private readonly IEqualityComparer<T> _itemComparer;
        /// <summary>
        /// -1, like any value of zero or less, means the list has no size limit.
        /// </summary>
        private readonly int _maxSize = -1;

        /// <summary>
        /// Construct an observable mru list.
        /// </summary>
        public ObservableMruList()
        {
        }

        /// <summary>
        /// Construct an observable mru list seeded with the items in the passed in collection.
        /// Items are added in order of the enumeration. The effect will be that the first item
        /// with be the first item after enumeration is complete.
        /// </summary>
        /// <param name="collection">The collection of items to be seeded.</param>
        public ObservableMruList(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Construct an observable mru list seeded with the items in the passed in list.
        /// Items are added in order of the list.
        /// </summary>
        /// <param name="list">The list of items to be seeded.</param>
        public ObservableMruList(List<T> list)
            : base(list)
        {
        }

        /// <summary>
        /// Construct an observable mru list that will only maintain the passed in size of items.
        /// Older items will be removed on insertion.
        /// </summary>
        /// <param name="maxSize">The maximum number of items in the list at any one time.</param>
        /// <param name="itemComparer">The comparer implementation to determine if results are equal. If
        /// null the class uses the IEqualityComparer<T> for equality checks.</param>
        public ObservableMruList(int maxSize, IEqualityComparer<T> itemComparer = null)
        {
            // This constructor does not seed the list, so nothing can overflow yet.
            _maxSize = maxSize;
            _itemComparer = itemComparer;
        }

        /// <summary>
        /// Construct an observable mru list seeded with the items in the passed in collection.
        /// Items are added  in order of the enumeration, but the list will only maintain maxSize
        /// items. Older items will be removed on insertion.
        /// </summary>
        /// <param name="collection">The collection of items to be seeded.</param>
        /// <param name="maxSize">The maximum number of items in the list at any one time.</param>
        /// <param name="itemComparer">The comparer implementation to determine if results are equal. If
        /// null the class uses the IEqualityComparer<T> for equality checks.</param>
        public ObservableMruList(IEnumerable<T> collection, int maxSize, IEqualityComparer<T> itemComparer = null)
            : base(collection)
        {
            _maxSize = maxSize;
            _itemComparer = itemComparer;
            // The seed is copied in enumeration order, so trimming drops items from the end. For
            // example, seeding 5 items with maxSize 3 keeps the first 3.
            RemoveOverflow();
        }

        /// <summary>
        /// Construct an observable mru list seeded with the items in the passed in list.
        /// Items are added  in order of the enumeration, but the list will only maintain maxSize
        /// items. Older items will be removed on insertion.
        /// </summary>
        /// <param name="list">The list of items to be seeded.</param>
        /// <param name="maxSize">The maximum number of items in the list at any one time.</param>
        /// <param name="itemComparer">The comparer implementation to determine if results are equal. If
        /// null the class uses the IEqualityComparer<T> for equality checks.</param>
        public ObservableMruList(List<T> list, int maxSize, IEqualityComparer<T> itemComparer = null)
            : base(list)
        {
            _maxSize = maxSize;
            _itemComparer = itemComparer;
            // Trimmed the same way as the IEnumerable overload: items beyond maxSize are removed
            // from the end.
            RemoveOverflow();
        }

        /// <summary>
        /// The max size of the list. If set to zero or less, the list has no size limitation.
        /// </summary>
        public int MaxSize
        {
            get { return _maxSize; }
        }

        /// <summary>
        /// Add an item to the list. If the item is already in the list, the item is moved to the
        /// front of the list. If the item is not already in the list, the item is inserted at the
        /// front of the list. Items are equal as defined by the IEqualityComparer<T> and the instance
        /// variable itemComparer if is is non-null. If a MaxSize is configured then inserts will ensure that
        /// only MaxSize items are in the list.
        /// </summary>
        /// <param name="item">The item to be added to the list.</param>
        public new void Add(T item)
        {
            // Uses the custom comparer when one is given, so equal but distinct instances are
            // moved rather than duplicated.
            int index = IndexOf(item);
            if (index < 0)
            {
                // Not already in the list:
                Insert(0, item);
            } else
            {
                // An item already at index 0 is left in place, so no Move notification is raised.
                if (index > 0)
                {
                    // Not already first in the list:
                    Move(index, 0);
                }
            }
            // Runs after every insert. With MaxSize 3 and items [a,b,c], adding d gives [d,a,b,c]
            // and then trims to [d,a,b].
            RemoveOverflow();
        }

        /// <summary>
        /// Determines whether the IList<T> contains a specific value.
        ///  Items are equal as defined by the IEqualityComparer<T> and the instance
        /// variable itemComparer if is is non-null.
        /// </summary>
        /// <param name="item">The item to be checked for existence in the list.</param>
        /// <returns>True if the item is exists in the list, false otherwise.</returns>
        public new bool Contains(T item)
        {
            // A null comparer makes Enumerable.Contains fall back to EqualityComparer<T>.Default.
            return Enumerable.Contains(this, item, _itemComparer);
        }

        /// <summary>
        /// Determine the index of the item in the list.
        ///  Items are equal as defined by the IEqualityComparer<T> and the instance
        /// variable itemComparer if is is non-null.
        /// </summary>
        /// <param name="item">The item for which the index should be found.</param>
        /// <returns>The index of the item in the list. If the item does not exist, -1 is returned.</returns>
        public new int IndexOf(T item)
        {
            int index = -1;
            if (null != _itemComparer)
            {
                // Linear scan; returns the first match, so earlier, more recent items win.
                for (int i = 0; i < Count; ++i)
                {
                    if (_itemComparer.Equals(item, this[i]))
                    {
                        index = i;
                        break;
                    }
                }
            } else
            {
                // Without a comparer, the base Collection lookup uses default equality.
                index = base.IndexOf(item);
            }
            return index;
        }

        /// <summary>
        /// Remove an item from the list.
        ///  Items are equal as defined by the IEqualityComparer<T> and the instance
        /// variable itemComparer if is is non-null.
        /// </summary>
        /// <param name="item">The item to be removed.</param>
        /// <returns>True if the item was removed from the list. False otherwise.</returns>
        public new bool Remove(T item)
        {
            bool wasRemoved = false;
            int index = IndexOf(item);
            // Only the first matching item is removed.
            if (index > -1)
            {
                RemoveAt(index);
                wasRemoved = true;
            }
            return wasRemoved;
        }

        /// <summary>
        /// Remove items that extend the list past MaxSize. Items are removed from the end
        /// of the list.
        /// </summary>
        private void RemoveOverflow()
        {
            // Zero or a negative MaxSize turns trimming off entirely.
            if (MaxSize > 0)
            {
                while (this.Count > MaxSize)
                {
                    // Removes from the end, which holds the least recently used items.
                    RemoveAt(Count - 1);
                }
            }
        }
    }
}
