// Test helper: a fresh game in a fresh data folder, driven through the player as a person would,
// with everything the game prints captured.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using proHappyBlockCut;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    readonly TextWriter m_Console = Console.Out;
    readonly StringWriter m_Log = new StringWriter();
    public readonly Player Player;
    public readonly string DataPath;

    /// <summary>prefs are saved before the scene starts, as an earlier session would have left them; dataPath reopens an earlier game's data.</summary>
    public Game(string scene = "MainScene", Dictionary<string, object> prefs = null, string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "blockcut-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        ClearSingletons();
        Console.SetOut(m_Log);
        Player = new Player(m_Log);
        foreach (var pair in prefs ?? new Dictionary<string, object>())
            if (pair.Value is int i) PlayerPrefs.SetInt(pair.Key, i);
            else PlayerPrefs.SetString(pair.Key, (string)pair.Value);
        Player.Start(scene);
    }

    /// <summary>A game already past its first launch, on the given level.</summary>
    public static Game AtLevel(int level, Dictionary<string, object> prefs = null)
    {
        prefs = prefs ?? new Dictionary<string, object>();
        prefs["MyBest"] = 1;
        prefs["CurLevel"] = level;
        foreach (var key in new[] { "HasBoxType", "HasKnifeType", "HasTailType" })
            if (!prefs.ContainsKey(key)) prefs[key] = "1,0,0,0,0,0,0,0,0";
        return new Game("MainScene", prefs);
    }

    /// <summary>Everything printed since the last call.</summary>
    public string Log()
    {
        var text = m_Log.ToString();
        m_Log.GetStringBuilder().Clear();
        return text;
    }

    public void Run(params string[] commands)
    {
        foreach (var c in commands) Player.Execute(c);
    }

    public GameObject Find(string path) => Player.Find(path);

    public string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public void Dispose()
    {
        Console.SetOut(m_Console);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Clears the static instances of the game's singletons, so each test starts from a new game.</summary>
    public static void ClearSingletons()
    {
        foreach (var type in typeof(MainManager).Assembly.GetTypes())
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!type.ContainsGenericParameters && !field.IsLiteral && !field.IsInitOnly && (field.FieldType == type || field.FieldType == typeof(Dictionary<string, BasePanel>)))
                    field.SetValue(null, field.FieldType == type ? null : new Dictionary<string, BasePanel>());
            var generic = type.BaseType;
            if (generic != null && generic.IsGenericType && !type.ContainsGenericParameters && generic.Name.Contains("Singleton"))
                generic.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }
}
