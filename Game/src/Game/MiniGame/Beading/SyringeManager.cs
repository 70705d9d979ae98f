using UnityEngine;

namespace Game.MiniGame.Beading;

/// <summary>
/// Holds the colour the syringes are filled with.
/// </summary>
public class SyringeManager : MonoBehaviour
{
    [SerializeField] public Color currentColor;

    public static SyringeManager Instance { get; private set; }

    public Color CurrentColor => currentColor;

    private void Awake()
    {
        Instance = this;
    }
}
