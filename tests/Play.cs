using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a player would and drives it: load, frames, taps, swipes, keys.</summary>
public static class Play
{
    public static readonly Vector2 Center = new Vector2(540, 960);

    /// <summary>A fresh scene with the given prefs (none: a new save), a seeded Random and its first frame.</summary>
    public static Scene Start(int seed = 1, Action prefs = null, Action<Scene> serialized = null)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        prefs?.Invoke();
        var scene = Scene.Load();
        serialized?.Invoke(scene);
        Host.Frame();
        return scene;
    }

    /// <summary>A returning player: the opening was seen.</summary>
    public static Scene Returning(int seed = 1, Action prefs = null, Action<Scene> serialized = null)
    {
        return Start(seed, () => { ObscuredPrefs.SetBool("Opening", true); prefs?.Invoke(); }, serialized);
    }

    public static void Prefs(params (string key, object value)[] values)
    {
        foreach (var (key, value) in values)
        {
            if (value is int i) ObscuredPrefs.SetInt(key, i);
            else if (value is bool b) ObscuredPrefs.SetBool(key, b);
            else ObscuredPrefs.SetString(key, value.ToString());
        }
    }

    /// <summary>Press, drag for the given frames, release.</summary>
    public static void Swipe(int frames, Vector2? from = null)
    {
        Vector2 p = from ?? new Vector2(300, 700);
        Host.PointerDown(p);
        Host.Frame();
        for (int i = 0; i < frames; i++)
        {
            Host.PointerMove(new Vector2(p.x + (i % 2 == 0 ? 150 : 0), p.y + i));
            Host.Frame();
        }
        Host.PointerUp();
        Host.Frame();
    }

    /// <summary>The screen point the main camera shows at this world position.</summary>
    public static Vector2 ScreenOf(Vector3 world, Camera cam = null)
    {
        cam = cam ?? Camera.main;
        float unit = cam.orthographicSize / (Screen.height / 2f);
        Vector3 c = cam.transform.position;
        return new Vector2((world.x - c.x) / unit + Screen.width / 2f, (world.y - c.y) / unit + Screen.height / 2f);
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds = 30)
    {
        double end = Time.time + seconds;
        while (!condition() && Time.time < end) Host.Frame();
        Assert.True(condition(), "condition not reached in " + seconds + " s");
    }

    public static void NoErrors()
    {
        Assert.True(Host.errors.Count == 0, string.Join("\n", Host.errors.Select(e => e.ToString())));
    }
}
