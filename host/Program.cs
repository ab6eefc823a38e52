// The example that plays Unity's part: it builds the first scene and runs the frame loop on typed commands.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// This is null until Start creates it, and Stop uses ?. so it also works before Start.
    /// </summary>
    static GameServer.GameServerStandIn server;
    /// <summary>
    /// The last hover path, never cleared; holding Mouse0 presses the pointer down on it.
    /// </summary>
    static string hovered;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        // The quit flag is checked before each read, and end of input also ends the loop.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        Stop();
    }

    public static void Stop() => server?.Stop();

    /// <summary>Paths, the stand-in server and the first scene's objects; configJson overrides host/GlobalConfig.json.</summary>
    public static void Start(string saveDir, string configJson = null)
    {
        string root = AppContext.BaseDirectory;
        // Climbs from the executable's folder through its parents until one holds
        // host/GlobalConfig.json; that folder becomes root.
        while (!File.Exists(Path.Combine(root, "host", "GlobalConfig.json")))
        {
            root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        }
        Application.streamingAssetsPath = Path.Combine(root, "StreamingAssets");
        Application.persistentDataPath = Directory.CreateDirectory(saveDir).FullName;
        var file = JObject.Parse(File.ReadAllText(Path.Combine(root, "host", "GlobalConfig.json")));
        // Overrides go into a copy, so file keeps the values on disk.
        var cfg = (JObject)file.DeepClone();
        if (configJson != null)
        {
            cfg.Merge(JObject.Parse(configJson));
        }
        // The server keeps the file's account, so a run may sign in with another.
        server = GameServer.GameServerStandIn.Start(new Uri((string)cfg["PathIPAuth"]).Port, (string)file["StrUserName"], (string)file["StrPassWord"]);
        // The server took its port from PathIPAuth, and both URLs now point at it.
        cfg["PathIPLogin"] = cfg["PathIPAuth"] = server.Url;

        // Copies the merged JSON onto a new GlobalConfig by member name, before GameInit is
        // created.
        JsonConvert.PopulateObject(cfg.ToString(), new GameObject("GlobalConfig").AddComponent<GlobalConfig>());
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("GameInit").AddComponent<GameInit>();
        EngineHost.Tick();
    }

    /// <summary>Runs one typed command; every command but wait advances one frame.</summary>
    public static void Command(string line)
    {
        // Splits at the first space only: "click Menu/Start Button" gives the verb click and the
        // argument "Menu/Start Button".
        string[] w = line.Trim().Split(' ', 2);
        string arg = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "click": Report(EngineHost.Click(arg), arg); break;
            case "hover": Report(EngineHost.Hover(arg), hovered = arg); break;
            case "drag":
                string[] d = arg.Split(' ');
                // The last two words are the numbers and the rest is the path: "drag Book Panel
                // 300 0" gives the path "Book Panel".
                string path = string.Join(" ", d, 0, d.Length - 2);
                Report(EngineHost.Drag(path, Num(d[d.Length - 2]), Num(d[d.Length - 1])), path);
                break;
            case "key":
                EngineHost.PressKey(Key(arg));
                // The key is down for this frame and is released before the frame ticked after the
                // switch.
                EngineHost.Tick();
                EngineHost.ReleaseKey(Key(arg));
                break;
            case "hold":
                EngineHost.PressKey(Key(arg));
                // Besides the key, holding Mouse0 presses the pointer on the last hovered path, if
                // there is one.
                if (Key(arg) == KeyCode.Mouse0 && hovered != null)
                {
                    EngineHost.PointerDown(hovered);
                }
                break;
            case "release":
                EngineHost.ReleaseKey(Key(arg));
                if (Key(arg) == KeyCode.Mouse0)
                {
                    EngineHost.PointerUp();
                }
                break;
            case "mouse": EngineHost.SetMousePosition(new Vector2(Num(arg.Split(' ')[0]), Num(arg.Split(' ')[1]))); break;
            // Returns before the closing Tick, so wait advances no extra frame.
            case "wait": EngineHost.Wait(Num(arg)); return;
            case "show": Console.WriteLine(EngineHost.ListActive()); break;
            case "quit": Application.Quit(); return;
            case "": return;
            default: Console.WriteLine("unknown command: " + w[0]); return;
        }
        EngineHost.Tick();
    }

    static void Report(bool done, string path)
    {
        if (!done)
        {
            Console.WriteLine("not found or not active: " + path);
        }
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses the same under any locale; malformed text
    /// throws.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Case-insensitive, so "space" and "Space" both give KeyCode.Space; an unknown name throws.
    /// </summary>
    static KeyCode Key(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s, true);
}
