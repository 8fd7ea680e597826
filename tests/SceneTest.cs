using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's scene, clock and PlayerPrefs are process-wide: each test starts from an empty scene
/// and a PlayerPrefs file of its own.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"));
        // No page leaves this machine: a closed local port unless a test starts a server.
        Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:9");
    }

    /// <summary>
    /// The start's scene, after its first frame (every script started, the board filled).
    /// </summary>
    protected static GameEngine BuildGame()
    {
        UserManager.GetInstance().Stage = 1;
        GameScene.Build();
        Host.RunFrame(0.1f);
        return GameEngine.GetInstance();
    }

    protected static void RunSeconds(float seconds, float frame = 0.1f)
    {
        for (float t = 0; t < seconds - 1e-4f; t += frame)
        {
            Host.RunFrame(frame);
        }
    }
}
