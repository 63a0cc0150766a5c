// Stand-in for the Unity engine's GameObject: a plain replacement written from what the game's scripts call,
// so the game's logic can run without the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an object's components in a list and adds itself and each attached component to
    /// EngineState's shared lists. Whether an object counts as active comes from its own flag and
    /// the flags of every parent. The lookups search those lists in the order components were
    /// added, going depth first through children.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool dontDestroyOnLoad;
        private readonly Transform ownTransform;
        private string tagValue = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            EngineState.gameObjects.Add(this);
            ownTransform = new Transform();
            Attach(ownTransform);
        }

        public Transform transform => ownTransform;

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is stored, and null is stored as "Untagged", unlike Unity, which throws when
        /// the tag is not defined in the project.
        /// </summary>
        public string tag
        {
            get => tagValue;
            set => tagValue = value ?? "Untagged";
        }

        /// <summary>
        /// Any int is kept, unlike Unity, which accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed)
                {
                    return false;
                }
                for (Transform t = ownTransform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Switches the object on or off; behaviours whose activity changes get OnEnable/OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            activeSelfFlag = value;
            EngineState.SyncTree(this);
        }

        /// <summary>The first object active in the hierarchy with exactly this name ("a/b" walks down children).</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (path.Length == 0)
            {
                return null;
            }
            string rest = string.Join("/", path, 1, path.Length - 1);
            foreach (GameObject go in EngineState.gameObjects.ToArray())
            {
                if (go.isDestroyed || go.name != path[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                if (rest.Length == 0)
                {
                    return go;
                }
                Transform child = go.transform.Find(rest);
                if (child != null && child.gameObject.activeInHierarchy)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component; Awake and OnEnable run at once if the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) ||
                componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            EngineState.Activate(new List<Component> { component });
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    return match;
                }
            }
            return default(T);
        }

        /// <summary>The first component whose class has this simple name.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component component in components)
            {
                if (component.GetType().Name == type)
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        /// <summary>Depth first, this object first; without includeInactive only active objects count.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found, false);
            return found.ToArray();
        }

        /// <summary>This object first, then its parents; as in the engine only active objects count.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                T match = t.gameObject.GetComponent<T>();
                if (match != null)
                {
                    return match;
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method (private ones too) on every behaviour of this active object.</summary>
        public void SendMessage(string methodName)
        {
            EngineState.SendMessage(this, methodName);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            EngineState.components.Add(component);
        }

        private static bool Collect<T>(GameObject go, bool includeInactive, List<T> found, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component component in go.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            Transform transform = go.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (Collect(transform.GetChild(i).gameObject, includeInactive, found, firstOnly) && firstOnly)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
