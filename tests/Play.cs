using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Steps that several tests share; scenes come from the example's Level01.
/// </summary>
static class Play
{
    public static void Run(float seconds) => Engine.Frame((int)System.Math.Round(seconds / Engine.frameTime));

    public static void Tap(string name)
    {
        Input.Press(name);
        Engine.Frame();
        Input.Release(name);
    }

    public static T Add<T>(string name = "Object") where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static string ActiveScene => SceneManager.GetActiveScene().name;

    public static string[] Played(Component c) => c.GetComponent<AudioSource>().played.Select(p => p.clip.name).ToArray();
}
