using Game.MiniGame.HalfMatching;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Half Matching's part of the boot scene: two pairs of halves strewn along a shelf below the camera's middle, the
    /// merge place at its right end and the area to carry them over above it. Drag a half onto the merge place, then
    /// its other half; every pair matched wins.
    /// </summary>
    public static class HalfMatching
    {
        public const int Id = 42;

        public static HalfMatchingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "HalfMatching");
            var game = root.AddComponent<HalfMatchingMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            game.pickerLayer = LayerMask.GetMask("Half");
            game.moveLayer = LayerMask.GetMask("MoveArea");
            game.mergePlaceLayer = LayerMask.GetMask("MergePlace");
            game.originalMaterial = new Material(Shader.Find("Standard")) { name = "Original" };
            game.outlineMaterial = new Material(Shader.Find("Standard")) { name = "Outline" };

            // The halves lie on the shelf at y 0.1, 1.2 to 1.4 units past the rays' start, which is 9.5 before the camera.
            game.movableArea = Child<MovableArea>(root.transform, "MovableArea");
            game.movableArea.gameObject.At(-1f, 0.1f, 0.7f).transform.localScale = new Vector3(4f, 1f, 0.2f);
            game.movableArea.spawnPoints = new[] { Child(root.transform, "SpawnPoint").At(-3f, 0.1f, 0.7f).transform };
            GameObject surface = Child<BoxCollider>(root.transform, "MoveSurface").gameObject.At(0f, 3f, 2f);
            surface.GetComponent<BoxCollider>().size = new Vector3(7f, 4f, 1f);
            surface.layer = LayerMask.NameToLayer("MoveArea");

            game.mergePlace = Child<MergePlace>(root.transform, "MergePlace");
            game.mergePlace.gameObject.At(2.2f, 0.1f, 0.7f).layer = LayerMask.NameToLayer("MergePlace");
            game.mergePlace.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.2f);
            game.mergePlace.firstTarget = Child(game.mergePlace.transform, "Target");
            game.mergePlace.firstTarget.SetActive(false);
            game.mergePlace.closeTarget = Child(game.mergePlace.transform, "CloseTarget").At(0f, 0.5f, -0.3f);

            game.objectsSpawner = Child<ObjectsSpawner>(root.transform, "ObjectsSpawner");
            game.objectsSpawner.movableArea = game.movableArea;
            game.objectsSpawner.objectsMaterial = game.originalMaterial;
            game.objectsSpawner.pairObjectsDictionary = new PairObjectsDictionary
            {
                ["Apple"] = Pair(game.objectsSpawner.transform, "Apple"),
                ["Pear"] = Pair(game.objectsSpawner.transform, "Pear"),
            };

            // Saved inactive, as in the scene: it wakes when the game is created.
            root.SetActive(false);
            return game;
        }

        /// <summary>A pair whose first child is the half it clones twice: a unit cube, kept inactive.</summary>
        private static PairObjects Pair(Transform parent, string name)
        {
            var pair = Child<PairObjects>(parent, name);
            pair.meshes = new[] { new Mesh { name = name } };
            GameObject half = Child(pair.transform, "Half", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), typeof(HalfObject));
            half.layer = LayerMask.NameToLayer("Half");
            half.GetComponent<Rigidbody>().isKinematic = true;
            half.SetActive(false);
            return pair;
        }
    }
}
