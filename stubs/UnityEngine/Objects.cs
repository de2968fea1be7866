// Stand-in for the game engine: objects, components, transforms, serialization, coroutines,
// resources, preferences, time, scenes and logging, as far as the scripts in src/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Host.pendingDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Here the child object's root is kept. Unity's DontDestroyOnLoad only works on root
            // objects and warns for any other. A target that is neither a GameObject nor a
            // Component throws an invalid cast here.
            GameObject lObject = target as GameObject ?? ((Component)target).gameObject;
            lObject.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serializer.Clone(original);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.world.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool lANull = (object)a == null || a.destroyed;
            bool lBNull = (object)b == null || b.destroyed;
            if (lANull || lBNull)
            {
                return lANull && lBNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        internal bool active = true;

        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { owner = this });
            Host.world.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool lWasActive = activeInHierarchy;
            active = value;
            if (lWasActive != activeInHierarchy)
            {
                Host.Activate(this, value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T lComponent = (T)Activator.CreateInstance(typeof(T), true);
            lComponent.owner = this;
            components.Add(lComponent);
            Serializer.Fill(lComponent);
            if (activeInHierarchy)
            {
                Host.Wake(lComponent);
            }
            return lComponent;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        /// <summary>
        /// Only an exact name is matched here. Unity's GameObject.Find also accepts a path through
        /// the hierarchy separated by slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.world.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Host.world.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour lBehaviour && lBehaviour.awoken && gameObject.activeInHierarchy)
                {
                    Host.Call(lBehaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs to the first yield at once; the rest runs in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, null);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Neither Awake nor OnEnable is called, which Unity's CreateInstance does; the stub only
        /// fills the serialized fields.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T lObject = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.Fill(lObject);
            return lObject;
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition = Vector3.zero;
        internal Quaternion localRotation = Quaternion.identity;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPosition;
                }
                return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 lLocal = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 lScale = parentTransform.lossyScale;
                localPosition = new Vector3(lLocal.x / lScale.x, lLocal.y / lScale.y, lLocal.z / lScale.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Setting it turns Vector3.up onto the value.</summary>
        public Vector3 up
        {
            get { return rotation * new Vector3(0f, 1f, 0f); }
            set { rotation = Quaternion.FromToRotation(new Vector3(0f, 1f, 0f), value); }
        }

        /// <summary>Turns in local space.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>
        /// Only position and rotation are kept when worldPositionStays is true. Unity's SetParent
        /// also adjusts localScale so that the world scale stays the same.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 lPosition = position;
            Quaternion lRotation = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = lPosition;
                rotation = lRotation;
            }
        }
    }

    /// <summary>The engine's serializer: fills new objects' fields and deep-copies on Instantiate.</summary>
    static class Serializer
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type lType = type; lType != null; lType = lType.BaseType)
            {
                foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((lField.IsPublic || lField.IsDefined(typeof(SerializeField))) && !lField.IsInitOnly && !lField.IsDefined(typeof(NonSerializedAttribute)) && Serializable(lField.FieldType))
                    {
                        yield return lField;
                    }
                }
            }
        }

        /// <summary>
        /// Nested collections pass this check, for example List&lt;List&lt;int&gt;&gt; or int[][],
        /// though Unity's serializer skips them.
        /// </summary>
        static bool Serializable(Type type)
        {
            if (type.IsArray)
            {
                return Serializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false));
        }

        static object New(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Null strings become "", null lists and arrays empty, null serializable classes new.</summary>
        internal static void Fill(object target)
        {
            foreach (FieldInfo lField in Fields(target.GetType()))
            {
                Type lType = lField.FieldType;
                if (lField.GetValue(target) != null || typeof(Object).IsAssignableFrom(lType) || lType.IsValueType)
                {
                    continue;
                }
                if (lType == typeof(string))
                {
                    lField.SetValue(target, "");
                }
                else if (lType.IsArray)
                {
                    lField.SetValue(target, Array.CreateInstance(lType.GetElementType(), 0));
                }
                else
                {
                    object lValue = New(lType);
                    if (!(lValue is IList))
                    {
                        Fill(lValue);
                    }
                    lField.SetValue(target, lValue);
                }
            }
        }

        internal static Object Clone(Object original)
        {
            Dictionary<object, object> lCopies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject lOriginal)
            {
                GameObject lCopy = CloneTree(lOriginal, lCopies, null);
                foreach (KeyValuePair<object, object> lPair in lCopies.ToList())
                {
                    if (lPair.Key is Component && !(lPair.Key is Transform))
                    {
                        CopyFields(lPair.Key, lPair.Value, lCopies);
                    }
                }
                lCopy.name = lOriginal.name + "(Clone)";
                if (lCopy.activeInHierarchy)
                {
                    Host.Activate(lCopy, true);
                }
                return lCopy;
            }
            // A component given to Instantiate is copied alone here, with no game object. Unity's
            // Instantiate clones the component's whole game object and returns the copy's matching
            // component.
            Object lClone = (Object)Activator.CreateInstance(original.GetType(), true);
            lClone.name = original.name + "(Clone)";
            lCopies[original] = lClone;
            CopyFields(original, lClone, lCopies);
            return lClone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> copies, Transform parent)
        {
            GameObject lCopy = new GameObject(original.name) { tag = original.tag, active = original.activeSelf };
            copies[original] = lCopy;
            copies[original.transform] = lCopy.transform;
            lCopy.transform.localPosition = original.transform.localPosition;
            lCopy.transform.localRotation = original.transform.localRotation;
            lCopy.transform.localScale = original.transform.localScale;
            if (parent != null)
            {
                lCopy.transform.parentTransform = parent;
                parent.children.Add(lCopy.transform);
            }
            foreach (Component lComponent in original.components.Skip(1))
            {
                Component lClone = (Component)Activator.CreateInstance(lComponent.GetType(), true);
                lClone.owner = lCopy;
                if (lComponent is Behaviour lBehaviour)
                {
                    ((Behaviour)lClone).enabled = lBehaviour.enabled;
                }
                lCopy.components.Add(lClone);
                copies[lComponent] = lClone;
            }
            foreach (Transform lChild in original.transform.children)
            {
                CloneTree(lChild.gameObject, copies, lCopy.transform);
            }
            return lCopy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> copies)
        {
            foreach (FieldInfo lField in Fields(from.GetType()))
            {
                lField.SetValue(to, Copy(lField.GetValue(from), copies));
            }
        }

        static object Copy(object value, Dictionary<object, object> copies)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                object lCopy;
                return copies.TryGetValue(value, out lCopy) ? lCopy : value;
            }
            if (value is Array lArray)
            {
                Array lCopy = Array.CreateInstance(lArray.GetType().GetElementType(), lArray.Length);
                for (int i = 0; i < lArray.Length; i++)
                {
                    lCopy.SetValue(Copy(lArray.GetValue(i), copies), i);
                }
                return lCopy;
            }
            if (value is IList lList)
            {
                IList lCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object lItem in lList)
                {
                    lCopy.Add(Copy(lItem, copies));
                }
                return lCopy;
            }
            object lInstance = New(value.GetType());
            CopyFields(value, lInstance, copies);
            return lInstance;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal int doneFrame;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Finds what the host added; the path is case-insensitive.</summary>
        public static Object Load(string path)
        {
            Object lAsset;
            Host.resources.TryGetValue(path, out lAsset);
            return lAsset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>
        /// Does nothing here, while Unity frees the asset's memory so it is loaded again when next
        /// used.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { doneFrame = Host.frameCount + 1 };
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in the host's table for this process, whereas Unity's PlayerPrefs keeps
        /// them on disk between runs.
        /// </summary>
        public static int GetInt(string key)
        {
            int lValue;
            Host.prefs.TryGetValue(key, out lValue);
            return lValue;
        }

        public static void SetInt(string key, int value)
        {
            Host.prefs[key] = value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Records the address and logs it instead of opening it, as Unity does in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// Only sets the host's flag, while Unity closes the running player.
        /// </summary>
        public static void Quit()
        {
            Host.quitCalled = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene };
        }
    }
}
