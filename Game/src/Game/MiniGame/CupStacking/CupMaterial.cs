/*
 * Serializable pair of materials, original and outline, so both can be set in the Inspector.
 */
using System;
using UnityEngine;


namespace Game.MiniGame.CupStacking
{
    [Serializable]
    public struct CupMaterial
    {
        public Material original;
        public Material outline;
    }
}
