using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine is one static world: each test ends it and wipes the saved progress, then starts the
/// program as a player would and types its commands.
/// </summary>
public abstract class World
{
    readonly StringWriter output = new StringWriter();

    protected World()
    {
        System.Console.SetOut(output);
        PlayerPrefs.DeleteAll();
    }

    /// <summary>Saves what a player has after the first launch, so Launch wipes nothing.</summary>
    protected static void Returning()
    {
        PlayerPrefs.SetInt("first", 1);
        PrefsManager.setUnlockCarIndex(0);
    }

    /// <summary>Starts the program anew, saved progress kept; returns what it printed.</summary>
    protected string Launch()
    {
        int from = output.GetStringBuilder().Length;
        Program.Start();
        return output.ToString().Substring(from);
    }

    /// <summary>Types the commands; returns what they printed.</summary>
    protected string Play(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) Program.Run(command);
        return output.ToString().Substring(from);
    }

    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static T The<T>() where T : Object { return Object.FindObjectsOfType<T>()[0]; }
    protected static int Count(string text, string part) { return text.Split(part).Length - 1; }
    protected static Color[] Bar(string name)
    {
        return Object.FindObjectsOfType<Image>().Where(i => i.transform.parent != null && i.transform.parent.name == name).Select(i => i.color).ToArray();
    }
}
