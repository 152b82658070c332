using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the example's scene and drives it with the commands a user types.</summary>
public abstract class SceneTest
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly Host host;

    protected SceneTest()
    {
        Debug.output = log;
        host = new Host(log);
    }

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) host.Run(line);
    }

    protected GameObject Obj(string name) => host.Find(name);
    protected T Get<T>(string name) => host.Find(name).GetComponent<T>();
    protected bool Shown(string name) => host.Find(name).activeInHierarchy;

    /// <summary>Starts the game and waits out the transition into the experiment scene.</summary>
    protected void StartGame() => Run("click 开始按钮", "wait 11");

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
