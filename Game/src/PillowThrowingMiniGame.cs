/*
 * Runs the pillow-throwing round. A baby slides toward a fall point, and the player taps to throw
 * a pillow under it. One DOTween sequence times the drop and the checks for failure and success. A
 * mouse press starts a second sequence that animates the throw. Both sequences share the flags
 * _isPillowShot and _willCatchBaby. The start pose is cached on Awake and restored at every round
 * start. Disabling the object kills the pending tweens.
 */
using DG.Tweening;
using Game.MiniGame.PillowThrowing;
using GameAudio;
using UnityEngine;

public class PillowThrowingMiniGame : BaseMiniGame
{
    [Header("Pillow Throwing Specific")] public Animator babyAnimator;
    public PillowThrowingCamera minigameCamera;
    public GameObject fallPointIndicator;
    public ParticleSystem[] cryingParticles;
    public SpriteRenderer indicatorArrow;
    public Transform pillow;
    public Transform baby;
    public Transform fallPoint;
    public Transform indicatorArrowPivot, throwDestination;
    public ProtectionData protectionData;

    /// <summary>
    /// Hashed once so each trigger call avoids a string lookup.
    /// </summary>
    private static readonly int Fall = Animator.StringToHash("Fall");
    private static readonly int Cry = Animator.StringToHash("Cry");
    private static readonly int Laugh = Animator.StringToHash("Laugh");

    private Tween _arrowRotationTween, _pillowShootTween;
    private Sequence _babyDropSequence;
    private float _maxArrowAngle;
    private bool _isPillowShot, _willCatchBaby;

    private Tween _cryingTween;
    private Vector3 _babyStartPosition, _pillowStartPosition;
    private Quaternion _pillowStartRotation;

    /// <summary>
    /// Stores the scene pose so each round can restore it.
    /// </summary>
    private void Awake()
    {
        _babyStartPosition = baby.position;
        _pillowStartPosition = pillow.position;
        _pillowStartRotation = pillow.rotation;
    }

    protected override void OnMiniGameStart()
    {
        // The game object is reused for every try, so each round starts from the first pose.
        _isPillowShot = _willCatchBaby = false;
        baby.position = _babyStartPosition;
        pillow.SetPositionAndRotation(_pillowStartPosition, _pillowStartRotation);
        pillow.gameObject.SetActive(true);
        fallPointIndicator.SetActive(true);

        // Picks a random angle in the range from protectionData. Within this file it is only
        // stored.
        _maxArrowAngle = Random.Range(protectionData.minTargetAngle, protectionData.maxTargetAngle);

        // Timeline: the baby moves to the fall point over dropTime. The fall effects play, then 1
        // s later comes the throw check. The sequence ends 2.6 s after that.
        _babyDropSequence = DOTween.Sequence()
            .Append(baby.DOMoveX(fallPoint.position.x, protectionData.dropTime).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                babyAnimator.SetTrigger(Fall);
                minigameCamera.ShakeScreen();
                fallPointIndicator.SetActive(false);
                soundManager.PlaySound(SoundType.OnBabyFall, Random.Range(.8f, 1.2f));
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                // No throw by 1 s after the fall counts as a failure and costs a point.
                if (!_isPillowShot)
                {
                    cryingParticles[0].Play();
                    cryingParticles[1].Play();
                    babyAnimator.SetTrigger(Cry);
                    soundManager.PlaySound(SoundType.OnBabyCry);
                    FailMiniGame(0f);
                    LoseGamePoints(1);
                }

                // Set even after a failure. A throw made after this point rises to 4 instead of
                // 1.8.
                _willCatchBaby = true;
            })
            .AppendInterval(2.6f)
            .OnComplete(() =>
            {
                // A round that already failed stays failed, whatever was thrown after.
                if (_isPillowShot && IsActive)
                {
                    babyAnimator.SetTrigger(Laugh);
                    soundManager.PlaySound(SoundType.OnBabyLaugh);

                    throwDestination.GetChild(2).GetComponent<ParticleSystem>().Play();

                    FinishMiniGame(0f);
                }
            });
    }

    private void Update()
    {
        RotateArrow();
    }

    private void RotateArrow()
    {
        // Only one throw per round. Any mouse press before then throws, even before the baby has
        // fallen.
        if (_isPillowShot) return;

        if (!Input.GetMouseButtonDown(0))
            return;

        ShootPillow();
    }

    private void ShootPillow()
    {
        _pillowShootTween.Kill();
        _arrowRotationTween.Kill();
        fallPointIndicator.SetActive(false);

        // The pillow rises for 0.3 s while spinning -45°. It then flies to throwDestination for
        // 0.5 s while spinning -720°.
        _pillowShootTween = DOTween.Sequence()
        .AppendCallback(() => soundManager.PlaySound(SoundType.OnBabyThrow))
        .Append(pillow.DOMoveY(_willCatchBaby ? 4f : 1.8f, .3f).SetEase(Ease.OutQuad))
        .Join(pillow.DORotate(new Vector3(0, 0, -45), .2f, RotateMode.LocalAxisAdd))
        .Append(pillow.DOMove(throwDestination.position, .5f).SetEase(Ease.InQuad))
        .Join(pillow.DORotate(new Vector3(0, 0, -720), .5f, RotateMode.LocalAxisAdd))
        .InsertCallback(.5f, () =>
        {
            // The flag is read when this callback fires, 0.5 s after the throw. A throw in the
            // last 0.5 s before the throw check passes both tests. The sequence's OnComplete then
            // counts it as a success. An earlier throw hides the pillow and fails the round.
            if (!_willCatchBaby)
            {
                pillow.gameObject.SetActive(false);
                babyAnimator.SetTrigger(Laugh);
                soundManager.PlaySound(SoundType.OnBabyLaugh);
                
                cryingParticles[0].Play();
                cryingParticles[1].Play();
                babyAnimator.SetTrigger(Cry);
                soundManager.PlaySound(SoundType.OnBabyCry);
                FailMiniGame(0f);
                LoseGamePoints(1);
            }
        })
        .OnComplete(() => _pillowShootTween = null);

        _isPillowShot = true;
    }

    private void DropBaby()
    {
        _babyDropSequence.OnComplete(() =>
        {
            cryingParticles[0].Play();
            cryingParticles[1].Play();
            babyAnimator.SetTrigger(Cry);
            soundManager.PlaySound(SoundType.OnBabyCry);

            _cryingTween = DOTween.Sequence()
                .AppendInterval(1.8f)
                .OnComplete(() =>
                {
                    FailMiniGame(0f);
                    LoseGamePoints(1);
                });
        });
    }

    /// <summary>
    /// Killing the tweens here stops their callbacks from failing or finishing a round after the
    /// object is switched off.
    /// </summary>
    private void OnDisable()
    {
        _pillowShootTween.Kill();
        _arrowRotationTween.Kill();
        _babyDropSequence.Kill();
        _cryingTween.Kill();
    }
}
