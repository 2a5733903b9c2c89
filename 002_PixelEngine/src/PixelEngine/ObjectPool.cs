using System.Collections.Generic;

namespace PixelEngine
{
    // Keeps released objects for reuse, so objects made every frame are not garbage.
    public class ObjectPool<T> where T : class, IInitializable, new()
    {
        private Stack<T> pool = new Stack<T>();

        public ObjectPool(int size)
        {
            for (int i = 0; i < size; i++)
            {
                pool.Push(new T());
            }
        }

        public T ObtainObject()
        {
            T obj = pool.Count > 0 ? pool.Pop() : new T();
            obj.Initialize();
            return obj;
        }

        public void ReleaseObject(T obj)
        {
            pool.Push(obj);
        }
    }
}
