// Stand-in for the Unity engine, not the engine: only what src/ and the host call, written from
// those callers (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal static readonly List<GameObject> live = new();
    static readonly List<(Object o, float due)> doomed = new();
    internal bool destroyed;

    static bool Alive(Object o) => (object)o != null && !o.destroyed;
    // As in the engine, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    // Carried out at the end of the frame in which it falls due.
    public static void Destroy(Object o, float seconds = 0) => doomed.Add((o, Time.time + seconds));

    internal static void Sweep()
    {
        var due = doomed.Where(d => d.due <= Time.time).ToList();
        doomed.RemoveAll(due.Contains);
        due.ForEach(d => d.o.Kill());
    }

    internal virtual void Kill() => destroyed = true;

    // The template (a prefab) is kept inactive, out of play; its copy is live.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        // The copy is always active and every cloned component gets Awake, whereas Unity gives the
        // clone the original's active state and calls Awake only on an active clone.
        foreach (var c in original.components) copy.Attach((Component)c.MemberwiseClone());
        return copy;
    }

    // Components of active objects, in the order the objects were made.
    public static T[] FindObjectsOfType<T>() where T : Component =>
        live.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform = new();

    public GameObject(string name)
    {
        this.name = name;
        live.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string t) => tag == t;
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

    internal Component Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        c.Send("Awake");
        return c;
    }

    /// <summary>
    /// A message no component handles is dropped silently here, while Unity's SendMessage logs an
    /// error by default.
    /// </summary>
    public void SendMessage(string method, object value) => components.ToList().ForEach(c => c.Send(method, value));

    internal override void Kill()
    {
        base.Kill();
        live.Remove(this);
        components.ForEach(c => c.destroyed = true);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool started;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public bool CompareTag(string t) => gameObject.CompareTag(t);

    internal void Send(string method, object value = null) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, value == null ? null : new[] { value });

    internal override void Kill()
    {
        base.Kill();
        gameObject.components.Remove(this);
    }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds
{
    public readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The player loop, one frame a call, driven by the host.
public static class Engine
{
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    public static void Frame()
    {
        // deltaTime is a fixed step the host may set, whereas Unity measures it each frame and
        // scripts cannot assign it.
        Time.time += Time.deltaTime;
        var run = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        foreach (var b in run.Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        run.ForEach(b => b.Send("Update"));
        // Coroutines here stop only when their owner is destroyed; Unity also stops them when the
        // owner's object is deactivated.
        routines.RemoveAll(r => r.owner == null);
        foreach (var r in routines.Where(r => r.at <= Time.time).ToList())
        {
            routines.Remove(r);
            Resume(r.owner, r.routine);
        }
        Object.Sweep();
    }
}

public static class Time { public static float time, deltaTime = 1 / 60f; }

public class Transform { public Vector3 position; public Quaternion rotation; }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
}

public struct Quaternion { }
public enum TouchPhase { Began, Moved, Ended }
public struct Touch { public Vector2 position; public TouchPhase phase; }

// The host sets the touches of each frame.
public static class Input
{
    public static Touch[] touches = { };
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];
}

// A screen point maps straight onto the x-y plane; the ray runs along z.
public class Camera : Behaviour
{
    public static Camera main;
    public Ray ScreenPointToRay(Vector2 point) => new() { origin = point };
}

public struct Ray { public Vector2 origin; }
public struct RaycastHit { public Collider collider; }

public class Collider : Component { public float radius; public bool isTrigger; }

public class Collision { public GameObject gameObject; }

public static class Physics
{
    // Hits the nearest collider whose radius around its object's position holds the point.
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit.collider = Object.FindObjectsOfType<Collider>().Where(c =>
        {
            var p = c.gameObject.transform.position;
            float dx = p.x - ray.origin.x, dy = p.y - ray.origin.y;
            return dx * dx + dy * dy <= c.radius * c.radius;
        }).OrderBy(c => c.gameObject.transform.position.z).FirstOrDefault();
        return hit.collider != null;
    }
}

public class Rigidbody : Component
{
    public bool isKinematic;
    public Vector3 force;
    /// <summary>
    /// This stub only records the last force given; Unity adds each force to the body, and its
    /// physics step moves it.
    /// </summary>
    public void AddForce(float x, float y, float z) => force = new Vector3(x, y, z);
}

public class AudioSource : Behaviour { public void Play() => Console.WriteLine("Sound: " + gameObject.name); }

public static class Handheld { public static void Vibrate() => Console.WriteLine("The phone vibrates"); }

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> flags = new();
    public void SetBool(string name, bool value) => flags[name] = value;
    public bool GetBool(string name) => flags.GetValueOrDefault(name);
}

// Kept in memory for the life of the program.
public static class PlayerPrefs
{
    static readonly Dictionary<string, int> values = new();
    public static int GetInt(string key) => values.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public static class Application { public static bool hasQuit; public static void Quit() => hasQuit = true; }
