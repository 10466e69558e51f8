// Part of the Unity stand-in (UnityEngine.cs); the host registers each scene's builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public record struct Scene(string name);

public static class SceneManager
{
    public static Dictionary<string, Action> scenes = new();
    internal static string active, loading;

    public static Scene GetActiveScene() => new(active);

    public static void LoadSceneAsync(string sceneName) => loading = sceneName;
}
