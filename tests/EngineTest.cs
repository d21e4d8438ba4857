using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh engine, silent logs and its own app folders.
public abstract class EngineTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "shop-test-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineHost.Reset();
        EngineHost.Log = _ => { };
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dir, "persistent"));
        Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(dir, "assets"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(dir, "data"));
        Environment.SetEnvironmentVariable("UNITY_WWW_SERVER", null);
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
