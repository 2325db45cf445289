// Plays the example's scenes as a player would: each test starts with a new Config, a new data folder and a
// seeded Random, and reads what the game prints. Needs the server stand-in (stubs/server/start).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Playing
{
    static readonly (FieldInfo field, object value)[] defaults =
        typeof(Config).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (f, f.GetValue(null))).ToArray();
    readonly StringWriter output = new StringWriter();

    protected Playing()
    {
        foreach ((FieldInfo field, object value) in defaults)
            field.SetValue(null, value is Array array ? array.Clone() : value is IList list ? Activator.CreateInstance(value.GetType(), list) : value);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "dinotests", Guid.NewGuid().ToString("N"), "data");
        UnityEngine.Random.InitState(3);
        Console.SetOut(output);
    }

    protected string Start(string scene)
    {
        Game.Start(scene);
        return Take();
    }

    protected string Do(params string[] commands)
    {
        foreach (string command in commands)
            if (!Game.Command(command)) break;
        return Take();
    }

    string Take()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Text(string name) => Find<TextMesh>(name).text;
}
