// Typed input, one command a line, each echoed: wait SECONDS, tap X Y, hold X Y SECONDS,
// drag X1 Y1 X2 Y2 SECONDS (screen pixels, origin bottom left), click NAME (the centre of the
// active button of that object name, or of the IMGUI button with that text), key NAME, show,
// pause, resume, quit. The end of input quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
            if (!Execute(line)) return;
        Engine.Quit();
    }

    // Runs one command; false after quit.
    public static bool Execute(string line)
    {
        Console.WriteLine("> " + line);
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (a[0])
        {
            case "wait": Engine.Run(F(1)); break;
            case "tap": Hold(new Vector2(F(1), F(2)), 0); break;
            case "hold": Hold(new Vector2(F(1), F(2)), F(3)); break;
            case "drag": Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)), F(5)); break;
            case "click": Click(string.Join(" ", a.Skip(1))); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Engine.Frame(); break;
            case "show": Engine.PrintScreen(); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "quit": Engine.Quit(); return false;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
        return true;
    }

    private static void Hold(Vector2 position, float seconds)
    {
        Input.Press(position);
        Engine.Frame();
        Engine.Run(seconds);
        Input.Release();
        Engine.Frame();
    }

    private static void Drag(Vector2 from, Vector2 to, float seconds)
    {
        Input.Press(from);
        Engine.Frame();
        int frames = Math.Max(1, Mathf.RoundToInt(seconds / Time.deltaTime));
        for (int i = 1; i <= frames; i++)
        {
            Input.Move(from + (to - from) * ((float)i / frames));
            Engine.Frame();
        }
        Input.Release();
        Engine.Frame();
    }

    private static void Click(string name)
    {
        Button button = Engine.SceneOrder().Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<Button>()).LastOrDefault(b => b != null && b.enabled);
        GUI.Item item = GUI.Items.LastOrDefault(i => i.Kind == "Button" && i.Text == name);
        if (button != null) Hold(button.transform.position, 0);
        else if (item != null) Hold(new Vector2(item.Rect.center.x, Screen.height - item.Rect.center.y), 0);
        else Console.WriteLine("no button " + name);
    }
}
