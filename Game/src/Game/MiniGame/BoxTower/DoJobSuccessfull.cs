using UnityEngine;

namespace Game.MiniGame.BoxTower;

/// <summary>
/// The effect that tells the player a box is in place.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class DoJobSuccessfull : MonoBehaviour
{
    public static DoJobSuccessfull Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Play()
    {
        GetComponent<ParticleSystem>().Play();
    }
}
