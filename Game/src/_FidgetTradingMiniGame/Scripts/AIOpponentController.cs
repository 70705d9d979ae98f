using System.Collections.Generic;
using UnityEngine;
using FidgetTradingRemasteredMiniGame;
using _FidgetTradingMiniGame.Scripts;

namespace _FidgetTradingMiniGame.Scripts
{
    public class AIOpponentController : MonoBehaviour
    {
        public List<GameObject> tradePrefabList; //all of the objects available for trade
        public Transform hand; //the hand used to point to posible options
        public Transform addMoreButton, rejectButton, acceptButton; //3 buttons to interact with the hand pointer
        public bool isHandActive; //is the hand active or not
        public float handPressedYOffset; //the offset in Y value of the hand after clicking on any button
        private float defaultHandY; //default Y value of the hand
        public Transform objectThrowingPos; //the position the AI will throw objects around

        private List<Tradable> tradeList; //the list of objects the AI currently trades

        private void Awake ()
        {
            defaultHandY = hand.transform.localPosition.y; //assign the default Y value of the hand
        }

        //makes a list of objects to trade
        public void CreateListObjects ()
        {
            //reset the hand and make a new list
            hand.transform.localPosition = new Vector3(hand.transform.localPosition.x, defaultHandY, hand.transform.localPosition.z);
            tradeList = new List<Tradable>();
            var objectCount = Random.Range(3, 5); //get random object amount from 3 to 4

            //loop until all the objects of the list are created
            for (var i = 0; i < objectCount; i++)
            {
                // tradePrefabList must hold at least one prefab; with an empty list
                // Random.Range(0, 0) gives 0 and the index throws.
                var generatedObject = Instantiate(tradePrefabList[Random.Range(0, tradePrefabList.Count)], objectThrowingPos.transform); //generate and object from the list in the objectThrowingPos
                var generatedComponent = generatedObject.GetComponent<Tradable>(); //get the Tradable of the generated object
                // Plain assignment, so any earlier OnGiven handler on this Tradable is replaced,
                // not added to.
                generatedComponent.OnGiven = ThrowObject; //on creation add ThrowObject to the Tradable
                tradeList.Add(generatedComponent); //add the created object to the trade list
            }
        }

        //increases the amount of objects the AI has
        public void GiveMore()
        {
            // Needs CreateListObjects to have run first, because tradeList is only created there.
            var generatedObject = Instantiate(tradePrefabList[Random.Range(0, tradePrefabList.Count)], objectThrowingPos.transform); //generate an object from the list in the objectThrowingPos
            var generatedComponent = generatedObject.GetComponent<Tradable>(); //get the Tradable of the generated object
            generatedComponent.OnGiven = ThrowObject; //on creation add ThrowObject to the Tradable
            tradeList.Add(generatedComponent); //add the created object to the trade list
        }

        //moves the hand in Y value
        void HandMove (Vector3 buttonPos)
        {
            // Only Y follows the button; X and Z stay where the hand already was.
            hand.transform.localPosition = new Vector3(hand.transform.localPosition.x, buttonPos.y + handPressedYOffset, hand.transform.localPosition.z);
        }

        //when the AI rejects an offer
        public void Reject ()
        {
            isHandActive = false; //deactivate the hand
            // Accept and Reject both report false, which ButtonPressed treats as the opponent's
            // press, so the game cannot tell them apart. The game is told before the hand moves.
            FidgetTradingMiniGame.instance.ButtonPressed(false); //use function to let the game know the AI has pressed a button giving it the value of false
            HandMove(rejectButton.transform.localPosition); //move the hand
        }

        //when the AI accepts an offer
        public void Accept()
        {
            isHandActive = false; //deactivate this hand
            FidgetTradingMiniGame.instance.ButtonPressed(false); //use function to let the game know the AI has pressed a button giving it the value of false
            HandMove(acceptButton.transform.localPosition); //move the hand 
        }

        //when the AI triggers a throw
        public void ThrowObject ()
        {
            // One random item is kept and gets a softer push, while the rest are launched; with an
            // empty list the loop does nothing.
            var index = Random.Range(0, tradeList.Count); //get a random index

            //loop until all the objects of the list are thrown in various directions
            for (var i = 0; i < tradeList.Count; i++)
            {
                if (i != index)
                {
                    // Impulse is (0, 50, 50) here and (0, 10, 25) for the kept item. Every
                    // Tradable needs a Rigidbody, and the kept one also a Saveable.
                    tradeList[i].GetComponent<Rigidbody>().AddForce(Vector3.up * 50 + Vector3.forward * 50, ForceMode.Impulse);
                }
                else
                {
                    tradeList[index].GetComponent<Saveable>().isSaved = true;
                    tradeList[index].GetComponent<Rigidbody>().AddForce(Vector3.forward * 25 + Vector3.up * 10, ForceMode.Impulse);
                }
            }
        }
    }
}
