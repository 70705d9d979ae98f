// Stand-in for Unity's legacy Animation and AnimationClip: a clip as long as its curves, played on the stand-in clock (nothing is animated).
using System;

namespace UnityEngine
{
    public partial class AnimationClip : Object
    {
        /// <summary>The time of the last key of its curves.</summary>
        public float length { get; private set; }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (curve != null && curve.length > 0) length = Mathf.Max(length, curve[curve.length - 1].time);
        }
    }

    public partial class Animation : Behaviour
    {
        private float m_PlayStart = float.NegativeInfinity;

        public AnimationClip clip { get; set; }

        /// <summary>True from Play until the clip's length has passed in game time.</summary>
        public bool isPlaying => clip != null && Time.time - m_PlayStart < clip.length;

        public bool Play()
        {
            if (clip == null) return false;
            m_PlayStart = Time.time;
            return true;
        }
    }
}
