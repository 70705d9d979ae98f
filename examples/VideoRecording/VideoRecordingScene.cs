using Lanbenex.Creative.VideoRecording;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Examples.VideoRecording
{
    /// <summary>
    /// The scene the studio records in: a camera, the game's canvas, and the creative video recording overlay. The prefabs and
    /// fonts the settings asset points at are made here (placeholders) and parked under an inactive holder, as assets outside the scene.
    /// </summary>
    public static class VideoRecordingScene
    {
        public static Camera Camera { get; private set; }
        public static Canvas GameCanvas { get; private set; }

        public static CreativeVideoRecording Build()
        {
            Camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>();
            GameCanvas = new GameObject("GameCanvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
            new GameObject("PlayButton", typeof(RectTransform), typeof(Image), typeof(Button)).transform.SetParent(GameCanvas.transform, false);

            Transform assets = new GameObject("Assets").transform;
            assets.gameObject.SetActive(false);

            var volume = new GameObject("PostProcessVolume").AddComponent<PostProcessVolume>();
            volume.transform.SetParent(assets, false);
            volume.isGlobal = true;
            volume.sharedProfile = ScriptableObject.CreateInstance<PostProcessProfile>();

            var tagLine = new GameObject("TagLineWidget", typeof(RectTransform), typeof(Canvas)).AddComponent<TagLineWidget>();
            tagLine.transform.SetParent(assets, false);
            tagLine.backgroundImage = new GameObject("Background", typeof(RectTransform)).AddComponent<Image>();
            tagLine.backgroundImage.transform.SetParent(tagLine.transform, false);
            tagLine.tagLineText = new GameObject("Text", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
            tagLine.tagLineText.transform.SetParent(tagLine.transform, false);

            VideoRecordingSettings settings = CreativeVideoRecording.Settings;
            settings.postProcessingSettings.postProcessVolumePrefab = volume;
            settings.postProcessingSettings.postProcessResources = ScriptableObject.CreateInstance<PostProcessResources>();
            settings.tagLineSettings.tagLineWidgetPrefab = tagLine;
            settings.tagLineSettings.arialFontAsset = new TMP_FontAsset { name = "Arial" };
            settings.tagLineSettings.arialRoundedFontAsset = new TMP_FontAsset { name = "Arial Rounded" };
            settings.tagLineSettings.calibriFontAsset = new TMP_FontAsset { name = "Calibri" };
            settings.tagLineSettings.impactFontAsset = new TMP_FontAsset { name = "Impact" };

            return new GameObject("CreativeVideoRecording").AddComponent<CreativeVideoRecording>();
        }
    }
}
