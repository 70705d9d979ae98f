// The capture SDK's example: the player's part (load, frames, a tap) and a game's calls to the SDK, then the replay sent to
// the Playground service, here its stand-in on 127.0.0.1.
using System;
using System.IO;
using System.Threading.Tasks;
using Playground;
using TalbeVik.Api;
using TalbeVik.Playground.Api;
using TalbeVik.Recording;
using TalbeVik.Settings;
using UnityEngine;

internal static class Program
{
    private static async Task<int> Main(string[] args)
    {
        // The first argument, if given, is the output path; otherwise the replay goes to a file in
        // the temp folder.
        string output = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "talbevik-capture.json");
        EngineHost.Reset();
        // The prefs file is set right after the reset, before the recorder is initialized.
        EngineHost.SetPrefsFile(Path.Combine(Path.GetTempPath(), "talbevik-capture-prefs.json"));

        // What Unity does on load; ReplaySettings is in capture mode, so capture starts with the first frame.
        Recorder.Initialize();
        // This first step runs the frame that starts capture, and IsOn then shows whether it did.
        EngineHost.Step();
        Console.WriteLine($"capture on: {Recorder.IsOn}");

        // Each touch phase gets its own step, so began, moved and ended fall in separate frames.
        // The event is set between the first two frames and the checkpoint between the last two.
        EngineHost.Touch(0, new Vector2(540, 960), TouchPhase.Began);
        EngineHost.Step();
        Events.SetEvent("level_start");
        EngineHost.Touch(0, new Vector2(560, 900), TouchPhase.Moved);
        EngineHost.Step();
        Checkpoint.Random("spawn");
        EngineHost.Touch(0, new Vector2(560, 900), TouchPhase.Ended);
        EngineHost.Step();

        EngineHost.Key(ReplaySettings.Instance.stopCaptureHotKey, true);
        // The replay is read only after a frame has run with the stop hot key down.
        EngineHost.Step();
        var replay = Recorder.LastReplay;
        string json = replay.ToJson();
        File.WriteAllText(output, json);
        // The barrier count is what the message reports as checkpoints.
        Console.WriteLine($"replay '{replay.name}': {replay.frames.Length} frames, {replay.barriers.Length} checkpoint(s), saved to {output}");

        var credentials = PlaygroundCredentials.Instance;
        // The server gets the same email and password that sign in uses below, and the using
        // declaration disposes it when Main returns.
        using var server = new PlaygroundServer(credentials.UserEmail, credentials.UserPassword);
        // The server's address goes into stagingUrl before Users and Replays are created.
        PlaygroundSettings.Instance.stagingUrl = server.BaseUrl;
        Console.WriteLine($"Playground at {PlaygroundSettings.Instance.BaseUrl}");

        // The sign-in token is stored on the shared credentials instance before any replay call is
        // made.
        credentials.UserToken = await new Users().SignInAsync(credentials.UserEmail, credentials.UserPassword);
        Console.WriteLine("signed in");
        var replays = new Replays();
        // First a replay entry named after the capture is created under the package, then the
        // saved JSON is recorded.
        var created = await replays.CreateAsync(credentials.PackageId, replay.name);
        Console.WriteLine($"created replay {created.id}");
        bool recorded = await replays.RecordAsync(credentials.PackageId, json, null);
        Console.WriteLine($"recorded: {recorded}");
        // Every replay listed for the package has its trace fetched from TraceUrl, and the
        // string's length is printed.
        foreach (var shown in (await replays.ShowAsync(credentials.PackageId)).replays)
        {
            string trace = await Replays.GetStringAsync(shown.TraceUrl);
            Console.WriteLine($"replay {shown.id} '{shown.name}': trace {shown.TraceUrl} ({trace.Length} bytes)");
        }

        // The exit code is 0 when recording returned true, and 1 otherwise.
        return recorded ? 0 : 1;
    }
}
