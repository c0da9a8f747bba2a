// Drives the scenes as the start builds them: load, run frames, type the start's commands, read the log.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static StringWriter log = new StringWriter();

    public static void Load(int scene, int seed = 1)
    {
        Program.Register();
        UnityEngine.Random.InitState(seed);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "stand-in-tests", "playerprefs.txt");
        Application.quitRequested = false;
        log = new StringWriter();
        Console.SetOut(log);
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // What the command printed.
    public static string Run(string command)
    {
        int before = log.GetStringBuilder().Length;
        Program.Run(command);
        return log.ToString().Substring(before);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
