/*
 * Mini game whose start hook and per-frame update both do nothing.
 */
using UnityEngine;

public class ScratchMiniGame : BaseMiniGame
{
    protected override void OnMiniGameStart()
    {
    }

    private void Update()
    {
    }
}
