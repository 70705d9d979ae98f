using TalbeVik.DTO;
using TalbeVik.Recording.Internal;
using TalbeVik.Settings;
using UnityEngine;

namespace TalbeVik.Recording
{
    /// <summary>
    /// Turns capture on in capture mode or on the start hot-key, off on the stop hot-key, and feeds
    /// the active capture one frame per update.
    /// </summary>
    internal sealed class Recorder : MonoBehaviour
    {
        public static bool IsOn => RecorderHandler.Active != null;

        /// <summary>
        /// The replay of the capture turned off last.
        /// </summary>
        public static Replay LastReplay { get; private set; }

        [RuntimeInitializeOnLoadMethod]
        public static void Initialize()
        {
            if (FindObjectOfType<Recorder>() == null)
            {
                new GameObject(nameof(Recorder)).AddComponent<Recorder>();
            }
        }

        public static void StartCapture()
        {
            if (!IsOn)
            {
                RecorderHandler.Begin(ReplaySettings.Instance);
            }
        }

        public static void StopCapture()
        {
            if (IsOn)
            {
                LastReplay = RecorderHandler.Active.End();
            }
        }

        private void Start()
        {
            if (StateConfig.Instance.IsCaptureMode)
            {
                StartCapture();
            }
        }

        private void Update()
        {
            var settings = ReplaySettings.Instance;
            if (IsOn && UnityEngine.Input.GetKeyDown(settings.stopCaptureHotKey))
            {
                StopCapture();
            }
            else if (!IsOn && UnityEngine.Input.GetKeyDown(settings.startCaptureHotKey))
            {
                StartCapture();
            }

            if (IsOn)
            {
                RecorderHandler.Active.CaptureFrame();
            }
        }

        private void OnDestroy()
        {
            StopCapture();
        }
    }
}
