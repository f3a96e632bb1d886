// A plain stand-in for the Unity engine, not Unity itself: the members that the scripts call, and
// the engine's part that runs them. Engine.Frame steps a frame; GameObject.SendMessage delivers
// what the physics engine would send. No physics, rendering, navigation or animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time
{
    public static float time, deltaTime, timeScale = 1;
}

public class WaitForSeconds(float seconds)
{
    public float seconds = seconds;
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public float sqrMagnitude => x * x + y * y + z * z;

    /// <summary>
    /// A zero vector gives NaN components here, unlike Unity, which returns the zero vector when a
    /// vector is too small to normalize.
    /// </summary>
    public Vector3 normalized => this * (1 / MathF.Sqrt(sqrMagnitude));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public override string ToString() => $"({x}, {y}, {z})";
}

public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;

    // Turns about y to the heading, then about x to the pitch, keeping y up.
    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 f = forward.normalized;
        float yaw = MathF.Atan2(f.x, f.z) / 2, pitch = -MathF.Asin(f.y) / 2;
        float sy = MathF.Sin(yaw), cy = MathF.Cos(yaw), sp = MathF.Sin(pitch), cp = MathF.Cos(pitch);
        return new Quaternion(cy * sp, sy * cp, -sy * sp, cy * cp);
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
        Quaternion q = new Quaternion(a.x * (1 - t) + b.x * s, a.y * (1 - t) + b.y * s, a.z * (1 - t) + b.z * s, a.w * (1 - t) + b.w * s);
        float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public class Object
{
    public string name;

    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    // Places a copy of a GameObject's name, tag and layer; its components are not copied.
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        // Unity's Instantiate also clones Components and other Objects; here anything but a
        // GameObject throws InvalidCastException.
        GameObject o = (GameObject)original;
        GameObject copy = new GameObject(o.name + "(Clone)") { tag = o.tag, layer = o.layer };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(Object o)
    {
        if (o is Component c)
        {
            c.gameObject.components.Remove(c);
        }
        // Removal and the destroyed flag take effect at once here, while Unity delays Destroy
        // until after the current Update loop; a destroyed GameObject's components are also not
        // flagged, so they still test true, unlike in Unity.
        Engine.objects.Remove(o as GameObject);
        if (o != null)
        {
            o.destroyed = true;
        }
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";

    public int layer;

    public bool activeSelf = true;

    public Transform transform;

    internal List<Component> components = new List<Component>();

    public GameObject gameObject => this;

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
        foreach (Type type in components)
        {
            AddComponent(type);
        }
    }

    /// <summary>
    /// Awake runs here for every script, even on an object that an initializer such as { activeSelf
    /// = false } then makes inactive; Unity defers Awake on an inactive object until it is
    /// activated.
    /// </summary>
    public Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        (c as MonoBehaviour)?.Call("Awake");
        return c;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public bool CompareTag(string tag) => this.tag == tag;

    // Delivers a message such as OnTriggerEnter to the scripts of an active object, disabled ones too.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
        {
            if (activeSelf)
            {
                m.Call(methodName, value);
            }
        }
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;

    public Quaternion rotation = new Quaternion(0, 0, 0, 1);

    List<Transform> children = new List<Transform>();

    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Only appends to the parent's child list: the child keeps no link to its parent and is not
    /// removed from an earlier parent, unlike Unity's SetParent.
    /// </summary>
    public void SetParent(Transform parent) => parent.children.Add(this);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    internal void Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }

    // Runs the routine to its first yield, as the engine does; Engine.Frame resumes it when due.
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, routine = routine });

    public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);
}

public class Animator : Component
{
    public string state;

    public void Play(string stateName) => state = stateName;
}

public class Collider : Component
{
}

public class CapsuleCollider : Collider
{
}

public class Collision
{
    public GameObject gameObject;
}

public class Rigidbody : Component
{
    public bool isKinematic;
}

public class Camera : Behaviour
{
    public float depth;
}

public class MeshRenderer : Behaviour
{
}

public class NavMeshAgent : Behaviour
{
}

/// <summary>
/// The engine's part: the scene's objects, the game clock, frames and coroutines.
/// </summary>
public static class Engine
{
    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator routine;
        public float due;
    }

    internal static List<GameObject> objects = new List<GameObject>();

    internal static List<Routine> routines = new List<Routine>();

    public static void Clear()
    {
        objects.Clear();
        routines.Clear();
        Time.time = Time.deltaTime = 0;
        Time.timeScale = 1;
    }

    // Start once before the first Update, then Update, on the enabled scripts of active objects;
    // then the coroutines that are due, while their objects stand and are active.
    public static void Frame(float seconds = 0.02f)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        List<MonoBehaviour> scripts = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour m in scripts.Where(m => m.enabled && !m.started).ToList())
        {
            m.started = true;
            m.Call("Start");
        }
        foreach (MonoBehaviour m in scripts.Where(m => m.enabled))
        {
            m.Call("Update");
        }
        foreach (Routine r in routines.Where(r => r.due <= Time.time).ToList())
        {
            routines.Remove(r);
            if (r.owner.gameObject && r.owner.gameObject.activeSelf)
            {
                Resume(r);
            }
        }
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f)
        {
            Frame();
        }
    }

    internal static void Resume(Routine r)
    {
        if (r.routine.MoveNext())
        {
            r.due = Time.time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }
    }
}
