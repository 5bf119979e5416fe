// Plain stand-in for the game engine's frame loop and services (UnityEngine). Engine is the host's side,
// which the example and tests drive: one Step is one frame of 0.02 s of simulated time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> roots = new();
    internal static readonly List<Routine> routines = new();
    static readonly List<(Action act, float at)> later = new();
    static int frameCount;
    internal static float time => frameCount * Time.deltaTime;

    // A prefab: an object outside the scene, not found or updated until Instantiate copies it in.
    public static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        roots.Remove(prefab);
        return prefab;
    }

    public static void Reset()
    {
        foreach (var g in roots.ToList()) Kill(g);
        routines.Clear();
        later.Clear();
        frameCount = 0;
        SceneManagement.SceneManager.Reset();
    }

    public static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--) Step();
    }

    public static void Step()
    {
        frameCount++;
        var behaviours = Active<Behaviour>();
        foreach (var b in behaviours.Where(b => Live(b) && !b.started))
        {
            b.started = true;
            if (Send(b, "Start") is System.Collections.IEnumerator start) ((MonoBehaviour)b).StartCoroutine(start);
        }
        foreach (var b in behaviours.Where(b => Live(b) && b.started)) Send(b, "FixedUpdate");
        Physics.Simulate();
        foreach (var b in behaviours.Where(b => Live(b) && b.started)) Send(b, "Update");
        foreach (var a in behaviours.OfType<Animator>().Where(Live)) a.Evaluate();
        Resume(r => !r.endOfFrame && time >= r.until);
        Resume(r => r.endOfFrame);
        foreach (var l in later.Where(l => l.at <= time).ToList())
        {
            later.Remove(l);
            Safely(l.act);
        }
        SceneManagement.SceneManager.Load();
    }

    internal static void Later(float delay, Action act) => later.Add((act, time + delay));

    static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

    // A coroutine waits while its object is inactive and ends with it.
    static void Resume(Func<Routine, bool> ready)
    {
        routines.RemoveAll(r => r.owner.destroyed);
        foreach (var r in routines.Where(ready).ToList())
            if (routines.Contains(r) && r.owner.gameObject.activeInHierarchy) r.Step();
    }

    internal static void Kill(Object obj)
    {
        if (obj.destroyed) return;
        obj.destroyed = true;
        if (obj is Component c) c.gameObject.components.Remove(c);
        if (obj is not GameObject g) return;
        g.transform.parent?.children.Remove(g.transform);
        roots.Remove(g);
        foreach (var part in Subtree(g).SelectMany(o => o.components.Append<Object>(o))) part.destroyed = true;
    }

    internal static IEnumerable<GameObject> Subtree(GameObject g) =>
        g.transform.children.SelectMany(c => Subtree(c.gameObject)).Prepend(g);

    internal static List<GameObject> All() => roots.ToList().SelectMany(Subtree).ToList();

    internal static List<T> Active<T>() => All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

    // Calls a script's message method (Start, Update, ...) if it has one.
    internal static object Send(Component target, string message, params object[] args)
    {
        var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        object result = null;
        if (method != null) Safely(() => result = method.Invoke(target, args));
        return result;
    }

    // As in the engine, a script's exception is logged and the frame goes on.
    internal static void Safely(Action act)
    {
        try { act(); }
        catch (Exception e) { Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
    }
}

public static class Time
{
    public static float deltaTime => 0.02f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
}

// A plain key=value file; its path comes from GAME_PLAYERPREFS, so tests and runs can use their own.
public static class PlayerPrefs
{
    static string loadedPath;
    static Dictionary<string, int> values;

    static string FilePath => Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") ?? Path.Combine(Path.GetTempPath(), "game-playerprefs.txt");

    static Dictionary<string, int> Values
    {
        get
        {
            if (loadedPath != FilePath)
            {
                loadedPath = FilePath;
                values = File.Exists(loadedPath)
                    ? File.ReadAllLines(loadedPath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new();
            }
            return values;
        }
    }

    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
    public static void SetInt(string key, int value) => Values[key] = value;
    public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
}
