using Game.MiniGame.BoxTower;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Box Tower's part of the boot scene: the tower's foot, the swaying base box, the thin trigger just above the tower's
    /// top that counts each box as it lands, the machine and the success effect. Three boxes make the tower.
    /// </summary>
    public static class BoxTower
    {
        public const int Id = 10;

        public static BoxTowerMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "BoxTower");
            var game = root.AddComponent<BoxTowerMiniGame>();
            game.ID = Id;
            game.horizontalBorder = new Vector2(1.5f, -1.5f);
            game.boxSpeed = 0.5f;
            game.totalBoxCount = 3;
            game.scaleReduceAmount = 2.4f;

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            game.boxBase = Child(root.transform, "Tower").transform;
            game.baseBox = Child(root.transform, "BaseBox", typeof(MeshFilter), typeof(BoxPiece)).GetComponent<BoxPiece>();
            game.baseBox.meshFilter = game.baseBox.GetComponent<MeshFilter>();

            game.floorTrigger = Child(root.transform, "FloorTrigger", typeof(BoxCollider), typeof(FloorTrigger)).At(0f, 0.6f).GetComponent<FloorTrigger>();
            var slab = game.floorTrigger.GetComponent<BoxCollider>();
            slab.isTrigger = true;
            slab.size = new Vector3(3f, 0.1f, 3f);

            Child<MachineController>(root.transform, "Machine").gameObject.At(2f, 0f);
            Child(root.transform, "JobSuccessful", typeof(ParticleSystem), typeof(DoJobSuccessfull));

            // The box prefab, kept under an inactive holder as a prefab asset would be.
            GameObject prefabs = Child(root.transform, "Prefabs");
            prefabs.SetActive(false);
            game.boxPrefab = Child(prefabs.transform, "Box", typeof(MeshFilter), typeof(Rigidbody), typeof(BoxCollider), typeof(BoxPiece)).GetComponent<BoxPiece>();
            game.boxPrefab.meshFilter = game.boxPrefab.GetComponent<MeshFilter>();
            game.boxPrefab.thisRigidbody = game.boxPrefab.GetComponent<Rigidbody>();
            game.boxPrefab.thisRigidbody.isKinematic = true;
            game.boxMeshes = new[] { new Mesh { name = "Box A" }, new Mesh { name = "Box B" } };
            return game;
        }
    }
}
