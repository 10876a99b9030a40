using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using InControl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh world: the stand-in cleared, the project's static fields back to their
/// declared values, built with the example's own setup. An unexpected error log fails the test.
/// </summary>
public abstract class World : IDisposable
{
    static Dictionary<FieldInfo, object> sDeclared;
    protected List<string> Logs = new List<string>();
    List<string> mErrors = new List<string>();

    protected World()
    {
        if (sDeclared == null)
        {
            sDeclared = new Dictionary<FieldInfo, object>();
            List<Type> types = new List<Type> { typeof(Singleton<GMBase>), typeof(Singleton<ControlsBase>) };
            types.AddRange(Array.FindAll(typeof(GMBase).Assembly.GetTypes(), t => (t.Namespace == null || t.Namespace == "InControl") && !t.IsGenericTypeDefinition));
            foreach (Type type in types)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        sDeclared[field] = field.GetValue(null);
        }
        // A declared list starts empty, so each test gets a new one.
        foreach (KeyValuePair<FieldInfo, object> pair in sDeclared)
            pair.Key.SetValue(null, (pair.Value is IList) ? Activator.CreateInstance(pair.Value.GetType()) : pair.Value);
        Host.Clear();
        Application.logMessageReceived += (text, stack, type) =>
        {
            Logs.Add(text);
            if (type == LogType.Error || type == LogType.Exception)
                mErrors.Add(text);
        };
    }

    /// <summary>
    /// A controller: Tab is Select and X pulls the left trigger.
    /// </summary>
    protected class PadProfile : CustomInputDeviceProfile
    {
        public PadProfile()
        {
            Name = "Pad";
            ButtonMappings = new[] { new InputControlMapping { Target = InputControlType.Select, Source = KeyCodeButton(KeyCode.Tab) } };
            AnalogMappings = new[] { new InputControlMapping { Target = InputControlType.LeftTrigger, Source = KeyCodeButton(KeyCode.X) } };
        }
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
        Assert.True(mErrors.Count == 0, string.Join("\n", mErrors));
    }
}
