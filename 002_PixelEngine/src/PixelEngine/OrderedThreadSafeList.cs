using System;

namespace PixelEngine
{
    /// <summary>
    /// An ordered version of the ThreadSafeList that keeps all objects in the list in sorted
    /// order by when you add them.  They must implement IComparable for this to work.
    /// </summary>
    public class OrderedThreadSafeList<T> : ThreadSafeList<T> where T : class, IComparable
    {
        #region AddSorted
        /// <summary>
        /// Adds the item in sorted order based on whatever IComparable does as implemented on our 
        /// objects.
        /// </summary>
        /// <param name="value">The value to add.</param>
        public void AddSorted(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> node = nodePool.GetNode();
                node.Value = value;
                node.Next = null;

                ThreadSafeListNode<T> at = first;
                ThreadSafeListNode<T> previous = null;

                // Walks past every item that compares greater than the new value, which keeps the
                // list in descending order. For example, adding 5 to 9, 7, 3 stops at 3 and gives
                // 9, 7, 5, 3.
                while (at != null && at.Value.CompareTo(value) > 0)
                {
                    previous = at;
                    at = at.Next;
                }

                node.Next = at;
                node.Previous = previous;

                // When no item comes after the new node it becomes the tail; this covers both an
                // empty list and a value smaller than everything.
                if (node.Next != null)
                {
                    node.Next.Previous = node;
                }
                else
                {
                    this.last = node;
                }

                // When no item comes before the new node it becomes the head; on an empty list
                // this also sets first, so both ends point at the single node.
                if (node.Previous != null)
                {
                    node.Previous.Next = node;
                }
                else
                {
                    this.first = node;
                }

                currentCount++;
            }
        }
        #endregion
    }
}
