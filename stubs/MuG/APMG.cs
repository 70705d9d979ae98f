// Stand-in for the MuG logging library (MuG.APMG): each line goes to Unity's log, as an error when flagged so.
using UnityEngine;

namespace MuG
{
    public enum ELogSenderType { AP }

    public static class APMG
    {
        public static void Log(ELogSenderType sender, string message, bool isError)
        {
            if (isError) Debug.LogError($"[{sender}] {message}");
            else Debug.Log($"[{sender}] {message}");
        }
    }
}
