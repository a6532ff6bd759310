// Console player: opens the Menu scene and runs one typed command a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Optional arguments: screen width, height and dpi (1920 1080 440).</summary>
    public static void Main(string[] args)
    {
        // Width and height are read only as a pair, so a lone first argument is ignored; with
        // "1920 1080 440" the screen becomes 1920 by 1080 at 440 dpi, before Setup builds any
        // canvas from these sizes.
        if (args.Length >= 2) { UnityEngine.Screen.width = int.Parse(args[0]); UnityEngine.Screen.height = int.Parse(args[1]); }
        if (args.Length >= 3) UnityEngine.Screen.dpi = F(args[2]);
        // Setup has to come first: it registers the Menu scene builder and the prefabs and sprites
        // that loading the scene looks up.
        Scenes.Setup();
        Host.LoadLevel("Menu");
        // One frame runs before the prompt, so the first command acts on a scene that has already
        // had a frame.
        Host.Frame();
        Console.WriteLine("Menu scene open. Commands: tap X Y, down F X Y, move F X Y, up F, back, click NAME, type NAME TEXT, wait S, pause, resume, show [TEXT], quit");
        string line;
        // The loop ends when a frame sets Host.quit, at end of input, or on "quit"; a failing
        // command, such as "tap" with no coordinates, only prints its message and the session goes
        // on.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
        // The quit command and the end of the input close the app as Application.Quit does.
        if (!Host.quit) { Application.Quit(); Host.Frame(); }
        Console.WriteLine("Application quit");
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any machine locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Stops as soon as a frame sets Host.quit, so a long wait runs no frames after the app has
    /// quit.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n; i++) { Host.Frame(); if (Host.quit) return; } }

    /// <summary>Runs one command and the frames it takes.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so "tap  3   4" still gives the three parts tap, 3 and 4.
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        // rest keeps inner spaces for names that contain them: "click Play Again" gives rest "Play
        // Again"; the trimmed line starts with a[0], so cutting a[0].Length characters removes
        // exactly the command word.
        string rest = a.Length > 1 ? line.Trim().Substring(a[0].Length).Trim() : "";
        switch (a[0])
        {
            // A tap is a press under touch id 99 held for three frames, then a release followed by
            // two frames.
            case "tap": Input.Down(99, F(a[1]), F(a[2])); Frames(3); Input.Up(99); Frames(2); break;
            case "down": Input.Down(int.Parse(a[1]), F(a[2]), F(a[3])); Frames(1); break;
            case "move": Input.Move(int.Parse(a[1]), F(a[2]), F(a[3])); Frames(1); break;
            case "up": Input.Up(int.Parse(a[1])); Frames(2); break;
            case "back": Input.Back(); Frames(1); break;
            // Seconds are turned into frames at 60 a second and rounded: "wait 0.5" runs 30 frames
            // and "wait 0.01" runs one.
            case "wait": Frames((int)Math.Round(F(a[1]) * 60)); break;
            case "pause": Host.SendToAll("OnApplicationPause", true); break;
            case "resume": Host.SendToAll("OnApplicationPause", false); Frames(1); break;
            case "click":
                // Matches an object by its name or by the text of a Text in it or its children,
                // then takes the first matching Button that is active and enabled, so hidden
                // copies are skipped.
                UnityEngine.UI.Button button = Host.Find(o => o.name == rest || o.GetComponentInChildren<Text>()?.text == rest)
                    .Select(o => o.GetComponent<UnityEngine.UI.Button>()).FirstOrDefault(b => b != null && b.isActiveAndEnabled);
                if (button == null) { Console.WriteLine("no button " + rest); return; }
                button.onClick.Invoke();
                Frames(1);
                break;
            case "type":
                // The field name is one word and the text is what follows it in rest: "type
                // mapName My map" sets the mapName field to "My map", and a bare "type mapName"
                // clears it.
                InputField field = Host.Find(o => o.name == a[1]).Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null);
                if (field == null) { Console.WriteLine("no input field " + a[1]); return; }
                field.text = rest.Substring(a[1].Length).Trim();
                Frames(1);
                break;
            case "show": Show(rest); break;
            default: Console.WriteLine("? unknown command " + a[0]); break;
        }
    }

    /// <summary>
    /// Builds the slash-separated path from the root down, for example "Canvas/Panel/Title".
    /// </summary>
    static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

    static void Show(string filter)
    {
        Camera cam = Camera.main;
        // The filter is a plain substring of the path, so "show" with no text lists every object
        // Host.Find returns.
        foreach (GameObject o in Host.Find(o => Path(o).Contains(filter)))
        {
            Vector3 p = o.transform.position;
            string line = Path(o) + "  world " + p;
            // Screen coordinates are added only when there is a main camera, rounded to whole
            // pixels.
            if (cam != null) { Vector3 s = cam.WorldToScreenPoint(p); line += "  screen (" + Math.Round(s.x) + ", " + Math.Round(s.y) + ")"; }
            // The first text found wins, checked in the order Text, TextMesh, InputField.
            string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMesh>()?.text ?? o.GetComponent<InputField>()?.text;
            if (text != null) line += "  text \"" + text + "\"";
            Sprite sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite;
            if (sprite != null) line += "  sprite " + sprite.name;
            Console.WriteLine(line);
        }
    }
}
