// The start: boots the game, then drives the frame loop with one typed command a line:
//   KEY... [N]  hold those KeyCode names for N frames (default 1), then a frame released
//   wait N      run N frames
//   show        print the active objects
// It stops at the end of input or when the game quits.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Setup.Boot();
        string line;
        while (!Host.IsQuitting && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        if (words[0] == "show")
        {
            foreach (GameObject root in Host.Roots())
                Show(root.transform, 0);
            return;
        }
        int frames, count = words.Length;
        if (int.TryParse(words[count - 1], out frames))
            count--;
        else
            frames = 1;
        if (words[0] == "wait")
        {
            Frames(frames);
            return;
        }
        KeyCode[] keys = new KeyCode[count];
        for (int i = 0; i < count; i++)
            if (!Enum.TryParse(words[i], out keys[i]) || !Enum.IsDefined(keys[i]))
            {
                Console.WriteLine("Unknown command or key: " + words[i]);
                return;
            }
        Host.Hold(keys);
        Frames(frames);
        Host.Hold();
        Frames(1);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Host.IsQuitting; i++)
            Host.Frame();
    }

    static string F(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }

    /// <summary>
    /// One line an active object: its position, texts, alphas, buttons, slider values, scroll
    /// positions and playing clips.
    /// </summary>
    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        Vector3 p = t.position;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + t.name + " (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")");
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Text text)
                line.Append(" text=\"" + text.text + "\"");
            if (c is Graphic graphic)
                line.Append(" alpha=" + F(graphic.color.a));
            if (c is Button button)
                line.Append(" interactable=" + button.interactable);
            if (c is Slider slider)
                line.Append(" slider=" + F(slider.value));
            if (c is ScrollRect scroll)
                line.Append(" scroll=" + F(scroll.verticalNormalizedPosition));
            if (c is AudioSource source && source.isPlaying)
                line.Append(" playing=" + source.clip.name + (source.loop ? " (loop)" : string.Empty));
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), depth + 1);
    }
}
