/*
 * Holds the cup prefab and a layout margin, and is initialized with a read-only list of colors.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.MiniGame.Beading;

public class CupController : MonoBehaviour
{
    [Header("Prefabs"), SerializeField] public Cup cupPrefab;
    [Header("Layout"), SerializeField] public float cupMargin;

    public void Initialize(IReadOnlyList<Color> colors) { }
}
