// Stand-in for the Unity engine (UnityEngine), which runs nowhere here: its objects and components,
// and the engine's own part that makes the scripts run at all: the frame loop (Start, then Update)
// and the contacts that call OnCollisionEnter. Only what the game's scripts and its start use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy always starts active, unlike Unity, where a copy keeps its original's
            // active state.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.tag = original.tag;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                    clone.components.Add(component.CopyFor(clone));
            }
            return clone;
        }

        /// <summary>Takes a game object out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            // The object leaves the scene at once, unlike Unity, which destroys it after the
            // current frame's updates. A component passed here is not a GameObject and removes
            // nothing, unlike Unity, which destroys the component.
            Engine.scene.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here, unlike Unity, which also calls OnEnable or OnDisable on
            // the object's scripts.
            activeSelf = value;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.scene.FindAll(o => o.activeSelf && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component CopyFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyFor(owner);
            copy.started = false;
            return copy;
        }

        internal void Call(string method, params object[] arguments)
        {
            MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
                found.Invoke(this, arguments);
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            rotation = relativeTo == Space.Self ? rotation * Quaternion.Euler(eulers) : Quaternion.Euler(eulers) * rotation;
        }
    }

    /// <summary>The engine's loop: what Unity does each frame for the scene's objects.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        /// <summary>Takes every object out of the scene, so that a fresh one can be built.</summary>
        public static void ClearScene()
        {
            scene.Clear();
            Input.touching = false;
            Input.mousePosition = Vector3.zero;
        }

        /// <summary>One frame: Start of behaviours not yet started, Update of all, then the contacts.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (scene.Contains(behaviour.gameObject) && behaviour.gameObject.activeSelf)
                    behaviour.Call("Update");
            }
            Contacts();
        }

        // A body (an object with a Rigidbody, a sphere as wide as its scale) meeting a non-trigger
        // BoxCollider calls OnCollisionEnter once, when the two begin to overlap in the x-z plane.
        static void Contacts()
        {
            foreach (GameObject body in scene.FindAll(o => o.activeSelf && o.GetComponent<Rigidbody>() != null))
            {
                Rigidbody rigidbody = body.GetComponent<Rigidbody>();
                HashSet<GameObject> touching = new HashSet<GameObject>();
                foreach (GameObject other in scene)
                {
                    BoxCollider box = other.GetComponent<BoxCollider>();
                    if (other != body && other.activeSelf && box != null && !box.isTrigger && Overlaps(body.transform, other.transform))
                        touching.Add(other);
                }
                HashSet<GameObject> before = rigidbody.contacts;
                rigidbody.contacts = touching;
                foreach (GameObject other in touching)
                {
                    if (before.Contains(other))
                        continue;
                    // Only the moving body's scripts are called, unlike Unity, which also sends
                    // OnCollisionEnter to the other object's scripts.
                    foreach (MonoBehaviour behaviour in body.components.OfType<MonoBehaviour>())
                        behaviour.Call("OnCollisionEnter", new Collision { gameObject = other });
                }
            }
        }

        static bool Overlaps(Transform sphere, Transform box)
        {
            float radius = sphere.localScale.x / 2;
            Vector3 right = box.rotation * new Vector3(1, 0, 0);
            Vector3 forward = box.rotation * new Vector3(0, 0, 1);
            Vector3 offset = sphere.position - box.position;
            float alongX = offset.x * right.x + offset.z * right.z;
            float alongZ = offset.x * forward.x + offset.z * forward.z;
            float outsideX = Math.Max(Math.Abs(alongX) - box.localScale.x / 2, 0);
            float outsideZ = Math.Max(Math.Abs(alongZ) - box.localScale.z / 2, 0);
            return outsideX * outsideX + outsideZ * outsideZ < radius * radius;
        }
    }
}
