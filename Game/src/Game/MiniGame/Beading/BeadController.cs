/*
 * Tracks how many beads of each color sit placed on the bead table. GetColorPercentage and
 * GetRemainingBeadCount each scan every Bead under beadParent and count the placed ones whose
 * color index matches. They then compare that count with ActiveBeadCounts for the same index, so
 * that array must be filled before either query runs. Because of ExecuteInEditMode the component
 * also runs in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.MiniGame.Beading;

[ExecuteInEditMode]
public class BeadController : MonoBehaviour
{
    [Header("Positions"), SerializeField] public Transform beadParent; 
    [SerializeField] public Bead beadPrefab;
    [SerializeField] public MeshRenderer beadTableRenderer;
    [Header("Raycasts"), SerializeField] public LayerMask beadLayer;
    [SerializeField] public float brushRadius;
    [SerializeField] public int selectedColorIndex;
    [SerializeField, ListItemSelector(globalValueGetter: "@UnityEngine.Color.yellow")]public List<Color> colors;
    [SerializeField] public int dimensionYInfo;
    [SerializeField] public float beadHeightInfo;
    [SerializeField] public TableType tableTypeInfo;
    [HideInInspector] public Vector3 brushPosition;
    [Header("Box"), SerializeField] public BeadBoxArea beadBoxArea;

    public event Action BeadOut;
    public event Action BeadIn;

    private const string DirectoryPath = "/Resources/BeadingLevels";
    /// <summary>
    /// Indexed by color index; only this class can replace the array.
    /// </summary>
    public int[] ActiveBeadCounts { get; private set; }

    public int[] TotalBeadCounts { get; private set; }

    private void OnEnable() {}

    private void OnDisable() {}

    public void CreateLevel(BeadingLevel beadingLevel) {}

    private void ClearLevel() {}

    public float GetColorPercentage(int colorIndex)
    {
        float num = 0.0f;

        // Without an includeInactive argument, beads on inactive GameObjects are not counted.
        foreach (Bead child in beadParent.GetComponentsInChildren<Bead>())
        {
            if (child.IsPlaced && child.ColorIndex == colorIndex)
                ++num;
        }
        float a = num / ActiveBeadCounts[colorIndex];
        // Rounds the ratio to two decimals: 7 placed of 9 active gives 0.777…, then
        // RoundToInt(77.78) = 78, then 0.78.
        return Mathf.RoundToInt(a * 100f) * 0.01f;
    }

    public int GetRemainingBeadCount(int colorIndex)
    {
        int num = 0;

        foreach (Bead child in beadParent.GetComponentsInChildren<Bead>())
        {
            if (child.IsPlaced && child.ColorIndex == colorIndex)
                ++num;
        }
        // For example, 10 active with 4 placed leaves 6; the result is negative if more are placed
        // than active.
        return ActiveBeadCounts[colorIndex] - num;
    }

    public void ActivateBead(Bead bead, Vector3 syringePosition) {}

    public enum TableType
    {
        Circle,
        Square,
    }
}
