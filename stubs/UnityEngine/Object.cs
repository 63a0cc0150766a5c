// Stand-in for the Unity engine's base object model (Object, ScriptableObject, Instantiate's cloning): a plain
// replacement written from what the game's scripts call, so the game's logic can run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastInstanceId;
        private int instanceId;
        private string objectName = "";
        internal bool isDestroyed;
        internal bool isDestroying;
        internal bool destroyQueued;

        public Object()
        {
            instanceId = ++lastInstanceId;
        }

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static implicit operator bool(Object obj) => IsAlive(obj);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null);
            bool bNull = ReferenceEquals(b, null);
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return a.isDestroyed;
            }
            if (aNull)
            {
                return b.isDestroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other is Object obj)
            {
                return this == obj;
            }
            return other == null && isDestroyed;
        }

        public override int GetHashCode() => instanceId;

        public override string ToString() => isDestroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroys at the end of the current frame, or after t seconds.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
            {
                EngineState.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                EngineState.DestroyNow(obj);
            }
        }

        /// <summary>
        /// A child object here marks its root to survive scene loads, while Unity only honours
        /// DontDestroyOnLoad for root objects (or components on them) and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component component)
            {
                go = component.gameObject;
            }
            if (go)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object =>
            (T)ObjectCloner.Clone(original, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)ObjectCloner.Clone(original, true, position, rotation);

        /// <summary>The first T on an object active in the hierarchy, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
            {
                foreach (GameObject go in EngineState.gameObjects)
                {
                    if (!go.isDestroyed && go.activeInHierarchy)
                    {
                        result.Add((T)(Object)go);
                    }
                }
                return result.ToArray();
            }
            foreach (Component component in EngineState.components)
            {
                if (!component.isDestroyed && component is T match && component.gameObject.activeInHierarchy)
                {
                    result.Add(match);
                }
            }
            return result.ToArray();
        }

        internal static bool IsAlive(Object obj) => !ReferenceEquals(obj, null) && !obj.isDestroyed;

        internal void AssignNewInstanceId()
        {
            instanceId = ++lastInstanceId;
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public class ScriptableObject : Object
    {
        private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        public ScriptableObject()
        {
            EngineState.assets.Add(this);
        }

        /// <summary>Creates an instance of the ScriptableObject subclass with this simple name, or null.</summary>
        public static ScriptableObject CreateInstance(string className)
        {
            Type type = FindType(className);
            if (type == null)
            {
                Debug.LogWarning("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(type);
        }

        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        private static Type FindType(string className)
        {
            if (typesByName.TryGetValue(className, out Type cached))
            {
                return cached;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.Name == className && !type.IsAbstract &&
                        typeof(ScriptableObject).IsAssignableFrom(type))
                    {
                        typesByName[className] = type;
                        return type;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Copies objects the way Instantiate does: a new instance per component, then its serialized fields,
    /// with references into the copied hierarchy pointing at the copies.
    /// </summary>
    internal static class ObjectCloner
    {
        private const int MaxDepth = 10;
        private static readonly object Skip = new object();

        public static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot == null && original is Component sourceComponent)
            {
                sourceRoot = sourceComponent.gameObject;
            }
            if (sourceRoot == null)
            {
                return CloneAsset(original);
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var objectPairs = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject rootCopy = CopyTree(sourceRoot, null, map, objectPairs);

            var componentPairs = new List<KeyValuePair<Component, Component>>();
            foreach (KeyValuePair<GameObject, GameObject> pair in objectPairs)
            {
                foreach (Component component in pair.Key.components.ToArray())
                {
                    if (component is Transform || component.isDestroyed)
                    {
                        continue;
                    }
                    var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    pair.Value.Attach(copy);
                    map[component] = copy;
                    componentPairs.Add(new KeyValuePair<Component, Component>(component, copy));
                }
            }
            foreach (KeyValuePair<Component, Component> pair in componentPairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                if (pair.Key is Behaviour sourceBehaviour)
                {
                    ((Behaviour)pair.Value).enabledFlag = sourceBehaviour.enabledFlag;
                }
            }

            rootCopy.name = sourceRoot.name + "(Clone)";
            Transform sourceTransform = sourceRoot.transform;
            rootCopy.transform.localScale = sourceTransform.localScale;
            rootCopy.transform.position = place ? position : sourceTransform.position;
            rootCopy.transform.rotation = place ? rotation : sourceTransform.rotation;

            var created = new List<Component>();
            foreach (KeyValuePair<GameObject, GameObject> pair in objectPairs)
            {
                created.AddRange(pair.Value.components);
            }
            EngineState.Activate(created);
            return original is GameObject ? rootCopy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parentCopy, Dictionary<Object, Object> map,
            List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            var copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelf;
            Transform from = source.transform;
            Transform to = copy.transform;
            map[source] = copy;
            map[from] = to;
            if (parentCopy != null)
            {
                to.LinkParent(parentCopy);
            }
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            pairs.Add(new KeyValuePair<GameObject, GameObject>(source, copy));
            for (int i = 0; i < from.childCount; i++)
            {
                CopyTree(from.GetChild(i).gameObject, to, map, pairs);
            }
            return copy;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), new Dictionary<Object, Object>(), 0);
            }
            else
            {
                copy = original.ShallowCopy();
                copy.AssignNewInstanceId();
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsCoreType(t))
                {
                    continue;
                }
                bool builtIn = IsBuiltInType(t);
                foreach (FieldInfo field in t.GetFields(Flags))
                {
                    if (!IsCopied(field, builtIn))
                    {
                        continue;
                    }
                    object value = CopyValue(field.GetValue(source), map, depth, builtIn);
                    if (!ReferenceEquals(value, Skip))
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsCopied(FieldInfo field, bool builtIn)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral ||
                field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            return builtIn || field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool builtIn)
        {
            // A null field stays null in the copy, while Unity's serializer gives a null field of
            // a serializable class, array or List type a new empty value when it copies.
            if (value == null)
            {
                return null;
            }
            if (value is Object reference)
            {
                return map.TryGetValue(reference, out Object mapped) ? mapped : reference;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                var array = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element = CopyValue(array.GetValue(i), map, depth + 1, builtIn);
                    copy.SetValue(ReferenceEquals(element, Skip) ? null : element, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)value;
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    object element = CopyValue(item, map, depth + 1, builtIn);
                    copy.Add(ReferenceEquals(element, Skip) ? null : element);
                }
                return copy;
            }
            bool serializable = type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract &&
                                !IsBuiltInType(type) && !IsSystemType(type);
            // A struct goes into the copy as it is even when it is not marked Serializable, while
            // Unity does not copy a field whose struct type lacks that mark.
            if (type.IsValueType)
            {
                if (serializable && depth < MaxDepth)
                {
                    CopyFields(value, value, type, map, depth + 1);
                }
                return value;
            }
            // The copy takes the value's runtime type, while Unity's serializer without
            // SerializeReference stores such a field by its declared type, so a derived instance
            // comes back as the base class there.
            if (serializable && depth < MaxDepth)
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                }
                CopyFields(value, copy, type, map, depth + 1);
                return copy;
            }
            if (builtIn)
            {
                if (value is IDictionary dictionary)
                {
                    var copy = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        copy[entry.Key] = entry.Value;
                    }
                    return copy;
                }
                return value;
            }
            return Skip;
        }

        // Bookkeeping types whose fields are never copied (hierarchy, state and identity).
        private static bool IsCoreType(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ||
            t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject);

        private static bool IsSystemType(Type t) => t.Namespace != null && t.Namespace.StartsWith("System");

        // The stand-in's own engine types are copied whole, like the engine's native components.
        private static bool IsBuiltInType(Type t) =>
            t.Assembly == typeof(Object).Assembly &&
            (t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI" || t.Namespace == "UnityEngine.EventSystems");
    }
}
