using System;
using System.Collections.Generic;
using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// The node used in our ThreadSafeList class.
    /// </summary>
    /// <typeparam name="T">The Type of item in the list.</typeparam>
    public class ThreadSafeListNode<T>
    {
        /// <summary>
        /// Previous and Next are reset by the list on every insert, because a pooled node may still
        /// hold links from its last use.
        /// </summary>
        public ThreadSafeListNode<T> Previous;
        public ThreadSafeListNode<T> Next;
        public T Value;
    }

    /// <summary>
    /// A pool of list nodes to avoid allocations.
    /// </summary>
    /// <typeparam name="T">The Type of item in the list node.</typeparam>
    public class ThreadSafeListNodePool<T>
    {
        #region Private Fields
        /// <summary>
        /// Nodes are only added here and popped off again, so a released node is the next one
        /// handed out.
        /// </summary>
        private Stack<ThreadSafeListNode<T>> pool = new Stack<ThreadSafeListNode<T>>();
        #endregion

        #region Class Methods
        public ThreadSafeListNodePool() : this(128)
        {
        }

        /// <summary>
        /// Preallocates size nodes up front so that the first size inserts allocate nothing.
        /// </summary>
        public ThreadSafeListNodePool(int size)
        {
            for (int i = 0; i < size; i++)
                pool.Push(new ThreadSafeListNode<T>());
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Pops a node out of the pool so we can use it in our list.
        /// </summary>
        /// <returns>A <see cref="ThreadSafeListNode{T}"/> that can be used in a <see cref="ThreadSafeList{T}"/>.</returns>
        public ThreadSafeListNode<T> GetNode()
        {
            ThreadSafeListNode<T> t = null;

            // When the pool is empty a new node is made, so GetNode never returns null and the
            // pool grows past its starting size as needed.
            if (pool.Count > 0)
                t = pool.Pop();
            else
                t = new ThreadSafeListNode<T>();

            return t;
        }

        /// <summary>
        /// Releases the node back into the pool.
        /// </summary>
        /// <param name="node">The node to release.</param>
        public void ReleaseObject(ThreadSafeListNode<T> node)
        {
            // The caller must have unlinked the node first, since its links and Value are left as
            // they are until it is reused.
            pool.Push(node);
        }
        #endregion
    }

    /// <summary>
    /// A generic, thread-safe, double-linked list that makes use of Nodes to prevent
    /// memory fragmentation and garbage collection hiccups.  Use AddLast to add items,
    /// Next and Previous properties to iterate over the list, Remove to remove items.
    /// </summary>
    /// <typeparam name="T">The Type of item we want to make a ThreadSafeList for.</typeparam>
    public class ThreadSafeList<T> where T : class
    {
        #region Public Properties
        /// <summary>
        /// Gets the first node in the list.
        /// </summary>
        public ThreadSafeListNode<T> First { get { return first; } }

        /// <summary>
        /// Gets the last node in the list.
        /// </summary>
        public ThreadSafeListNode<T> Last { get { return last; } }

        /// <summary>
        /// Gets the total number of items in the list.
        /// </summary>
        public int CurrentCount { get { return currentCount; } }
        #endregion

        #region Protected Fields
        /// <summary>
        /// first and last are either both null (empty list) or both set; every add and remove keeps
        /// this pair and currentCount in step.
        /// </summary>
        protected ThreadSafeListNode<T> first = null;
        protected ThreadSafeListNode<T> last = null;
        protected int currentCount;
        /// <summary>
        /// All changes to the links, the ends and the count happen while holding this lock, which
        /// the sorted subclass shares.
        /// </summary>
        protected object lockObject = new object();
        /// <summary>
        /// Each list owns its own pool, so nodes never move between lists.
        /// </summary>
        protected ThreadSafeListNodePool<T> nodePool;
        #endregion

        #region Class Methods
        /// <summary>
        /// Made a ThreadSafeList with the default pace for 128 nodes.  If we
        /// exceed 128 nodes we'll dynamically make more as they are needed.
        /// </summary>
        public ThreadSafeList() { nodePool = new ThreadSafeListNodePool<T>(); }
        /// <summary>
        /// Makes a ThreadSafeList with a custom size.
        /// </summary>
        /// <param name="capacity">The capacity of the list.</param>
        public ThreadSafeList(int capacity) { nodePool = new ThreadSafeListNodePool<T>(capacity); }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds an item to the end of the list.
        /// </summary>
        /// <param name="value">The value to add to the end of the list.</param>
        public void AddLast(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> t = nodePool.GetNode();
                t.Value = value;
                // Next is cleared because a recycled node can still point into its old chain.
                t.Next = null;

                if (last != null)
                {
                    last.Next = t;
                    t.Previous = last;
                    last = t;
                }
                else
                {
                    // On an empty list the new node becomes both ends, and Previous is cleared for
                    // the same reason Next was.
                    first = last = t;
                    t.Previous = null;
                }

                currentCount++;
            }
        }

        /// <summary>
        /// Adds an item to the front of the list.
        /// </summary>
        /// <param name="value">The value to add to the front of the list.</param>
        public void AddFirst(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> t = nodePool.GetNode();
                t.Value = value;
                // Previous is cleared for the same reason AddLast clears Next.
                t.Previous = null;

                if (first != null)
                {
                    first.Previous = t;
                    t.Next = first;
                    first = t;
                }
                else
                {
                    first = last = t;
                    t.Next = null;
                }

                currentCount++;
            }
        }

        /// <summary>
        /// Removes the first occurance of value in the list.
        /// </summary>
        /// <param name="value">The value to remove.</param>
        public void Remove(T value)
        {
            lock (lockObject)
            {
                // Values are matched by reference, so only the first node holding this exact
                // object is removed.
                ThreadSafeListNode<T> t = FindByValue(value);

                if (t == null)
                    return;

                if (t == first)
                {
                    // When the removed node is the head, the next node becomes the head; if it was
                    // also the tail this sets first to null.
                    first = t.Next;
                }
                else
                {
                    // Because t is not the head, it has a Previous node whose link must skip t.
                    t.Previous.Next = t.Next;
                }

                if (t == last)
                {
                    last = t.Previous;
                }
                else
                {
                    // Because t is not the tail, it has a Next node whose back link must skip t.
                    t.Next.Previous = t.Previous;
                }

                // The node goes back to the pool only after it has been unlinked, so its
                // neighbours are read while they are still valid.
                nodePool.ReleaseObject(t);
                currentCount--;
            }
        }

        /// <summary>
        /// Removes the first item in our list.
        /// </summary>
        public void RemoveFirst()
        {
            lock (lockObject)
            {
                // Checked under the lock, so two removers cannot both take the last item.
                if (currentCount == 0) return;

                // The node is pushed back before first moves, but first.Next is read next while
                // nothing else can pop it, because the lock is held.
                nodePool.ReleaseObject(first);
                if (last == first)
                {
                    // When one item remains, removing it empties both ends.
                    last = first = null;
                }
                else
                {
                    first = first.Next;
                    // The new head must not point back at the node just returned to the pool.
                    first.Previous = null;
                }

                currentCount--;
            }
        }

        /// <summary>
        /// Removes the last item in our list.
        /// </summary>
        public void RemoveLast()
        {
            lock (lockObject)
            {
                // Checked under the lock, so two removers cannot both take the last item.
                if (currentCount == 0) return;

                nodePool.ReleaseObject(last);

                if (last == first)
                    last = first = null;
                else
                {
                    last = last.Previous;
                    // The new tail must not point forward to the node just returned to the pool.
                    last.Next = null;
                }

                currentCount--;
            }
        }

        /// <summary>
        /// Returns true if the list contains the first occurance of value.
        /// </summary>
        /// <param name="value">The value that we want to see if it exists in our list.</param>
        /// <returns>Returns true if the value exists in our list, false if it does not.</returns>
        public bool Contains(T value)
        {
            // Uses the same reference match as Remove, under the same lock, so the walk never
            // follows a node that another thread has just returned to the pool.
            lock (lockObject)
            {
                return !(FindByValue(value) == null);
            }
        }

        /// <summary>
        /// Removes all elements from the list.
        /// </summary>
        public void Clear()
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> t = first;
                while (t != null)
                {
                    // Each node is pushed back before its Next is read; this holds only because
                    // the lock keeps the pool from handing it out in between.
                    nodePool.ReleaseObject(t);
                    t = t.Next;
                }
                // Clearing the ends and resetting the count keeps the empty state the same one
                // that AddLast and AddFirst test for.
                first = last = null;
                currentCount = 0;
            }
        }

        /// <summary>
        /// Finds a node that contains the value type we are looking for.
        /// </summary>
        /// <param name="value">The value to search the linked list for.</param>
        /// <returns>Returns node that contains the value we are looking for, null if not found.</returns>
        private ThreadSafeListNode<T> FindByValue(T value)
        {
            ThreadSafeListNode<T> c = first;

            while (c != null)
            {
                // Compares references, because T is limited to classes and this is the == operator
                // on an unconstrained class type.
                if (c.Value == value)
                    return c;

                c = c.Next;
            }

            return null;
        }

        /// <summary>
        /// Gets you an enumerator to iterate through.
        /// </summary>
        /// <returns>A ThreadSafeListEnumerator to iterate through this list.</returns>
        public ThreadSafeListEnumerator<T> GetEnumerator()
        {
            // The enumerator is given the list itself, so it walks the live nodes rather than a
            // copy.
            return new ThreadSafeListEnumerator<T>(this);
        }
        #endregion
    }
}
