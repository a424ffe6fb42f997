// Stand-in for the Unity engine: only the part of its API that the game's scripts call, and Engine, with
// which the host (the start, the tests) registers the scenes it builds in code and plays frames.
// Objects in a hierarchy, the message methods, time, coroutines and scene loads; no physics, rendering
// or sound. A child's position is not moved with its parent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>The host's side of the engine: scenes are built by code registered under their name.</summary>
public static class Engine
{
    public const float FrameTime = 0.02f;
    static readonly Dictionary<string, Action> scenes = new();
    internal static readonly List<GameObject> objects = new();
    static readonly List<Routine> routines = new();
    internal static readonly Dictionary<string, int> prefs = new();
    internal static string activeScene = "";
    static string pendingScene;
    static AsyncOperation pendingLoad;

    public static IReadOnlyList<GameObject> Objects => objects;

    public static void RegisterScene(string name, Action build) => scenes[name] = build;

    /// <summary>Destroys every object, kept ones too, and clears time, saved prefs and volume.</summary>
    public static void Reset()
    {
        Unload(true);
        routines.Clear();
        prefs.Clear();
        activeScene = "";
        pendingScene = null;
        Time.time = 0;
        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

    /// <summary>Plays frames of FrameTime for the given time.</summary>
    public static void Play(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += FrameTime)
            Frame();
    }

    static void Frame()
    {
        if (pendingScene != null)
            Load();
        Time.deltaTime = FrameTime * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (var b in objects.ToList().SelectMany(g => g.Scripts()))
        {
            if (!b.enabled || !b.gameObject.activeInHierarchy)
                continue;
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            Send(b, "Update");
        }
        foreach (var r in routines.ToList())
        {
            if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy)
                routines.Remove(r);
            else if (Time.time >= r.until)
                Step(r);
        }
    }

    internal static AsyncOperation Request(string name)
    {
        var load = new AsyncOperation();
        var key = scenes.Keys.FirstOrDefault(k => k.Equals(name, StringComparison.OrdinalIgnoreCase));
        if (key == null)
            Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered");
        else
        {
            pendingScene = key;
            pendingLoad = load;
        }
        return load;
    }

    static void Load()
    {
        Unload(false);
        activeScene = pendingScene;
        pendingScene = null;
        int kept = objects.Count;
        scenes[activeScene]();
        foreach (var g in objects.Skip(kept).ToList())
            if (g.activeInHierarchy)
                Wake(g);
        pendingLoad.isDone = true;
    }

    static void Unload(bool all)
    {
        foreach (var g in objects.Where(g => all || !g.Root().kept).ToList())
        {
            foreach (var b in g.Scripts().Where(b => b.awoken))
            {
                if (b.enabled && g.activeInHierarchy)
                    Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            objects.Remove(g);
            g.destroyed = true;
        }
    }

    /// <summary>Awake once and OnEnable, as the object becomes active.</summary>
    static void Wake(GameObject g)
    {
        foreach (var b in g.Scripts())
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled)
                Send(b, "OnEnable");
        }
    }

    internal static void Activate(GameObject g, bool on)
    {
        if (!g.activeSelf)
            return;
        if (on)
            Wake(g);
        else
            foreach (var b in g.Scripts().Where(b => b.awoken && b.enabled))
                Send(b, "OnDisable");
        foreach (var child in g.transform.children.ToList())
            Activate(child.gameObject, on);
    }

    internal static void Start(MonoBehaviour owner, IEnumerator routine)
    {
        var r = new Routine { owner = owner, routine = routine };
        routines.Add(r);
        Step(r);
    }

    static void Step(Routine r)
    {
        if (!r.routine.MoveNext())
            routines.Remove(r);
        else
            r.until = Time.time + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
    }

    /// <summary>Calls the named method, private ones too, as the engine does; false when there is none.</summary>
    internal static bool Send(object target, string method, object value = null)
    {
        var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m == null)
            return false;
        try
        {
            m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (Exception e)
        {
            Debug.Log(e.InnerException ?? e);
        }
        return true;
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator routine;
        public float until;
    }
}

public class Object
{
    public string name;

    /// <summary>
    /// Only a null test in this stub; Unity's conversion also gives false for an object that has
    /// been destroyed.
    /// </summary>
    public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

    /// <summary>
    /// This stub casts to GameObject, so passing a Component throws InvalidCastException; Unity
    /// accepts a component and keeps its GameObject.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    /// <summary>A new object with the original's name and tag at the given place.</summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy gets only the name, tag and placement, with no components, children or parent;
        // Unity clones the whole object.
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    readonly List<Component> components = new();
    bool active = true;
    internal bool kept, destroyed;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && parentActive;
    bool parentActive => transform.parent == null || transform.parent.gameObject.activeInHierarchy;

    public void SetActive(bool value)
    {
        if (active == value)
            return;
        active = value;
        if (parentActive)
            Engine.Activate(this, value);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public void SendMessage(string methodName, object value = null)
    {
        if (Scripts().Count(b => Engine.Send(b, methodName, value)) == 0)
            Debug.Log("SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    internal List<MonoBehaviour> Scripts() => components.OfType<MonoBehaviour>().ToList();
    internal GameObject Root() => transform.parent == null ? this : transform.parent.gameObject.Root();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    internal readonly List<Transform> children = new();

    public Transform parent { get; private set; }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform p)
    {
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
    }

    /// <summary>Turns about the local axis by angle degrees.</summary>
    public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

    public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

    IEnumerator Later(string methodName, float time)
    {
        yield return new WaitForSeconds(time);
        Engine.Send(this, methodName);
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AsyncOperation
{
    public bool isDone { get; internal set; }
}

public class Camera : Behaviour { }
public class Collider : Component { }
public class Sprite : Object { }

public class Rigidbody : Component
{
    public bool isKinematic;
}

public class Renderer : Component
{
    public Material material = new Material();
}

public class Material
{
    readonly Dictionary<string, Vector2> offsets = new();
    public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : new Vector2(0, 0);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = target - current;
        float m = d.magnitude;
        return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        double half = angle * Math.PI / 360;
        var a = axis * (float)(Math.Sin(half) / axis.magnitude);
        return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Time
{
    public static float deltaTime, time, timeScale = 1;
    public static readonly float fixedDeltaTime = Engine.FrameTime;
}

public static class AudioListener
{
    public static float volume = 1;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live in memory in Engine.prefs and Engine.Reset clears them; Unity keeps PlayerPrefs
    /// across runs.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out var v) ? v : defaultValue;
    public static void SetInt(string key, int value) => Engine.prefs[key] = value;
}

public static class Resources
{
    /// <summary>
    /// Returns an operation that is already done and unloads nothing, where Unity's runs
    /// asynchronously.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
}

public static class Application
{
    /// <summary>
    /// Only prints the address instead of opening it as Unity does.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
}

/// <summary>Prints the static call that Android would receive.</summary>
public class AndroidJavaClass
{
    readonly string className;
    public AndroidJavaClass(string className) => this.className = className;
    /// <summary>
    /// Prints the call and ignores args instead of calling into Java as Unity does.
    /// </summary>
    public void CallStatic(string methodName, params object[] args) => Console.WriteLine("AndroidJavaClass " + className + "." + methodName + "()");
}
