/*
 * Runs a drag-and-drop matching game. Halves are picked with the mouse, moved over a movable area
 * or snapped onto a merge place, and on release are either merged or jumped back to their spawn
 * point. Update maps button down, hold and up onto ObjectPicker, ObjectMover and ObjectRelease.
 * These share _isPickedPiece and _pickedHalfObject, which only the picker sets. The spawner's
 * OnDisabled callback finishes the game once no pair is active, and the merge place requests
 * points through GainGamePoints.
 */
using System;
using DG.Tweening;
using Game.MiniGame.HalfMatching;
using MoreMountains.NiceVibrations;
using UnityEngine;

public class HalfMatchingMiniGame : BaseMiniGame
{
    [Header("References")]
    public ObjectsSpawner objectsSpawner;
    public MovableArea movableArea;
    public MergePlace mergePlace;
    public Material originalMaterial;
    public Material outlineMaterial;
    [Header("offsets")]
    public Vector3 pickerOffset;
    public Vector3 moverOffset;
    public LayerMask pickerLayer;
    public LayerMask moveLayer;
    public LayerMask mergePlaceLayer;
    public bool inputDisabled;
    public bool linkIsOpen;

    private bool _isPickedPiece = false;
    private Vector3 _targetPosition;
    private HalfObject _pickedHalfObject;
    private Vector3 _moveOffset;
    private bool _isHiddenTutorial;

    private void Awake()
    {
        // Subscribed in Awake rather than at game start, so restarting the game does not add the
        // handler a second time.
        mergePlace.OnGainGamePointsRequested += GainGamePoints;
    }

    protected override void OnMiniGameStart()
    {
        _isHiddenTutorial = false;
        // The spawn count is the number of entries in pairObjectsDictionary.
        objectsSpawner.OnDisabled = PairObjects_OnDisabled;
        objectsSpawner.SpawnObjects(objectsSpawner.pairObjectsDictionary.Count);
    }

    private void Update()
    {
        // This also blocks release, so a piece held when input turns off stays picked until input
        // returns.
        if (inputDisabled)
            return;

        // A new pick is refused while linkIsOpen, but a piece already held can still be moved and
        // released.
        if (Input.GetMouseButtonDown(0) && !linkIsOpen)
        {
            HideTutorial();
            ObjectPicker();
        }

        if (Input.GetMouseButton(0) && _isPickedPiece)
        {
            HideTutorial();
            ObjectMover();
        }

        // Runs on every button up; ObjectRelease returns at once if nothing is held.
        if (Input.GetMouseButtonUp(0))
        {
            HideTutorial();
            ObjectRelease();
        }
    }


    private void ObjectPicker()
    {
        if (_isPickedPiece == false)
        {
            RaycastHit hitPicker;
            // Subtracting (0,0,-9.5) adds 9.5 to z, so the ray starts 9.5 units before the camera
            // under the pointer, plus pickerOffset.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition - new Vector3(0, 0, -9.5f)) + pickerOffset;
            Ray ray = new Ray(pos, Camera.main.transform.forward);

            if (Physics.Raycast(ray, out hitPicker))
            {
                // The bit for the hit layer must be set in pickerLayer: layer 8 gives 256, and 256
                // & mask equals 256 only when bit 8 is set. The ray itself is unfiltered, so the
                // nearest collider of any layer decides.
                if (((1 << hitPicker.collider.gameObject.layer) & pickerLayer) == 1 << hitPicker.collider.gameObject.layer)
                {
                    _isPickedPiece = true;

                    _pickedHalfObject = hitPicker.collider.gameObject.GetComponent<HalfObject>();

                    if (_pickedHalfObject.objectType == HalfObject.ObjectType.Picker)
                    {
                        // Picker halves get a random x between -1.35 and 0 and a lift of 0.5,
                        // while others get only the lift. Because this overwrites pickerOffset,
                        // the ray of the next pick already includes this piece's offset.
                        pickerOffset = new Vector3(UnityEngine.Random.Range(0f, -1.35f), 0.5f, 0);
                    }
                    else
                    {
                        pickerOffset = new Vector3(0, 0.5f, 0);
                    }

                    // Held pieces are enlarged to 1.1, and release sets them back to 1.
                    _pickedHalfObject.transform.localScale = Vector3.one * 1.1f;

                    // Set once on the first pick and not cleared here.
                    if (!objectsSpawner.firstMovement)
                        objectsSpawner.firstMovement = true;
                }
            }
        }
    }

    private void ObjectMover()
    {
        RaycastHit hitMover;
        RaycastHit hitClose;

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition - new Vector3(0, 0, -9.5f)) + moverOffset;
        Ray ray = new Ray(pos, Camera.main.transform.forward);

        // Each cast sees only its own layers, so the held half or another one under the pointer
        // doesn't hide the area or the place. The move layer is tested first and wins if a layer
        // is in both masks.
        bool moveTypeRay = Physics.Raycast(ray, out hitMover, Mathf.Infinity, moveLayer);
        bool mergeTypeRay = Physics.Raycast(ray, out hitClose, Mathf.Infinity, mergePlaceLayer);

        // A missed cast leaves the collider null, so the layer defaults to 0; the bools from the
        // casts keep that default from being used.
        int hitLayer = hitMover.collider != null ? hitMover.collider.gameObject.layer : 0;
        int closeLayer = hitClose.collider != null ? hitClose.collider.gameObject.layer : 0;

        // Over the movable area the piece follows the hit point plus moverOffset in 0.01 s, turns
        // to lie at 90° about x, and the merge place shows its targets.
        if (moveTypeRay && ((1 << hitLayer) & moveLayer) == 1 << hitLayer)
        {
            _targetPosition = hitMover.point;

            _pickedHalfObject.ChangeMaterial(outlineMaterial);

            _pickedHalfObject.isMovable = true;
            _pickedHalfObject.transform.DOMove(_targetPosition + moverOffset, 0.01f);
            _pickedHalfObject.transform.DORotateQuaternion(Quaternion.Euler(90f, 0, 0), 0.05f);

            mergePlace.VisibleTargets();
        }
        else if (mergeTypeRay && ((1 << closeLayer) & mergePlaceLayer) == 1 << closeLayer)
        {
            mergePlace.targetClosed = true;
            _targetPosition = mergePlace.closeTarget.transform.position;

            _pickedHalfObject.ChangeMaterial(outlineMaterial);
            _pickedHalfObject.isMovable = false;

            if (_pickedHalfObject.objectType == HalfObject.ObjectType.Picker)
                _pickedHalfObject.transform.DOMove(_targetPosition + new Vector3(0f, -0.15f, 0) + pickerOffset, 0.01f);
            else
                _pickedHalfObject.transform.DOMove(_targetPosition + new Vector3(0f, -0.15f, 0) + moverOffset, 0.01f);
            _pickedHalfObject.transform.DORotateQuaternion(mergePlace.closeTarget.transform.rotation, 0.05f);
        }
    }

    private void ObjectRelease()
    {
        if (!_isPickedPiece)
            return;

        _isPickedPiece = false;
        _pickedHalfObject.transform.localScale = Vector3.one;
        _pickedHalfObject.ChangeMaterial(originalMaterial);

        // A merge needs a pair, a firstTarget and a closeTarget together; if any is missing, the
        // piece is sent back.
        if (mergePlace.IsPairObjects() && mergePlace.firstTarget && (mergePlace.closeTarget != null))
        {
            mergePlace.CheckAndPutHalfObject(_pickedHalfObject);
            StartCoroutine(movableArea.ClearMovableArea());
            mergePlace.lastPiece = false;
            movableArea.allClear = true;
        }
        else
        {
            // Kept in a local because _pickedHalfObject is set to null at the end of this method,
            // well before the jump's OnComplete runs.
            HalfObject releasedObject = _pickedHalfObject;
            _pickedHalfObject.maxJumpRadius = -0.25f;
            _pickedHalfObject.maxDuration = UnityEngine.Random.Range(0.3f, 0.4f);
            // Jumps once to the spawn point at index nodePath over 0.3 to 0.4 s, with a negative
            // power of -0.075. The piece rejoins movableObjects and starts floating only after
            // landing.
            _pickedHalfObject.transform.DOJump(movableArea.spawnPoints[_pickedHalfObject.nodePath].transform.position, -0.075f, 1, _pickedHalfObject.maxDuration).SetEase(Ease.Linear).OnComplete(() =>
            {
                movableArea.movableObjects.Add(releasedObject);
                releasedObject.StartFloatingAnimation();
            });
            // The turn to a random y angle takes half the jump time.
            _pickedHalfObject.transform.DORotateQuaternion(Quaternion.Euler(0, UnityEngine.Random.Range(0, 180), 0), _pickedHalfObject.maxDuration / 2);

            mergePlace.HideTargets();
        }

        _pickedHalfObject = null;
    }

    private void PairObjects_OnDisabled()
    {
        // Hides the tutorial once, when the first pair is disabled.
        if (!_isHiddenTutorial)
        {
            HideTutorial();
            _isHiddenTutorial = true;
        }

        // Every pair done wins.
        if (objectsSpawner.PairObjectsList.TrueForAll(pairObjects => !pairObjects.IsActive))
            FinishMiniGame(1f);
    }
}
