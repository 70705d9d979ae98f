// Stand-in for Unity's Animator integer parameters and IK goals, kept as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public partial class Animator
    {
        private readonly Dictionary<AvatarIKGoal, float> m_IKPositionWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, Vector3> m_IKPositions = new Dictionary<AvatarIKGoal, Vector3>();

        public void SetInteger(int id, int value) => m_Parameters[id] = value;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => m_IKPositionWeights[goal] = value;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => m_IKPositions[goal] = goalPosition;
    }
}
