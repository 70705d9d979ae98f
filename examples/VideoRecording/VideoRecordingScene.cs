using Lanbenex.Creative.VideoRecording;
using UnityEngine;
using UnityEngine.UI;

namespace Examples.VideoRecording
{
    /// <summary>
    /// The scene the studio records in: a camera, the game's canvas, and the creative video recording overlay, which brings its
    /// prefabs and fonts from its settings asset.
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

            return new GameObject("CreativeVideoRecording").AddComponent<CreativeVideoRecording>();
        }
    }
}
