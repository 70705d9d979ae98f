/*
 * Runs a tap-to-pop round on a clone of a pop-it prefab. Awake first reads the prefab's bubbles to
 * count them and set two skins. It then clones the prefab under this object and keeps the clone's
 * bubbles as the list that taps, resets and sound timing use. The first press only starts the
 * round; each later press on the pop-it layer turns the clone a little and pops the bubble hit,
 * and the pop that reaches the total ends the game once. Each frame, a random extra sound is timed
 * off the first bubble.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _FidgetPopItMiniGame.Scripts
{
    public class FidgetPopItMiniGame : BaseMiniGame
    {
        public GameObject popItPrefab;
        public Transform popItCameraFrontPos;
        public LayerMask popItLayer;
        public float rotateStrength;
        public AudioSource popitSoundSource;
        public List<AudioClip> popitSoundClips;

        private static int _nextPopItIndex = 0;

        private List<PopitItem> _popItItemList;
        private Transform _popItOfLevel;
        private RaycastHit hit;
        /// <summary>
        /// Grows only for unpopped bubbles, so it meets totalPopitItemCount exactly once per round.
        /// </summary>
        private int poppedItemCount;
        private bool isStarted;
        private bool isFinished;
        private int totalPopitItemCount;
        private bool isPressed;
        private Vector3 initialEulerAngle;
        private void Awake()
        {
            GetPopperItems();
            CreateLevelPopIt();
        }

        void Update()
        {
            SoundTiming();
            if (isPressed) return;

            if (Input.GetMouseButtonDown(0))
            {
                if (!isStarted)
                {
                    OnMiniGameStart();
                    // Set after OnMiniGameStart, which clears isStarted; in the other order the
                    // flag would end false and every press would restart the round.
                    isStarted = !isStarted;
                    return;
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100f, popItLayer))
                {
                    // One Lerp step per press: at deltaTime 0.02 and rotateStrength 10 the pop-it
                    // turns a fifth of the way toward the new rotation.
                    RotatePopIt(ray.direction);
                    PopItem(hit.collider.GetComponentInParent<PopitItem>());
                }
            }   
            
        }

        int randomPlayingSoundTimeIndex = 0;
        int randomPlayingSoundTimeIndexInterval = 20;
        int randomPlayingSoundTimeIndexMax = 35;
        void SoundTiming()
        {
            if(randomPlayingSoundTimeIndex == 0 && _popItItemList[0].isPopped && _popItItemList[0].popItItemAnim.isPlaying == false)
            {

                // Int Range excludes the max, so this is 20 to 34 and the clip index below is 0 to
                // 14; popitSoundClips needs 15 clips.
                randomPlayingSoundTimeIndex = Random.Range(randomPlayingSoundTimeIndexInterval, randomPlayingSoundTimeIndexMax);
            }

            if (randomPlayingSoundTimeIndex != 0 )
            {
                Debug.Log(_popItItemList[0].popItItemAnim.GetComponent<AudioSource>().time);
                // For example, a picked 27 plays clip 7 once bubble 0's AudioSource position
                // passes 1.5 s; the reset to 0 lets a new pick follow.
                if (_popItItemList[0].popItItemAnim.GetComponent<AudioSource>().time > 1.5f)
                {
                    popitSoundSource.clip = popitSoundClips[randomPlayingSoundTimeIndex - randomPlayingSoundTimeIndexInterval];
                    popitSoundSource.Play();
                    randomPlayingSoundTimeIndex = 0;
                }
                
            }

            
        }

        /// <summary>
        /// A bubble pops once, with its animation and sound; a tap on the pop-it's body only turns
        /// it. The last bubble wins.
        /// </summary>
        void PopItem(PopitItem item)
        {
            if (item == null || item.isPopped) return;

            item.PopItPressAnim();
            item.popItItemAnim.GetComponent<AudioSource>().Play();
            poppedItemCount++;
            if (poppedItemCount == totalPopitItemCount)
            {
                EndGame();
            }
        }

        private void EndGame()
        {
            // The last pop and SkipMiniGame both come here; the flag, cleared in OnMiniGameStart,
            // lets FinishMiniGame run once per round.
            if (isFinished) return;
            isFinished = true;
            FinishMiniGame(1f);
        }

        void RotatePopIt(Vector3 rayDirection)
        {
            Vector3 direction = (rayDirection - popItCameraFrontPos.forward);
            Quaternion rotation = Quaternion.LookRotation(direction);

            _popItOfLevel.rotation = Quaternion.Lerp(_popItOfLevel.rotation, rotation, Time.deltaTime * rotateStrength);
        }

        void GetPopperItems()
        {
            var index = 0;
            Popit popit = popItPrefab.GetComponentInChildren<Popit>();
            // Taken from the Popit's child count, so the skins go to list entries count-1 and
            // count-2.
            index = popit.transform.childCount - 1;
            MaterialChange materialChange = new GameObject("Material Change").AddComponent<MaterialChange>();
            materialChange.popit = popit.transform;
            _popItItemList = new List<PopitItem>(popit.GetComponentsInChildren<PopitItem>());
            totalPopitItemCount = _popItItemList.Count;
            _popItItemList[index].GetComponentInChildren<SkinSetter>().SetSkin(0);

            index--;

            // Int Range(1,4) gives skin 1, 2 or 3, never the 0 set above.
            _popItItemList[index].GetComponentInChildren<SkinSetter>().SetSkin(Random.Range(1,4));
        }

        private void CreateLevelPopIt()
        {
            _popItOfLevel = Instantiate(popItPrefab, transform).transform;
            // The bubbles tapped and timed are the level copy's.
            _popItItemList = new List<PopitItem>(_popItOfLevel.GetComponentsInChildren<PopitItem>());
        }
        
        protected override void OnMiniGameStart()
        {
            // The object is reused when the level comes round again, so its pop-it is turned back
            // with every bubble unpopped, and the first tap (which runs this too) starts play.
            foreach (PopitItem item in _popItItemList)
                item.isPopped = false;
            // Undoes last round's RotatePopIt turns.
            _popItOfLevel.localRotation = popItPrefab.transform.localRotation;
            poppedItemCount = randomPlayingSoundTimeIndex = 0;
            isStarted = isFinished = false;
        }

        private void OnDestroy()
        {
        }

        public override void SkipMiniGame()
        {
            EndGame();
        }
    }
}
