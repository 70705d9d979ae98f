namespace App.Dynamic
{
    using TalbeVik.Recording;
    using TalbeVik.Recording.Internal;
    using TalbeVik.Settings;
    using UnityEngine;

    /// <summary>
    /// The on-screen capture status, drawn at its anchor.
    /// </summary>
    internal sealed class ReplayWriter : MonoBehaviour
    {
        const float Width = 220f;
        const float Height = 30f;
        const float Margin = 10f;

        public TextAnchor anchor;

        void Awake()
        {
            anchor = HudSettings.Instance.captureHudAnchor;
        }

        void OnGUI()
        {
            // TextAnchor runs row by row: the column is the remainder by 3, the row the quotient.
            var column = (int)anchor % 3;
            var row = (int)anchor / 3;
            var rect = new Rect(
                Margin + column * (Screen.width - Width - 2 * Margin) / 2f,
                Margin + row * (Screen.height - Height - 2 * Margin) / 2f,
                Width,
                Height);
            GUI.Label(rect, Recorder.IsOn ? $"REC frame {RecorderHandler.Active.FrameNumber + 1}" : "Capture off");
        }
    }
}
