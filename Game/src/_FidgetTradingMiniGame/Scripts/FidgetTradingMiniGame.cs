using System.Linq;
using DG.Tweening;
using Deform;
using FidgetTradingRemasteredMiniGame;
using UnityEngine;

namespace _FidgetTradingMiniGame.Scripts
{
    public class FidgetTradingMiniGame : BaseMiniGame
    {
        public static FidgetTradingMiniGame instance; //the minigame in play

        [Header("General")]
        public PlayerTradingController playerTrading; //the player trading controller
        public PlayerTradingController aiController; //the AI controller

        public Transform table; //the table that the fidget is on top of
        public Transform getter; //the pointer used in the tutorial level and the creative level
        public Transform getterPos; //the possitions the getter will go through and stop to provoke a player input
        public bool isTurnPlayer; //is it player turn or not to use the coloured indicator
        private bool getterActive; //is the getter active or not

        [Header("Scenario")]
        public bool isCreativeLevel;
        private float zPos;

        public bool isScamScenario; //is a scam scenario going to occur this time or not
        public bool isOpponentScamScenario; //if true the scam will occur when the opponent is explaining. if false it will occur when the player has something to say
        private bool isDeny; //if the player rejected the deals
        public bool showScamImmediate; //use on immediate show
        
        //coloured indicator keys to imitate player buttons for debugging
        [Header("Keys")]
        public KeyCode Accept;
        public KeyCode Reject;
        public KeyCode More;
        public KeyCode Throw;

        //coloured indicator keys to imitate opponent buttons for debugging
        [Header("OpponentKeys")]
        public KeyCode OAccept;
        public KeyCode OReject;
        public KeyCode OMore;
        public KeyCode OThrow;
        [Header("Debug")]
        public KeyCode Deny;
        public KeyCode Trade;

        [Header("Movement")]
        public bool useIt;
        public float speed;
        public float distance;
        private Vector3 handDefaultPos;

        [Header("Animation")]
        public float animTime; //the player's throw animation time
        public float animTimeScam; //the opponent's throw animation time

        [Header("Sound")]
        public AudioSource wooshSoundSource;
        public AudioClip[] wooshClips;

        private bool isTradeDone; //has the deal been closed

        //awake actions and any recipe actions
        private void Awake()
        {
            instance = this;
            playerTrading.OnButtonPressed += PlayerTrading_OnButtonPressed;
            // Captured once so each scam throw can put the opponent hand back at this position.
            handDefaultPos = aiController.hand.transform.localPosition;
        }

        //when we want the minigame to start
        protected override void OnMiniGameStart()
        {
            // The object is reused when the level comes round again, so both sides are put back
            // and the deal is open again.
            playerTrading.ResetAll();
            aiController.ResetAll();
            isTradeDone = isDeny = false;

            // Runs before the getter setup, so an immediate scam throws at start whether or not
            // this is a creative level.
            if (showScamImmediate && isScamScenario) //if we have a scam scenario but the user wants to show the scam instantly
            {
                if (isOpponentScamScenario)
                {
                    aiController.ThrowObject();
                }
                else
                {
                    playerTrading.ThrowObject();
                }
            }
            //get a random position for the getter if its the a tutorial or creative level and enable the renderer
            if (isCreativeLevel)
            {
                // X lands between -4.5 and 4.5 and Z between -2 and -0.5; Y is kept.
                getterPos.transform.position = new Vector3(Random.Range(-4.5f, 4.5f), getterPos.transform.position.y, Random.Range(-0.5f, -2f));
                getter.GetComponent<Renderer>().enabled = true;
                // getterActive is never cleared in this class, so from here on
                // ButtonPressed(false) does nothing.
                getterActive = true;
            }
        }

        //the player's trade or reject closes the deal (true) and ends the minigame; wanting more does not
        private void PlayerTrading_OnButtonPressed(bool isDealClosed)
        {
            if (!isDealClosed || isTradeDone)
                return;
            isTradeDone = true;
            FinishMiniGame(1f);
        }

        //when we have a scam scenario
        public void Scam()
        {
            if (isOpponentScamScenario)
            {
                // Each cycle waits 1.25s, swings the hand for 0.35s then 0.45s, then throws and
                // resets: 2.05s in all. The start angles are read once, when Scam is called, so
                // every cycle uses the same values.
                DOTween.Sequence()
                    .AppendInterval(1.25f)
                    .Append(DOVirtual.Float(0f, aiController.hand.transform.localEulerAngles.z + 45f, 0.35f, val =>
                    {
                        // Builds the whole local rotation from a Z angle, so any X or Y rotation
                        // of the hand is dropped.
                        aiController.hand.transform.localRotation = Quaternion.AngleAxis(val, new Vector3(0, 0, 1));
                    }))
                    .Append(DOVirtual.Float(aiController.hand.transform.localEulerAngles.z + 45f, aiController.hand.transform.localEulerAngles.z + -45f, 0.45f, val =>
                    {
                        aiController.hand.transform.localRotation = Quaternion.AngleAxis(val, new Vector3(0, 0, 1));
                    }).OnComplete(() => { aiController.ThrowObject(); aiController.hand.transform.localPosition = handDefaultPos; }))
                    .Play()
                    .SetLoops(-1);
            }
            else
            {
                FidgetTradingMiniGame.instance.playerTrading.GiveMore();
            }
        }

        //if the player has interacted with the minigame
        public void ButtonPressed (bool isPlayer)
        {
            // isDeny starts each round false and is only set true in this method, so outside scams
            // the first press asks the opponent for more and every later press throws.
            if (isPlayer)//player starts by default
            {
                if (isScamScenario && isOpponentScamScenario)//if we have a scam scenario and the scam must appear on the opponent
                {
                    if (showScamImmediate) //immediate scam on the opponent
                    {
                        ThrowFromOpponent();
                        // Cleared so the immediate throw fires only on the first press.
                        showScamImmediate = false;
                    }
                    else if (isDeny)//deny the AI
                    {
                        ThrowFromPlayer();
                    }
                }
                else if (isScamScenario)//scam scenario is or will appear on the throw phase
                {
                    ThrowFromPlayer();
                }
                else if (isDeny) //deny the AI
                {
                    ThrowFromPlayer();
                }
                else//not scam
                {
                    isDeny = true;
                    OpponentWantsMore();
                }
            }
            else if(getterActive == false) //player won't start so scam scenario or not the opponent will provoke a choice.
            {
                if (showScamImmediate) //if a immediate scam must be executed
                {
                    ThrowFromPlayer();
                    showScamImmediate = false;
                    // Return stops the same press from also running the scam or deny steps below.
                    return;
                }
                if (isScamScenario)//scam appears at the player turn not the start
                {
                    if (isOpponentScamScenario)//scam arrives at the throw phase
                    {
                        if (isDeny)
                        {
                            ThrowFromPlayer();
                        }
                        else
                        {
                            isDeny = true;
                            OpponentWantsMore();
                        }
                    }
                    else//scam arrives at the opponent phase
                    {
                        ThrowFromOpponent();
                    }
                    // Return keeps scam rounds out of the plain deny path below.
                    return;
                }
                if (isDeny)//not scam scenario and the player wants to throw
                {
                    ThrowFromPlayer();
                }
                else//not scam and no throw so opponent starts
                {
                    isDeny = true;
                    OpponentWantsMore();
                }
            }
        }

        //update function to check inputs from keyboard coloured indicator
        private void Update()
        {
            /*NOTES
             * You can use this keyboard indicator to check the debug cases for the minigame
             */
            if (Input.GetKeyDown(Accept))
            {
                // Each key is checked on its own, so several actions can fire in the same frame.
                PlayerAcceptDeal();
            }

            if (Input.GetKeyDown(Reject))
            {
                PlayerReject();
            }

            if (Input.GetKeyDown(More))
            {
                PlayerWantsMore();
            }

            if (Input.GetKeyDown(Throw))
            {
                ThrowFromPlayer();
            }

            if (Input.GetKeyDown(OAccept))
            {
                OpponentAcceptDeal();
            }

            if (Input.GetKeyDown(OReject))
            {
                OpponentReject();
            }

            if (Input.GetKeyDown(OMore))
            {
                OpponentWantsMore();
            }

            if (Input.GetKeyDown(OThrow))
            {
                ThrowFromOpponent();
            }
        }
        
        //input for the player
        private void PlayerInput()
        {
            if (FidgetTradingMiniGame.instance.useIt == false || transform.parent.GetComponent<AIOpponentController>().isHandActive == true)
            {
                return;
            }

            zPos = playerTrading.hand.transform.localPosition.z;

            var horizontalInput = Input.GetAxis("Horizontal");
            var verticalInput = Input.GetAxis("Vertical");

            if (horizontalInput == 0 && verticalInput == 0)
            {
                playerTrading.StopHand();
            }

            var movement = new Vector3(horizontalInput, 0, 0);
            playerTrading.hand.transform.localPosition += (movement * speed * Time.deltaTime);
        }
        
        //player input functions which will act on the fidget and stop moving once done
        private void PlayerWantsMore()
        {
            playerTrading.GiveMore();
        }
        private void PlayerReject()
        {
            playerTrading.Reject();
        }

        private void PlayerAcceptDeal()
        {
            playerTrading.Trade();
        }

        //AI input functions which will act on the fidget and stop moving once done
        private void OpponentWantsMore()
        {
            aiController.GiveMore();
        }

        private void OpponentReject()
        {
            aiController.Reject();
        }

        private void OpponentAcceptDeal()
        {
            aiController.Trade();
        }

        //throw functions to throw a random object from a set after the player or AI actions
        private void ThrowFromOpponent()
        {
            // These go straight to the controllers, bypassing ButtonPressed, so showScamImmediate,
            // isDeny and getterActive are neither checked nor changed.
            aiController.ThrowObject();
        }
        private void ThrowFromPlayer()
        {
            playerTrading.ThrowObject();
        }
    }
}
