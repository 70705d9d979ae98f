/*
 * Shakes this object's position with DOTween, then puts it back at the fixed world point (0, 0,
 * -10).
 */
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    public class BabyShoppingCamera : MonoBehaviour
    {
        public void ShakeScreen()
        {
            transform.DOShakePosition(.5f, 1, 50, 90, false, true)
                .SetLoops(4, LoopType.Restart).OnComplete(() => transform.position = new Vector3(0, 0, -10)).Play();
        }

        public void ShakeScreenSoft()
        {
            // Ten 0.2 s loops last 2 s. The id lets other code kill the shake early, and OnKill
            // still restores the position.
            transform.DOShakePosition(0.2f,1,3,90f,false,true).SetLoops(10).SetId("screen_shaking").
                OnKill(()=> transform.position = new Vector3(0, 0, -10)).OnComplete(()=> transform.position =new Vector3(0, 0, -10)).Play();
        }
    }
}
