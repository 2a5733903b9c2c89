/*
 * Holds a scene's objects in the order they were added, updates and draws them in that order, and
 * finds pixel collisions among entities of a named group.
 */
using System.Collections.Generic;

namespace PixelEngine
{
    // The objects of one game state; objects can be added and removed while it updates.
    public class PixScene
    {
        private ThreadSafeList<PixObject> objects = new ThreadSafeList<PixObject>();

        public void AddObject(PixObject obj)
        {
            objects.AddLast(obj);
            // The scene is set before AddedToGame so the object can already reach its scene there.
            obj.SetScene(this);
            obj.AddedToGame();
        }

        public void RemoveObject(PixObject obj)
        {
            // Only removes the object from the list; the object keeps its scene reference.
            objects.Remove(obj);
        }

        public void Clear()
        {
            objects.Clear();
        }

        public List<PixEntity> GetCollisionGroup(string group)
        {
            List<PixEntity> entities = new List<PixEntity>();
            // A new list is built on each call, so every CheckCollision also builds one.
            foreach (PixObject obj in objects)
            {
                PixEntity entity = obj as PixEntity;
                if (entity != null && entity.CollisionGroup == group)
                {
                    entities.Add(entity);
                }
            }
            return entities;
        }

        public PixEntity CheckCollision(PixEntity entity, string group)
        {
            foreach (PixEntity other in GetCollisionGroup(group))
            {
                // Skips the entity itself so it can search its own group, and returns the first
                // hit in the order of addition, or null if there is none.
                if (other != entity && PixelCollision.CheckCollision(entity, other))
                {
                    return other;
                }
            }
            return null;
        }

        public void Update(float secondsElapsed)
        {
            foreach (PixObject obj in objects)
            {
                obj.Update(secondsElapsed);
            }
        }

        public void Draw()
        {
            foreach (PixObject obj in objects)
            {
                obj.Draw();
            }
        }
    }
}
