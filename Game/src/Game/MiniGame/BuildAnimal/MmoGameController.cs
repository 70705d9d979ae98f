using UnityEngine;

namespace Game.MiniGame.BuildAnimal;

/// <summary>
/// The scene's game controller as Build Animal reaches it: the one instance, set on Awake, and the
/// player's input source.
/// </summary>
public class MmoGameController : MonoBehaviour
{
    public static MmoGameController Instance { get; private set; }

    public InputProvider InputProvider;

    private void Awake()
    {
        Instance = this;
    }
}
