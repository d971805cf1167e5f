// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool destroyQueued;
        internal bool destroying;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return this == (o as Object); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return World.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return World.Instantiate(original, position, rotation);
        }
        public static void Destroy(Object obj) { World.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { World.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        Transform transform_;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = World.BuildingAsset;
            transform_ = new Transform();
            Attach(transform_);
            World.Register(this);
        }

        /// <summary>
        /// Any string is accepted and compared as it stands, while Unity throws when a tag missing
        /// from its tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get { return transform_; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get { return activeSelf_ && (transform_.parent == null || transform_.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>
        /// Switching an object off only clears the flag and runs no callbacks, unlike Unity, which
        /// calls OnDisable on its enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            if (value) World.AwakePending(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = transform_;
            t.CopyFrom(old);
            components[components.IndexOf(old)] = t;
            t.owner = this;
            transform_ = t;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(Transform)) return transform_;
                Transform t = (Transform)Activator.CreateInstance(type, true);
                ReplaceTransform(t);
                return t;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            World.OnAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy)
            {
                Component c = GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            foreach (Transform child in transform_.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// A tag no object carries just gives null here, unlike Unity, which throws for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in World.LiveObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so switching it runs no OnEnable or OnDisable, as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { World.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { World.Invoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { World.CancelInvoke(this, methodName); }
        public void CancelInvoke() { World.CancelInvoke(this, null); }
    }

    public enum Space { World, Self }

    /// <summary>Position, turn about z and scale, local to the parent; world values are worked out through the parents.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition_;
        float localAngle;
        Vector3 localScale_ = Vector3.one;

        internal void CopyFrom(Transform t)
        {
            parent_ = t.parent_;
            if (parent_ != null) parent_.children[parent_.children.IndexOf(t)] = this;
            children.AddRange(t.children);
            foreach (Transform c in children) c.parent_ = this;
            localPosition_ = t.localPosition_;
            localAngle = t.localAngle;
            localScale_ = t.localScale_;
        }

        public Transform parent { get { return parent_; } set { SetParent(value, true); } }
        public Transform root { get { return parent_ == null ? this : parent_.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            float angle = WorldAngle;
            Vector3 scale = lossyScale;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.isAsset) gameObject.isAsset = true;
            }
            if (worldPositionStays)
            {
                position = pos;
                WorldAngle = angle;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale_ = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal float WorldAngle
        {
            get { return parent_ == null ? localAngle : parent_.WorldAngle + localAngle; }
            set { localAngle = parent_ == null ? value : value - parent_.WorldAngle; }
        }

        Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = Vector3.Scale(local, lossyScale);
            return position + Rotate2D(s, WorldAngle);
        }
        static Vector3 Rotate2D(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }
        public Vector3 position
        {
            get { return parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_); }
            set
            {
                if (parent_ == null) { localPosition_ = value; return; }
                Vector3 d = Rotate2D(value - parent_.position, -parent_.WorldAngle);
                Vector3 s = parent_.lossyScale;
                localPosition_ = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }
        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(localAngle, 360f)); }
            set { localAngle = value.z; }
        }
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(WorldAngle, 360f)); }
            set { WorldAngle = value.z; }
        }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        public Vector3 localScale { get { return localScale_; } set { localScale_ = value; } }
        public Vector3 lossyScale
        {
            get { return parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_); }
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        /// <summary>
        /// Only the z angle is added to the local turn, and relativeTo is ignored. Unity also turns
        /// about x and y, and in world space when asked.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) { localAngle += eulers.z; }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : Rotate2D(translation, WorldAngle));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect is a box of size sizeDelta centred on the object's own origin, so anchors and
        /// pivot play no part, while Unity's rect depends on both.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
