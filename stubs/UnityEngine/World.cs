// Stand-in for the Unity engine's player loop: the one static world of objects, its frame loop, messages, coroutines, Invoke, Destroy, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static string activeScene = "";
        static int buildDepth;
        static float fixedTime;
        internal static bool BuildingAsset;

        class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed && !go.isAsset) live.Add(go);
            return live;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;
        }

        // ---- messages

        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
                }
                if (found != null) break;
            }
            messageCache[key] = found;
            return found;
        }

        internal static void Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMessage(b.GetType(), name, args.Length);
            if (m == null) return false;
            Call(b, m, args);
            return true;
        }

        internal static void OnAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.isAsset) return;
            if (buildDepth > 0) pendingAwake.Add(b);
            else if (c.gameObject.activeInHierarchy) DoAwake(b);
        }

        static void DoAwake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void AwakePending(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.awoken) continue;
                if (buildDepth > 0) pendingAwake.Add(b); else DoAwake(b);
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakePending(child.gameObject);
        }

        /// <summary>Objects made inside build are woken together when it ends, as a loaded scene is.</summary>
        internal static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth > 0) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>(pendingAwake);
            pendingAwake.Clear();
            foreach (MonoBehaviour b in list)
                if (!b.destroyed && !b.gameObject.isAsset && b.gameObject.activeInHierarchy) DoAwake(b);
        }

        // ---- frame loop

        internal static void Frame()
        {
            Time.unscaledDeltaTime = Host.FrameTime;
            Time.deltaTime = Host.FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Host.FrameTime;
            Input.BeginFrame();

            fixedTime += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in LiveBehaviours())
                    if (Runs(b) && b.started) Send(b, "FixedUpdate");
                foreach (GameObject go in LiveObjects())
                {
                    // The fixed step only moves dynamic Rigidbody2D bodies by velocity times
                    // fixedDeltaTime; unlike Unity's physics, there is no gravity, drag or
                    // collision here.
                    Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                    if (body != null && go.activeInHierarchy && body.bodyType == RigidbodyType2D.Dynamic)
                        go.transform.position = go.transform.position + (Vector3)(body.velocity * Time.fixedDeltaTime);
                }
            }

            bool more = true;
            while (more)
            {
                more = false;
                foreach (MonoBehaviour b in LiveBehaviours())
                {
                    if (Runs(b) && !b.started)
                    {
                        b.started = true;
                        more = true;
                        Send(b, "Start");
                    }
                }
            }

            foreach (MonoBehaviour b in LiveBehaviours())
                if (Runs(b) && b.started) Send(b, "Update");

            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.owner.destroyed || !inv.owner.gameObject.activeInHierarchy) continue;
                MethodInfo m = FindMessage(inv.owner.GetType(), inv.method, 0);
                if (m != null) Call(inv.owner, m, new object[0]);
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                // A coroutine whose object is inactive is only paused and resumes on reactivation,
                // whereas Unity stops coroutines when their GameObject is deactivated.
                if (!co.owner.gameObject.activeInHierarchy || co.Waiting()) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);

            Host.RaiseTick();

            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
            Input.EndFrame();
        }

        internal static void LoadSceneNow(string scene)
        {
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            activeScene = scene;
            Action builder;
            if (sceneBuilders.TryGetValue(scene, out builder)) Build(builder);
            else Debug.Log("Scene '" + scene + "' couldn't be loaded: no builder is registered for it");
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner);
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.Wait(y);
                return;
            }
            co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        // ---- destroy

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyQueued) return;
            obj.destroyQueued = delay <= 0;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>OnDestroy runs while the object still reads as alive, as in the engine; then it equals null.</summary>
        internal static void DestroyNow(Object obj)
        {
            // Sends only OnDestroy; Unity also sends OnDisable to enabled, active behaviours
            // before it.
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroying) return;
            obj.destroying = true;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                MonoBehaviour b = obj as MonoBehaviour;
                if (b != null && b.awoken) Send(b, "OnDestroy");
                obj.destroyed = true;
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken) Send(b, "OnDestroy");
            }
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
            objects.Remove(go);
            invokes.RemoveAll(i => ReferenceEquals(i.owner.gameObject, go));
        }

        internal static void Clear(bool keepPersistent)
        {
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !(keepPersistent && go.keptOnLoad)) DestroyNow(go);
            objects.RemoveAll(go => go.isAsset);
            destroyQueue.Clear();
            pendingAwake.Clear();
            sceneBuilders.Clear();
            pendingScene = null;
            activeScene = "";
            fixedTime = 0;
        }

        // ---- Instantiate

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            GameObject copy = CloneTree(src, map, made);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position ?? src.transform.position;
            copy.transform.eulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : src.transform.eulerAngles;
            copy.transform.localScale = src.transform.localScale;
            foreach (Component c in made) OnAdded(c);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.activeSelf_ = src.activeSelf_;
            map[src] = dst;
            Transform st = src.transform;
            // Of the transform, only local position, rotation, scale and, for a RectTransform,
            // sizeDelta are copied; Unity's clone also keeps anchors, pivot and the other
            // RectTransform settings.
            if (st is RectTransform)
            {
                RectTransform rt = dst.AddComponent<RectTransform>();
                rt.sizeDelta = ((RectTransform)st).sizeDelta;
            }
            dst.transform.localPosition = st.localPosition;
            dst.transform.localEulerAngles = st.localEulerAngles;
            dst.transform.localScale = st.localScale;
            map[st] = dst.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(n);
                map[c] = n;
                made.Add(n);
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, made);
                childCopy.transform.parent_ = dst.transform;
                dst.transform.children.Add(childCopy.transform);
            }
            return dst;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map));
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CloneValue(e, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            // Other reference types, such as a Dictionary in a public field, end up shared by the
            // original and the clone; Unity does not serialize them, so its clone gets the value
            // from the field initializer.
            return v;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        float until;

        internal Coroutine(MonoBehaviour owner) { this.owner = owner; }

        internal void Wait(object y)
        {
            waitFor = y;
            if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
        }

        /// <summary>
        /// Only WaitForSeconds and AsyncOperation hold a coroutine; any other yielded value,
        /// including a Coroutine, resumes it next frame, whereas Unity waits for a yielded
        /// Coroutine to finish.
        /// </summary>
        internal bool Waiting()
        {
            object y = waitFor;
            if (y is WaitForSeconds) return Time.time < until;
            if (y is AsyncOperation) return !((AsyncOperation)y).isDone;
            return false;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// <summary>Waits on the host's real time, which runs on while the game's time scale is 0.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until - 1e-5f; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done in this stub, so a coroutine that yields one never waits; Unity's operation
        /// reports done only when its work has finished.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }
}
