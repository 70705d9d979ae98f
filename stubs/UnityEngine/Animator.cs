// Stand-in for Unity's Animator: parameters, speed, the state asked to play, the look-at settings and IK goals of the
// IK pass, as plain state the project sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public partial class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        private readonly Dictionary<AvatarIKGoal, float> m_IKPositionWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, Vector3> m_IKPositions = new Dictionary<AvatarIKGoal, Vector3>();
        internal string m_State;
        internal float m_LookAtWeight;
        internal Vector3 m_LookAtPosition;

        public float speed { get; set; } = 1f;

        /// <summary>
        /// This uses the .NET string hash, so the ids differ from the ones Unity's StringToHash
        /// gives.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        /// <summary>
        /// Any id is stored here; Unity warns when the controller has no such parameter.
        /// </summary>
        public void SetTrigger(int id) => m_Parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value) => m_Parameters[id] = value;
        public void SetBool(string name, bool value) => m_Parameters[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Parameters[id] = value;
        public void SetInteger(string name, int value) => m_Parameters[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Parameters[id] = value;
        public float GetFloat(int id) => m_Parameters.TryGetValue(id, out object v) ? (float)v : 0f;
        public void Play(string stateName) => m_State = stateName;
        public void SetLookAtWeight(float weight) => m_LookAtWeight = weight;
        public void SetLookAtPosition(Vector3 lookAtPosition) => m_LookAtPosition = lookAtPosition;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => m_IKPositionWeights[goal] = value;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => m_IKPositions[goal] = goalPosition;
    }
}
