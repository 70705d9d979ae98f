/*
 * Runs the fruit-cutting round. After a one-second delay, InitializeGame picks the knife and
 * FruitPool for the stored Level (0–4), wires each fruit's OnCreated to CreateFruit, and lets
 * CreateFruit try once per fruit to place an obstacle. Each later Cut either slices the closest
 * fruit through CuttingRoutine, which reports progress and then success through onFinished(true),
 * or crashes on an obstacle, at once or through HitRoutine, and reports onFinished(false). The
 * isCutting, isHit and isCrashed flags gate input between these routines, and ResetAll clears the
 * last two for the next round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;

namespace Minigame.FruitCutting
{

    public class GameLogic : MonoBehaviour
    {
        [SerializeField]
        public FruitPool FruitPool;
        [SerializeField]
        public Transform GameContainer;

        [SerializeField]
        public CameraMover CameraMover;
        [SerializeField]
        public Transform Knife;
        [SerializeField] public Animator knifeAnimator;

        Stack<Fruit> tempFruits;

        int _fruitCount;
        /// <summary>
        /// Counted before obstacle placement; CheckGame both compares FruitPool.FruitCount with it
        /// and divides by it.
        /// </summary>
        int _initialFruitCount;

        bool isCrashed;

        // Reported by the mini-game: slices add to it, a crash sets it to 1
        internal float Progress { get; set; }

        /// <summary>
        /// Stored in ES3's archived file under "First Crash"; get and set both apply % 5, e.g.
        /// setting 7 stores 2, so a nonnegative value reads back as 0–4.
        /// </summary>
        internal int Level
        {
            get
            {
                return ES3.Load<int>("First Crash", ES3.ArchivedFilePath) % 5;
            }
            set
            {
                ES3.Save<int>("First Crash", value % 5, ES3.ArchivedFilePath);
            }
        }

        internal event Action<bool> onFinished;
        /// <summary>
        /// Carries FruitPool.FruitCount / _initialFruitCount after each CuttingRoutine cut that
        /// does not finish the round.
        /// </summary>
        internal event Action<float> onPercentageChanged;
        internal event Action onFruitSlashed;
        internal event Action onCrashed;

        bool isCreating;
        bool obstaclePlaced;
        bool haveObstacle;
        bool isCutting;
        /// <summary>
        /// Set when a non-immediate Cut meets an obstacle and cleared only by ResetAll, so Cut
        /// ignores input for the rest of the round.
        /// </summary>
        bool isHit;

        void OnEnable()
        {
        }

        internal void OnDisable()
        {
        }

        void Awake()
        {
        }

        internal void ResetAll()
        {
            // isCutting is left alone here; it returns to false only when the running routine
            // ends.
            isCrashed = isHit = false;
            CameraMover.transform.localPosition = Vector3.zero;
        }

        internal void InitializeGame()
        {
            // The routine spans several frames, so the pool, the knife animator and the counts are
            // not ready when this returns.
            StartCoroutine(DelayedStart(1f));
        }
        System.Collections.IEnumerator DelayedStart(float delay)
        {
            // Levels 2–4 swap in a knife found by name under GameContainer, while levels 0 and 1
            // keep the assigned Knife; the animator is then read from whichever knife is used.
            if (Level == 2) Knife = GameContainer.Find("knife_aluminyum");
            if (Level == 3) Knife = GameContainer.Find("knife_ahsap");
            if (Level == 4) Knife = GameContainer.Find("knife_seramik");

            Knife.gameObject.SetActive(true);
            knifeAnimator = Knife.GetComponent<Animator>();

            GameContainer.gameObject.SetActive(true);
            yield return new WaitForSeconds(delay);
            // Levels 0 and 1 share the first pool under Container, and each level from 2 on uses
            // the pool at Level - 1, e.g. level 4 takes the fourth.
            FruitPool = GameContainer.Find("Container").GetComponentsInChildren<FruitPool>()[Level == 0 ? 0 : Level - 1];
            FruitPool.gameObject.SetActive(true);
            GameContainer.Find("Container").gameObject.SetActive(true);
            FruitPool.ResetAll();

            CameraMover.Initialize();

            // Removed first, so a fruit has one CreateFruit handler however many rounds are run.
            // The spares are included, so placing the obstacle feeds the stack.
            foreach (var item in FruitPool.GetComponentsInChildren<Fruit>(true))
            {
                item.OnCreated -= CreateFruit;
                item.OnCreated += CreateFruit;
            }

            // The setup is the same for every level. With isCreating false, each call below only
            // tries to place an obstacle; placing it feeds the stack through the generation branch.
            if (FruitPool != null && Level == 0)
            {
                // Taken before the CreateFruit calls, so anything that obstacle placement adds is
                // not part of the total that CheckGame finishes on.
                _initialFruitCount = FruitPool.CurrentFruits.Count;
                _fruitCount = _initialFruitCount;
                foreach (Fruit item in FruitPool.GetComponentsInChildren<Fruit>())
                {
                    // One placement attempt per active Fruit, all at height index CurrentHeight -
                    // 1; attempts are skipped once ObstaclePlaced finds an OBSTACLE at the level's
                    // slot.
                    CreateFruit(FruitPool.CurrentHeight - 1);
                }
                isCreating = false;
            }

            if (FruitPool != null && Level == 1)
            {
                _initialFruitCount = FruitPool.CurrentFruits.Count;
                _fruitCount = _initialFruitCount;
                foreach (Fruit item in FruitPool.GetComponentsInChildren<Fruit>())
                {
                    CreateFruit(FruitPool.CurrentHeight - 1);
                }
                isCreating = false;
            }


            if (FruitPool != null && Level == 2)
            {
                _initialFruitCount = FruitPool.CurrentFruits.Count;
                _fruitCount = _initialFruitCount;
                foreach (Fruit item in FruitPool.GetComponentsInChildren<Fruit>())
                {
                    CreateFruit(FruitPool.CurrentHeight - 1);
                }
                isCreating = false;
            }
            if (FruitPool != null && Level == 3)
            {
                _initialFruitCount = FruitPool.CurrentFruits.Count;
                _fruitCount = _initialFruitCount;
                foreach (Fruit item in FruitPool.GetComponentsInChildren<Fruit>())
                {
                    CreateFruit(FruitPool.CurrentHeight - 1);
                }
                isCreating = false;
            }

            if (FruitPool != null && Level == 4)
            {
                _initialFruitCount = FruitPool.CurrentFruits.Count;
                _fruitCount = _initialFruitCount;
                foreach (Fruit item in FruitPool.GetComponentsInChildren<Fruit>())
                {
                    CreateFruit(FruitPool.CurrentHeight - 1);
                }
                isCreating = false;
            }
        }

        /// <summary>
        /// While isCreating is false, this only tries to place an obstacle. The generation branch
        /// runs for the calls that arrive while isCreating is true, which this class sets only
        /// around CreateObstacle: the placed obstacle's OnCreated, then each fed fruit's.
        /// </summary>
        void CreateFruit(int heightIndex)
        {

            if (!isCreating)
            {
                // The second argument is true only when CurrentHeight is 0; see CanBeObstacle.
                int index = FruitPool.GetRandomFruitIndex(heightIndex, CanBeObstacle(FruitPool.CurrentHeight));

                // Needs the picked fruit's Rotation to equal (0, 180, 0) within Unity's Vector3 ==
                // tolerance; the obstacle then goes one index above the pick.
                if (FruitPool.CurrentFruits[index].Rotation == Vector3.up * 180 && !ObstaclePlaced(0))
                {
                    isCreating = true;

                    PlayerPrefs.SetInt("Obstacle Placed", 1);
                    FruitPool.CreateObstacle(FruitPool.CurrentHeight, index + 1);

                    isCreating = false;
                }

                return;
            }

            if (Level == 0)
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved Level the first
                // band applies; every band passes 12 and indices 0–6, except 77–101 while
                // _findRelaxTried is below 2, which passes 3 and the height index.
                if (PlayerPrefs.GetInt("Level") < 22)
                {
                    FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits), 12, new int[] { 0, 1, 2, 3, 4, 5, 6 });
                }
                else if(PlayerPrefs.GetInt("Level") >= 22 && PlayerPrefs.GetInt("Level") < 77)
                {
                    FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits), 12, new int[] { 0, 1, 2, 3, 4, 5, 6 });
                }
                else if (PlayerPrefs.GetInt("Level") >= 77  && PlayerPrefs.GetInt("Level") < 102)
            {
                    if (PlayerPrefs.GetInt("_findRelaxTried") < 2)
                {
                    FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits), 3, new int[] { 0, 1, 2, 3, 4, 5, 6 }, heightIndex);
                }
                    else
                    {
                        FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits), 12, new int[] { 0, 1, 2, 3, 4, 5, 6 });
                    }
            }
            else if (PlayerPrefs.GetInt("Level") >= 102)
            {
                FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits), 12, new int[] { 0, 1, 2, 3, 4, 5, 6 });
            }
        }

            else if (Level == 1)
            {
                // Levels 1 and 2 use GenerateFruit's default arguments, while levels 3 and 4 pass
                // 12 and the indices 4, 5, 8, 2 and 10.
                FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits));
            }
            else if (Level == 2)
            {
                FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits));
            }
            else if (Level == 3)
            {
                FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits), 12, new int[] { 4, 5, 8, 2, 10 });
            }
            else if (Level == 4)
            {
                FruitPool.GenerateFruit((Level, FruitPool.CurrentFruits), 12, new int[] { 4, 5, 8, 2, 10 });
            }
        }

        /// <summary>
        /// Each case that sets result sets a value different from index (e.g. Level 0, index 6
        /// gives 7), and otherwise result stays 0, so this returns true exactly when index is 0,
        /// whatever the Level.
        /// </summary>
        bool CanBeObstacle(int index)
        {
            int result = 0;

            switch (Level)
            {
                case 0:
                    switch (index)
                    {
                        case 12:
                            result = index + 1;
                            break;
                        case 6:
                            result = 7;
                            break;
                        case 5:
                            result = 9;
                            break;
                        case 2:
                            result = 10;
                            break;

                        default:
                            break;
                    }
                    break;

                case 1:
                    switch (index)
                    {
                        case 12:
                            result = index + 1;
                            break;

                        case 3:
                            result = 5;
                            break;

                        case 2:
                            result = 4;
                            break;

                        default:
                            break;
                    }
                    break;

                case 2:
                    switch (index)
                    {
                        case 12:
                            result = index + 1;
                            break;

                        default:
                            break;
                    }
                    break;

                case 3:
                    switch (index)
                    {
                        case 12:
                            result = index + 1;
                            break;

                        default:
                            break;
                    }
                    break;

                case 4:
                    switch (index)
                    {
                        case 1:
                            result = index + 2;
                            break;

                        default:
                            break;
                    }
                    break;

                default:

                    break;
            }

            return result == index;
        }

        /// <summary>
        /// The slot checked depends only on Level: index 12 for levels 0 and 1, 0 for levels 2 and
        /// 3, and 3 for level 4; any other Level reports no obstacle.
        /// </summary>
        bool ObstaclePlaced(int index)
        {
            bool result = false;

            switch (Level)
            {
                case 0:
                    result = FruitPool.CurrentFruits.FirstOrDefault(x => x.Index == 12 && x.Type == FruitType.OBSTACLE) != null;
                    break;

                case 1:
                    result = FruitPool.CurrentFruits.FirstOrDefault(x => x.Index == 12 && x.Type == FruitType.OBSTACLE) != null;
                    break;

                case 2:
                    result = FruitPool.CurrentFruits.FirstOrDefault(x => x.Index == 0 && x.Type == FruitType.OBSTACLE) != null;
                    break;

                case 3:
                    result = FruitPool.CurrentFruits.FirstOrDefault(x => x.Index == 0 && x.Type == FruitType.OBSTACLE) != null;
                    break;

                case 4:
                    result = FruitPool.CurrentFruits.FirstOrDefault(x => x.Index == 3 && x.Type == FruitType.OBSTACLE) != null;
                    break;

                default:
                    break;
            }

            return result;
        }

        internal void Cut(bool immediate = false)
        {
            // Input is ignored while a cut or hit is running, after a crash, and once isHit is set,
            // until ResetAll starts the next round.
            if (isCutting || isCrashed || isHit)
                return;

            // The knife is over an obstacle when the stack's closest one is one.
            haveObstacle = FruitPool.CurrentFruits.Any(x => x.IsClosest() && x.Type == FruitType.OBSTACLE);

            if (haveObstacle)
            {
                // immediate skips the knife animation: the crash and the failure are raised within
                // this call, and isHit stays false.
                if (immediate)
                {
                    onCrashed?.Invoke();
                    onFinished?.Invoke(false);
                    return;
                }
                isHit = true;
                StartCoroutine(HitRoutine());
                return;
            }

            // StartCoroutine runs the routine up to its first yield at once, so isCutting is
            // already true when Cut returns, and a second Cut in the same frame is ignored.
            StartCoroutine(CuttingRoutine());
        }
        /// <summary>
        /// About 0.15 s of waits in all: the cut lands 0.025 s after the animation trigger, the
        /// slash event comes 0.025 s later, and input reopens 0.1 s after that.
        /// </summary>
        IEnumerator CuttingRoutine()
        {
            haveObstacle = false;
            isCutting = true;

            knifeAnimator.SetTrigger("Cut");

            yield return new WaitForSeconds(0.025f);
            Fruit activatedFruit = FruitPool.CutClosestFruit();
            FruitPool.CheckFruits();
            // Runs before the slash event, so the last slice raises onFinished(true) before
            // onFruitSlashed.
            CheckGame();

            yield return new WaitForSeconds(0.025f);
            // Raised when the removed one is a fruit, not an OBSTACLE, and the round has not crashed.
            if (activatedFruit != null && activatedFruit.Type != FruitType.OBSTACLE)
                if (!isCrashed)
                    onFruitSlashed?.Invoke();

            // Random.Range with ints excludes the maximum, so the value is 20–49, and the clouds
            // stop only when the cut fruit's Index equals it.
            int random = UnityEngine.Random.Range(20, 50);
            if (activatedFruit != null && activatedFruit.Index == random)
                CloudsManager.Instance.StopClouds();

            yield return new WaitForSeconds(0.1f);

            isCutting = false;
        }
        /// <summary>
        /// With a closest piece, onCrashed comes about 1.25 s after the trigger and
        /// onFinished(false) 2 s later; with none, there is no crash event and failure is reported
        /// after about 2.75 s.
        /// </summary>
        IEnumerator HitRoutine()
        {
            isCutting = true;

            knifeAnimator.SetTrigger("Cut");

            yield return new WaitForSeconds(0.25f);

            // The closest piece is looked up again after the wait and is not taken from Cut's
            // check.
            Fruit activatedFruit = FruitPool.CurrentFruits.FirstOrDefault(x => x.IsClosest());

            yield return new WaitForSeconds(0.5f);

            if (activatedFruit != null)
            {
                activatedFruit?.CutThrough(hitMe: true);

                haveObstacle = false;
                FruitPool.CheckFruits();

                Debug.Log("isCutting!");

                yield return new WaitForSeconds(0.5f);

                onCrashed?.Invoke();
            }
            yield return new WaitForSeconds(2f);
            onFinished?.Invoke(false);

            isCutting = false;
        }

        void CheckGame()
        {
            if (_initialFruitCount == FruitPool.FruitCount)
            {
                onFinished?.Invoke(true);
                return;
            }
            // Example: 10 initial fruits with FruitCount 4 reports 0.4; when both counts are 0,
            // the equality above finishes first, so 0/0 is never computed.
            float percent = (float)FruitPool.FruitCount / (float)_initialFruitCount;
            onPercentageChanged?.Invoke(percent);
        }

    }
}
