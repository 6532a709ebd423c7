// Shared set-up for the tests: each test starts on a fresh engine (no objects, prefs or listeners left over)
// and builds the objects its scene would hold.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Debug.Echo = false;
        Engine.Reset();
        EventManager.Instance.RemoveAll();
        SceneLoader.PutExtras(null);
        UnityEngine.Random.InitState(7);
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        EventManager.Instance.RemoveAll();
    }

    /// <summary>Runs frames until the condition holds, failing the test if it never does.</summary>
    protected static void StepUntil(Func<bool> condition, float maxSeconds = 30f)
    {
        Assert.True(Engine.RunUntil(condition, maxSeconds), "condition not reached in " + maxSeconds + " s");
    }

    protected static void AssertNoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }
}
