/*
 * Builds a small scene with the video-recording overlay, runs half a second of frames and prints
 * the resulting state. That covers the settings name, the tagline's text and colours, the
 * post-processing volume and its effects, and whether the game canvas is shown. The tagline and
 * volume are looked up under the overlay after the run, and each prints as off when not found.
 */
using System;
using Lanbenex.Creative.VideoRecording;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Examples.VideoRecording
{
    /// <summary>Drops the overlay into a small scene, runs a few frames and prints what it did.</summary>
    public static class Program
    {
        public static void Main()
        {
            EngineHost.Reset();
            CreativeVideoRecording overlay = VideoRecordingScene.Build();
            // Half a second of frames runs before anything is read; Time.frameCount below shows
            // how many that was.
            EngineHost.Run(0.5f);

            VideoRecordingSettings settings = CreativeVideoRecording.Settings;
            Console.WriteLine($"settings: {settings.name} (frames run: {Time.frameCount})");

            TagLineWidget tagLine = overlay.GetComponentInChildren<TagLineWidget>();
            Console.WriteLine(tagLine == null
                ? "tagline: off"
                : $"tagline: \"{tagLine.tagLineText.text}\" in {tagLine.tagLineText.font?.name}, text {tagLine.tagLineText.color}, background {tagLine.backgroundImage.color}");

            PostProcessVolume volume = overlay.GetComponentInChildren<PostProcessVolume>();
            // The layer component is read from the scene camera even when no volume exists, but it
            // is used only in the else branch.
            PostProcessLayer layer = VideoRecordingScene.Camera.GetComponent<PostProcessLayer>();
            if (volume == null) Console.WriteLine("post-processing: off");
            else
            {
                // The volume's object layer and the camera's volumeLayer mask are printed
                // together, since a volume affects a camera only when its layer is in that mask.
                Console.WriteLine($"post-processing: volume on layer {volume.gameObject.layer}, camera layer mask {layer.volumeLayer.value}");
                foreach (PostProcessEffectSettings effect in volume.profile.settings)
                    Console.WriteLine($"  {effect.name}: {(effect.enabled.value ? "on" : "off")}");
                // The profile must hold both ColorGrading and Vignette, or the lines that read
                // their values meet null.
                ColorGrading grading = volume.profile.GetSetting<ColorGrading>();
                Console.WriteLine($"  color grading: saturation {grading.saturation.value}, brightness {grading.brightness.value}, contrast {grading.contrast.value}");
                Vignette vignette = volume.profile.GetSetting<Vignette>();
                Console.WriteLine($"  vignette: intensity {vignette.intensity.value}, smoothness {vignette.smoothness.value}");
            }

            // The canvas's enabled flag is all this line reports.
            Console.WriteLine($"game UI: {(VideoRecordingScene.GameCanvas.enabled ? "shown" : "hidden")}");
        }
    }
}
