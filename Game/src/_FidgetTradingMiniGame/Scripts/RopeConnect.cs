using UnityEngine;

namespace _FidgetTradingMiniGame.Scripts
{
    //a rope whose end node stays on the object tied to it
    public class RopeConnect : MonoBehaviour
    {
        public Transform connectedNode; //the object tied to the rope's end
        public Rigidbody node; //the rope's end

        private void LateUpdate()
        {
            if (connectedNode != null)
                node.transform.position = connectedNode.position;
        }
    }
}
