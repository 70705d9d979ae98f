/*
 * Drives one side of a trade, the player's or the opponent's as isOpponent says. Start builds 30
 * tradables from the prefab list, all kinematic until thrown; on the player side it ties the first
 * to the hand's rope node and hides the rest. GiveMore, Reject and Trade tween the hand to a
 * button. After that the opponent throws its next tradable, while the player either accepts or
 * does a press-and-toss and then raises OnButtonPressed. ThrowObject tosses the tradable at
 * nextObjectToThrow with DOTween-timed hand moves, and the fourth throw turns soft bodies on and
 * raises OnAllObjectsShown.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace _FidgetTradingMiniGame.Scripts
{
    public partial class PlayerTradingController : MonoBehaviour
    {
        
        /// <summary>
        /// Picks the side: the opponent throws on every button press and wraps after four throws,
        /// while the player side ties the first tradable to the hand's rope and starts the rest
        /// hidden.
        /// </summary>
        public bool isOpponent;
        public List<GameObject> tradePrefabList;
        private GameObject scamObject;
        public Transform hand;
        public Transform handMesh;
        public Transform addMoreButton;
        public Transform rejectButton;
        public Transform acceptButton;
        public Transform objectThrowingPos;
        public Transform allObjectsParent;
        public Transform cameraFrontPoint;
        public bool isHandActive;
        public float handPressedYOffset;
        private float defaultHandY;
        /// <summary>
        /// Index into tradeList and tradeRigidList; the opponent wraps it at 4, the player side
        /// counts on, and ResetAll sets it back to 0.
        /// </summary>
        private int nextObjectToThrow;
        private List<Tradable> tradeList;
        private List<Rigidbody> tradeRigidList;
        private Bounds playerArea;
        public event Action OnAllObjectsShown;
        public Vector3 playerAreaCenter;
        public Vector2 size;
        private int pressCount;
        private Vector3 handDefaultPos;
        public event Action<bool> OnButtonPressed;
        private float animTime;
        public float currentAnimTime;
        public ParticleSystem addButtonParticle;
        public ParticleSystem rejectButtonParticle;
        public ParticleSystem tradeButtonParticle;


        private void Awake()
        {
            tradeList = new List<Tradable>();
            tradeRigidList = new List<Rigidbody>();

            if (!isOpponent)
            {
                // Only the player side records this rest height; the press-and-toss moves the mesh
                // to handPressedYOffset, then twice this height, then back to it.
                defaultHandY = handMesh.localPosition.y;
            }
        }
        
        void Start()
        {
            handDefaultPos = hand.position;
            CreateListObjects();
            // Needs FidgetTradingMiniGame.instance to be set before this Start runs.
            animTime = isOpponent ? FidgetTradingMiniGame.instance.animTimeScam : FidgetTradingMiniGame.instance.animTime;
            if(!isOpponent)
                currentAnimTime = 0.966f / 1.01f / animTime;
            if (isOpponent)
                JumpFidgets();
        }

        public void CreateListObjects()
        {
            // The first tradable's prefab; this index also caps the range for about half of the
            // rest.
            int randomIndex = UnityEngine.Random.Range(0, tradePrefabList.Count);
            GameObject tradeObj = Instantiate(tradePrefabList[randomIndex],
                objectThrowingPos.position, Quaternion.identity, allObjectsParent);
            RopeConnect ropeConnect = null;
            if (!isOpponent)
            {
                // The hand's rope node is moved onto the first tradable, put on layer 14 with
                // gravity on and its position frozen.
                ropeConnect = hand.GetComponentInChildren<RopeConnect>();
                ropeConnect.connectedNode = tradeObj.transform;
                ropeConnect.node.transform.position = ropeConnect.connectedNode.position;
                ropeConnect.node.GetComponent<Rigidbody>().useGravity = true;
                ropeConnect.node.GetComponent<Rigidbody>().gameObject.layer = 14;
                ropeConnect.node.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
            }
            
            tradeList.Add(tradeObj.GetComponent<Tradable>());
            // Makes 29 more, for 30 in all. With r = randomIndex, a coin flip makes each pick from
            // [0, r) or from the whole list. When r = 0, Range(0, 0) returns 0, so the index stays
            // valid.
            for (int i = 1; i < 30; i++)
            {
                
                bool random = UnityEngine.Random.Range(0f, 1f) > 0.5f;
                int prefabIndex = UnityEngine.Random.Range(0, random ? randomIndex : tradePrefabList.Count);
                tradeObj = Instantiate(tradePrefabList[prefabIndex],
                    objectThrowingPos.position, Quaternion.identity, allObjectsParent);
                Tradable tradable = tradeObj.GetComponent<Tradable>();
                tradeList.Add(tradable);
                
                if (!isOpponent)
                {
                    // Player spares start hidden with the soft body off; HandUpAndDown and
                    // ThrowObject activate them one at a time.
                    tradable.DisableSoftbody();
                    tradeObj.SetActive(false);
                }
            }
            foreach (Tradable tradable in tradeList)
                tradeRigidList.Add(tradable.solidBody);
            // Same as EnableSoftbody, but for the first tradable only.
            if (tradeList[0].softbodyEffect != null)
                tradeList[0].softbodyEffect.squashTimer = 0;
            CalculatePlayerArea();
            SkinManager skinManager = new GameObject("Skin Manager").AddComponent<SkinManager>();
            skinManager.ChangeSkin();

            // Every body stays kinematic until Tradable.Throw makes it dynamic.
            DisablePhysic();
        }

        /// <summary>
        /// Another round, as Start left the side: the last round's tradables go and new ones are
        /// made, the hand back at its place.
        /// </summary>
        public void ResetAll()
        {
            // There is nothing to reset until Start has made the tradables.
            if (tradeList.Count == 0) return;

            foreach (Tradable tradable in tradeList)
                Destroy(tradable.gameObject);
            tradeList.Clear();
            tradeRigidList.Clear();
            nextObjectToThrow = 0;
            hand.position = handDefaultPos;
            // Each call also adds another Skin Manager object.
            CreateListObjects();
            if (isOpponent)
                JumpFidgets();
        }

        public void GiveMore()
        {
            HandMove(addMoreButton.position,0);
        }
        public void Reject()
        {
            HandMove(rejectButton.position,1);
            
        }

        public void Trade()
        {
            addButtonParticle.Play();
            HandMove(acceptButton.position,2);
        }

        private void CallNextObject(int index)
        {
            // Throws only when asked for the tradable next in line; other indices are ignored.
            if(nextObjectToThrow == index)
                ThrowObject();
        }
        
        public void DisablePhysic()
        {
            foreach (var rigid in tradeList)
            {
                rigid.solidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                rigid.solidBody.isKinematic = true;
            }
        }

        public void Scam()
        {
            foreach (var rigid in tradeList)
            {
                // Int Range gives each tradable a throwingStrength of 10 to 14.
                rigid.throwingStrength = Random.Range(10, 15);
            }
        }

        public void Accept()
        {
            acceptButton.transform.SetSiblingIndex(8);
            // Accept always works on the first tradable, whatever nextObjectToThrow is; its
            // RopeConnect node is hidden before the throw.
            tradeRigidList[0].gameObject.SetActive(true);
            tradeRigidList[0].GetComponent<RopeConnect>().node.gameObject.SetActive(false);
            OnButtonPressed?.Invoke(true);
            currentAnimTime = isOpponent ? 0 : 1.6f;
            Vector3 vector = objectThrowingPos.position + (Vector3.up * 1.5f);
            tradeList[0].Throw(vector);
        }
        
        private void HandMove(Vector3 buttonPos,int buttonIndex)
        {
            // While pressCount is 4, presses do nothing, not even a particle.
            if (pressCount == 4)
                return;
            switch(buttonIndex)
            {
                case 0:
                    addButtonParticle.Play();
                    break;
                case 1:
                    rejectButtonParticle.Play();
                    break;
                case 2:
                    tradeButtonParticle.Play();
                    break;
            }
            // The target keeps only the button's y and z, shifted by playerAreaCenter, with y then
            // forced to 0.23: a button at (1.2, 0.5, -3) with centre (2, 0, 1) gives (2, 0.23,
            // -2).
            buttonPos.x = 0;
            buttonPos += playerAreaCenter;
            buttonPos.y = 0.23f;
            hand.DOMove(buttonPos, 0.35f).SetUpdate(UpdateType.Fixed).OnComplete(()=>
            {
                // The opponent throws on any button; the player accepts on Trade and does the
                // press-and-toss on the other two.
                if (isOpponent)
                {
                    ThrowObject();
                    return;
                }
                if (buttonIndex == 2)
                    Accept();
                else
                    HandUpAndDown(buttonIndex);
            });
        }

        private void HandUpAndDown(int buttonIndex)
        {
            // Press (0.125 s), lift over the next tradable (0.05 s), return (0.25 s for the hand,
            // 0.15 s for the mesh), then a 15 impulse along the tradable's forward plus up.
            // nextObjectToThrow is read as each callback runs, not when the press began.
            handMesh.DOLocalMove(new Vector3(handMesh.localPosition.x, handPressedYOffset, handMesh.localPosition.z),
                0.125f).SetUpdate(UpdateType.Fixed).OnComplete(
                () =>
                {
                    tradeRigidList[nextObjectToThrow].gameObject.SetActive(true);
                    Vector3 v = tradeRigidList[nextObjectToThrow].transform.position + Vector3.up * 2f;
                    hand.DOMove(v, 0.05f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Fixed);
                    handMesh.DOLocalMove(
                            new Vector3(handMesh.localPosition.x, defaultHandY * 2f, handMesh.localPosition.z), 0.05f)
                        .SetEase(Ease.OutSine)
                        .SetUpdate(UpdateType.Fixed).OnComplete(() =>
                        {
                            hand.DOMove(handDefaultPos, 0.25f).SetEase(Ease.OutSine);
                            handMesh.DOLocalMove(
                                new Vector3(handMesh.localPosition.x, defaultHandY, handMesh.localPosition.z),
                                0.15f).SetEase(Ease.OutSine).OnComplete(() =>
                            {
                                Vector3 forward = tradeList[nextObjectToThrow].transform.forward + Vector3.up;
                                tradeRigidList[nextObjectToThrow].AddForce(forward * 15f, ForceMode.Impulse);
                                // True for Reject, false for GiveMore.
                                OnButtonPressed?.Invoke(buttonIndex == 1);
                            });
                        });
                });
        }
        
        public void ButtonParticle(int buttonIndex)
        {
            switch(buttonIndex)
            {
                case 0:
                    addButtonParticle.Play();
                    break;
                case 1:
                    rejectButtonParticle.Play();
                    break;
                case 2:
                    tradeButtonParticle.Play();
                    break;
            }
        }

        public void JumpFidgets()
        {
            float punchPower;
            int punchIndexStart;
            if(!isOpponent)
            {
                punchIndexStart = 0;
                punchPower = 0.075f;
            }
            else
            {
                // On the opponent side JumpObjectTween first gets 2 or 3 at random with a 0.2
                // punch; the player side gets 0 and 0.075 once.
                punchIndexStart = (UnityEngine.Random.value < 0.5f) ? 2 : 3;
                punchPower = 0.2f;
            }
            
            if (isOpponent)
            {
                JumpObjectTween(punchIndexStart, punchPower);
                // Six more jumps at animTime/8 steps: with animTime 0.8 they fire at 0.1, 0.2 …
                // 0.6 s, each rolling 2 or 3 anew into the captured local.
                for (int i = 1; i < 7; i++)
                {
                    DOVirtual.DelayedCall((animTime/8) * i,() =>
                    {
                        punchIndexStart = UnityEngine.Random.value < 0.5f ? 2 : 3;
                        JumpObjectTween(punchIndexStart, punchPower);
                        
                    });
                }
            }
            else
            {
                JumpObjectTween(punchIndexStart, punchPower);
            }
            
        }

        public void ThrowObject()
        {
            // Copied so the delayed callbacks keep this throw's index after the counter moves on.
            int index = nextObjectToThrow;

            Vector3 vector = objectThrowingPos.position + (Vector3.up * 1.4f);

            if (isOpponent)
            {
                // After a 0.25 s delay the hand hops over the tradable and gives it the impulse.
                // The chained OnComplete fires at the end of the same delay. It throws the
                // tradable, hides the joint's old connected body, clears its constraints and ties
                // it to the hand's rope node.
                DOVirtual.DelayedCall(0.25f, () =>
                    {
                        tradeRigidList[index].gameObject.SetActive(true);
                        Vector3 v = tradeRigidList[index].transform.position + Vector3.up * 2f;
                        hand.DOMove(v, 0.05f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Fixed);
                        handMesh.DOLocalMove(new Vector3(handMesh.localPosition.x, defaultHandY * 2f, handMesh.localPosition.z),
                            0.05f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Fixed).OnComplete(() =>
                        {
                            hand.DOMove(handDefaultPos, 0.25f).SetEase(Ease.OutSine);
                            handMesh.DOLocalMove(new Vector3(handMesh.localPosition.x, defaultHandY * 2f, handMesh.localPosition.z),
                                0.15f).SetEase(Ease.OutSine).OnComplete(() =>
                            {
                                Vector3 forward = tradeList[index].transform.forward + Vector3.up;
                                tradeRigidList[index].AddForce(forward * 15f, ForceMode.Impulse);
                            });
                        });
                    })
                    .OnComplete(() =>
                    {
                        tradeList[index].Throw(vector);
                        tradeRigidList[index].GetComponent<ConfigurableJoint>().connectedBody.gameObject.SetActive(false);
                        tradeRigidList[index].gameObject.layer = 0;
                        tradeRigidList[index].constraints = RigidbodyConstraints.None;
                        tradeRigidList[index].GetComponent<ConfigurableJoint>().connectedBody = hand.GetComponentInChildren<RopeConnect>().node;
                        
                    });
                
                // Raised as soon as the fourth throw is scheduled, before its tweens play.
                if (index == 3)
                {
                    foreach (var relax in tradeList)
                    {
                        relax.EnableSoftbody();
                    }
                    OnAllObjectsShown?.Invoke();
                }
                if(!hand.gameObject.activeSelf)
                    hand.gameObject.SetActive(true);
                nextObjectToThrow++;
                // The opponent cycles through tradables 0 to 3 only.
                if (nextObjectToThrow >= 4) nextObjectToThrow = 0;
                return;
            }
            currentAnimTime = 0;
            // Int Range gives 1 to 3, so wooshClips needs at least four entries and entry 0 is
            // never chosen.
            int randomSound = UnityEngine.Random.Range(1, 4);
            FidgetTradingMiniGame.instance.wooshSoundSource.clip = FidgetTradingMiniGame.instance.wooshClips[randomSound];
            
            Vector3 punch;
            // Punch point: a quarter of the tradable's x scale to its right, at the hand's rest
            // height.
            punch.x = tradeList[index].transform.position.x + (
                tradeList[index].transform.localScale.x * 0.25f);
            punch.y = handDefaultPos.y;
            punch.z = tradeList[index].transform.position.z;
            // SetDelay holds the whole 0.05 s move: at animTime 1 it starts at 0.9 s, while the
            // return to rest below starts at 0.8 s. OnStepComplete (sound, lift, impulse) and
            // OnComplete (throw and rope tie) both run when the move ends.
            hand.DOMove(punch, 0.05f).OnStepComplete(
                () =>
                {
                    FidgetTradingMiniGame.instance.wooshSoundSource.PlayOneShot(FidgetTradingMiniGame.instance.wooshSoundSource.clip);
                    tradeRigidList[index].gameObject.SetActive(true);
                    Vector3 v = tradeRigidList[index].transform.position + Vector3.up * 2f;
                    
                    hand.DOMove(v, 0.05f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Fixed);
                    handMesh.DOLocalMove(new Vector3(handMesh.localPosition.x, defaultHandY * 2f, handMesh.localPosition.z),0.05f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Fixed).OnComplete(() =>
                    {
                        Vector3 forward = tradeList[index].transform.forward + Vector3.up;
                        tradeRigidList[index].AddForce(forward * 15f, ForceMode.Impulse);
                        
                    });
                }).OnComplete(() =>
            {
                tradeList[index].Throw(vector);
                tradeRigidList[index].GetComponent<ConfigurableJoint>().connectedBody.gameObject.SetActive(false);
                tradeRigidList[index].gameObject.layer = 0;
                tradeRigidList[index].constraints = RigidbodyConstraints.None;
                tradeRigidList[index].GetComponent<ConfigurableJoint>().connectedBody = hand.GetComponentInChildren<RopeConnect>().node;
            }).SetDelay(animTime-0.1f);
            Vector3 defPos = handDefaultPos;
            DOVirtual.DelayedCall(animTime * 0.8f,()=>
            {
                hand.DOMove(defPos, 0.2f).SetEase(Ease.OutSine);
            });
            if (index == 3)
            {
                foreach (var relax in tradeList)
                {
                    relax.EnableSoftbody();
                }
                OnAllObjectsShown?.Invoke();
            }
            if (!hand.gameObject.activeSelf)
                hand.gameObject.SetActive(true);
            // No wrap on the player side, so presses walk on through the tradables made in
            // CreateListObjects.
            nextObjectToThrow++;
        }

        public void Deny()
        {
        }
    }
}
