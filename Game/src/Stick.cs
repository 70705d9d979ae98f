using GameAudio;
using System.Collections.Generic;
using DG.Tweening;
using Game.MiniGame.FigureSorting;
using UnityEngine;

public class Stick : MonoBehaviour
{

    /// <summary>
    /// Set when any stick is tapped and cleared when the second tap finishes. While it is set,
    /// mouse up here sends nothing.
    /// </summary>
    private bool _isAnyTapped = false;
    private int _tappedStick;
    [SerializeField] private int _stickNo;

    void Start()
    {
        // Needs FigureSortingMiniGame.Instance assigned before this Start runs.
        FigureSortingMiniGame.Instance.SendLimits(new List<float>());
        FigureSortingMiniGame.Instance.OnCubeTapped += AnyTapped;
        FigureSortingMiniGame.Instance.OnSecondTapFinished += NoneTapped;
    }
    private void AnyTapped(int stickNo)
    {
        _isAnyTapped = true;
        _tappedStick = stickNo;
    }
    private void NoneTapped()
    {
        _isAnyTapped = false;
    }

    /// <summary>
    /// Mouse down always reports SecondTap, even on a first tap. After a tap on another stick it
    /// also sends that stick's top figure here.
    /// </summary>
    private void OnMouseDown()
    {
        FigureSortingMiniGame.Instance.SecondTap(_stickNo);
        if (_isAnyTapped && _tappedStick != _stickNo)
            FigureSortingMiniGame.Instance.DroppingCube(_stickNo, _tappedStick);
    }

    private void OnMouseUp()
    {
        if (!_isAnyTapped)
            FigureSortingMiniGame.Instance.CubeTapped(_stickNo);
    }
}
