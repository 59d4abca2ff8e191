using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new engine and plays the engine's part as example/ does: the scenes are
/// built as the game loads them, frames run at 30 a second.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineHost.Reset();
        AndroidBridge.Pays = false;
        MyketPlugin.MyketIAB.Pays = false;
        AdiveryUnity.Adivery.Next = AdiveryUnity.AdOutcome.Watched;
        // The SDK stand-ins are static, as the real ones are: a new run starts with none of their state.
        foreach (var t in new[] { typeof(AdiveryUnity.Adivery), typeof(MyketPlugin.MyketIAB) })
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                f.FieldType.GetMethod("Clear")?.Invoke(f.GetValue(null), null);
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    /// <summary>Launches the game up to its start menu.</summary>
    protected static void Boot()
    {
        SceneBuilder.Launch();
        World.Run(0.2f);
    }

    /// <summary>Launches the game and plays the story from the saved checkpoint.</summary>
    protected static void Story()
    {
        Boot();
        MainManager.Instance.PlayStory();
        World.Run(0.2f);
    }

    protected static void Run(float seconds) => World.Run(seconds);

    protected static T Field<T>(object target, string field) => (T)World.Get(target, field);

    protected static bool Shown(object target, string field) => Field<GameObject>(target, field).activeSelf;
}
