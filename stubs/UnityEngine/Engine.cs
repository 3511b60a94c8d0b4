// Stand-in for the Unity engine's player loop and its static services (UnityEngine: Application,
// Time, Input, Debug, HideInInspector). Engine is the host's side: it registers scenes, loads
// them and runs frames, as the real engine does for a player build.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        private static readonly List<string> scene_names = new List<string>();
        private static readonly List<Action> scene_builds = new List<Action>();
        internal static string loading;
        internal static int level = -1;

        public static bool QuitRequested { get; internal set; }

        // Scenes go in build order: the first added is level 0.
        public static void AddScene(string name, Action build)
        {
            scene_names.Add(name);
            scene_builds.Add(build);
        }

        // A prefab: an object kept outside every scene, for Instantiate to copy.
        public static Transform Prefab(string name)
        {
            GameObject go = new GameObject(name);
            objects.Remove(go);
            return go.transform;
        }

        // Whether the script has had Start, before which its fields may be unset.
        public static bool Started(MonoBehaviour script) { return script.started; }

        internal static string LevelName(int index) { return index < 0 ? null : scene_names[index]; }

        // A frame runs one physics step unless told otherwise; a fast frame may run none.
        public static void Frame(int steps = 1)
        {
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!script.started && Live(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            for (int i = 0; i < steps; i++)
            {
                Broadcast("FixedUpdate");
                foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                    body.Step();
            }
            Broadcast("Update");
            EndFrame();
        }

        // Pending destroys, then a pending load; the keys' down and up flags last only a frame.
        public static void EndFrame()
        {
            foreach (Object obj in doomed.ToArray())
                Kill(obj);
            doomed.Clear();
            if (loading != null)
                Load();
            Input.EndFrame();
        }

        // A new start of the player: no objects, scenes or input left from before.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                Kill(go);
            doomed.Clear();
            scene_names.Clear();
            scene_builds.Clear();
            loading = null;
            level = -1;
            QuitRequested = false;
            Input.Reset();
        }

        private static void Load()
        {
            string name = loading;
            loading = null;
            int index = scene_names.IndexOf(name);
            if (index < 0)
            {
                Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep)
                    Kill(go);
            level = index;
            int first = objects.Count;
            scene_builds[index]();
            Wake(first);
            Broadcast("OnLevelWasLoaded", index);
        }

        // Awake then OnEnable for the components of the objects made since first.
        internal static void Wake(int first)
        {
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
            {
                foreach (Component part in go.components.ToArray())
                {
                    Call(part as MonoBehaviour, "Awake");
                    Call(part as MonoBehaviour, "OnEnable");
                }
            }
        }

        private static void Kill(Object obj)
        {
            if (obj.dead)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (Component part in go.components.ToArray())
                    Kill(part);
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else
            {
                MonoBehaviour script = obj as MonoBehaviour;
                if (script != null && script.enabled && script.gameObject.activeInHierarchy)
                    Invoke(script, "OnDisable");
                if (!(obj is Transform))
                    ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            obj.dead = true;
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
                Call(script, message, args);
        }

        private static bool Live(MonoBehaviour script)
        {
            return script.enabled && !script.doomed && !script.dead && !script.gameObject.doomed && script.gameObject.activeInHierarchy;
        }

        // Sends a message to an enabled script of an active object that is not being destroyed.
        internal static void Call(MonoBehaviour script, string message, params object[] args)
        {
            if (script != null && Live(script))
                Invoke(script, message, args);
        }

        // Messages are found by name, private ones too; one declared without parameters gets none.
        private static void Invoke(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a script's exception is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
        }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static int loadedLevel { get { return Engine.level; } }
        public static string loadedLevelName { get { return Engine.LevelName(Engine.level); } }

        // The load takes place at the end of the frame.
        public static void LoadLevel(string name) { Engine.loading = name; }
        public static void LoadLevel(int index) { Engine.loading = Engine.LevelName(index); }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Time
    {
        // One fixed step a frame, as Frame runs by default.
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum KeyCode { Space }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    // The host sets the input: axes, keys and touches in pixels.
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<KeyCode> down = new List<KeyCode>(), up = new List<KeyCode>();
        private static readonly List<Touch> held = new List<Touch>();

        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static int touchCount { get { return held.Count; } }
        public static Touch[] touches { get { return held.ToArray(); } }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void Press(KeyCode key) { down.Add(key); }
        public static void Release(KeyCode key) { up.Add(key); }

        public static void SetTouch(int fingerId, Vector2 position)
        {
            Lift(fingerId);
            held.Add(new Touch { fingerId = fingerId, position = position });
        }

        public static void Lift(int fingerId) { held.RemoveAll(touch => touch.fingerId == fingerId); }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            held.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class HideInInspector : Attribute
    {
    }
}
