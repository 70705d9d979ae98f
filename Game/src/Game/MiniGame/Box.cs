/*
 * Runs a tape-tearing minigame on a box. Initialize must run first: it stores the animation
 * duration, adds the completion callback and sets up each tape with its index. It also detaches
 * the toy and scales it in. Update raycasts every left click, and a hit on a tape's collider
 * either tears that tape or raises OnMistake. Tearing the last tape fires OnComplete once and
 * stops further clicks until StartBox runs.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame
{
  public class Box : MonoBehaviour
  {
    public Tape[] Tapes;

    public Animator BoxAnimator;
    /// <summary>
    /// Added to BoxAnimator.speed on each correct tear, so the animation quickens tape by tape
    /// until Complete sets it back to 1.
    /// </summary>
    [SerializeField] private float boxAnimSpeed = 1f;
    public bool Completed { get; private set; }
    public int CurrentIndex { get; private set; }
    public Transform Toy;

    public event Action OnComplete;
    public event Action<int, int> OnTape;
    public event Action OnMistake;


    private RaycastHit _raycastHit;
    /// <summary>
    /// Kept from Initialize so StartBox can reinitialize with it and OnDestroy can delay destroying
    /// the toy by it.
    /// </summary>
    private float _animDuration;

    /// <summary>
    /// Set after the last tear; while true, Update ignores all clicks.
    /// </summary>
    private bool _tapesCleared;

    /// <summary>
    /// Screen position of the tape to tear next.
    /// </summary>
    public Vector2 TapeStartPos => Camera.main.WorldToScreenPoint(Tapes[CurrentIndex].transform.position);

    /// <summary>
    /// Starts the box from its first tape, every tape back in place; a mistake starts it over.
    /// </summary>
    public void StartBox()
    {
      CurrentIndex = 0;
      _tapesCleared = false;

      foreach (var tape in Tapes)
        tape.BoxCollider.enabled = true;

      // Adding and removing a null delegate leave an event unchanged, so earlier OnComplete
      // subscribers stay.
      Initialize(_animDuration, null);
    }

    public void Initialize(float animDuration, Action onComplete)
    {
      _animDuration = animDuration;
      // The callback joins the box's OnComplete once, however often the box is initialized.
      this.OnComplete -= onComplete;
      this.OnComplete += onComplete;

      for (int i = 0; i < Tapes.Length; i++)
      {
        // Tape i gets index i, so clicks are matched by position in Tapes; tapes 0, 2, 4 and so on
        // get the spiral shape.
        Tapes[i].Initialize(i, i % 2 == 0, 0, null);
      }

      // Once detached, the toy is no longer destroyed with the box, so OnDestroy removes it
      // separately.
      Toy.parent = null;

      PlayToyAnim();
    }

    private void Update()
    {
      if (_tapesCleared == false)
        if (Input.GetMouseButtonDown(0) == true)
        {
          var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

          // Hits farther than 10 units are ignored.
          if (Physics.Raycast(ray, out _raycastHit, 10))
          {
            if (_raycastHit.collider.GetComponent<RandomPack.BoxCollider>() != null)
            {
              var tape = _raycastHit.collider.GetComponent<RandomPack.BoxCollider>().Tape;

              if (tape != null)
              {
                // Only the tape at CurrentIndex counts: with three tapes, clicking tape 2 first
                // raises OnMistake and CurrentIndex stays 0.
                if (tape.Index == CurrentIndex)
                {
                  ThrowTape(CurrentIndex);
                  // Sends the index before it is incremented, so tearing the first of three tapes
                  // reports (0, 3).
                  OnTape?.Invoke(CurrentIndex, Tapes.Length);
                  
                  CurrentIndex++;
                
                  BoxAnimator.speed += boxAnimSpeed;
                
                  if (CurrentIndex >= Tapes.Length)
                  {
                    if (_tapesCleared == false)
                    {
                      Complete();
                      _tapesCleared = true;
                    }
                  }
                }
                else
                {
                  OnMistake?.Invoke();
                }
              }
            }
          }
        }
    }

    private void ThrowTape(int index)
    {
      var tape = Tapes[index];

      // The raycast can no longer hit this tape, so a torn tape is not counted twice.
      tape.BoxCollider.enabled = false;

      tape.transform.DOShakeScale(0.3f, 0.15f, 15, 90, true);
      tape.transform.DOShakeRotation(.3f, 7.5f, 15);
      tape.transform.DOPunchPosition(tape.transform.forward, .3f, 1);
    }

    private void Complete()
    {
      OnComplete?.Invoke();
      
      BoxAnimator.speed = 1;
    }

    private void PlayToyAnim()
    {
      // Starting from zero scale makes the toy grow to full size over 0.225 seconds.
      Toy.transform.localScale = Vector3.zero;
      
      Toy.gameObject.SetActive(true);
      
      Toy.DOScale(Vector3.one, 0.225f).SetEase(Ease.Linear);
    }

    private void OnDestroy()
    {
      Destroy(Toy.gameObject, _animDuration);
    }
  }
}
