/*
 * Builds Baby Oiling's objects and returns the mini-game with ID 60. A GameLogic holds the baby's
 * Animator and MeshRenderer, one object carries both LotionTool and HandTool with the particle
 * child, and SplatObjectsList holds 220 inactive splats made up front.
 */
using Minigame.BabyOiling;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>Baby Oiling's part of the boot scene: the baby lying at the centre, the lotion hand beside her and a pool of lotion splats.</summary>
    public static class BabyOiling
    {
        public const int Id = 60;
        public const int SplatCount = 220;

        public static BabyOilingMiniGame Build(Transform parent)
        {
            InputSource.Ensure(parent);
            GameObject root = Child(parent, "BabyOiling");
            var game = root.AddComponent<BabyOilingMiniGame>();
            game.ID = Id;
            // Child<Camera> adds the camera at local origin with no tag.
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");

            GameLogic logic = game.GameLogic = Child<GameLogic>(root.transform, "GameLogic");
            GameObject baby = Child(logic.transform, "Baby", typeof(Animator), typeof(MeshRenderer));
            // Scales only the baby; the hand's position below is in GameLogic's space, not the
            // baby's.
            baby.transform.localScale = Vector3.one * 0.3f;
            logic.BabyAnimator = baby.GetComponent<Animator>();
            logic.LotionRenderer = baby.GetComponent<MeshRenderer>();

            // Both tools sit on one object, so they share one transform at (0.3, 0.2, 0.3).
            GameObject hand = Child(logic.transform, "LotionHand", typeof(LotionTool), typeof(HandTool)).At(0.3f, 0.2f, 0.3f);
            logic.LotionTool = hand.GetComponent<LotionTool>();
            logic.HandTool = hand.GetComponent<HandTool>();
            logic.LotionTool.LotionParticle = Child(hand.transform, "LotionParticle", typeof(ParticleSystem));

            Transform splats = Child(logic.transform, "Splats").transform;
            logic.SplatObjectsList = new System.Collections.Generic.List<GameObject>();
            // All splats are created now and left inactive, each an Animator-only object named
            // Splat, in list order.
            for (int i = 0; i < SplatCount; i++)
            {
                GameObject splat = Child(splats, "Splat", typeof(Animator));
                splat.SetActive(false);
                logic.SplatObjectsList.Add(splat);
            }
            return game;
        }
    }
}
