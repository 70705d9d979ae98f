using System;
using TalbeVik.DTO;
using UnityEngine;

namespace TalbeVik.Recording.Internal
{
    /// <summary>
    /// Runs the recording session: advances its clock each frame, moves to the next video record
    /// when due, reports progress and stops at the end of the replay.
    /// </summary>
    internal sealed class MultiRecorder : MonoBehaviour
    {
        public static MultiRecord multiRecord;
        public static Record recording;
        public static IntPtr pointer;

        private void Update()
        {
            var session = multiRecord;
            if (session == null || !session.IsRecording)
            {
                return;
            }

            session.millisecondsSinceStart += (long)(UnityEngine.Time.unscaledDeltaTime * 1000f);
            session.MoveToNextVideoRecord();
            var progress = Mathf.Clamp01((float)session.millisecondsSinceStart / session.DurationMilliseconds);
            session.ReportProgressIfNeeded(progress);
            if (progress >= 1f)
            {
                session.StopRecording();
            }
        }
    }

    /// <summary>
    /// While a recording runs, capture behaviours may look up the scene's objects.
    /// </summary>
    internal static class UnityObjectCaptureBehaviour
    {
        public static bool AllowedToFindObjectsOfType;
    }

    internal static class ObjectCaptureBehaviourManager
    {
        public static bool AllowFetchObjectCaptureBehaviours;
    }
}
