// Stand-in for the Unity engine's objects and game loop, with only what the game's scripts call.
// The loop runs a simulated clock in fixed frames; what a player would see is printed as it happens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || IsGone(a) && IsGone(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static bool IsGone(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Marks the object destroyed at once, unlike Unity, which destroys it only after the
            // current frame's updates.
            obj.destroyed = true;
            EngineLoop.world.Remove(obj as GameObject);
            EngineLoop.Print("destroyed " + obj.name);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineLoop.world.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            EngineLoop.world.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>Adds the component and calls its Awake and OnEnable, as Unity does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour) EngineLoop.unstarted.Add(component as MonoBehaviour);
            EngineLoop.Call(component, "Awake");
            EngineLoop.Call(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only prints: the object stays active and no OnEnable or OnDisable runs, unlike Unity,
        /// where SetActive changes the active state and calls them.
        /// </summary>
        public void SetActive(bool value)
        {
            EngineLoop.Print((value ? "shown " : "hidden ") + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        bool isEnabled = true;

        /// <summary>Calls OnDisable or OnEnable when it changes, as Unity does.</summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>Runs the routine at once up to its first yield; the loop resumes it from there.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Step()) EngineLoop.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        IEnumerator routine;
        float resumeTime;
        int resumeFrame;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Ready { get { return EngineLoop.frame >= resumeFrame && Time.time >= resumeTime; } }

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            // Any yielded value other than WaitForSeconds, including WaitForEndOfFrame, resumes on
            // the next frame, unlike Unity, which resumes WaitForEndOfFrame at the end of the same
            // frame.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeTime = wait != null ? Time.time + wait.seconds : 0;
            resumeFrame = EngineLoop.frame + 1;
            return true;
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

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of 1/64 s, so Run(1) advances 64 frames; in Unity, deltaTime is measured
        /// each frame.
        /// </summary>
        public const float deltaTime = 1f / 64;
        public static float time { get { return EngineLoop.frame * deltaTime; } }
    }

    /// <summary>
    /// The engine's loop. Reset empties the world and sets the clock to 0, as loading a scene does;
    /// Run advances the clock frame by frame, starting new components and resuming coroutines.
    /// </summary>
    public static class EngineLoop
    {
        internal static List<GameObject> world = new List<GameObject>();
        internal static List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;

        public static void Reset()
        {
            world.Clear();
            unstarted.Clear();
            coroutines.Clear();
            frame = 0;
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Ceiling(seconds / Time.deltaTime); frames > 0; frames--)
            {
                frame++;
                MonoBehaviour[] starting = unstarted.ToArray();
                unstarted.Clear();
                // Each frame runs only Start and coroutines; no Update is called, unlike Unity's
                // loop.
                foreach (MonoBehaviour behaviour in starting) Call(behaviour, "Start");
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (coroutine.Ready && !coroutine.Step()) coroutines.Remove(coroutine);
                }
            }
        }

        internal static void Call(Component component, string method)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null) info.Invoke(component, null);
        }

        internal static void Print(string text)
        {
            Console.WriteLine("[" + Time.time.ToString("0.00") + "s] " + text);
        }
    }
}
