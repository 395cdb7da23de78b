// Stand-in for the Unity engine: objects, components, messages, coroutines and the frame loop,
// only as far as src/ and its host call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject source = Owner(original), copy = source.Copy();
        return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        T copy = Instantiate(original);
        Owner(copy).transform.SetParent(parent);
        return copy;
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        T copy = Instantiate(original);
        Transform t = Owner(copy).transform;
        (t.position, t.rotation) = (position, rotation);
        return copy;
    }

    // Removes the object and its children at the end of the step that reaches t seconds from now.
    public static void Destroy(GameObject obj, float t = 0f)
    {
        obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t);
        foreach (Transform child in obj.transform.children)
        {
            Destroy(child.gameObject, t);
        }
    }

    public static void DontDestroyOnLoad(Object target) => Owner(target).kept = true;

    static GameObject Owner(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();
    internal float destroyAt = float.PositiveInfinity;
    internal bool kept;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    internal bool gone => Engine.Due(destroyAt);
    internal bool Live => !gone && activeInHierarchy;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        (component as MonoBehaviour)?.Send("Awake", null);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// A tag that is not defined gives an empty array here, where Unity throws. Only live objects
    /// are listed.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(o => o.Live && o.tag == tag).ToArray();

    // Copies the components' field values and the children; the copy is active and awake.
    internal GameObject Copy()
    {
        GameObject copy = new GameObject(name) { tag = tag };
        copy.transform.position = transform.position;
        copy.transform.rotation = transform.rotation;
        copy.components.AddRange(components.Skip(1).Select(c => c.CloneTo(copy)));
        foreach (Transform child in transform.children.ToArray())
        {
            child.gameObject.Copy().transform.SetParent(copy.transform);
        }
        copy.Send("Awake");
        return copy;
    }

    internal void Send(string method, params object[] args)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
        {
            behaviour.Send(method, args);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

    internal Component CloneTo(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        if (copy is MonoBehaviour behaviour)
        {
            behaviour.started = false;
        }
        return copy;
    }
}

public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Vector3 position;
    public Quaternion rotation;
    public Transform parent { get; private set; }
    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform p)
    {
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
    }

    public void Rotate(float x, float y, float z)
    {
        Vector3 e = rotation.eulerAngles;
        // Angles are added without wrapping, so z can pass 360 here, while Unity reports
        // eulerAngles between 0 and 360.
        rotation = Quaternion.Euler(e.x + x, e.y + y, e.z + z);
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

    public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

    public static void print(object message) => Debug.Log(message);

    // Messages are called by name, public or private, as the engine does.
    internal void Send(string method, object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The frame loop that the host drives (not Unity API): each step is Time.deltaTime of game time.
public static class Engine
{
    internal static int frame;
    internal static readonly List<(MonoBehaviour owner, IEnumerator body, float at)> routines = new();

    public static IEnumerable<GameObject> objects => GameObject.all.Where(o => o.Live);

    public static void Step()
    {
        frame++;
        Call(null);
        Call("FixedUpdate");
        Physics2D.Simulate();
        Call("Update");
        foreach (var routine in routines.Where(r => r.owner.gameObject.gone || Due(r.at)).ToArray())
        {
            routines.Remove(routine);
            if (!routine.owner.gameObject.gone)
            {
                Resume(routine.owner, routine.body);
            }
        }
        GameObject.all.RemoveAll(o => o.gone);
        Array.Clear(Input.released);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            Step();
        }
    }

    internal static bool Due(float at) => at <= Time.time + 0.001f;

    internal static T[] Live<T>() => objects.SelectMany(o => o.components.OfType<T>()).ToArray();

    // Starts what has not started yet, then calls method on every active behaviour.
    static void Call(string method)
    {
        foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.gameObject.Live))
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Send("Start", null);
            }
            if (method != null)
            {
                behaviour.Send(method, null);
            }
        }
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator body)
    {
        if (body.MoveNext())
        {
            routines.Add((owner, body, Time.time + (body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime)));
        }
    }
}

public static class Time
{
    /// <summary>
    /// Every step is a fixed 0.02 s, where Unity's deltaTime varies per frame. Engine.Run(1f) is
    /// therefore exactly 50 steps.
    /// </summary>
    public const float deltaTime = 0.02f;
    public static float time => Engine.frame * deltaTime;
}

public static class Input
{
    internal static readonly bool[] released = new bool[3];
    public static Vector3 mousePosition;

    public static bool GetMouseButtonUp(int button) => released[button];

    // Host call (not Unity API): the button is up during the next step.
    public static void Release(int button) => released[button] = true;
}

public static class Cursor
{
    public static bool visible = true;
}

public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

    // One screen unit is one world unit, around the camera's x and y.
    public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x + transform.position.x, p.y + transform.position.y, p.z);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory for the process, and only ints are kept, whereas Unity saves
    /// PlayerPrefs to disk.
    /// </summary>
    static readonly Dictionary<string, int> ints = new();

    public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);

    public static void SetInt(string key, int value) => ints[key] = value;

    public static void DeleteAll() => ints.Clear();
}

public static class Resources
{
    // The sound files are missing art: a load gives a blank clip of that name.
    public static T Load<T>(string path) where T : Object, new() => new T { name = path };
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;

    public void Play() => PlayOneShot(clip);

    /// <summary>
    /// Only logs the clip's name, where Unity plays the sound. The tests read these log lines.
    /// </summary>
    public void PlayOneShot(AudioClip sound) => Debug.Log("sound: " + sound.name);
}

public class Animator : Component
{
    // Kept for the host, who plays the clip.
    public string trigger;

    /// <summary>
    /// Only stores the trigger name, with no state machine behind it. FadeClip reads and clears it.
    /// </summary>
    public void SetTrigger(string name) => trigger = name;
}

public class LineRenderer : Component
{
    readonly Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) => positions[index] = position;

    public Vector3 GetPosition(int index) => positions[index];
}
