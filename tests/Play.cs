using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host as a fresh player (the game's statics as at launch, a new data folder) and runs typed commands,
/// returning what they print.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "drawline-tests", Guid.NewGuid().ToString("N"));
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;

    static readonly (FieldInfo field, object value)[] launch = typeof(GameController).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected Play()
    {
        foreach ((FieldInfo field, object value) in launch) field.SetValue(null, value);
        Application.persistentDataPath = Path.Combine(data, "persistent");
        Engine.Reset();
    }

    /// <summary>Saves won levels' used-ink ratios before the start, as earlier plays would have.</summary>
    protected void Saved(float usedInk, params int[] levels)
    {
        foreach (int level in levels) GameDataManager.instance.setLevelUsedInk(level, usedInk);
    }

    protected string Start(params string[] args) => Capture(() => Host.Start(args.Concat(new[] { "--data", data }).ToArray()));

    protected string Run(params string[] commands) => Capture(() => { foreach (string c in commands) Host.Run(c); });

    string Capture(Action action)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try { action(); } finally { Console.SetOut(stdout); Console.SetError(stderr); }
        return output.ToString();
    }

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
