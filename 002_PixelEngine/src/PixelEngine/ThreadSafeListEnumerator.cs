/*
 * Enumerates a ThreadSafeList by following its linked nodes from First along Next, returning each
 * node's value.
 */
using System.Collections;
using System.Collections.Generic;

namespace PixelEngine
{
    public struct ThreadSafeListEnumerator<T> : IEnumerator<T> where T : class
    {
        ThreadSafeList<T> list;
        ThreadSafeListNode<T> current;
        /// <summary>
        /// Tells "not started" apart from "past the end", since current is null in both cases.
        /// </summary>
        bool started;

        public ThreadSafeListEnumerator(ThreadSafeList<T> list)
        {
            this.list = list;
            current = null;
            started = false;
        }

        public T Current
        {
            // Valid only after MoveNext has returned true.
            get { return current.Value; }
        }

        public void Dispose()
        {

        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            if (!started)
            {
                current = list.First;
                started = true;
            }
            else
            {
                // Once the end is reached, further calls keep returning false.
                if (current == null)
                    return false;
                current = current.Next;
            }

            return current != null;
        }

        /// <summary>
        /// The next MoveNext reads list.First again, so it starts from the list's first node at
        /// that time.
        /// </summary>
        public void Reset()
        {
            current = null;
            started = false;
        }
    }
}
