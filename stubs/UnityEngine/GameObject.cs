// Stands in for Unity (the host), which can't be had here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        // Every game object made, so the host can find every behaviour
        public static List<GameObject> All = new List<GameObject>();

        public GameObject()
        {
            transform = new Transform();
            All.Add(this);
        }

        public List<Component> Components { get; } = new List<Component>();

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public int layer { get; set; }

        public T AddComponent<T>() where T : Component, new()
        {
            // The component is only stored; unlike Unity's AddComponent, no Awake or OnEnable runs
            // here.
            T component = new T();
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }
}
