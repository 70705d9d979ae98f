/*
 * Tracks the swaddling levels. ResetAll picks one of four swaddles from a counter stored under
 * "SaveKey1" in ES3's archived file. ChangeRollStatus then reacts to a touched RollObject
 * according to LevelIndex and calls CheckGameStatus after the change, unless it returned early.
 * When the level's goal is met, CheckGameStatus writes 0 back to that key and raises the static
 * onFinished. LevelIndex is static, so GetLevelSprite and every instance share it, and haptics are
 * only requested through OnVibrationRequested.
 */
using Minigame;

using MoreMountains.NiceVibrations;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Minigame.BabySwaddling
{

    public class GameLogic : MonoBehaviour
    {
        /// <summary>
        /// Indexed by LevelIndex, which ranges 0–3, so it needs at least four entries; ResetAll
        /// leaves only swaddles[LevelIndex] active.
        /// </summary>
        public GameObject[] swaddles;
        [Serializable]
        public class Level
        {
            public int[] correctSequence;
            public Sprite levelSprite;
            public GameObject swaddle;
        }
        /// <summary>
        /// GetLevelSprite indexes this with LevelIndex, so it needs an entry for each index 0–3.
        /// </summary>
        public Level[] levels;

        public static event Action onFinished;
        public event Action<HapticTypes> OnVibrationRequested;
        public static int LevelIndex;
        /// <summary>
        /// Holds each RollObject opened this round once, guarded by Contains; levels 0, 2 and 3
        /// finish on its Count.
        /// </summary>
        private Stack<RollObject> openedObjects = new Stack<RollObject>();

        internal void ResetAll()
        {
            ES3.DeleteFile();
            openedObjects.Clear();

            foreach (var swaddle in swaddles)
            {
                swaddle.SetActive(false);
            }

            // The stored value plus one, wrapped to 0–3: stored 0 gives level 1, and stored 3
            // gives 4 % 4 = 0. A finish writes 0 to this key, and in level 1 the same key holds
            // the last touched column index.
            LevelIndex = ES3.Load<int>("SaveKey1", ES3.ArchivedFilePath) + 1;

            LevelIndex %= 4;

            swaddles[LevelIndex].SetActive(true);
        }

        internal void ChangeRollStatus(RollObject rollObject)
        {
            // Touches in cases 1, 2 and 3 that return early skip the finish check; every other
            // touch falls through to CheckGameStatus.
            switch (LevelIndex)
            {
                case 0:

                    // Level 0 opens both the sewing and the closing path for any hand, with no ES3
                    // check.
                    EventHolder.ClothStatus.Trigger((rollObject, false));
                    rollObject.OpenSewingPath();
                    rollObject.OpenClosingPath();
                    OnVibrationRequested?.Invoke(HapticTypes.SoftImpact);
                    if (!openedObjects.Contains(rollObject))
                        openedObjects.Push(rollObject);

                    break;
                case 1:

                    if ((rollObject.Hand == 0 || rollObject.Hand == 1))
                    {
                        Debug.Log("ES3.Load<int>(\"SaveKey1\")" + ES3.Load<int>("SaveKey1"));
                        int index = rollObject.GetComponent<InsertionColumn>().index;
                        // Touching the column that is already stored is ignored, so the key
                        // changes only when a different column is touched.
                        if (index == ES3.Load<int>("SaveKey1", ES3.ArchivedFilePath))
                            return;

                        ES3.Save<int>("SaveKey1", index, ES3.ArchivedFilePath);

                        // GetComponentInParent also checks this object itself, so the column whose
                        // index was read above can be the one triggered here.
                        rollObject.GetComponentInParent<InsertionColumn>()?.Trigger();
                        OnVibrationRequested?.Invoke(MoreMountains.NiceVibrations.HapticTypes.SoftImpact);

                    }
                    break;

                case 2:

                    // Levels 2 and 3 ignore touches until the key exists in the archived file;
                    // hands 0–3 open only the sewing path, and any other hand changes nothing but
                    // still reaches the finish check.
                    if (!ES3.KeyExists("SaveKey1", ES3.ArchivedFilePath))
                        return;

                    if (rollObject.Hand == 0 || rollObject.Hand == 1)
                    {
                        EventHolder.ClothStatus.Trigger((rollObject, false));
                        rollObject.OpenSewingPath();
                        OnVibrationRequested?.Invoke(MoreMountains.NiceVibrations.HapticTypes.SoftImpact);
                        if (!openedObjects.Contains(rollObject))
                            openedObjects.Push(rollObject);
                    }
                    else if (rollObject.Hand == 2 || rollObject.Hand == 3)
                    {
                        EventHolder.ClothStatus.Trigger((rollObject, false));
                        rollObject.OpenSewingPath();
                        OnVibrationRequested?.Invoke(MoreMountains.NiceVibrations.HapticTypes.SoftImpact);
                        if (!openedObjects.Contains(rollObject))
                            openedObjects.Push(rollObject);
                    }
                    break;

                case 3:

                    if (!ES3.KeyExists("SaveKey1", ES3.ArchivedFilePath))
                        return;

                    if (rollObject.Hand == 0 || rollObject.Hand == 1)
                    {
                        EventHolder.ClothStatus.Trigger((rollObject, false));
                        rollObject.OpenSewingPath();
                        OnVibrationRequested?.Invoke(MoreMountains.NiceVibrations.HapticTypes.SoftImpact);
                        if (!openedObjects.Contains(rollObject))
                            openedObjects.Push(rollObject);
                    }
                    else if (rollObject.Hand == 2 || rollObject.Hand == 3)
                    {
                        EventHolder.ClothStatus.Trigger((rollObject, false));
                        rollObject.OpenSewingPath();
                        OnVibrationRequested?.Invoke(MoreMountains.NiceVibrations.HapticTypes.SoftImpact);
                        if (!openedObjects.Contains(rollObject))
                            openedObjects.Push(rollObject);
                    }
                    break;


                default:

                    break;
            }

            CheckGameStatus();
        }

        private void CheckGameStatus()
        {
            switch (LevelIndex)
            {
                case 0:
                    // Finishes when the fifth distinct object has been opened.
                    if (openedObjects.Count == 5)
                    {
                        // Writing 0 before raising onFinished leaves the value that the next
                        // ResetAll turns into level 1.
                        ES3.Save<int>("SaveKey1", 0, ES3.ArchivedFilePath);
                        onFinished?.Invoke();
                        return;
                    }


                    break;
                case 1:
                    // Half the tween count of the current swaddle's TweenController, read through
                    // the GameLogic on the object tagged Baby; >> 1 rounds down, e.g. 7 tweens
                    // give 3.
                    int count = GameObject.FindGameObjectWithTag("Baby").GetComponent<GameLogic>().swaddles[LevelIndex].transform.GetComponentInChildren<TweenController>().tweens.Length >> 1;

                    Debug.Log("COUNT -> " + count);
                    Debug.Log("ES3:" + ES3.Load<int>("SaveKey1", ES3.ArchivedFilePath));

                    // Finishes once the stored column index reaches that half, e.g. with count 3 a
                    // touch on column 3 or higher ends the round.
                    if ((ES3.Load<int>("SaveKey1", ES3.ArchivedFilePath)) >= count)
                    {
                        ES3.Save<int>("SaveKey1", 0, ES3.ArchivedFilePath);
                        onFinished?.Invoke();
                        return;
                    }

                    break;

                case 2:
                case 3:
                    // GetComponentsInChildren skips inactive objects by default, so only the
                    // active RollObjects under the current swaddle set the target.
                    if (openedObjects.Count >= swaddles[LevelIndex].GetComponentsInChildren<RollObject>().Length)
                    {
                        ES3.Save<int>("SaveKey1", 0, ES3.ArchivedFilePath);
                        onFinished?.Invoke();
                        return;
                    }
                    break;

                default:
                    break;
            }
        }

        public Sprite GetLevelSprite()
        {
            return levels[LevelIndex].levelSprite;
        }
    }
}
