// The start: does the engine's part and no more. It registers the scenes, loads scene 0 and turns each typed
// command into what the mouse and the UI would give, running frames; then it prints the labels whose text changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public static class Program
{
    static readonly Dictionary<TMP_Text, string> shown = new Dictionary<TMP_Text, string>();

    public static void Main()
    {
        Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        PrintLabels();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Run(line);
        PlayerPrefs.Save();
    }

    // The scenes in build order: 0 the main menu, 1 and 2 the levels.
    public static void Register()
    {
        SceneManager.sceneBuilders.Clear();
        SceneManager.sceneBuilders.Add(MenuScene.Build);
        SceneManager.sceneBuilders.Add(() => LevelScene.Build(1));
        SceneManager.sceneBuilders.Add(() => LevelScene.Build(2));
    }

    // click NAME | select NAME N | mouse X Y [B] | wait SECONDS; each runs at least one frame.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string name = string.Join(" ", words, 1, words.Length - 1);
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click":
                    Button button = GameObject.Find(name)?.GetComponent<Button>();
                    if (button == null) Console.WriteLine("no button named " + name);
                    else button.onClick.Invoke();
                    break;
                case "select":
                    name = string.Join(" ", words, 1, words.Length - 2);
                    TMP_Dropdown dropdown = GameObject.Find(name)?.GetComponent<TMP_Dropdown>();
                    if (dropdown == null) Console.WriteLine("no dropdown named " + name);
                    else dropdown.value = int.Parse(words[words.Length - 1]);
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                    if (words.Length > 3) Input.PressMouseButton(int.Parse(words[3]));
                    break;
                case "wait":
                    frames = Math.Max(1, (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.deltaTime));
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0] + " (click NAME, select NAME N, mouse X Y [B], wait SECONDS)");
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read: " + line);
        }
        for (int i = 0; i < frames && !Application.quitRequested; i++)
            Engine.Frame();
        PrintLabels();
    }

    static void PrintLabels()
    {
        foreach (TMP_Text label in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            shown.TryGetValue(label, out string before);
            if (label.text != (before ?? ""))
                Console.WriteLine(label.name + ": " + label.text);
            shown[label] = label.text;
        }
    }
}
