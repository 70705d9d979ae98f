using UnityEngine;

namespace Game.MiniGame.BuildAnimal;

public partial class BuildAnimalMiniGame
{
    // The ring that turns while the player holds: 0 head, 1 body, 2 legs.
    private int _ringIndex;

    private Transform CurrentRing => _ringIndex switch
    {
        0 => HeadContainer,
        1 => BodyContainer,
        _ => LegContainer
    };

    /// <summary>
    /// Holding turns the current ring.
    /// </summary>
    private void OnDragStarted()
    {
        if (_isBuilt)
        {
            return;
        }

        foreach (Transform part in CurrentRing)
        {
            part.GetComponent<AnimalController>().IsScrolling = true;
        }
    }

    /// <summary>
    /// Releasing stops the current ring on its nearest slot; the next hold turns the next ring,
    /// and after the legs the head again.
    /// </summary>
    private void OnDragEnded()
    {
        foreach (Transform part in CurrentRing)
        {
            part.GetComponent<AnimalController>().Stop();
        }

        _ringIndex = (_ringIndex + 1) % 3;
    }
}
