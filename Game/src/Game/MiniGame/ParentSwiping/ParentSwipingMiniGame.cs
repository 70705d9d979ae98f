/*
 * Runs a swiping game in which queued babies are handed, one per swipe, to the front of a line of
 * ParentCouple objects. OnMiniGameStart clears the last round, restores the scene couples, builds
 * the babies and the line, and subscribes to SwipeListener. Each swipe compares its direction with
 * the isCorrectCouple flag of the couple in the current baby's parents field, then either fails
 * the game or runs BabyGivenAction. That action plays the reactions, advances the line through
 * MoveTheLine after a delay, and then brings the next baby with GetNewBaby, or finishes when no
 * babies remain. _canSwipe stays false from a swipe until the next baby is ready.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using Random = UnityEngine.Random;

namespace Game.MiniGame.ParentSwiping
{
    public class ParentSwipingMiniGame : BaseMiniGame
    {
        public event Action<float> OnProgressChanged;

        [Header("Gameplay")] public Transform coupleParent;
        public Transform[] cradles;
        public Transform[] standingSpots;
        public ParentCouple[] parentCouples;

        // Baby Management
        public ParentSwipingBaby[] allBabies;

        // Effect Managers
        public ParentSwipingCamera swipingCamera;
        public Transform leftFinishPoint;
        public Transform rightFinishPoint;

        [Header("Mobile Configurations")]
        public float swipeTreshold = 20f;

        /// <summary>
        /// Babies per round: GenerateBabies makes this many copies, and every progress value
        /// divides by it.
        /// </summary>
        [SerializeField] private int _totalBabyCount;
        // MoveTheLine reads up to index 9 and drops a couple each time, so this is at least 9 plus
        // _totalBabyCount.
        [SerializeField] private int _lineLength;
        [SerializeField] private SliderManager _sliderManager;
        
        
        
        public event Action<TutorialType> OnFirstParentSideFound;
        public event Action OnFirstBabySwiped;

        private List<ParentSwipingBaby> _selectedBabies = new List<ParentSwipingBaby>();
        private List<ParentCouple> _couplesInLine = new List<ParentCouple>();
        private ParentSwipingBaby _currentBaby;
        private bool _canSwipe;
        private ParentCouple _babyGivenCouple;
        private ParentCouple _babyNotGivenCouple;
        private Transform _currentBabyCradle;
        private int _babyGivenCount;
        /// <summary>
        /// Position, rotation and flag of each scene couple, captured once in Awake in
        /// parentCouples order so that each round can restore them.
        /// </summary>
        private (Vector3 position, Quaternion rotation, bool isCorrectCouple)[] _coupleStarts;

        private void Awake()
        {
            _coupleStarts = Array.ConvertAll(parentCouples, couple => (couple.transform.position, couple.transform.rotation, couple.isCorrectCouple));
        }

        /// <summary>
        /// Anything that needs to be initialized before the game starts, should be in this function
        /// </summary>
        protected override void OnMiniGameStart()
        {
            // The object is reused when the level is retried or comes round again, so the last round's babies and
            // copied couples go, the scene's couples stand as they started and the count starts over.
            foreach (var cradle in cradles)
                foreach (var baby in cradle.GetComponentsInChildren<ParentSwipingBaby>())
                    Destroy(baby.gameObject);
            // Array.IndexOf singles out couples not listed in parentCouples, which are the copies
            // GenerateParents made, and those are destroyed.
            foreach (var couple in coupleParent.GetComponentsInChildren<ParentCouple>())
                if (Array.IndexOf(parentCouples, couple) < 0)
                    Destroy(couple.gameObject);
            for (var i = 0; i < parentCouples.Length; i++)
            {
                // DOKill stops any tween still moving the couple before it is put back at its
                // start.
                parentCouples[i].transform.DOKill();
                parentCouples[i].transform.SetPositionAndRotation(_coupleStarts[i].position, _coupleStarts[i].rotation);
                parentCouples[i].isCorrectCouple = _coupleStarts[i].isCorrectCouple;
                // The first parent is shown again because a round hides it on the third couple and
                // on the last one.
                parentCouples[i].parents[0].gameObject.SetActive(true);
            }
            _selectedBabies.Clear();
            _couplesInLine.Clear();
            _babyGivenCount = 0;
            _sliderManager.Slider.value = 0f;
            // Generate Babies here
            GenerateBabies();
            GenerateParents();
            // The first two couples in line are the pair this baby is judged against. The third
            // couple has its first parent hidden, as MoveTheLine does for each new third couple.
            _babyGivenCouple = _couplesInLine[0];
            _babyNotGivenCouple = _couplesInLine[1];
            _couplesInLine[2].parents[0].gameObject.SetActive(false);
            // Select Baby here
            _currentBaby = _selectedBabies[0];
            // The first baby becomes current; the rest wait in order in _selectedBabies.
            _selectedBabies.RemoveAt(0);
            _canSwipe = true;
            SwipeListener.Instance.swipeTreshold = swipeTreshold;
            // Removing each handler before adding it keeps a single subscription when the game
            // starts again on the same object.
            SwipeListener.Instance.OnSwipeLeftEvent -= OnSwipeLeft;
            SwipeListener.Instance.OnSwipeLeftEvent += OnSwipeLeft;
            SwipeListener.Instance.OnSwipeRightEvent -= OnSwipeRight;
            SwipeListener.Instance.OnSwipeRightEvent += OnSwipeRight;
            ReceiveCouplesPosition();
        }

        private void Update()
        {
            // Every frame this sends the handed-over fraction of _totalBabyCount, as the swipe
            // handlers do.
            OnProgressChanged?.Invoke((float)_babyGivenCount / _totalBabyCount);
        }

        private void BabyGivenAction()
        {
            _babyGivenCount++;
            // The baby is given here...
            var end = _currentBaby.parents == _babyGivenCouple ? rightFinishPoint : leftFinishPoint;

            swipingCamera.ShakeScreen();
            _currentBaby.MoveToPoint(end.position, null);
            _babyGivenCouple.GetHappy();
            _babyNotGivenCouple.GetSad();

            // Do the animation for the baby
            // After that, move the lines
            _currentBaby.animator.Play(!_currentBaby.parents.isCorrectCouple ? "BabyCrying" : "BabyHappy");
            // The flag is cleared only after the animation is chosen, so any later check of this
            // couple reads it as not correct.
            _currentBaby.parents.isCorrectCouple = false;
            foreach (var item in _babyGivenCouple.parents)
            {
                item.gameObject.SetActive(true);
            }
            // After 0.75 s the line advances. After another 0.75 s the next baby arrives with
            // confetti and swiping reopens. If no babies are left, FinishMiniGame(1f) runs instead
            // and _canSwipe stays false.
            DOVirtual.DelayedCall(0.75f, () =>
            {
                // Get the baby to the next parent
                _babyNotGivenCouple.parents[0].gameObject.SetActive(false);
                MoveTheLine();
                if (_selectedBabies.Count > 0)
                {
                    DOVirtual.DelayedCall(0.75f, () =>
                    {
                        // then get the new baby
                        swipingCamera.PlayConfetti();
                        GetNewBaby();
                        _canSwipe = true;
                    });
                }
                else
                {
                    FinishMiniGame(1f);
                }
            });
        }

        private void GetNewBaby()
        {
            // The next pending baby becomes current before it is moved: the one handed over stays
            // with its parents.
            _currentBaby = _selectedBabies[0];
            _selectedBabies.RemoveAt(0);
            // x is the positive Z distance to the receive point, rounded to a whole unit: 2.3
            // becomes 2 and 2.6 becomes 3. The baby is sent that far behind the point and 0.1
            // lower.
            var x = (int)((_couplesInLine[0].babyReceivePoint.position - _currentBaby.transform.position).z + 0.5f);
            _currentBaby.transform
                .DOMove(_couplesInLine[0].babyReceivePoint.position + new Vector3(0, -0.1f, -x), 2.8f)
                .SetEase(Ease.Linear);
            _currentBaby.animator.Play("BabyDance");
            // The slider works in percent, while OnProgressChanged uses a 0 to 1 fraction. With 1
            // of 5 babies given, the target is (1 + 1) / 5 * 100 = 40, tweened over one second.
            var progress = (_babyGivenCount + 1f) / _totalBabyCount * 100f;
            DOTween.To(() => _sliderManager.Slider.value,
                (value) => _sliderManager.Slider.value = value, progress, 1.0f);
        }

        private void MoveTheLine()
        {
            // Couples 1 and 2 become the new pair here. Once index 0 is removed below, they sit at
            // indices 0 and 1.
            _babyGivenCouple = _couplesInLine[1];
            _babyNotGivenCouple = _couplesInLine[2];
            var couples = new List<ParentCouple>()
            {
                _couplesInLine[3],
                _couplesInLine[4],
                _couplesInLine[5],
                _couplesInLine[6],
                _couplesInLine[7],
                _couplesInLine[8],
                _couplesInLine[9]
            };

            foreach (var item in couples)
            {
                // Each of couples 3 to 9 is sent 6.5 / 15, about 0.433, further along -Z.
                var point = item.transform.position - new Vector3(0f, 0f, 6.5f / 15f);


                // The sibling index is saved here and set back 0.02 s later, so the couple's order
                // under coupleParent stays as it was before the moves.
                int lockedSiblingIndex = item.transform.GetSiblingIndex();

                // MoveForward may start a local-Z tween, but MoveToPoint then kills _moveTween and
                // replaces it with the world-space walk.
                item.MoveForward();
                item.MoveToPoint(point, null);

                DOVirtual.DelayedCall(0.02f, () => item.transform.SetSiblingIndex(lockedSiblingIndex));
            }

            _couplesInLine.RemoveAt(0);
            // With the front couple gone, the new leading couples, one per standing spot, walk to
            // those spots.
            ReceiveCouplesPosition();
            _couplesInLine[2].parents[0].gameObject.SetActive(false);
            // The last couple is placed one spacing behind the second-to-last and re-dressed by
            // Initialize.
            _couplesInLine[^1].transform.position = _couplesInLine[^2].transform.position - new Vector3(0f, 0f, 6.5f / 15f);
            _couplesInLine[^1].Initialize();
            var coupleLength = _couplesInLine.Count;
            // The last seven couples also get MoveForward; it does nothing for any couple whose
            // _moveTween is still playing.
            for (var i = coupleLength - 7; i < coupleLength; i++)
            {
                _couplesInLine[i].MoveForward();
            }

            _couplesInLine[^1].parents[0].gameObject.SetActive(false);
        }

        /// <summary>
        /// The front couples walk to the standing spots beside the baby.
        /// </summary>
        private void ReceiveCouplesPosition()
        {
            // Couple i walks to spot i, so the line needs at least as many couples as there are
            // standing spots.
            for (var i = 0; i < standingSpots.Length; i++)
            {
                _couplesInLine[i].MoveToPoint(standingSpots[i].position, null);
            }
        }

        private void GenerateBabies()
        {
            // The cradle holding the template babies counts as already used, so the first copy
            // never lands in it.
            _currentBabyCradle = allBabies[0].transform.parent;
            var babies = new ParentSwipingBaby[_totalBabyCount];

            for (var i = 0; i < babies.Length; i++)
            {
                var baby = allBabies[Random.Range(0, allBabies.Length)];
                var cradle = cradles[Random.Range(0, cradles.Length)];
                // When the drawn cradle equals the last one used, i is stepped back and the draw
                // repeats, so consecutive babies sit in different cradles.
                if (cradle == _currentBabyCradle || _selectedBabies.Contains(baby))
                {
                    i--;
                    continue;
                }

                babies[i] = Instantiate(baby);
                _currentBabyCradle = cradle;
                // Each copy is shifted between 0.05 and 0.15 units along local -X inside its
                // cradle.
                var randomOffset = new Vector3(Random.Range(-0.15f, -0.05f), 0f, 0f);
                babies[i].transform.SetParent(_currentBabyCradle);
                babies[i].transform.SetLocalPositionAndRotation(randomOffset, Quaternion.Euler(0f, 0, 0f));
                babies[i].transform.localScale = Vector3.one;
                _selectedBabies.Add(babies[i]);
                babies[i].animator.Play("BabyDance");
            }

            // The container of the template babies is hidden once the copies exist.
            allBabies[0].transform.parent.gameObject.SetActive(false);
        }

        private void GenerateParents()
        {
            _couplesInLine.AddRange(parentCouples);
            // The scene couples fill the front of the line, and random copies of them placed under
            // coupleParent fill it up to _lineLength. If parentCouples already has that many, no
            // copies are made.
            for (var i = parentCouples.Length; i < _lineLength; i++)
            {
                var parent = parentCouples[Random.Range(0, parentCouples.Length)];
                _couplesInLine.Add(Instantiate(parent, coupleParent));
            }
        }
        
        #region Mobile Controls

        void OnSwipeLeft()
        {
            if (!_canSwipe) return;
            _canSwipe = false;
            // Progress is reported before the answer is checked, so a wrong swipe also moves it
            // one step.
            OnProgressChanged?.Invoke(((float)(_babyGivenCount + 1))/ _totalBabyCount);
            // Left is the right answer when the baby's couple is not marked correct. A wrong swipe
            // fails the game and leaves _canSwipe false.
            if (!_currentBaby.parents.isCorrectCouple)
            {
                // success
                OnFirstParentSideFound?.Invoke(TutorialType.MoveLeft);
                Debug.Log("Left isCorrect");
                BabyGivenAction();
            }
            else
            {
                // wrong
                Debug.Log("Left isWrong");
                FailMiniGame(1f);
            }
        }

        void OnSwipeRight()
        {
            if (!_canSwipe) return;
            _canSwipe = false;
            OnProgressChanged?.Invoke(((float)(_babyGivenCount + 1))/ _totalBabyCount);
            // Right is the right answer only when the baby's couple is marked correct.
            if (_currentBaby.parents.isCorrectCouple)
            {
                // success
                OnFirstParentSideFound?.Invoke(TutorialType.MoveRight);
                Debug.Log("Right isCorrect");
                BabyGivenAction();
            }
            else
            {
                // wrong
                
                Debug.Log("Right isWrong");
                FailMiniGame(1f);
            }
        }
        #endregion
    }
}
