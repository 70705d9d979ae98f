using DG.Tweening;
using UnityEngine;

namespace _FidgetTradingMiniGame.Scripts
{
    public partial class PlayerTradingController
    {
        //the area of the table in front of this side: size.x wide and size.y deep around playerAreaCenter
        private void CalculatePlayerArea()
        {
            playerArea = new Bounds(playerAreaCenter, new Vector3(size.x, 0f, size.y));
        }

        //stops the hand where it is
        public void StopHand()
        {
            hand.DOKill();
        }

        //makes the fidgets from the start index on hop up by the punch power, in an eighth of the animation time
        private void JumpObjectTween(int punchIndexStart, float punchPower)
        {
            for (int i = punchIndexStart; i < tradeList.Count; i++)
            {
                tradeList[i].transform.DOPunchPosition(Vector3.up * punchPower, animTime / 8f);
            }
        }
    }
}
