/*
 * Runs a bead craft round in four stages, advanced by the Stage field. The player taps one of the
 * color boxes, and the chosen box is carried over and opened so its beads fly into a row of
 * finished boxes. The player then drags the syringe until it picks beads up, and finally drags the
 * heat gun over the melted picture until it is done. Tween completion callbacks and box events
 * move the round from stage to stage; Update only drives the dragging and the finish checks of the
 * Syringe and Melting stages. Between stages _stage is None, so Update does nothing while the
 * camera and parts animate, and OnMiniGameStart rebuilds the boxes and restores the poses recorded
 * in Awake so the round can be replayed on the same object.
 */
using System;
using System.Linq;
using DG.Tweening;
using Game.MiniGame.Beading;
using UnityEngine;
using Random = UnityEngine.Random;

public class BeadingMiniGame : BaseMiniGame
{
    [Header("References")]
    public BeadController beadController;
    public Syringe syringe;
    public BeadBox beadBox;
    public HeatGun heatGun;
    public Transform meltedBeadParent;
    public Transform beadTable;
    public Transform knife;
    public Vector3 cameraPos;
    public BeadingLevel firstLevel;

    [Header("Parameters")]
    public LayerMask moveAreaLayer;
    public LayerMask cupLayer;
    public float syringeRadius;
    public float finishCheckInterval;
    public LayerMask boxLayer;
    
    /// <summary>
    /// Update acts only on Syringe and Melting, and the box tap handler only on SelectBox; it
    /// starts at None and turns to SelectBox once the bead box has arrived.
    /// </summary>
    private Stage _stage;
    /// <summary>
    /// Always firstLevel here; its color count sizes the box arrays and the collider buffer.
    /// </summary>
    private BeadingLevel _activeLevel;
    
    // For Syringe Stage
    private Game.MiniGame.Beading.Bead[] _beads;
    /// <summary>
    /// Time since the last finish check; each check resets it, so the syringe is tested every
    /// finishCheckInterval seconds rather than every frame.
    /// </summary>
    private float _finishCheckTimer;
    private UnityEngine.Vector3 _targetSyringePosition;
    private int _collidedBeadCount;
    /// <summary>
    /// Result buffer shared by CheckBead and ChangeSyringeColor, sized to the level's color count,
    /// so one query reports at most that many bead colliders.
    /// </summary>
    private Collider[] _collidedBeadColliders;
    
    // For Melting Stage
    private Vector3 _targetHeatGunPosition;
    
    // For OpenBox Stage
    private Vector3 _firstKnifePosition;
    
    // For SelectBox Stage
    private BeadFirstBox _selectedBeadFirstBox;
    /// <summary>
    /// Two more than the color count: with 3 colors there are 5 finished boxes, first placed at
    /// local x 0 to 4.
    /// </summary>
    private FinishedBeadBox[] _finishedBeadBoxes;
    /// <summary>
    /// Index 0 is the base box, which has no tap handler and is later tilted and turned white;
    /// indices 1 to n are the tappable color boxes, box i at local x = i.
    /// </summary>
    private BeadFirstBox[] _beadFirstBoxes;
    private Vector3 _initialCameraPos;
    /// <summary>
    /// Each entry holds a part with its parent and local pose as they were at Awake.
    /// </summary>
    private (Transform part, Transform parent, Vector3 position, Quaternion rotation)[] _startPlaces;

    private void Awake()
    {
        // The level is played again in place, so the parts a round moves go back to where they start.
        _startPlaces = new[] { miniGameCamera.transform, beadBox.transform, syringe.holderTransform, syringe.transform, heatGun.transform, heatGun.transform.parent }
            .Select(part => (part, part.parent, part.localPosition, part.localRotation)).ToArray();
    }

    protected override void OnMiniGameStart()
    {
        foreach (var (part, parent, position, rotation) in _startPlaces)
        {
            // Reparenting comes first because FinishMeltingStage moves the heat gun's parent under
            // meltedBeadParent; passing false keeps local values, which the next line overwrites
            // anyway.
            part.SetParent(parent, false);
            part.SetLocalPositionAndRotation(position, rotation);
        }
        beadBox.transform.parent.gameObject.SetActive(true);
        // The heat gun stays hidden until StartMeltingStage shows it.
        heatGun.transform.parent.gameObject.SetActive(false);
        // The last round's boxes go, and its melted picture is made whole again.
        foreach (Transform box in beadBox.beadFirstBoxParent)
            Destroy(box.gameObject);
        foreach (Transform box in beadBox.beadFallArea)
            Destroy(box.gameObject);
        MeltedBeadBox picture = beadTable.GetComponentInChildren<MeltedBeadBox>();
        picture.meltParticle.SetActive(false);
        picture.isHaloRingMolten = false;
        foreach (Game.MiniGame.Beading.Bead bead in picture.GetComponentsInChildren<Game.MiniGame.Beading.Bead>())
            bead.Initialize(bead.Coordinates, bead.IsRequired);

        _activeLevel = firstLevel;
        _collidedBeadColliders = new Collider[_activeLevel.colors.Count];
        _beads = beadController.transform.GetComponentsInChildren<Game.MiniGame.Beading.Bead>();
        // Camera home position, to which FinishOpenBoxStage returns the camera after the box is
        // opened.
        _initialCameraPos = Camera.main.transform.localPosition;
        
        // Turns the free-look camera to (30, -17, 0) over half a second when a bead comes out, and
        // back to zero when it goes in.
        beadController.BeadOut += () =>
        {
            FreeLookCameraController.Instance.Rotate(new Vector3(30, -17, 0), 0.5f);
        };
        beadController.BeadIn += () => { FreeLookCameraController.Instance.Rotate(Vector3.zero, 0.5f); };
        
        _finishedBeadBoxes = new FinishedBeadBox[2 + _activeLevel.colors.Count];
        _beadFirstBoxes = new BeadFirstBox[_activeLevel.colors.Count + 1];
        
        // The first finished box sits at local x 0 under the fall area, in line with the base box.
        var finishedBox = Instantiate(beadBox.finishedBoxPrefab, beadBox.beadFallArea);
        _finishedBeadBoxes[0] = finishedBox;
        finishedBox.transform.localPosition = Vector3.zero;
        
        var baseBox = Instantiate(beadBox.beadFirstBox, beadBox.beadFirstBoxParent);
        baseBox.SetBeadCount(0);
        baseBox.transform.localPosition = Vector3.zero;
        _beadFirstBoxes[0] = baseBox;
        
        for (int i = 0; i <_activeLevel.colors.Count; i++)
        {
            var box = Instantiate(beadBox.beadFirstBox, beadBox.beadFirstBoxParent);
            box.transform.localPosition = new Vector3(i + 1, 0, 0);
            
            // The box variable is declared inside the loop, so each handler passes its own box to
            // FinishSelectBoxStage.
            box.OnBoxOpened += () =>
            { 
                // Only the first box tapped while they wait to be chosen is selected.
                if (_stage != Stage.SelectBox)
                    return;
                _stage = Stage.None;

                _firstKnifePosition = knife.transform.position;
                // The knife flicks 3 right and 0.5 up in 0.15s from where it stood at the tap,
                // then returns in another 0.15s.
                var knife_anim = knife.DOMove(knife.position + new Vector3(3f, 0.5f, 0), 0.15f);
                knife_anim.onComplete += () =>
                {
                    knife.DOMove(_firstKnifePosition, 0.15f);
                };
                
                FinishSelectBoxStage(box);
            };
            
             box.SetBeadCount(0);
            
            _beadFirstBoxes[i + 1] = box;

            finishedBox = Instantiate(beadBox.finishedBoxPrefab, beadBox.beadFallArea);
            finishedBox.transform.localPosition = new Vector3(i + 1, 0, 0);

            _finishedBeadBoxes[i + 1] = finishedBox;
        }
        
        // The extra finished box closes the row: with 3 colors it is index 4 at local x 4.
        finishedBox = Instantiate(beadBox.finishedBoxPrefab, beadBox.beadFallArea);
        _finishedBeadBoxes[_finishedBeadBoxes.Length -1] = finishedBox;
        finishedBox.transform.localPosition = new Vector3(_finishedBeadBoxes.Length - 1, 0, 0);
        
        // The boxes can be chosen once the bead box has arrived.
        beadBox.transform.DOMove(beadBox.boxMoveTarget.position, 2f).SetEase(Ease.InOutSine)
            .OnComplete(() => _stage = Stage.SelectBox);
    }

    private void Update()
    {
        if (_stage == Stage.Syringe)
        {
            MoveSyringe();
            CheckBead();
            
            // With an interval of 0.5 the syringe check runs about twice a second;
            // CheckFinishSyringeStage resets the timer.
            _finishCheckTimer += Time.deltaTime;

            if (_finishCheckTimer > finishCheckInterval) 
                CheckFinishSyringeStage();
        }
        else if (_stage == Stage.Melting)
        {
            MoveHeatGun();
            CheckFinishMeltingStage();
        }
    }
    
    private void FinishSelectBoxStage(BeadFirstBox selectedBox)
    {
        _selectedBeadFirstBox = selectedBox;

        // Starts at 1 so the base box is never slid away.
        for (int i = 1; i < _beadFirstBoxes.Length; i++)
        {
            // The selected box stays: the next stage moves and opens it.
            if (_beadFirstBoxes[i] == selectedBox)
                continue;

            var boxArea = _beadFirstBoxes[i].transform;
            // Each unchosen box slides 10 units along local x over 1s, then is detached and
            // destroyed; boxArea is per iteration, so each callback destroys its own box.
            boxArea.DOLocalMoveX(boxArea.localPosition.x + 10f, 1f).OnComplete(() =>
            {
                boxArea.SetParent(null);
                Destroy(boxArea.gameObject);
            });
        }
        
        // The bead box only moves out of sight: the syringe stage still drops it and hides its parent.
        beadBox.transform.DOMoveX(beadBox.transform.position.x - 10, 1.5f);

        var camAnim = Camera.main.transform.DOLocalMove(cameraPos, 1f);
        // The open stage starts only once the camera has reached cameraPos.
        camAnim.onComplete += StartOpenBoxStage;
    }
    
    private void StartOpenBoxStage()
    {
        _stage = Stage.OpenBox;
        var box = _selectedBeadFirstBox;

        // Color index 0 sends the beads into the first finished box and skips destroying any
        // earlier box area.
        TakeBeadsFromBeadBoxArea(box._mainBeadBox, 0);
        
        // Subscribed before OpenBox is called below, so the event raised on opening reaches
        // FinishOpenBoxStage.
        box._mainBeadBox.OnBoxOpened += FinishOpenBoxStage;

        var anim = box.transform.DOMove(beadController.beadBoxArea.moveTarget.position, 1.3f);
        // The box waits 0.4s, travels for 1.3s and opens at about 1.7s.
        anim.SetDelay(0.4f);
        anim.onComplete += () => { box.OpenBox(); };
    }

    private void FinishOpenBoxStage()
    {
        // Lifts the base box by 0.02 and tips it to 45.068 degrees about z over half a second.
        var pos = _beadFirstBoxes[0].transform.position + new Vector3(0f, 0.02f, 0f);
        _beadFirstBoxes[0].transform.DOMove(pos, 0.5f);
        _beadFirstBoxes[0].transform.DORotate(new Vector3(0, 0, 45.068f), 0.5f);

        for (int i = 0; i < _finishedBeadBoxes.Length; i++)
        {
            var finishedBeadBox = _finishedBeadBoxes[i];
            var pos1 = finishedBeadBox.transform.localPosition;
            // Lays the finished boxes 0.88 apart starting three steps left: with 5 boxes x runs
            // -2.64, -1.76, -0.88, 0, 0.88, then each slides 0.55 right over 1.2s.
            finishedBeadBox.transform.localPosition =
                new Vector3((i - 3) * 0.88f, pos1.y, pos1.z);

            finishedBeadBox.transform.DOLocalMoveX(finishedBeadBox.transform.localPosition.x + 0.55f, 1.2f);
        }

        var camAnim = Camera.main.transform.DOLocalMove(_initialCameraPos, 0.5f);
        // The syringe can be dragged only after the camera is back home.
        camAnim.onComplete += () => { _stage = Stage.Syringe; };
    }

    /// <summary>
    /// Looks for beads inside a box at the syringe cup with half extents 0.015, 0.015, 0.03 on
    /// cupLayer, destroys each one found and reports whether any was; OnDrawGizmos draws the same
    /// box.
    /// </summary>
    private bool ChangeSyringeColor()
    {
        _collidedBeadCount = Physics.OverlapBoxNonAlloc(syringe.insideCup.transform.position, 
            new Vector3(0.015f, 0.015f, 0.03f), 
            _collidedBeadColliders, 
            syringe.insideCup.transform.rotation, 
            cupLayer);

        if (_collidedBeadCount > 0)
        {
            for (int i = 0; i < _collidedBeadCount; i++)
            {
                var bead = _collidedBeadColliders[i].GetComponent<Game.MiniGame.Beading.Bead>();
                bead.DestroyBead();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Plays the opening of a bead box area: it wobbles, its beads arc into the finished box for
    /// colorIndex and later into the fall area, and its covers slide off. All tweens start at once
    /// and are timed by delays: beads land after 1.4s, join the finished box at about 2.5s and
    /// leave at 8.5s.
    /// </summary>
    private void TakeBeadsFromBeadBoxArea(BeadBoxArea beadBoxArea, int colorIndex)
    {
        var targetPos = beadBoxArea.moveTarget.position;
        Vector3 previousPos;
        BeadBoxArea previousBeadBoxArea = null;
        
        // With index 0 there is no earlier area, so previousBeadBoxArea stays null; only the
        // nonzero cover branch uses it.
        if (colorIndex == 0) 
            previousPos = beadBoxArea.transform.position;
        else
        {
            previousBeadBoxArea = _beadFirstBoxes[colorIndex - 1]._mainBeadBox;
            previousPos = previousBeadBoxArea.transform.position;
        }

        // Endless yoyo tilt to 3 degrees about z, 0.4s each way.
        var idleAnim = beadBoxArea.transform.DOLocalRotate(new Vector3(0, 0, 3f), 0.4f);
        idleAnim.SetLoops(-1, LoopType.Yoyo);
        idleAnim.SetEase(Ease.InOutSine);

        for (var k = 0; k < beadBoxArea.beads.Length; k++)
        {
            var bead = beadBoxArea.beads[k];
            // Offset from the middle bead by integer division: with 5 beads pos runs -2 to 2, so
            // the outer beads join 0.02s after the middle one at 2.5s.
            var pos = k - beadBoxArea.beads.Length/2;

            var offset1 = Random.insideUnitCircle * 0.1f;
            var offset2 = Random.insideUnitCircle * 0.2f;

            // Each bead jumps to 11 units below the move target, scattered within 0.1, with jump
            // power 12.5, in 1.4s.
            var firstBallAnim = bead.transform.DOJump(targetPos + new Vector3(offset1.x, -11f, offset1.y), 
                12.5f,
                1,
                1.4f);
            firstBallAnim.SetEase(Ease.Linear);

            // Copied so the closure sees this bead's index rather than the loop variable.
            int index = k;
            DOVirtual.DelayedCall(2.5f + Mathf.Abs(pos / 100f), () =>
            {
                bead.transform.SetParent(_finishedBeadBoxes[colorIndex].holderTransform);
                bead.Spawn(_finishedBeadBoxes[colorIndex]);

                // Only the last bead starts a melted bead in the finished box.
                if (index == beadBoxArea.beads.Length - 1)
                {
                    MeltedBeadPool.Instance.SpawnBead(
                        _finishedBeadBoxes[colorIndex].holderTransform.position, 
                        _finishedBeadBoxes[colorIndex].transform);
                }

                // Each joining bead sets the finished box material to its own color, so the
                // callback that runs last decides it.
                var mat = _finishedBeadBoxes[colorIndex].beadRenderer.material;
                mat.SetColor("_MainColor", bead.BeadColor);
                mat.SetFloat("_Size", 1.824f);
            });
        }

        for (int k = 0; k < beadBoxArea.beads.Length; k++)
        {
            var bead = beadBoxArea.beads[k];
            // After 8.5s plus k/100 seconds each bead jumps to the fall area with power 5 over 1s,
            // and on landing its spawn target is put last among its siblings before the bead is
            // destroyed.
            bead.transform.DOJump(beadBox.beadFallArea.position,
                    5f,
                    1,
                    1f)
                .SetDelay(8.5f + Mathf.Abs(k / 100f))
                .OnComplete(() =>
                {
                    bead._spawnTarget.SetAsLastSibling();
                    bead.DestroyBead();
                });
        }
       
        for (var k = 0; k < beadBoxArea.boxCovers.Length; k++)
        {
            var boxCover = beadBoxArea.boxCovers[k];
            // Each cover gets its own copy of the mask, moved with the cover in one sequence.
            var mask = Instantiate(beadBoxArea.boxMask, beadBoxArea.boxMask.transform.parent);
            var sequence = DOTween.Sequence();
            sequence.Join(boxCover.transform.DOMove(beadBoxArea.coverMoveTargets[k].position, 0.8f)
                .OnComplete(() =>
                {
                    // Both tweens last 0.8s, so the mask copy has arrived when the sequence is
                    // killed here.
                    sequence.Kill();

                    if (colorIndex != 0)
                    {
                        // For a later color the original mask slides out, then it and the previous
                        // area are destroyed.
                        beadBoxArea.boxMask.transform.DOLocalMoveX(-2, 0.8f)
                            .OnComplete(() =>
                            {
                                Destroy(beadBoxArea.boxMask);
                                Destroy(previousBeadBoxArea.gameObject);
                            });
                    }
                }));
            // The mask copy goes to local x -2 for index 0 and 10 further for each later index,
            // e.g. 8 for index 1.
            sequence.Join(mask.transform.DOLocalMoveX(-2f + 10 * colorIndex, 0.8f));
        }
    }
    
    /// <summary>
    /// Moves the syringe toward the drag target at syringe.speed units per second and stands still
    /// within 0.1 of it; at speed 3 and 60 fps it moves 0.05 a frame.
    /// </summary>
    private void MoveSyringe()
    {
        _targetSyringePosition = GetDragTarget(syringe.transform.position);
        var syringePos = syringe.transform.position;
        var syringeTargetPos = _targetSyringePosition;
        var syringeDist = Vector3.Distance(syringePos, syringeTargetPos);

        if (syringeDist <= 0.1f) 
            return;
        
        Vector3 dir = (syringeTargetPos - syringePos).normalized;
        syringe.transform.position = syringePos + dir * (syringe.speed * Time.deltaTime);
    }

    /// <summary>
    /// Runs each Syringe frame: every collider on cupLayer within syringeRadius of the cup is
    /// detached from its parent and its bead destroyed.
    /// </summary>
    private void CheckBead()
    {
        var colliderCount = Physics.OverlapSphereNonAlloc(syringe.insideCup.transform.position, syringeRadius,
            _collidedBeadColliders, cupLayer);

        for (int i = 0; i < colliderCount; i++)
        {
            var bead = _collidedBeadColliders[i].GetComponent<Game.MiniGame.Beading.Bead>();
            bead.transform.SetParent(null);
            bead.DestroyBead();
        }
    }

    /// <summary>
    /// Eases the holder a step toward 45 degrees about z (at 60 fps 4/60, about 0.067 of the way)
    /// and then checks the cup box; if beads are found the tilt stays and the stage ends, otherwise
    /// the old rotation comes back.
    /// </summary>
    private void CheckFinishSyringeStage()
    {
        _finishCheckTimer = 0f;

        var rot = syringe.holderTransform.rotation;
        syringe.holderTransform.rotation = Quaternion.Lerp(rot, Quaternion.Euler(0f, 0f, 45f), 4f * Time.deltaTime);

        if (ChangeSyringeColor())
        {
            // Cleared first so Update stops checking the syringe and doesn't finish the stage again
            // while the camera moves.
            _stage = Stage.None;

            // The first Renderer under beadTable is taken as the melted picture and given the warm
            // color and size 3.32.
            var meltedBeadRenderer = beadTable.GetComponentInChildren<Renderer>();
            var mat = meltedBeadRenderer.material;
            mat.SetColor("_MainColor", new Color32(248, 138, 0, 255));
            mat.SetFloat("_Size", 3.32f);

            var firstBoxRenderer = _beadFirstBoxes[0].beadRenderer;
            var firstBoxMat = firstBoxRenderer.material;
            firstBoxMat.SetColor("_MainColor", Color.white);
            firstBoxMat.SetFloat("_Size", 1.117f);
            
            // The bead box sinks to y -0.11 and its parent is hidden after 1.8s; OnMiniGameStart
            // shows it again.
            var anim = beadBox.transform.DOMoveY(-0.11f, 0.5f);
            anim.SetEase(Ease.InOutSine);

            DOVirtual.DelayedCall(1.8f, () => beadBox.transform.parent.gameObject.SetActive(false));

            var camAnim = Camera.main.transform.DOLocalMove(cameraPos, 1f);
            // Melting begins only once the camera reaches cameraPos.
            camAnim.onComplete += StartMeltingStage;
        }
        else
        {
            syringe.holderTransform.rotation = rot;
        }
    }

    private void StartMeltingStage()
    {
        // Set at once, so MoveHeatGun already runs while the gun's parent slides in.
        _stage = Stage.Melting;
        heatGun.transform.parent.gameObject.SetActive(true);
        
        syringe.holderTransform.DOMove(new Vector3(0f, 0.79f, 0.2f), 0.3f);
        syringe.holderTransform.DORotate(new Vector3(0f, -88.027f, 0f), 0.3f);
        // After 0.75s the heat gun's parent moves to world x -10 over 1.5s, then the gun is put at
        // a fixed world position.
        heatGun.transform.parent.DOMove(-10f * Vector3.right, 1.5f)
            .SetEase(Ease.InOutSine)
            .SetDelay(0.75f)
            .OnComplete(() =>
            {
                heatGun.transform.position = new Vector3(0f, 1.055f, 0.204f);
            });
    }

    /// <summary>
    /// Where the held pointer meets the move area; the given position while the pointer is up or off the area, so
    /// nothing moves.
    /// </summary>
    private Vector3 GetDragTarget(Vector3 currentPosition)
    {
        // Shared by MoveSyringe and MoveHeatGun; the ray starts from the main camera through the
        // current mouse position.
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButton(0) && Physics.Raycast(ray, out var hit, Mathf.Infinity, moveAreaLayer))
            return hit.point;

        return currentPosition;
    }

    /// <summary>
    /// Same stepping as MoveSyringe: toward the drag target at heatGun.speed units per second, idle
    /// within 0.1.
    /// </summary>
    private void MoveHeatGun()
    {
        _targetHeatGunPosition = GetDragTarget(heatGun.transform.position);
        var heatGunPos = heatGun.transform.position;
        var targetPos = _targetHeatGunPosition;
        var distToHeatGun = Vector3.Distance(heatGunPos, targetPos);

        if (distToHeatGun <= 0.1f) 
            return;

        var dir = (targetPos - heatGunPos).normalized;

        heatGun.transform.position = heatGunPos + dir * (heatGun.speed * Time.deltaTime);
    }

    /// <summary>
    /// Runs each Melting frame: the part under the gun melts, the halo rings until isHaloRingMolten
    /// is set and then the strings.
    /// </summary>
    private void CheckFinishMeltingStage()
    {
        // Casts 15 units straight down from heatGun.transform.position and only hits boxLayer.
        if (!Physics.Raycast(heatGun.transform.position, Vector3.down, out var hit, 15f, boxLayer)) 
            return;
        
        var go = hit.collider.gameObject;
        // A hit on boxLayer without a MeltedBeadBox on it or its parents does nothing.
        var box = go.GetComponentInParent<MeltedBeadBox>();

        if (box == null) 
            return;
        
        if (!box.isHaloRingMolten) 
            heatGun.MeltBead(box.haloRing1, box.haloRing2, box.haloRing3, box.haloRing4); 
        else
            heatGun.MeltBead(box.string1, box.string2, box.string3, box.string4);
            
        // Once the box reports done, the particles show and the stage becomes None, so this runs
        // only once.
        if (box.CheckFinishMelting())
        {
            box.meltParticle.SetActive(true);
            FinishMeltingStage();
        }
    }

    private void FinishMeltingStage()
    {
        // Stops Update before the closing tweens run.
        _stage = Stage.None;

        var heatGunPos = new Vector3(10f, 0.818f, -0.241f);
        
        var anim = heatGun.transform.DOMove(heatGunPos, 1.5f);
        anim.SetEase(Ease.InOutSine);

        heatGun.transform.DORotate(new Vector3(0, -90, 0), 0.5f);

        var targetPos = new Vector3(0, 0.922f, 0.2f);

        syringe.holderTransform.DOMove(targetPos, 0.5f);
        syringe.holderTransform.DORotate(new Vector3(0f, -103.15f, 0f), 0.5f);
        syringe.transform.position = new Vector3(0, 2.50800011e-05f, 0);
        
        // OnMiniGameStart returns the heat gun's parent to its recorded parent.
        heatGun.transform.parent.parent = meltedBeadParent;
        heatGun.transform.parent.gameObject.layer = LayerMask.NameToLayer("DefaultMoveArea");

        var meltingBeadRenderer = beadTable.GetComponentInChildren<Renderer>();
        var mat1 = meltingBeadRenderer.material;
        mat1.SetColor("_MainColor", Color.white);
        mat1.SetFloat("_Size", 1.1f);
        
        FinishMiniGame(1.8f);
    }

    /// <summary>
    /// Draws ChangeSyringeColor's box in the cup's space; the size is doubled because the query
    /// takes half extents and DrawWireCube takes a full size.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.matrix = syringe.insideCup.transform.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(0.015f, 0.015f, 0.03f) * 2);
    }

    /// <summary>
    /// Play order is SelectBox, OpenBox, Syringe, Melting; None holds between them.
    /// </summary>
    private enum Stage
    {
        None,
        SelectBox,
        OpenBox,
        Syringe,
        Melting
    }
}
