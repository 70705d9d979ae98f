// Stand-in for the native video recorder plug-in: modules switched on with their settings, and recorders created from them that record and stop.
using System;
using System.Collections.Generic;
using System.Linq;

public static class RecorderPlugin
{
    public sealed class Module
    {
        public string Name, OutputPath;
        public bool Enabled;
        public int Width, Height, AudioSampleRate, VideoBitrate, AudioBitrate;
        public uint CaptureFramerateMilli, WebcamFramerateMilli;
        public Enum VideoPreset;
    }

    public enum RecorderState { Created, Recording, Stopped }

    public sealed class Recorder
    {
        public Module Settings;
        public RecorderState State;
    }

    private static readonly Dictionary<string, Module> s_Modules = new Dictionary<string, Module>();
    private static readonly Dictionary<IntPtr, Recorder> s_Recorders = new Dictionary<IntPtr, Recorder>();
    private static long s_NextHandle = 0x1000;

    public static void SetModuleEnabled(string moduleName, bool enabled, string outputPath, int width, int height, uint captureFramerateMilli,
        int audioSampleRate, uint webcamFramerateMilli, Enum videoPreset, int videoBitrate, int audioBitrate)
    {
        // Setting a module again ends the videos its recorders were making.
        foreach (Recorder recorder in s_Recorders.Values.Where(r => r.Settings.Name == moduleName && r.State == RecorderState.Recording))
            recorder.State = RecorderState.Stopped;
        s_Modules[moduleName] = new Module
        {
            Name = moduleName, Enabled = enabled, OutputPath = outputPath, Width = width, Height = height,
            CaptureFramerateMilli = captureFramerateMilli, AudioSampleRate = audioSampleRate, WebcamFramerateMilli = webcamFramerateMilli,
            VideoPreset = videoPreset, VideoBitrate = videoBitrate, AudioBitrate = audioBitrate
        };
    }

    /// <summary>A recorder for the last module switched on; none (a zero handle) while no module is on.</summary>
    public static IntPtr CreateRecorder()
    {
        Module module = s_Modules.Values.LastOrDefault(m => m.Enabled);
        if (module == null) return IntPtr.Zero;
        var handle = (IntPtr)s_NextHandle++;
        s_Recorders[handle] = new Recorder { Settings = module };
        return handle;
    }

    public static void Record(IntPtr recorder) => Find(recorder).State = RecorderState.Recording;

    public static void Stop(IntPtr recorder) => Find(recorder).State = RecorderState.Stopped;

    public static Module GetModule(string moduleName) => s_Modules.TryGetValue(moduleName, out Module m) ? m : null;

    public static Recorder GetRecorder(IntPtr recorder) => s_Recorders.TryGetValue(recorder, out Recorder r) ? r : null;

    private static Recorder Find(IntPtr recorder) =>
        GetRecorder(recorder) ?? throw new ArgumentException("No recorder was created with this handle.", nameof(recorder));
}
