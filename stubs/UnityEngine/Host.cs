// Stand-in for the Unity player's host side: the calls a test or the example makes to drive the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Length of one frame in seconds of real time.</summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Raised once a frame, after Update, LateUpdate and coroutines, before destroyed objects are removed.
        /// Time.deltaTime and Time.unscaledDeltaTime hold this frame's values. Other stand-ins (tweens, ads) run on it.</summary>
        public static event Action Tick;

        /// <summary>Raised by Reset, so other stand-ins clear their static state.</summary>
        public static event Action WorldReset;

        /// <summary>Every line the game logged, and the exceptions it threw inside engine calls.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Names of the clips played, in order.</summary>
        public static readonly List<string> Sounds = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static bool Quiet;
        public static RuntimePlatform Platform = RuntimePlatform.Android;

        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), PlayerSettings.Identifier);
        public static string DataPath { get { return dataPath; } }

        static Host() { PlayerPrefs.Load(); }

        internal static void RaiseTick() { if (Tick != null) Tick(); }

        internal static void Write(string level, object message)
        {
            string line = level + ": " + message;
            Log.Add(line);
            if (!Quiet) Console.WriteLine(line);
        }

        /// <summary>Ends the world for the next test: every object goes (those kept across scene loads stay when keepPersistent),
        /// registered scenes and prefabs are forgotten, time runs at scale 1, and the player prefs are read again from dataFolder.</summary>
        public static void Reset(string dataFolder, bool keepPersistent = true)
        {
            World.Clear(keepPersistent);
            Resources.registered.Clear();
            Time.timeScale = 1f;
            Log.Clear();
            Exceptions.Clear();
            Sounds.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            Platform = RuntimePlatform.Android;
            dataPath = dataFolder;
            PlayerPrefs.Load();
            if (WorldReset != null) WorldReset();
        }

        /// <summary>Reads the player prefs back from their file, as a new start of the player would.</summary>
        public static void ReloadPlayerPrefs() { PlayerPrefs.Load(); }

        public static void RegisterScene(string name, Action builder) { World.sceneBuilders[name] = builder; }

        /// <summary>Loads a scene at once, as the player loads its first one.</summary>
        public static void LoadScene(string name) { World.LoadSceneNow(name); }

        public static string ActiveScene { get { return World.activeScene; } }

        /// <summary>The first live object of that name, active or not.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.LiveObjects())
                if (go.name == name) return go;
            return null;
        }

        /// <summary>Makes an asset: what build creates gets no messages; its copies do.</summary>
        public static T MakePrefab<T>(Func<T> build) where T : Object
        {
            bool was = World.BuildingAsset;
            World.BuildingAsset = true;
            try { return build(); }
            finally { World.BuildingAsset = was; }
        }

        public static void RegisterPrefab(string path, Object asset) { Resources.registered[Resources.Normalize(path)] = asset; }

        /// <summary>Builds objects as a scene is loaded: Awake runs once build has set them all up.</summary>
        public static void Build(Action build) { World.Build(build); }

        /// <summary>Wires a scene listener: it is copied with the object, pointing at the copy of its target.</summary>
        public static void Wire(UnityEvent unityEvent, Object target, string methodName)
        {
            unityEvent.persistentCalls.Add(new UnityEvent.PersistentCall { target = target, methodName = methodName });
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) World.Frame();
        }

        public static void StepSeconds(float seconds) { Step((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

        /// <summary>A tap on the screen at a point in pixels; Input reports it in the next frame.</summary>
        public static void Click(Vector2 screenPoint, bool onUI = false) { Input.QueueClick(screenPoint, onUI); }

        public static void PressKey(KeyCode key) { Input.QueueKey(key); }

        /// <summary>Taps a button: its onClick runs when it is active and interactable.</summary>
        public static bool Tap(Button button)
        {
            if (button == null || !button.gameObject.activeInHierarchy || !button.interactable || !button.enabled) return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>Reports that two objects touched: a trigger contact when either collider is a trigger, else a collision.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            Deliver(a, cb, trigger);
            Deliver(b, ca, trigger);
        }

        static void Deliver(GameObject to, Collider2D other, bool trigger)
        {
            foreach (Component c in to.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed || !b.enabled || !to.activeInHierarchy) continue;
                if (trigger) World.Send(b, "OnTriggerEnter2D", other);
                else World.Send(b, "OnCollisionEnter2D", new Collision2D { collider = other });
            }
        }
    }
}
