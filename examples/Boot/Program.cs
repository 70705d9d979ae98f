using System;
using System.Globalization;
using System.Reflection;
using Boot;
using UnityEngine;

// The player's part: builds the boot scene, runs the clock, and reads one command a line from standard input;
// what the game logs is printed. Commands: click <name>, tap <x> <y>, down|drag|up <x> <y>, key <KeyCode>,
// axis <name> <value>, wait <seconds>, option <SROptions member> [value], quit.
EngineHost.Reset();
EngineHost.SetPrefsFile(Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
BootScene.Build();
EngineHost.Step();
Console.WriteLine("The boot scene is running; the menu shows once the marketing SDK has loaded remote config.");

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Vector2 At() => new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
    switch (words[0])
    {
        case "click":
            if (!EngineHost.Click(words[1])) Console.WriteLine($"No clickable {words[1]} on screen.");
            EngineHost.Step();
            break;
        case "tap":
            EngineHost.PointerDown(At());
            EngineHost.Step();
            EngineHost.PointerUp(At());
            EngineHost.Step();
            break;
        case "down": EngineHost.PointerDown(At()); EngineHost.Step(); break;
        case "drag": EngineHost.PointerMove(At()); EngineHost.Step(); break;
        case "up": EngineHost.PointerUp(At()); EngineHost.Step(); break;
        case "key":
            var key = Enum.Parse<KeyCode>(words[1]);
            EngineHost.Key(key, true);
            EngineHost.Step();
            EngineHost.Key(key, false);
            EngineHost.Step();
            break;
        case "axis": EngineHost.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
        case "wait":
            // Frames take a little real time too, so the web requests the game sends can answer meanwhile.
            int frames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / EngineHost.FrameTime - 1e-4);
            for (int frame = 0; frame < frames; frame++)
            {
                EngineHost.Step();
                System.Threading.Thread.Sleep(1);
            }
            break;
        case "option":
            PropertyInfo property = typeof(SROptions).GetProperty(words[1]);
            if (property != null) property.SetValue(SROptions.Current, Convert.ChangeType(words[2], property.PropertyType, CultureInfo.InvariantCulture));
            else typeof(SROptions).GetMethod(words[1])?.Invoke(SROptions.Current, null);
            break;
        case "quit": return;
        default: Console.WriteLine($"Unknown command: {words[0]}"); break;
    }
}
