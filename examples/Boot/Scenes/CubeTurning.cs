/*
 * Builds Cube Turning's camera, baby animator and target picture with four materials, plus four
 * cubes, under a given parent, and returns the configured CubeTurningMiniGame.
 */
using Game.MiniGame.CubeTurning;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>Cube Turning's part of the boot scene: four cubes in a row before the camera, each turned by a tap on it.</summary>
    public static class CubeTurning
    {
        public const int Id = 12;

        public static CubeTurningMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "CubeTurning");
            var game = root.AddComponent<CubeTurningMiniGame>();
            game.ID = Id;
            game.cubeLayer = LayerMask.GetMask("Cube");

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            game.babyAnimator = Child<Animator>(root.transform, "Baby");
            game.targetPictureMesh = Child<MeshRenderer>(root.transform, "TargetPicture");
            game.targetPictureMesh.gameObject.At(0f, 3.5f);
            game.targetPictureMaterials = new Material[4];
            // Material i is named after TurningCube.Side value i, and a value with no matching
            // member would be named by its digits instead; Shader.Find returns null when the
            // Standard shader is not in the build.
            for (int i = 0; i < 4; i++)
                game.targetPictureMaterials[i] = new Material(Shader.Find("Standard")) { name = ((TurningCube.Side)i).ToString() };

            game.cubes = new TurningCube[4];
            for (int i = 0; i < 4; i++)
            {
                game.cubes[i] = Child<TurningCube>(root.transform, "Cube " + i);
                // x = -2.25 + 1.5i puts the cubes at -2.25, -0.75, 0.75 and 2.25, centred on 0.
                game.cubes[i].gameObject.At(-2.25f + 1.5f * i, 1f);
                // The collider that a tap hits is a child on the Cube layer, the layer cubeLayer
                // masks, not the cube object itself.
                Child<BoxCollider>(game.cubes[i].transform, "Collider").gameObject.layer = LayerMask.NameToLayer("Cube");
            }
            return game;
        }
    }
}
