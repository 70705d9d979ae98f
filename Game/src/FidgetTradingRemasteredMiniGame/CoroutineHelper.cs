using System.Collections;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame
{
    /// <summary>
    /// Runs coroutines on an object of its own, made at first use, so they go on whatever becomes
    /// of the object that started them.
    /// </summary>
    public class CoroutineHelper : MonoBehaviour
    {
        private static CoroutineHelper _instance;

        public static CoroutineHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("CoroutineHelper").AddComponent<CoroutineHelper>();
                }
                return _instance;
            }
        }

        public Coroutine StartRegisteredCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }
    }
}
