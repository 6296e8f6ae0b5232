using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game once per test run as the example does, and gives each test a fresh player on
/// the main menu. Paths are below the canvas, as the example's screen prints them.
/// </summary>
public static class TestGame
{
    public const float FRAME = 1 / 30f;
    private static bool _started;

    public static void Start()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Time.timeScale = 1;
        if (!_started)
        {
            _started = true;
            new GameObject("GameLauncher").AddComponent<GameLauncher>();
        }
        else
        {
            LanguageManager.Instance.Init();
            SaveDataManager.Instance.Init();
            SceneMoudle.SceneManager.Instance.LoadSceneBySceneName("MainMenu");
        }
        Wait(FRAME);
    }

    /// <summary> A new player: empty save folder, then the start's three Init calls. </summary>
    public static void StartFresh()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "hunt-save-" + Guid.NewGuid().ToString("N")));
        ContentManager.Instance.Init();
        LanguageManager.Instance.Init();
        SaveDataManager.Instance.Init();
    }

    public static void Wait(float seconds)
    {
        for (float time = 0; time < seconds - 0.0001f; time += FRAME)
        {
            StandInPlayer.Tick(FRAME);
        }
    }

    public static Transform Find(string path)
    {
        Transform tran = UIManager.Instance.CanvasTran.Find(path);
        Assert.True(tran != null, "no node " + path);
        return tran;
    }

    public static void Click(string path)
    {
        StandInPlayer.Click(Find(path));
        Wait(FRAME);
    }

    public static void Drag(string path, float dx, float dy)
    {
        StandInPlayer.Drag(Find(path), new Vector2(dx, dy));
        Wait(FRAME);
    }

    public static bool Active(string path)
    {
        return Find(path).gameObject.activeInHierarchy;
    }

    public static bool Interactable(string path)
    {
        return Find(path).GetComponent<Selectable>().interactable;
    }

    public static string Txt(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }
}
