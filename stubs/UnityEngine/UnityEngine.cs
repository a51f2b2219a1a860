// Stand-in for the Unity engine, not Unity's code: only the members that the scripts and the example
// call, and Player, the frame loop that Unity runs, driven by the host with each frame's delta time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal static bool Alive(Object o)
        {
            return o is GameObject g ? !g.destroyed : o is Component c && Alive(c.gameObject);
        }

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            // Copies keep the original's name, unlike Unity, which appends (Clone), and components
            // are copied field by field, so references stay shared instead of being copied or
            // pointed at the clone's own children as Unity does.
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.Move(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component c in original.components)
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            foreach (Transform child in original.transform.children)
            {
                Instantiate(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            Player.doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag;
        internal bool destroyed;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            transform.Move(null);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SendMessage(string methodName)
        {
            // A method that no script has is skipped in silence here, unlike Unity, which logs an
            // error for a SendMessage without a receiver.
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                m.Call(methodName);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null in this stub, unlike Unity, which throws.
            return Player.Scene().FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Player.Step(new Player.Routine { owner = this, body = routine });
        }

        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add((this, methodName, Player.time + time));
        }

        internal void Call(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Player.Log(() => m?.Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Only positions are added, with none of the parent rotation or scale that Unity
            // applies.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        internal List<Transform> Siblings { get { return parent == null ? Player.roots : parent.children; } }

        internal void Move(Transform p)
        {
            Siblings.Remove(this);
            parent = p;
            Siblings.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Move(p);
            position = world;
        }

        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            Siblings.Remove(this);
            Siblings.Insert(Math.Min(index, Siblings.Count), this);
        }

        public void SetAsLastSibling()
        {
            Move(parent);
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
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

    // The frame loop of the one scene: Start once, Update, due Invokes and coroutines, then the frame's Destroys
    public static class Player
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal float due;
            internal int frame;
        }

        public static readonly List<Transform> roots = new List<Transform>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static float time;
        static int frame;

        public static bool Busy { get { return invokes.Count + routines.Count > 0; } }

        public static void Clear()
        {
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            time = 0;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            // Start and Update are called on every script, enabled or not, unlike Unity, which
            // skips disabled ones.
            List<MonoBehaviour> scripts = Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour s in scripts.Where(s => !s.started))
            {
                s.started = true;
                s.Call("Start");
            }
            scripts.ForEach(s => s.Call("Update"));
            foreach (var i in invokes.Where(i => i.due <= time).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                if (Object.Alive(i.owner))
                {
                    i.owner.Call(i.method);
                }
            }
            routines.Where(r => r.frame != frame && r.due <= time).ToList().ForEach(Step);
            foreach (GameObject g in doomed)
            {
                g.transform.Siblings.Remove(g.transform);
                foreach (GameObject c in Tree(g))
                {
                    c.destroyed = true;
                }
            }
            doomed.Clear();
        }

        internal static void Step(Routine r)
        {
            bool more = false;
            if (Object.Alive(r.owner))
            {
                Log(() => more = r.body.MoveNext());
            }
            routines.Remove(r);
            if (more)
            {
                r.due = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
                r.frame = frame;
                routines.Add(r);
            }
        }

        internal static void Log(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        internal static IEnumerable<GameObject> Scene()
        {
            return roots.ToList().SelectMany(t => Tree(t.gameObject));
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// The value is stored as given, unlike Unity, which clamps it to the slider's minimum and
        /// maximum.
        /// </summary>
        public float value;
    }
}
