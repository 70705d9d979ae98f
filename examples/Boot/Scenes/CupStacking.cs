/*
 * Builds Cup Stacking's objects under a given parent: the game's layer masks and two material
 * pairs, a camera that carries CupStackingCamera, the baby with an Animator, a move area collider,
 * and ten cups. Each cup has its own collider, a hidden table and a bed effect, and all ten are
 * collected into game.cups in order.
 */
using System.Collections.Generic;
using Game.MiniGame.CupStacking;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Cup Stacking's part of the boot scene: ten cups in a row on the "Cup" layer in front of the game's camera, a move
    /// area behind them and the baby. A tap picks a cup, a tap on another drops it in; all ten in one win.
    /// </summary>
    public static class CupStacking
    {
        public const int Id = 33;

        public static CupStackingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "CupStacking");
            var game = root.AddComponent<CupStackingMiniGame>();
            game.ID = Id;
            game.scaleDivider = 1.25f;
            game.VerticalOffset = 0.1f;
            game.cupLayer = LayerMask.GetMask("Cup");
            game.moveAreaLayer = LayerMask.GetMask("CupMoveArea");
            // Each pair holds a plain material and an outline material, listed red first, then
            // blue.
            game.cupMaterials = new[]
            {
                new CupMaterial { original = new Material((Shader)null) { name = "Red" }, outline = new Material((Shader)null) { name = "Red Outline" } },
                new CupMaterial { original = new Material((Shader)null) { name = "Blue" }, outline = new Material((Shader)null) { name = "Blue Outline" } },
            };

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
            // The CupStackingCamera is added to the camera's own object and is given that Camera
            // to work with.
            game.gameCamera = game.miniGameCamera.gameObject.AddComponent<CupStackingCamera>();
            game.gameCamera.cameraComponent = game.miniGameCamera;

            game.baby = Child<CupStackingBaby>(root.transform, "Baby");
            game.baby.animator = game.baby.gameObject.AddComponent<Animator>();
            // At z = 1 the 20 by 20 area lies behind the cups at z = 0, as seen from the camera at
            // z = -10, and it sits on the layer that moveAreaLayer masks.
            GameObject moveArea = Child(root.transform, "MoveArea", typeof(BoxCollider)).At(0f, 0f, 1f);
            moveArea.layer = LayerMask.NameToLayer("CupMoveArea");
            moveArea.GetComponent<BoxCollider>().size = new Vector3(20f, 20f, 0.1f);

            game.cups = new List<Cup>();
            for (int i = 0; i < 10; i++)
            {
                // (i - 4.5) * 0.6 spaces the cups 0.6 apart and centres them: cup 0 sits at -2.7
                // and cup 9 at 2.7.
                var cup = Child(root.transform, "Cup " + i, typeof(Cup), typeof(MeshRenderer), typeof(BoxCollider)).At((i - 4.5f) * 0.6f, 0f).GetComponent<Cup>();
                cup.gameObject.layer = LayerMask.NameToLayer("Cup");
                cup.meshRenderer = cup.GetComponent<MeshRenderer>();
                // The collider is stored in cupCollider and then cast back to BoxCollider to set
                // its size; the cast holds because a BoxCollider is what was added.
                cup.cupCollider = cup.GetComponent<BoxCollider>();
                ((BoxCollider)cup.cupCollider).size = new Vector3(0.5f, 1f, 0.5f);
                cup.tableRender = Child(cup.transform, "Table");
                cup.tableRender.SetActive(false);
                cup.babyBedEffect = Child(cup.transform, "BabyBedEffect");
                game.cups.Add(cup);
            }
            return game;
        }
    }
}
