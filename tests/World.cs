using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh world: the stand-in cleared, the project's static fields back to their
/// declared values, built with the example's own setup. An unexpected error log fails the test.
/// </summary>
public abstract class World : IDisposable
{
    protected List<string> Logs = new List<string>();
    List<string> mErrors = new List<string>();

    protected World()
    {
        foreach (Type type in typeof(GMBase).Assembly.GetTypes())
            if ((type.Namespace == null || type.Namespace == "InControl") && !type.IsGenericTypeDefinition && type.TypeInitializer != null)
                type.TypeInitializer.Invoke(null, null);
        typeof(Singleton<GMBase>).TypeInitializer.Invoke(null, null);
        typeof(Singleton<ControlsBase>).TypeInitializer.Invoke(null, null);
        Host.Clear();
        Application.logMessageReceived += (text, stack, type) =>
        {
            Logs.Add(text);
            if (type == LogType.Error || type == LogType.Exception)
                mErrors.Add(text);
        };
    }

    protected void Boot() { Setup.Boot(); }

    /// <summary>
    /// Typed commands, one a line, as the example reads them.
    /// </summary>
    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    /// <summary>
    /// Boots and waits out the menu's intro.
    /// </summary>
    protected void ToTitle()
    {
        Boot();
        Run("wait 360");
    }

    protected void ExpectError(string start)
    {
        int index = mErrors.FindIndex(e => e.StartsWith(start));
        Assert.True(index >= 0, "expected an error log: " + start);
        mErrors.RemoveAt(index);
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    public void Dispose()
    {
        Assert.Empty(mErrors);
    }
}
