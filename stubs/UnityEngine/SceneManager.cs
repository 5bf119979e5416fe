// Plain stand-in for the game engine's scene loading (UnityEngine.SceneManagement): the host registers
// builders, in build order, that make each scene in code.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
}

public static class SceneManager
{
    static Action[] builders = new Action[0];
    static int active = -1, pending = -1;

    public static void Register(params Action[] sceneBuilders) => builders = sceneBuilders;

    public static Scene GetActiveScene() => new Scene { buildIndex = active };

    // Loads at the end of the frame.
    public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

    internal static void Load()
    {
        if (pending < 0) return;
        foreach (var g in Engine.roots.Where(g => !g.dontDestroy).ToList()) Engine.Kill(g);
        active = pending;
        pending = -1;
        builders[active]();
    }

    internal static void Reset() => active = pending = -1;
}
