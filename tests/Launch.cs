using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a new process would: the engine's and the game's statics back to their
/// first values, a fresh scene, and a save folder of the test's own (or the one given, to
/// restart the game on what it saved).
/// </summary>
static class Launch
{
    /// <summary>Every static of the engine, the game and the host, with its first value.</summary>
    static readonly (FieldInfo Field, object Value)[] Statics = new[] { typeof(Engine), typeof(SaveLoadScript), typeof(Host) }
        .SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    public static string Folder { get; private set; }

    public static Host Game(string folder = null)
    {
        // Collections and generators start empty and new, as on the first run.
        foreach (var (field, value) in Statics)
            field.SetValue(null, value is null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
        Folder = folder ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Application.persistentDataPath = Folder;
        return Host.Start();
    }

    /// <summary>A game past the terms, the extra-ball prompt and the tutorial.</summary>
    public static Host Playing(Action<Host> beforePlay = null)
    {
        Host game = Game();
        game.Run("tap AcceptTerms");
        beforePlay?.Invoke(game);
        game.Run("tap Play");
        game.Run("tap NoCard");
        game.Run("tap TutorialOK");
        return game;
    }

    /// <summary>Shoots the ball straight up from the bottom of the screen.</summary>
    public static void Shoot(this Host game) => game.Run("swipe 540 300 540 1300");

    /// <summary>A shot into the basket, until the ball is back and the basket has moved.</summary>
    public static void Basket(this Host game)
    {
        game.Shoot();
        game.Run("hit Bucket");
        game.Run("wait 2.2");
    }

    /// <summary>A shot onto the floor, until the ball is back.</summary>
    public static void Miss(this Host game)
    {
        game.Shoot();
        game.Run("hit Floor");
        game.Run("wait 2.1");
    }

    /// <summary>From now on, each basket offers this pickup and no other.</summary>
    public static void Offer(string pickup)
    {
        foreach (ObjManagerScript.ObjData data in ObjManagerScript.ScriptObject.Objects)
            (data.Chance, data.MinScore) = (data.Object.name == pickup ? 100 : 0, 0);
    }

    public static string Show(this Host game) => game.Run("show");

    public static int BallIcons(this Host game) => game.Show().Split('\n').Count(l => l.StartsWith("Image Ball"));

    /// <summary>What the game's Debug.Log and the services print while the action runs.</summary>
    public static string Printed(Action action)
    {
        TextWriter outWas = Console.Out, errorWas = Console.Error;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        try { action(); }
        finally { Console.SetOut(outWas); Console.SetError(errorWas); }
        return printed.ToString();
    }
}
