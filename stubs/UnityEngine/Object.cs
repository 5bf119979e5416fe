// Plain stand-in for the game engine's object model (UnityEngine): objects, components and their scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int ids;
    internal int id = ++ids;
    internal bool destroyed;
    public string name;

    static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
    // As in the engine, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => id;

    public static GameObject Instantiate(GameObject original) =>
        Instantiate(original, original.transform.position, original.transform.rotation);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = Clone(original, null);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        foreach (var c in Engine.Subtree(clone).SelectMany(g => g.components).ToList()) Engine.Send(c, "Awake");
        return clone;
    }

    static GameObject Clone(GameObject original, Transform parent)
    {
        var clone = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, active = original.active };
        if (parent != null) clone.transform.SetParent(parent);
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localRotation = original.transform.localRotation;
        clone.transform.localScale = original.transform.localScale;
        foreach (var c in original.components.Skip(1))
        {
            // A shallow copy: fields pointing at objects inside the original hierarchy still point
            // at the originals, whereas Unity's Instantiate remaps such references to the matching
            // copies.
            var copy = (Component)c.MemberwiseClone();
            copy.id = ++ids;
            clone.Add(copy);
        }
        foreach (var child in original.transform.children) Clone(child.gameObject, clone.transform);
        return clone;
    }

    // Destroyed at the end of the frame, or t seconds later.
    public static void Destroy(Object obj, float t = 0) => Engine.Later(t, () => Engine.Kill(obj));

    public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).dontDestroy = true;

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active<T>().ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool active = true, dontDestroy;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        Add(new Transform());
        Engine.roots.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    internal bool inScene => Engine.roots.Contains(transform.root.gameObject);

    /// <summary>
    /// Only flips the flag; Unity also calls OnEnable or OnDisable, and Awake on first activation.
    /// </summary>
    public void SetActive(bool value) => active = value;

    internal void Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T();
        Add(c);
        // Prefabs live outside the scene: their components wake when Instantiate copies them in.
        if (inScene) Engine.Send(c, "Awake");
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>
    /// Matches the whole name only; Unity's GameObject.Find also reads a name containing '/' as a
    /// path through the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    /// <summary>
    /// An undefined tag gives an empty array here, where Unity throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    internal bool started;
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    // Runs at once up to its first yield, as in the engine.
    public void StartCoroutine(IEnumerator routine)
    {
        var r = new Routine { owner = this, it = routine };
        Engine.routines.Add(r);
        r.Step();
    }

    public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
}

class Routine
{
    public MonoBehaviour owner;
    public IEnumerator it;
    public float until;
    public bool endOfFrame;

    public void Step()
    {
        bool more = false;
        Engine.Safely(() => more = it.MoveNext());
        if (!more) { Engine.routines.Remove(this); return; }
        // null waits for the next frame.
        until = Engine.time + (it.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2);
        endOfFrame = it.Current is WaitForEndOfFrame;
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class WaitForEndOfFrame { }

public class SerializeField : Attribute { }

public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is dropped, so AddComponent adds no required component, unlike Unity.
    /// </summary>
    public RequireComponent(Type requiredComponent) { }
}
