/*
 * Runs the figure sorting game as a relay. On start it takes the static Instance, routes the cube
 * controller's finish callback to FinishMiniGame and resets the cubes. After that, each public
 * method only raises its matching event, so Stick and other callers reach every listener through
 * Instance.
 */
using System;
using System.Collections.Generic;
using Game.MiniGame.FigureSorting;
using UnityEngine;
using DG.Tweening;
using MoreMountains.NiceVibrations;

public class FigureSortingMiniGame : BaseMiniGame
{
    public static FigureSortingMiniGame Instance { get; private set; }

    [Space, Header("References")]
    public AllCubeController allCubeController;

    public int levelCount;
    [Header("Scriptable Variables")]
    public List<Material> materials1;
    public List<int> index1;
    public List<List<Material>> levelMaterials;
    public List<List<int>> levelIndexes;

    /// <summary>
    /// Events keep no history: a listener added after a raise misses it, and a raise with no
    /// subscribers does nothing.
    /// </summary>
    public event Action<int, int> OnCubeDrop;
    public event Action<Vector3> OnCubeNewPosition;
    public event Action OnCubeLanded;
    public event Action<int> OnCubeTapped;
    public event Action<List<float>> OnSendYLimits;
    public event Action<int> OnSecondTap;
    public event Action OnSecondTapFinished;

    protected override void OnMiniGameStart()
    {
        // A different earlier Instance is destroyed before this one replaces it; the same object
        // starting again keeps itself.
        if (Instance && Instance != this)
            Destroy(Instance);
        Instance = this;

        // Plain assignment rather than +=, so a repeat start replaces the callback instead of
        // stacking a second one.
        allCubeController.OnGameFinished = AllCubeController_OnGameFinished;
        allCubeController.ResetAll();
    }

    private void AllCubeController_OnGameFinished()
    {
        FinishMiniGame(1f);
    }

    public void DroppingCube(int newStickNo, int oldStickNo)
    {
        OnCubeDrop?.Invoke(newStickNo, oldStickNo);
    }

    public void CubeNewPosition(Vector3 newPos)
    {
        OnCubeNewPosition?.Invoke(newPos);
    }

    public void CubeLanded()
    {
        OnCubeLanded?.Invoke();
    }

    public void CubeTapped(int stickNo)
    {
        OnCubeTapped?.Invoke(stickNo);
    }

    public void SendLimits(List<float> newHeight)
    {
        OnSendYLimits?.Invoke(newHeight);
    }

    public void SecondTap(int stickNo)
    {
        OnSecondTap?.Invoke(stickNo);
    }

    public void SecondTapFinished()
    {
        OnSecondTapFinished?.Invoke();
    }

    public void Dragging()
    {

    }
}
