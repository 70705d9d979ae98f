/*
 * A matching puzzle. A random animal is built small from one head, one body and one leg prefab as
 * the target. Every prefab of each kind is placed around a ring in its own container, with no part
 * starting in its own slot. Each frame the parts whose model has the target part's name and faces
 * the same way are counted and reported, and when all three kinds match the round finishes once.
 * Input begin and end events from the shared input provider are attached while enabled.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.MiniGame.BuildAnimal;

public partial class BuildAnimalMiniGame : BaseMiniGame
{
    public event Action HideTutorial;
    public event Action<int> UpdateCorrectCount;

    [Header("Settings")]
    public float Radius;
    public float ScrollSpeed;
    public bool FreezeCorrectParts;

    [Header("Containers")]
    public Transform TargetContainer;
    public Transform HeadContainer;
    public Transform BodyContainer;
    public Transform LegContainer;

    [Header("Parts")]
    public GameObject[] Heads;
    public GameObject[] Bodies;
    public GameObject[] Legs;

    private Transform _selectedParts;

    private int _numberOfPart;

    /// <summary>
    /// Degrees between ring slots, recomputed for each container; for example, 4 parts give 90.
    /// </summary>
    private float _angle;
    private int _targetHeadId;
    /// <summary>
    /// Set on completion so FinishMiniGame runs only once per round, though CheckRotations keeps
    /// running every frame.
    /// </summary>
    private bool _isBuilt;

    /// <summary>
    /// Order matters. SetStartPosition reads the children that CreateParts has just added to each
    /// container, so the previous round's animal and parts are taken out first.
    /// </summary>
    protected override void OnMiniGameStart()
    {
        _isBuilt = false;
        _ringIndex = 0;
        foreach (var container in new[] { TargetContainer, HeadContainer, BodyContainer, LegContainer })
        {
            // Destroy is deferred to the end of the frame, so each child is first detached;
            // otherwise childCount would still include the old parts when SetStartPosition reads
            // it.
            for (var i = container.childCount - 1; i >= 0; i--)
            {
                var child = container.GetChild(i);
                child.SetParent(null);
                Destroy(child.gameObject);
            }
        }

        CreateTargetAnimal();
        CreateParts(HeadContainer, Heads);
        CreateParts(BodyContainer, Bodies);
        CreateParts(LegContainer, Legs);
        SetStartPosition();
    }

    private void SetStartPosition()
    {
        var currentTransform = HeadContainer;
        for (var j = 0; j < 4; j++)
        {
            // j = 3 falls to the default arm, so HeadContainer is arranged a second time with a
            // fresh shuffle that replaces its first one.
            var container = j switch
            {
                0 => HeadContainer,
                1 => BodyContainer,
                2 => LegContainer,
                _ => HeadContainer
            };
            currentTransform = container;

            var parts = new Transform[container.childCount];
            for (var i = 0; i < container.childCount; i++)
            {
                parts[i] = container.GetChild(i);
            }

            // Ordering by a random key gives a random permutation of the slot indexes.
            var shuffleIndexes = Enumerable.Range(0, container.childCount).OrderBy(_ => Random.value).ToArray();
            // Reshuffle until no index maps to itself, so no part starts in its own slot. A single
            // child has no such order and keeps its own.
            while (parts.Length > 1)
            {
                var evaluateCount = 0;
                for (var i = 0; i < currentTransform.childCount; i++)
                {
                    if (i == shuffleIndexes[i])
                    {
                        evaluateCount++;
                    }
                }

                if (evaluateCount == 0)
                {
                    break;
                }

                shuffleIndexes = Enumerable.Range(0, currentTransform.childCount).OrderBy(_ => Random.value).ToArray();
            }


            _angle = 360f / container.childCount;
            for (var i = 0; i < parts.Length; i++)
            {
                var child = parts[i];
                // The name records the slot index.
                child.name = i.ToString();
                // Slot i takes the rotation of index shuffleIndexes[i]: with 4 parts and [2, 0, 3,
                // 1], part 0 turns to 180 degrees.
                var childIndex = shuffleIndexes[i];
                //mevcut childin dönüşünü alıyorum
                var childRota = childIndex * _angle;
                child.localRotation = Quaternion.identity;
                child.localPosition = Vector3.zero;
                // With the child at local zero, child.position is the container's world position;
                // the model takes that as its local position, pulled back by Radius on z.
                child.GetChild(0).localPosition = new Vector3(child.position.x,
                    child.position.y, child.position.z - Radius);
                var xAngle = 0f;
                // Bodies tilt 20 degrees about x, legs 5 and heads none.
                if (currentTransform == BodyContainer)
                {
                    xAngle = 20f;
                }
                else if (currentTransform == LegContainer)
                {
                    xAngle = 5f;
                }

                child.eulerAngles = new Vector3(xAngle, childRota, 0);
            }
        }
    }


    private void CreateTargetAnimal()
    {
        _targetHeadId = Random.Range(0, Heads.Length);
        // Only the head index is kept. CheckRotations finds head, body and leg as TargetContainer
        // children 0, 1 and 2, so this instantiate order must stay.
        var head = Instantiate(Heads[_targetHeadId], TargetContainer);
        head.transform.localPosition = new Vector3(0,
            1.1f, 1.39f);
        head.transform.localScale *= 0.4f;


        var bodyId = Random.Range(0, Bodies.Length);
        var body = Instantiate(Bodies[bodyId], TargetContainer);
        body.transform.localPosition = new Vector3(0,
            0.160f, 1.39f);
        body.transform.localScale *= 0.4f;

        var legId = Random.Range(0, Legs.Length);
        var leg = Instantiate(Legs[legId], TargetContainer);
        leg.transform.localPosition = new Vector3(0,
            -0.35f, 1.39f);
        leg.transform.localScale *= 0.4f;
    }

    private void CreateParts(Transform container, GameObject[] objects)
    {
        // Works on a shuffled copy; the position and rotation set here are later reset by
        // SetStartPosition, which does the final ring layout.
        var shuffledObjects = ShuffleObjects(objects);
        for (var i = 0; i < objects.Length; i++)
        {
            var angle = 360f / objects.Length;
            var childRotation = i * angle;
            var part = shuffledObjects[i];
            var item = Instantiate(part, container);
            var itemRotation = Quaternion.Euler(0, childRotation, 0);
            item.transform.localRotation = itemRotation;
            item.transform.localPosition = new Vector3(item.transform.localPosition.x,
                item.transform.localPosition.y, item.transform.localPosition.z - Radius);
            item.transform.localScale *= 0.4f;
            // Each part gets its own AnimalController with the shared ScrollSpeed.
            var obj = item.AddComponent<AnimalController>();
            obj.ScrollSpeed = ScrollSpeed;
        }
    }

    private void OnEnable()
    {
        // Handlers are added to the singleton's input provider here and removed in OnDisable, so a
        // disabled game gets no input.
        MmoGameController.Instance.InputProvider.OnInputBegan += OnDragStarted;
        MmoGameController.Instance.InputProvider.OnInputEnded += OnDragEnded;
    }

    private void OnDisable()
    {
        MmoGameController.Instance.InputProvider.OnInputBegan -= OnDragStarted;
        MmoGameController.Instance.InputProvider.OnInputEnded -= OnDragEnded;
    }

    private void Update()
    {
        CheckRotations();
    }

    private void CheckRotations()
    {
        // Example: with the target model at y 0, a part model at 0.05 counts. A part at 359.95 is
        // 359.95 away and does not, as eulerAngles stay in [0, 360).
        var correctCount = 0;
        foreach (Transform child in HeadContainer)
        {
            var target = TargetContainer.GetChild(0).GetChild(0);
            var rotY = child.GetChild(0).eulerAngles.y;
            // A part counts only when its y rotation is within 0.1 degrees of the target's and it is
            // the same part, its model named as the target's.
            if (Math.Abs(target.transform.eulerAngles.y - Math.Abs(rotY)) < 0.1f)
            {
                if (child.GetChild(0).name == target.name)
                {
                    correctCount++;
                }
            }
        }

        foreach (Transform child in BodyContainer)
        {
            var target = TargetContainer.GetChild(1).GetChild(0);
            var rotY = child.GetChild(0).eulerAngles.y;
            if (Math.Abs(target.transform.eulerAngles.y - Math.Abs(rotY)) < 0.1f)
            {
                if (child.GetChild(0).name == target.name)
                {
                    correctCount++;
                }
            }
        }

        foreach (Transform child in LegContainer)
        {
            var target = TargetContainer.GetChild(2).GetChild(0);
            var rotY = child.GetChild(0).eulerAngles.y;
            if (Math.Abs(target.transform.eulerAngles.y - Math.Abs(rotY)) < 0.1f)
            {
                if (child.GetChild(0).name == target.name)
                {
                    correctCount++;
                }
            }
        }

        // The count is raised every frame, even when it has not changed.
        OnUpdateCorrectCount(correctCount);
        // Completion needs a count of exactly three.
        if (correctCount == 3 && !_isBuilt)
        {
            _isBuilt = true;
            Debug.Log("Oyun Tamamlandı");
            FinishMiniGame(1f);
        }
    }

    private GameObject[] ShuffleObjects(GameObject[] objects)
    {
        var n = objects.Length;
        var result = new GameObject[n];
        Array.Copy(objects, result, n);

        // Fisher–Yates: Random.Range with ints excludes the upper bound, so j runs from i to n -
        // 1, and the caller's array is left as it was.
        for (var i = 0; i < n; i++)
        {
            var j = Random.Range(i, n);
            (result[i], result[j]) = (result[j], result[i]);
        }

        return result;
    }

    protected virtual void OnHideTutorial()
    {
        HideTutorial?.Invoke();
    }

    protected virtual void OnUpdateCorrectCount(int count)
    {
        UpdateCorrectCount?.Invoke(count);
    }
}
