// Stand-in for the Unity engine's object model (UnityEngine: Object, Component, Behaviour,
// MonoBehaviour, GameObject, Transform, Camera): live objects with components, an active flag and
// a parent/child transform tree. Engine.cs runs their frames and scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int next_id;
        private int id = ++next_id;
        // doomed: Destroy was called and takes effect at the end of the frame; dead: it has.
        internal bool doomed, dead;

        public int GetInstanceID() { return id; }

        // A destroyed object tests false, as in the engine.
        public static implicit operator bool(Object exists) { return exists != null && !exists.dead; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Component part = original as Component;
            GameObject source = part != null ? part.gameObject : (GameObject)original;
            int first = Engine.objects.Count;
            GameObject copy = Copy(source, source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(first);
            return part != null ? copy.components[source.components.IndexOf(part)] : copy;
        }

        private static GameObject Copy(GameObject source, string name)
        {
            GameObject copy = new GameObject(name);
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component part in source.components)
            {
                if (part is Transform)
                    continue;
                // MemberwiseClone shares the original's lists and arrays and keeps its references
                // to the source's own parts, whereas Unity copies serialized fields and points
                // references inside the hierarchy at the copy.
                Component clone = (Component)part.MemberwiseClone();
                // The started flag is copied too, so a copy of a started script never gets Start
                // here, unlike in Unity.
                clone.id = ++next_id;
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, child.gameObject.name).transform.Attach(copy.transform);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            obj.doomed = true;
            Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // Components of live, active objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component part in go.components)
                        if (part is T)
                            found.Add(part as T);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this calls no OnEnable or OnDisable in this stub, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) { Console.WriteLine(message); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        public string name;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        // The host's call while it builds a scene; Awake comes when the scene is loaded.
        public T AddComponent<T>() where T : Component, new()
        {
            T part = new T();
            part.gameObject = this;
            components.Add(part);
            return part;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component part in components)
                if (part is T)
                    return part as T;
            return null;
        }

        /// <summary>
        /// This stub matches the exact name only, whereas Unity's Find also accepts a path with
        /// slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform root { get { return parent == null ? this : parent.root; } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform FindChild(string name)
        {
            foreach (Transform child in children)
                if (child.gameObject.name == name)
                    return child;
            return null;
        }

        // Keeps the world position and rotation.
        public void SetParent(Transform parent)
        {
            Vector3 at = position;
            Quaternion turn = rotation;
            Attach(parent);
            position = at;
            rotation = turn;
        }

        // Keeps the local position and rotation.
        internal void Attach(Transform parent)
        {
            if (this.parent != null)
                this.parent.children.Remove(this);
            this.parent = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        // Turns about an axis of the object's own space.
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

        // Points forward at the point, with no roll.
        public void LookAt(Vector3 point)
        {
            Vector3 d = point - position;
            double yaw = Math.Atan2(d.x, d.z), pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
            rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
        }
    }

    // Viewport points run 0..1 across a fixed screen of 800 x 480 pixels.
    public sealed class Camera : Behaviour
    {
        private const float width = 800, height = 480;

        /// <summary>
        /// This stub takes the first enabled camera on an active object, whereas Unity's main is an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                    if (camera.enabled)
                        return camera;
                return null;
            }
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * width, position.y * height, position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / width, position.y / height, position.z); }
    }
}
