using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene from the start's own registry and drives it with the start's typed commands.</summary>
static class Play
{
    public static void Load(string scene, int menu = 0, int mode = 0, string culture = "en-US", string controller = "none", bool start = true)
    {
        Engine.Reset();
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Pointer.Connect(controller);
        Scenes.Register();
        if (menu != 0) PlayerPrefs.SetInt("gamemenu", menu);
        if (mode != 0) PlayerPrefs.SetInt("gamemode", mode);
        SceneManager.LoadScene(scene);
        if (start) Engine.Frame();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Pointer.Command(command);
    }

    public static int Count(string line) => Engine.Log.Count(l => l == line);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    public static bool Shown(string name) => GameObject.Find(name) != null;
}
