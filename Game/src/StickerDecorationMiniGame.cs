/*
 * Runs a sticker mini-game. Awake records the layout once and hides the stickers. Each start puts
 * every sticker back on the reference parent, shuffles their positions, shows them, and lifts one
 * with StartUnstickSticker. The first sticker peeled off, reported through
 * Sticker.OnStickerRemoved, decides the round: the lifted one finishes it, and any other fails it
 * and makes later rounds pick the lifted sticker at random.
 */
using System;
using System.Collections.Generic;
using Game;
using Game.MiniGame;
using UnityEngine;

public class StickerDecorationMiniGame : BaseMiniGame
{
    [Header("Settings")] public Transform referenceStickerParent;
    public Transform finalStickerParent;
    public StickerInfo[] stickerInfos;
    public Texture[] stickerTextures;

    [Serializable]
    public class StickerInfo
    {
        public Sticker sticker;
        public Transform startPos;

        /// <summary>
        /// Set when this sticker's scripted peel ends and reset on each start; not serialized, so
        /// the inspector never sets it.
        /// </summary>
        [NonSerialized] public bool isUnsticked;
    }

    /// <summary>
    /// Read once in Awake and shuffled in place on each start, so every shuffle starts from the
    /// previous order.
    /// </summary>
    private Vector3[] _stickerFinalPositions;
    /// <summary>
    /// Read once in Awake; Restick restores them on each start.
    /// </summary>
    private Quaternion[] _stickerStartRotations;
    private int[] _stickerMaterialRenderQueues;

    private Plane _stickerInputPlane;
    private StickerInfo ActiveStickerInfo => stickerInfos[_activeStickerIndex];
    private int _activeStickerIndex;
    private bool _isInputEnabled;
    /// <summary>
    /// Set on the first wrong removal and not cleared in this class; from then on the lifted
    /// sticker is chosen at random.
    /// </summary>
    private bool _hasWrongOrder;
    private int _levelRequiredStickerIndex;

    private void Awake()
    {
        _stickerInputPlane = new Plane(Vector3.up, -0.02f);

        // Get reference sticker positions
        _stickerFinalPositions = new Vector3[stickerInfos.Length];
        _stickerStartRotations = new Quaternion[stickerInfos.Length];
        for (var i = 0; i < stickerInfos.Length; i++)
        {
            var sticker = stickerInfos[i].sticker;
            _stickerFinalPositions[i] = sticker.transform.position;
            _stickerStartRotations[i] = sticker.transform.rotation;
            // Earlier entries get higher sortingOrder: with 3 stickers, 3, 2 and 1. Sticker.Start
            // copies it to the backside once the sticker is activated.
            sticker.stickerMeshRenderer.sortingOrder = stickerInfos.Length - i;
        }

        foreach (var stickerInfo in stickerInfos)
        {
            var sticker = stickerInfo.sticker;
            var stickerBody = sticker.gameObject;
            // Hidden until ChooseRandomStickers activates it on start.
            stickerBody.SetActive(false);
            // Every sticker gets the same queue, 3001 + (count - 1); with 3 stickers that is 3003.
            sticker.stickerMeshRenderer.material.renderQueue = 3001 + (stickerInfos.Length - 1);
            sticker.gameObject.layer = LayerMask.NameToLayer("StickerDecoration_ReferenceSideStickers");
        }
    }

    private void ChooseRandomStickers()
    {
        // shuffle the sticker positions
        CollectionExtentions.Shuffle(_stickerFinalPositions);

        _levelRequiredStickerIndex =
            Mathf.Clamp(GameManager.Instance.LevelNumber - 1, 0, _stickerFinalPositions.Length - 1);

        // assign new positions to the chosen stickers
        for (int i = 0; i < stickerInfos.Length; i++)
        {
            var stickerBody = stickerInfos[i].sticker.transform;

            // Shuffled slot i goes to sticker i as a world position, after Restick has reparented
            // it.
            stickerBody.position = _stickerFinalPositions[i];
            stickerBody.gameObject.SetActive(true);
        }
    }

    public void Shuffle<T>(IList<T> list)
    {
    }

    private void CreateReferenceSticker()
    {
        // Pick the active sticker and start its unstick animation
        _activeStickerIndex = _hasWrongOrder ? UnityEngine.Random.Range(0, stickerInfos.Length) : 0;
        var activeSticker = stickerInfos[_activeStickerIndex].sticker;
        activeSticker.StartUnstickSticker();
    }

    protected override void OnMiniGameStart()
    {
        // Opens the window in which the first removal decides the round.
        _isInputEnabled = true;
        // The object is reused when the level is retried or comes round again, so every sticker lies on the
        // sheet again.
        for (var i = 0; i < stickerInfos.Length; i++)
        {
            stickerInfos[i].isUnsticked = false;
            stickerInfos[i].sticker.Restick(referenceStickerParent, _stickerStartRotations[i]);
        }
        ChooseRandomStickers();
        foreach (StickerInfo stickerInfo in this.stickerInfos)
        {
            // Removing before adding keeps one subscription per sticker across repeated starts.
            stickerInfo.sticker.OnStickerRemoved -= this.Sticker_OnStickerRemoved;
            stickerInfo.sticker.OnStickerRemoved += this.Sticker_OnStickerRemoved;
            stickerInfo.sticker.OnUnstickAnimFinished -= this.Sticker_OnUnstickAnimFinished;
            stickerInfo.sticker.OnUnstickAnimFinished += this.Sticker_OnUnstickAnimFinished;
        }

        // Runs last, after the handlers are attached, so the end of the peel animation is caught.
        CreateReferenceSticker();
    }

    private void Update()
    {
    }

    private void Sticker_OnStickerRemoved(Sticker sticker)
    {
        // A sticker not in stickerInfos gives -1 and is ignored.
        if (GetIndexOfSticker(sticker) >= 0)
        {
            var stickerInfo = stickerInfos[GetIndexOfSticker(sticker)];
            var stickerTransform = stickerInfo.sticker.transform;
            // Reparenting happens even after the round is decided, so later removals also land on
            // finalStickerParent.
            stickerTransform.SetParent(finalStickerParent);

            // The first sticker placed ends the round: the lifted one wins, any other is out of order.
            if (!_isInputEnabled) return;
            _isInputEnabled = false;
            // Reference comparison with the entry chosen in CreateReferenceSticker.
            if (stickerInfo == ActiveStickerInfo)
            {
                FinishMiniGame(1f);
            }
            else
            {
                _hasWrongOrder = true;
                FailMiniGame(1f);
            }
        }
    }

    private void Sticker_OnUnstickAnimFinished(Sticker sticker)
    {
        if (GetIndexOfSticker(sticker) >= 0)
        {
            var stickerInfo = stickerInfos[GetIndexOfSticker(sticker)];
            stickerInfo.isUnsticked = true;
        }
    }

    /// <summary>
    /// Linear scan that returns the first matching index, or -1.
    /// </summary>
    private int GetIndexOfSticker(Sticker sticker)
    {
        for (int i = 0; i < stickerInfos.Length; i++)
        {
            if (stickerInfos[i].sticker == sticker)
            {
                return i;
            }
        }

        return -1;
    }
}
