// The start: does the engine's part for the scripts in src/. It registers the scenes, connects the
// controller, loads the first scene, then runs a frame and turns each typed line into pointer and
// button events until the input ends or the app quits.
//   dotnet run --project example -- [SCENE] [--controller none|gearvr|go]
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        string scene = "scEntitlement";
        string controller = "none";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--controller" && i + 1 < args.Length) controller = args[++i];
            else scene = args[i];
        }

        Scenes.Register();
        Pointer.Connect(controller);
        SceneManager.LoadScene(scene);

        if (!Engine.HasQuit) Engine.Frame();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Pointer.Command(line);
        }
    }
}
