/*
 * Stacks boxes on a swaying base: the current box hangs above the top, bobbing under tweens, until
 * a tap. A drop close enough is tweened down onto the top, where the floor trigger counts it,
 * raises the drop height and itself by one box height and ends the game at totalBoxCount; the
 * landing tween then spawns the next box. _canPutBox blocks taps between a drop and the next box,
 * and tweens targeted on the box and base box let PutBox stop their loops.
 */
using DG.Tweening;
using Game.MiniGame.BoxTower;
using Lanbenex.MarketingSDK.Core;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;

/// <summary>
/// Each tap drops the moving box onto the tower. A miss trims the box by the vertical offset and
/// ends the tower, and so does the last box.
/// </summary>
public class BoxTowerMiniGame : BaseMiniGame
{
    [Header("References")]
    public FloorTrigger floorTrigger;
    public Transform boxBase;
    public BoxPiece baseBox;
    public BoxPiece boxPrefab;
    public Mesh[] boxMeshes;
    
    [Header("Parameters")]
    public Vector2 horizontalBorder;
    public float boxSpeed;
    public int totalBoxCount;
    public float scaleReduceAmount;
    
    /// <summary>
    /// Boxes counted by the floor trigger; Update stops taking taps once this reaches
    /// totalBoxCount.
    /// </summary>
    private int _placedBoxCount;
    private bool _canPutBox;
    private BoxPiece _currentBoxPiece;
    /// <summary>
    /// Local y the next box must reach: the base box top at first (boxBase y 0 with unit 1 gives
    /// 0.5), then one unit higher per counted box.
    /// </summary>
    private float _lastHeight;
    private float _cubeUnit;
    private Vector3 _floorTriggerStartPosition;
    private Vector3 _baseBoxStartPosition;

    private void Awake()
    {
        _floorTriggerStartPosition = floorTrigger.transform.localPosition;
        _baseBoxStartPosition = baseBox.transform.localPosition;
    }

    protected override void OnMiniGameStart()
    {
        // The object is reused when the level comes round again, so the last round's boxes go, the
        // base box stops swaying and is put back, and the count starts over.
        foreach (BoxPiece piece in boxBase.GetComponentsInChildren<BoxPiece>())
            Destroy(piece.gameObject);
        DOTween.Kill(baseBox.transform);
        baseBox.transform.localPosition = _baseBoxStartPosition;
        _placedBoxCount = 0;
        floorTrigger.transform.localPosition = _floorTriggerStartPosition;

        _cubeUnit = baseBox.transform.localScale.y;
        _lastHeight = boxBase.localPosition.y + _cubeUnit / 2;
        GetNextBox();
        // Removed before adding so a replayed round keeps a single subscription.
        floorTrigger.OnCubeTriggered -= FloorTrigger_OnCubeTriggered;
        floorTrigger.OnCubeTriggered += FloorTrigger_OnCubeTriggered;
        MarketingSDK.Ads.ShowInterstitial();
    }

    private void Update()
    {
        if (_canPutBox && _currentBoxPiece != null && _placedBoxCount < totalBoxCount)
        {
            // Pulls the box toward local x 0, 2.5 units above the top, at boxSpeed per second
            // alongside its bob tween.
            var targetPos = new Vector3(0f, _lastHeight + _cubeUnit * 2.5f, 0f);
            _currentBoxPiece.transform.localPosition =
                Vector3.MoveTowards(_currentBoxPiece.transform.localPosition, targetPos, Time.deltaTime * boxSpeed);

            if (Input.GetMouseButtonDown(0))
            {
                PutBox();
            }
        }
    }

    private void PutBox()
    {
        // With the top at 0.5 and the box at 2.6 the offset is 2.1; within scaleReduceAmount the
        // box drops.
        var distance = _lastHeight - _currentBoxPiece.transform.localPosition.y;
        var absDist = Mathf.Abs(distance);

        if (absDist <= scaleReduceAmount)
        {
            _canPutBox = false;

            DOTween.Kill(_currentBoxPiece.transform);
            DOTween.Kill(baseBox.transform);

            _currentBoxPiece.transform
                .DOLocalMoveY(_lastHeight,
                _cubeUnit * (_placedBoxCount + 1) * 2 / boxSpeed )
                .SetEase(Ease.Linear)
                .OnComplete(GetNextBox);
        }
        else
        {
            // Trimmed at once to the unit less the offset, e.g. 1 - 0.3 = 0.7 high; the cut piece
            // then falls under physics.
            _currentBoxPiece.transform.DOScaleY(_cubeUnit - absDist, 0f);
            _currentBoxPiece.transform.DOMoveY(_lastHeight + 2 * _cubeUnit, 0f);
            
            var subpiece = _currentBoxPiece.SubdividePiece();

            DOVirtual.DelayedCall(0.5f, MachineController.Instance.MachinePush);
            subpiece.thisRigidbody.isKinematic = false;

            subpiece.destroyDelay = 0.5f;
            _canPutBox = false;
            FinishMiniGame(1f);
        }
    }

    private void GetNextBox()
    {
        _currentBoxPiece = Instantiate(boxPrefab, boxBase);
        var transform = _currentBoxPiece.transform;
        transform.localScale = Vector3.one * _cubeUnit;
        transform.localRotation = Quaternion.identity;
        // Two box heights above the tower's top.
        transform.localPosition = Vector3.up * (_lastHeight + 2f * _currentBoxPiece.transform.localScale.y);
        _currentBoxPiece.SetMesh(boxMeshes[Random.Range(0, boxMeshes.Length)]);

        Sequence verMoveSeq = DOTween.Sequence();
        // After 0.6s the box rises half a unit in unit/2/boxSpeed seconds and back, forever:
        // 0.125s at unit 1 and speed 4.
        verMoveSeq.PrependInterval(0.6f);
        verMoveSeq.Append(transform.DOMoveY(transform.position.y + _cubeUnit / 2,
            _cubeUnit / 2 / boxSpeed));
        verMoveSeq.SetLoops(-1, LoopType.Yoyo);
        // Targeting the box transform lets PutBox's DOTween.Kill stop this loop; the base sway
        // below works the same way.
        verMoveSeq.SetTarget(transform);

        Sequence horMoveSeq = DOTween.Sequence();
        horMoveSeq.PrependInterval(0.6f);
        horMoveSeq.Append(baseBox.transform.DOLocalMoveX(horizontalBorder.x, 1f).SetEase(Ease.Linear));
        horMoveSeq.SetLoops(-1, LoopType.Yoyo);
        horMoveSeq.SetTarget(baseBox.transform);

        _canPutBox = true;
    }

    private void FloorTrigger_OnCubeTriggered()
    {
        _placedBoxCount++;
        // The success effect plays 2s after each counted box.
        DOVirtual.DelayedCall(2f, DoJobSuccessfull.Instance.Play);

        // Raises the next drop target, and the trigger that counts the next box, by one box height.
        _lastHeight += _cubeUnit;
        floorTrigger.transform.localPosition += Vector3.up * _cubeUnit;

        if (_placedBoxCount >= totalBoxCount)
        {
            _canPutBox = false;
            FinishMiniGame(2f);
        }
    }
}
