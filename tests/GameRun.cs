using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game as play does: a scene from play's own builders, then an input script fed frame by
/// frame through the stand-in's input.
/// </summary>
public static class GameRun
{
    public static void Load(string scene)
    {
        Host.Reset();
        Program.Load(scene);
    }

    /// <summary>
    /// Runs a script in play's format, from released input, and returns what play prints.
    /// </summary>
    public static string Play(string script)
    {
        Input.Clear();
        var output = new StringWriter();
        Program.Run(script, output);
        return output.ToString();
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
