using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the game as the player starts it: its own PlayerPrefs file, the engine and the
/// scripts' static state cleared, the scenes built by player/, the console captured.
/// </summary>
public class Session : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    public Session(string scene = "Menu", Action<Session> before = null)
    {
        Host.Reset();
        Start(scene, before);
    }

    /// <summary>Starts the player again on the same PlayerPrefs file, after the app quit: the new run
    /// reads what the last one left in the file, and nothing that run left behind gets to write it.</summary>
    public void Restart()
    {
        string kept = File.ReadAllText(prefs);
        Host.Reset();
        File.WriteAllText(prefs, kept);
        Start("Menu", null);
    }

    void Start(string scene, Action<Session> before)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerPrefs.Reload();
        Static(typeof(Flurry), "_flurry", null);
        Static(typeof(ImmersiveMode), "immersiveActive", false);
        Static(typeof(MenuController), "firstTime", true);
        Static(typeof(global::Util), "lastBackButtonClick", 0f);
        global::Util.CURRENT_MAP = -1;
        global::Util.CURRENT_WORLD = 0;
        Console.SetOut(output);
        Scenes.Setup();
        before?.Invoke(this);
        Host.LoadLevel(scene);
        Host.Frame();
    }

    static void Static(Type t, string field, object value) =>
        t.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);

    /// <summary>Everything printed so far; Take also forgets it.</summary>
    public string Out => output.ToString();
    public string Take() { string s = output.ToString(); output.GetStringBuilder().Clear(); return s; }

    public void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
    public void Wait(float seconds) => Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

    public GameObject Find(string name) => Host.Find(o => o.name == name).FirstOrDefault();
    public int Count(string name) => Host.Find(o => o.name == name).Count;
    public Vector3 Screen(GameObject o) => Camera.main.WorldToScreenPoint(o.transform.position);
    public void Tap(GameObject o) { Vector3 p = Screen(o); Run($"tap {p.x:0} {p.y:0}"); }

    /// <summary>Plays a map string as the editor's play button does.</summary>
    public void PlayMap(string map)
    {
        global::Util.CURRENT_MAP = -1;
        global::Util.EDITOR_MAP = map;
        Application.LoadLevel("game");
        Host.Frame();
        Host.Frame();
    }

    /// <summary>A map of rows given top row first, in the map file's format.</summary>
    public static string Map(params string[] rows) =>
        rows[0].Length.ToString("00") + rows.Length.ToString("00") + string.Concat(rows.Reverse());

    public Hero Hero => global::Hero.instance;
    public string Counter => Find("Count").GetComponent<UnityEngine.UI.Text>().text;

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
