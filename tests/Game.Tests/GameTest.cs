using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared engine, empty saved preferences and the game's statics at rest.
/// </summary>
public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        string saved = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saved);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (Directory.Exists(saved)) Directory.Delete(saved, true); };
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        OverlayCamera.gameIsPaused = false;
        OverlayCamera.gamePauseEnabled = true;
        OverlayCamera.currentMenu = null;
        OverlayCamera.normalTimeScale = 1;
        InputSystem.cameraSpeed = 1;
        InputSystem.mouseSensitivity = 1;
        Menu.clickDelay = 0;
    }

    public void Dispose() => Engine.Reset();

    // A restart of the game: the scene and memory go, what was saved stays.
    protected static void Restart() => Engine.Reset();

    protected static void Frames(float seconds, float deltaTime = 1f / 60)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / deltaTime); i++) Engine.Step(deltaTime);
    }

    protected static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Frames(seconds);
        Input.SetKey(key, false);
    }

    protected static void Press(KeyCode key)
    {
        Hold(key, 0.05f);
        Frames(0.05f);
    }

    protected static GameObject Make(string name, params Type[] components) => Level.Make(name, null, components);

    protected static T Make<T>(params Type[] components) where T : Component => Level.Make<T>(typeof(T).Name, null, components);

    protected static Collision Contact(GameObject other, Vector3 normal, Vector3 impulse = default) =>
        new Collision(other.GetComponent<Collider>() ?? other.AddComponent<Collider>(), new[] { new ContactPoint(other.transform.position, normal) }, impulse);

    /// <summary>A level whose marble has left the second portal and rolls in play.</summary>
    protected static Level PlayingLevel()
    {
        Level level = Level.Build();
        Frames(0.2f);
        Press(KeyCode.Space);
        Frames(1.6f);
        return level;
    }
}
