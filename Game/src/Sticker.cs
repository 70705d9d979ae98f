/*
 * A sticker that can be peeled, with a mirrored backside mesh, moved either by a scripted DOTween
 * peel or by dragging its tab. StartUnstickSticker or ForceStartCurl lifts it with a timed
 * sequence; outside those, LateUpdate reads touch or mouse each frame and moves between press,
 * drag and release. A press wraps the sticker in a new pivot object at its position. Each drag
 * frame then recomputes the peel point _pivotPos and turns the sticker toward the clamped drag
 * direction. A release reparents the sticker to the pivot's parent and leaves a small tilt. Once
 * the signed angle between the drag and the sticker's right axis reaches -30°, OnStickerRemoved is
 * raised and input stops.
 */
using System;
using DG.Tweening;
using Game;
using Game.MiniGame;
using Game.MiniGame.CurlShare.Scripts;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Sticker : MonoBehaviour
{
    /// <summary>
    /// Applied to the front material in Start; ForceChangeTexture can swap it later.
    /// </summary>
    [Header("References")] public Texture stickerTexture;
    /// <summary>
    /// Sole material of the backside renderer built in CreateBacksideObject.
    /// </summary>
    public Material backSideMaterial;
    /// <summary>
    /// Other code reads this before Start runs, so it must already be set where it is serialized;
    /// Start then reassigns it to this object's own MeshRenderer.
    /// </summary>
    public MeshRenderer stickerMeshRenderer;
    /// <summary>
    /// True during StartUnstickSticker's sequence and after a removal; while it is true LateUpdate
    /// reads no input.
    /// </summary>
    public bool IsUnstickAnimActive { get; private set; }
    private MeshFilter _meshFilter;
    private BoxCollider _boxCollider;
    /// <summary>
    /// Renderer of the backside child, set once in CreateBacksideObject.
    /// </summary>
    private MeshRenderer _backsideMeshRenderer;
    /// <summary>
    /// This frame's and the previous frame's grab state; LateUpdate compares the two to pick press,
    /// drag or release.
    /// </summary>
    private bool _currentInputExists;
    private bool _preInputExists;
    /// <summary>
    /// World-space point the sticker bends around: the tab on press, recomputed every drag frame,
    /// and the pivot object's position on release.
    /// </summary>
    private Vector3 _pivotPos;
    /// <summary>
    /// Input minus the tab at press time; its x sign fixes the mirror sign, and it sets the plane
    /// UpdateInput projects onto.
    /// </summary>
    private Vector3 _initialInputDiff;
    private Vector3 _preTouchInputDiff;
    /// <summary>
    /// Latest grab point in world space, from LateUpdate or HandleInput.
    /// </summary>
    private Vector3 _currentInputPos;
    /// <summary>
    /// _planePos is the drag offset in that plane with x mirrored; _planeDirection is the same
    /// offset normalized and clamped to 70° either side of straight down.
    /// </summary>
    private Vector2 _planePos;
    private Vector2 _planeDirection;
    /// <summary>
    /// Nothing in this class clears it once ForceStartCurl sets it, so from then on LateUpdate
    /// reads no input.
    /// </summary>
    private bool _hasForceStartCurl;

    /// <summary>
    /// Raised from UpdateInput after the sticker has already left its pivot.
    /// </summary>
    public event Action<Sticker> OnStickerRemoved;
    /// <summary>
    /// Raised only at the end of StartUnstickSticker's sequence, not ForceStartCurl's.
    /// </summary>
    public event Action<Sticker> OnUnstickAnimFinished;

    private void Start()
    {
        stickerMeshRenderer = GetComponent<MeshRenderer>();
        // stickerMeshRenderer must be assigned first, because this copies its sortingOrder.
        CreateBacksideObject();
        ForceChangeTexture(stickerTexture);
    }

    private void CreateBacksideObject()
    {
        var originalMeshFilter = GetComponent<MeshFilter>();

        var parent = transform;
        var scale = parent.localScale;
        var rotation = parent.rotation;
        // Euler(180, 0, 180) equals a half-turn about Y, so the copy faces the opposite way.
        var flipRotation = rotation * Quaternion.Euler(new Vector3(180, 0, 180));
        var position = parent.position;

        // parent is assigned last, so scale, rotation and position are set as world values and
        // reparenting keeps that world pose; the backside ends up 0.01 lower on world z.
        var backside = new GameObject()
        {
            name = $"{parent.name} Backside",
            transform =
            {
                localScale = new Vector3(scale.x, scale.y, -scale.z),
                localRotation = flipRotation,
                position = position - new Vector3(0, 0, 0.01f),
                parent = parent,
            }
        };
        var backMeshFilter = backside.AddComponent<MeshFilter>();
        backMeshFilter.mesh = originalMeshFilter.mesh;
        _backsideMeshRenderer = backside.AddComponent<MeshRenderer>();
        _backsideMeshRenderer.materials = new[] { backSideMaterial };
        // Copied once; a later change to the front renderer's sortingOrder does not reach the
        // backside.
        _backsideMeshRenderer.sortingOrder = stickerMeshRenderer.sortingOrder;
    }

    /// <summary>
    /// Plays the same timeline as StartUnstickSticker, but on the current parent, with no new pivot
    /// and no completion pose; the collider is on only until 1.12 s.
    /// </summary>
    public void ForceStartCurl()
    {
        _hasForceStartCurl = true;
        IsUnstickAnimActive = false;
        var collider = GetComponent<BoxCollider>();
        collider.enabled = true;

        // Read before anything moves, relative to the current parent; the sticker tweens toward
        // (this X, 0, 0), which drops its Y and Z.
        var targetTransformRotationX = this.transform.localRotation.eulerAngles.x;
        
        var sticker = gameObject;
        var parent = sticker.transform.parent;
        
        // Snapped here before the tweens; onUpdate keeps this y and z, so only the x of the local
        // moves takes effect.
        var startLocalPos = new Vector3(0.61f, 0, -0.91f);
        sticker.transform.localPosition = startLocalPos;
        // Timeline after a 0.2 s delay: additive Z swings of +24, -18 and -6 (net 0) end by 0.78
        // s, the sticker moves and turns to -90 about X by 0.96 s, then swings of +15.84, -10 and
        // +5 (net +10.84) end at 1.32 s.
        Sequence seq = DOTween.Sequence();
        seq.SetDelay(0.2f);
        seq.Append(parent.DOLocalRotate(new Vector3(0f, 0, 24f), 0.42f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));
        seq.Insert(0.12f,
            parent.DOLocalRotate(new Vector3(0f, 0, -18f), 0.42f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));
        seq.Insert(0.36f,
            parent.DOLocalRotate(new Vector3(0, 0, -6f), 0.42f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));

        seq.Insert(0.04f, sticker.transform.DOLocalMove(new Vector3(0.17f, 0, -0.08f), 0.72f));
        seq.Insert(0.04f, sticker.transform.DOLocalRotate(new Vector3(targetTransformRotationX, 0, 0), 0.72f));
        seq.Insert(0.84f, sticker.transform.DOLocalMove(new Vector3(0.35f, 0, -0.98f), 0.12f));
        seq.Insert(0.84f, sticker.transform.DOLocalRotate(new Vector3(-90f, 0, 0), 0.12f));
        
        seq.Insert(0.88f, parent.DOLocalRotate(new Vector3(0f, 0, 15.84f), 0.3f, RotateMode.LocalAxisAdd) // 15.84
            .SetEase(Ease.OutQuad));
        
        seq.Insert(0.92f, parent.DOLocalRotate(new Vector3(0f, 0, -10f), 0.4f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.InSine));
        seq.Insert(1.02f, parent.DOLocalRotate(new Vector3(0f, 0, 5f), 0.3f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.OutSine));
        // At 1.12 s, 0.2 s before the last swing ends, the collider goes off and the flag is
        // cleared again.
        seq.InsertCallback(1.12f, () =>
        {
            collider.enabled = false;
            IsUnstickAnimActive = false;
        });
        // Runs on each sequence update and overrides what the tweens set for local y and z
        // position and Z rotation.
        seq.onUpdate +=() =>
        {
            sticker.transform.localPosition = new Vector3(sticker.transform.localPosition.x, startLocalPos.y, startLocalPos.z);
            var yRot = sticker.transform.localRotation.eulerAngles.y;
            var localRotation = sticker.transform.localRotation;
            localRotation.eulerAngles = new Vector3(localRotation.eulerAngles.x, yRot,0);
            sticker.transform.localRotation = localRotation;
            // Only the parent's tilt about X is cleared, so its swing about Z shows.
            var parentLocalRotation =   parent.localRotation;
            // x and z here are quaternion components, not Euler angles; any Z swing makes the test
            // true, so the rebuild runs almost every frame.
            if ( parentLocalRotation.x != 0f  || parentLocalRotation.z != 0f)
            {
                parent.localRotation = Quaternion.Euler(0f, parentLocalRotation.eulerAngles.y, parentLocalRotation.eulerAngles.z);
            }
        };
    }

    /// <summary>
    /// Puts the sticker back on the sheet under parent, still and unpeeled, for a new round.
    /// </summary>
    public void Restick(Transform parent, Quaternion rotation)
    {
        // SetParent keeps the world position; only the world rotation is restored from the stored
        // one.
        transform.SetParent(parent);
        transform.rotation = rotation;
        // With _currentInputExists false, the next LateUpdate treats any grab as a fresh press.
        IsUnstickAnimActive = _currentInputExists = false;
    }

    public void ForceChangeTexture(Texture texture)
    {
        // Only the front material changes; the backside keeps backSideMaterial.
        stickerMeshRenderer.material.mainTexture = texture;
    }

    /// <summary>
    /// Input is read only while no peel animation runs and ForceStartCurl was never called. The tab
    /// sits 0.0051 along x from the sticker, or from the pivot while a drag holds it.
    /// </summary>
    private void LateUpdate()
    {
        if (IsUnstickAnimActive == false && _hasForceStartCurl==false) // anim curl effect
        {
            float tabOffsetX = 0.0051f;
            Vector3 tabOffsetTarget = new Vector3(tabOffsetX, 0, 0);
            // The previous frame's state is saved before this frame's input is read.
            _preInputExists = _currentInputExists;
            // While a drag holds it, the tab follows _pivotPos, so the grab stays caught as the
            // peel point moves.
            var tabLocation = tabOffsetTarget + (_preInputExists ? _pivotPos : transform.position);
            DebugPoint(tabLocation, Color.blue);
            _currentInputExists = false;

            if (Input.touchCount > 0)
            {
                foreach (var touch in Input.touches)
                {
                    // The touch is taken 256 pixels lower on screen before conversion, which puts
                    // the grab point below the finger.
                    var inputPos = GameCamera.ActiveCamera.ScreenToWorldPoint(touch.position +
                                                                              new Vector2(0, -256));
                    var inputDistance = Vector3.Distance(tabLocation, inputPos);
                    // The distance is 3D, in world units; the first touch within 1.6 wins and the
                    // rest are skipped.
                    if (inputDistance < 1.6f)
                    {
                        _currentInputPos = inputPos;
                        _currentInputExists = true;
                        break;
                    }
                }
            }
            else
            {
                // The mouse is read only when there are no touches, and it counts only while the
                // left button is held.
                var inputPos = GameCamera.ActiveCamera.ScreenToWorldPoint(Input.mousePosition);
                var inputDistance = Vector3.Distance(tabLocation, inputPos);
                if (inputDistance < 1.6f && Input.GetMouseButton(0))
                {
                    _currentInputPos = inputPos;
                    _currentInputExists = true;
                }
            }

            // Press edge runs StartInput; release, or the grab drifting out of range, runs
            // EndInput; held runs UpdateInput; idle only refreshes the shader value.
            if (_currentInputExists && _preInputExists == false)
            {
                StartInput();
            }
            else if (_currentInputExists == false && _preInputExists)
            {
                EndInput();
            }
            else if (_currentInputExists)
            {
                UpdateInput();
            }
            else
            {
                SetMaterialFields();
            }
        }
    }

    /// <summary>
    /// Reparents the sticker under a new pivot at its own position and plays the scripted peel. On
    /// completion it snaps to a fixed pose (local X 90, parent Z 90.9) and raises
    /// OnUnstickAnimFinished. IsUnstickAnimActive is cleared then, so the lifted sticker can be
    /// peeled by its tab.
    /// </summary>
    public void StartUnstickSticker()
    {
        IsUnstickAnimActive = true;
        // The pivot sits at the sticker's position under the old parent, with identity world
        // rotation, so the swings below turn the pivot and not the old parent.
        var pivotObj = new GameObject();
        pivotObj.name = $"{transform.name}_pivot";
        var pivotTransform = pivotObj.transform;
        pivotTransform.parent = transform.parent;
        pivotTransform.position = transform.position;
        transform.parent = pivotTransform;
        // Read after reparenting, so it is relative to the new pivot.
        var transformRotationX = this.transform.localRotation.eulerAngles.x;

        var sticker = gameObject;
        var parent = sticker.transform.parent;

        var startLocalPos = new Vector3(0.61f, 0, -0.91f);
        var startLocalZ = 90.9f;
        sticker.transform.localPosition = startLocalPos;
        Sequence seq = DOTween.Sequence();
        // The timeline matches ForceStartCurl's and completes 1.52 s after the call, but nothing
        // constrains it per frame, so the local moves apply in y and z too.
        seq.SetDelay(0.2f);
        seq.Append(parent.DOLocalRotate(new Vector3(0f, 0, 24f), 0.42f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));
        seq.Insert(0.12f,
            parent.DOLocalRotate(new Vector3(0f, 0, -18f), 0.42f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));
        seq.Insert(0.36f,
            parent.DOLocalRotate(new Vector3(0, 0, -6f), 0.42f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad));

        seq.Insert(0.04f, sticker.transform.DOLocalMove(new Vector3(0.17f, 0, -0.08f), 0.72f));
        seq.Insert(0.04f, sticker.transform.DOLocalRotate(new Vector3(transformRotationX, 0, 0), 0.72f));
        seq.Insert(0.84f, sticker.transform.DOLocalMove(new Vector3(0.35f, 0, -0.98f), 0.12f));
        seq.Insert(0.84f, sticker.transform.DOLocalRotate(new Vector3(-90f, 0, 0), 0.12f));
        seq.Insert(0.88f, parent.DOLocalRotate(new Vector3(0f, 0, 15.84f), 0.3f, RotateMode.LocalAxisAdd) // 15.84
            .SetEase(Ease.OutQuad));

        seq.Insert(0.92f, parent.DOLocalRotate(new Vector3(0f, 0, -10f), 0.4f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.InSine));
        seq.Insert(1.02f, parent.DOLocalRotate(new Vector3(0f, 0, 5f), 0.3f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.OutSine));

        // The fixed pose overwrites what the additive swings left, so the end state does not
        // depend on their sum.
        seq.OnComplete(() =>
        {
            sticker.transform.localPosition = startLocalPos;
            sticker.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0, 0));
            parent.localRotation = Quaternion.Euler(new Vector3(0, 0, startLocalZ));
            IsUnstickAnimActive = false;
            OnUnstickAnimFinished?.Invoke(this);
        });
    }
    
    /// <summary>
    /// Starts a grab from outside: both flags are set so the next LateUpdate treats it as already
    /// held and ends it if no input is in range. Each call wraps the sticker in one more pivot.
    /// </summary>
    public void HandleInput(Vector3 inputPosition)
    {
        _currentInputPos = inputPosition;
        _currentInputExists = true;
        _preInputExists = true;


        StartInput();
        UpdateInput();
    }

    private void StartInput()
    {
        float tabOffsetX = 0.0051f;
        Vector3 tabOffsetTarget = new Vector3(tabOffsetX, 0, 0);
        // The tab: 0.0051 to the right of the sticker's world position.
        _pivotPos = tabOffsetTarget + transform.position;

        _initialInputDiff = _currentInputPos - _pivotPos;
        _preTouchInputDiff = _currentInputPos - _pivotPos;

        // The pivot goes at the sticker's own position, not at the tab; EndInput later reparents
        // the sticker to this pivot's parent.
        var pivotObj = new GameObject();
        pivotObj.name = $"{transform.name}_pivot";
        var pivotTransform = pivotObj.transform;
        pivotTransform.parent = transform.parent;
        pivotTransform.position = transform.position;
        transform.parent = pivotTransform;

        SetMaterialFields();
    }

    /// <summary>
    /// Projects the input-to-pivot offset onto the plane that contains direction and forward, turns
    /// it by the sticker's rotation and adds it back to the input. For direction = right, the axis
    /// is forward × right = up, so (dx, dy, dz) becomes (dx, 0, dz) before the turn.
    /// </summary>
    private Vector3 CalculatePivotPos( Vector3 direction)
    {
        Vector3 rotAxis = Vector3.forward;
        // A forward direction would make the cross product zero, so forward is kept as the axis.
        if (direction == Vector3.forward)
        {
        }
        else
        {
            rotAxis = Vector3.Cross(Vector3.forward, direction);
        }

        var projectedVector = Vector3.ProjectOnPlane(_pivotPos - _currentInputPos, rotAxis);
        var updatedOffset = transform.rotation * projectedVector;
        return _currentInputPos + updatedOffset;
    }

    private void UpdateInput()
    {
        // The sign is -1 when the grab began at or right of the tab and +1 when left of it; it
        // mirrors x so both sides share one clamp.
        var directionSign = _initialInputDiff.x >= 0 ? -1 : 1;
        var rotateAxisPlaneX = Vector3.Cross(Vector3.forward, _initialInputDiff);
        var inputDiffPlaneX = Vector3.ProjectOnPlane((_currentInputPos - _pivotPos), rotateAxisPlaneX);

        _planePos = new Vector2((inputDiffPlaneX.x * directionSign), inputDiffPlaneX.y);
        _planeDirection = _planePos.normalized;
        // The allowed range is 70° either side of (0, -1); see ClampDirection.
        _planeDirection = ClampDirection(_planeDirection, new Vector2(0, -1f), 70f);

        Vector3 dir = (transform.rotation * Vector3.right).normalized;
        // The peel point is first taken along the sticker's right axis; if the touch lies on the
        // positive side of that axis about forward, it is redone along the sticker's up axis.
        _pivotPos = CalculatePivotPos(dir);
        var vectorPivotToTouch = (_currentInputPos - _pivotPos).normalized;
        var angleBetweenStickerDirectionAndTouchOffset =
            Vector3.SignedAngle(vectorPivotToTouch, dir, Vector3.forward);
        if (angleBetweenStickerDirectionAndTouchOffset > 0)
        {
            // rotation * Euler(0, 0, 90) * right is the sticker's world up.
            var rotatedVector = (transform.rotation) * Quaternion.Euler(0, 0, 90) * Vector3.right;
            _pivotPos = CalculatePivotPos(rotatedVector);
        }

        // The vector from the fixed point (-0.023, 0, 0.0051) to the peel point, flattened to XY,
        // is turned onto the clamped drag direction; that turn under the pivot's rotation becomes
        // the sticker's world rotation.
        var pivotPosToPlanePos = _pivotPos - new Vector3(-0.023f, 0f, 0.0051f);
        Quaternion planeRotation = Quaternion.FromToRotation(
            new Vector3(pivotPosToPlanePos.x, pivotPosToPlanePos.y, 0),
            new Vector3(_planeDirection.x, _planeDirection.y, 0));
        transform.rotation = transform.parent.rotation * planeRotation;

        // The flag stops LateUpdate input, EndInput takes the sticker off its pivot, and only then
        // are listeners told.
        if (CheckStickerRemoved())
        {
            IsUnstickAnimActive = true;
            EndInput();
            OnStickerRemoved?.Invoke(this);
        }
    }

    /// <summary>
    /// Measures the signed angle from pivot-to-touch to the sticker's right axis about forward;
    /// positive values count as 0, and removal needs -30 or less. For example -35 gives true, -29
    /// gives false, and +40 becomes 0, so false.
    /// </summary>
    private bool CheckStickerRemoved()
    {
        var stickerDirectionVector = transform.rotation * Vector3.right;
        var fromPivotToTouchVector = (_currentInputPos - _pivotPos).normalized;
        var angleBetweenStickerDirectionAndTouchOffset =
            Vector3.SignedAngle(fromPivotToTouchVector, stickerDirectionVector, Vector3.forward);
        if (angleBetweenStickerDirectionAndTouchOffset > 0f)
        {
            angleBetweenStickerDirectionAndTouchOffset = 0f;
        }

        if (angleBetweenStickerDirectionAndTouchOffset <= -30)
        {
            return true;
        }

        return false;
    }

    private float DistanceToPlaneSigned(Vector2 pnt)
    {
        var center = new Vector2(_pivotPos.x, _pivotPos.y - 0.0051f);
        var getDirToPivot = (_currentInputPos - _pivotPos).normalized;
        var getDirToPivot2D = new Vector2(getDirToPivot.x, getDirToPivot.y);

        Vector2 normal = (center - getDirToPivot2D).normalized;
        var clampedX = Mathf.Clamp(-1f, 0.011f, -0.006f);
        var targetPos = new Vector3(clampedX, 0, 0);

        var dir = (_currentInputPos - targetPos).normalized;
        return Vector3.SignedAngle(dir, normal, Vector3.forward);
    }

    /// <summary>
    /// Takes the pivot's world position as the peel point, reparents the sticker to the pivot's
    /// parent with its world pose kept, then replaces its local rotation with a tilt about X.
    /// </summary>
    private void EndInput()
    {
        var directionSign = _initialInputDiff.x >= 0 ? -1 : 1;
        _pivotPos = transform.parent.position;
        transform.parent = transform.parent.parent;

        var getDirToPivot = (_currentInputPos - _pivotPos).normalized;
        var getDirToPivot2D = new Vector2(getDirToPivot.x, getDirToPivot.y);
        Vector2 normal = new Vector2(0, -1);
        // Touch straight below the pivot gives 0, so 90 and a 9° tilt; straight right gives -90,
        // so 18°; straight left gives +90, so 0°. The grab side then sets the sign.
        var signedAngle = 90 - (Vector2.SignedAngle(getDirToPivot2D, normal));
        var rotationVal = signedAngle * 0.1f;
        var toQuaternion = Quaternion.Euler(new Vector3(directionSign * rotationVal, 0, 0));
        transform.localRotation = toQuaternion;
    }

    /// <summary>
    /// Directions with negative x are mirrored to positive x, clamped and mirrored back, so both
    /// sides clamp alike. For (-1, 0) against (0, -1) at 70: the mirrored (1, 0) is +90° away,
    /// clamped to 70, giving (0.940, -0.342), which is returned as (-0.940, -0.342).
    /// </summary>
    private Vector2 ClampDirection(Vector2 direction, Vector2 limitCenterDirection, float limitAngle)
    {
        var flipped = direction.x < 0;
        if (flipped)
        {
            var reflect = new Vector2(-1, 1);
            direction *= reflect;
            limitCenterDirection *= reflect;
        }

        var rot = Vector2.SignedAngle(limitCenterDirection, direction);
        var clampedRot = Mathf.Clamp(rot, -limitAngle, limitAngle);
        Vector2 clampedDirection = RotateDirection(limitCenterDirection, clampedRot);
        if (flipped) clampedDirection *= new Vector2(-1, 1);
        return clampedDirection;
    }

    /// <summary>
    /// Counterclockwise 2D rotation by degrees; (1, 0) turned by 90 gives (0, 1).
    /// </summary>
    public Vector2 RotateDirection(Vector2 vector, float degrees)
    {
        return new Vector2(
            (vector.x * Mathf.Cos(degrees * Mathf.Deg2Rad)) - (vector.y * Mathf.Sin(degrees * Mathf.Deg2Rad)),
            (vector.x * Mathf.Sin(degrees * Mathf.Deg2Rad)) + (vector.y * Mathf.Cos(degrees * Mathf.Deg2Rad))
        );
    }

    /// <summary>
    /// Writes a value derived from the sticker's world rotation and the fixed direction (-1, 0) to
    /// the front material's SRShaders.tween float, at press start and on idle frames.
    /// </summary>
    private void SetMaterialFields()
    {
        var rotationOfCurve = MiniGameHelpers.DirectionToRotation(transform.rotation, new Vector2(-1f, 0));
        this.stickerMeshRenderer.material.SetFloat(SRShaders.tween, rotationOfCurve);
    }

    private void DebugPoint(Vector3 position, Color color)
    {
    }
}
