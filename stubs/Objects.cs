// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform) and its script attributes: only what the game's scripts call,
// doing the engine's work plainly so that the scripts run outside the engine. Messages are sent by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Engine objects are kept as plain C# objects. A destroyed one compares equal to null, and a
    /// GameObject always keeps its Transform first in its component list, swapping in a
    /// RectTransform when a UI component needs one. New components get their serialized fields
    /// filled before Host is told of them. Changes to activity, parenting and enabling are reported
    /// to Host, and delayed calls and coroutines are handed to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }

    public class Object
    {
        internal bool destroyed;
        internal string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t <= 0f) Host.destroyQueue.Add(obj);
            else Host.Schedule(t, () => Host.destroyQueue.Add(obj));
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Copy(original, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Copy(original, null, parent, false);
        /// <summary>
        /// The rotation argument is dropped here, so the copy keeps the original's rotation; Unity
        /// gives the copy the rotation passed in.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Copy(original, position, null, false);
        /// <summary>
        /// Rotation is ignored here as well, unlike Unity.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Host.Copy(original, position, parent, true);

        public static T FindObjectOfType<T>() where T : class => (T)(object)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Host.Find(type).FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : class => (T)(object)Host.Find(typeof(T), includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : class => Host.Find(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Host.Find(type).ToArray();
            var array = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return array;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool prefab;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            Host.Register(this);
            foreach (var type in components.Where(c => !typeof(Transform).IsAssignableFrom(c))) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && !prefab && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var before = Host.ActiveStates(this);
            activeSelfFlag = value;
            Host.ActiveChanged(before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in req.types)
                    if (needed == typeof(RectTransform)) MakeRect();
                    else if (GetComponent(needed) == null) AddComponent(needed);
            if (type.IsSubclassOf(typeof(UI.Graphic)) || type == typeof(CanvasGroup) || type.IsSubclassOf(typeof(UI.Selectable))) MakeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serialization.FillDefaults(c);
            components.Add(c);
            Host.Added(c);
            return c;
        }

        void MakeRect()
        {
            if (transform is RectTransform) return;
            var old = transform;
            var rect = new RectTransform { gameObject = this };
            rect.CopyFrom(old);
            components[0] = rect;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = GetComponents<T>().ToList();
            foreach (Transform child in transform)
                if (includeInactive || child.gameObject.activeInHierarchy) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found && found != null) return found;
            return default;
        }

        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            bool sent = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
            {
                var m = Host.MethodOf(c.GetType(), methodName);
                if (m == null) continue;
                sent = true;
                Host.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!sent) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Host.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal object waitingOn;
        internal MonoBehaviour owner;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            var m = Host.MethodOf(GetType(), methodName);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called."); return; }
            Host.Schedule(time, () => { if (!destroyed) Host.Call(this, m, null); }, this, methodName);
        }
        public void CancelInvoke() => Host.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvokes(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Host.MethodOf(GetType(), methodName);
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }
        public void StopAllCoroutines() => Host.StopCoroutines(this);

    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is stored per transform and never combined with the parent's, so rotating a
        /// parent leaves its children's rotation as it was, unlike Unity.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position is only the parent's position plus the local offset; Unity also
            // applies the parent's rotation and scale to the offset.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            var before = Host.ActiveStates(gameObject);
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            Host.ActiveChanged(before);
        }

        /// <summary>
        /// The new turn is multiplied on the left, so it turns about world axes; Unity's Rotate
        /// with three angles turns about the object's own axes by default.
        /// </summary>
        public void Rotate(float x, float y, float z) => rotation = Quaternion.Euler(x, y, z) * rotation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition; localScale = other.localScale; rotation = other.rotation;
            parentT = other.parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var c in children) c.parentT = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// The rect is centred and sized by sizeDelta, as if the pivot sat in the middle and the
        /// anchors met in one point; in Unity the pivot and anchors also shape it.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    /// <summary>What the engine's serializer gives a serialized field left null.</summary>
    internal static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)
                || (f.Name.Contains("k__BackingField") && f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)
                    && f.DeclaringType.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.IsDefined(typeof(SerializeField), false) == true));

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static void FillDefaults(object target, int depth = 0)
        {
            if (target == null || depth > 7) return;
            foreach (var f in Fields(target.GetType()).Where(IsSerialized))
            {
                var value = f.GetValue(target);
                if (value == null)
                {
                    value = DefaultOf(f.FieldType, depth);
                    if (value != null) f.SetValue(target, value);
                }
                else if (value is Array array && !typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    for (int i = 0; i < array.Length; i++) array.SetValue(Filled(array.GetValue(i), f.FieldType.GetElementType(), depth), i);
                else if (IsPlain(f.FieldType)) f.SetValue(target, Filled(value, f.FieldType, depth));
            }
        }

        static bool IsPlain(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "UnityEngine";

        static object Filled(object value, Type type, int depth)
        {
            if (value == null) return DefaultOf(type, depth);
            if (IsPlain(type)) FillDefaults(value, depth + 1);
            return value;
        }

        static object DefaultOf(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (IsPlain(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var value = Activator.CreateInstance(type);
                FillDefaults(value, depth + 1);
                return value;
            }
            return null;
        }
    }
}
