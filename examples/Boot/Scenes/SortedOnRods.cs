/*
 * Builds Sorted On Rods under the given parent once an input source is ensured. A GameLogic placed
 * at CenterPos owns the collectible pool, the collectible area, one level of two rods and a
 * collector. The collector is moved by physics and gets its private EdgeController by reflection.
 * The collectible and both rods are built under an inactive Prefabs object inside the root, and
 * the pool and the level list point at those objects.
 */
using System.Collections.Generic;
using System.Reflection;
using Minigame.SortedOnRods;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Sorted On Rods' part of the boot scene, left of and above the world origin, where the collector's edge check
    /// lets it vacuum: the level's two rods (red and blue, two collectibles each) below the collectible area, and the
    /// collector to the right. The rod and collectible prefabs sit under an inactive holder.
    /// </summary>
    public static class SortedOnRods
    {
        public const int Id = 63;

        public static SortedOnRodsMiniGame Build(Transform parent)
        {
            InputSource.Ensure(parent);
            GameObject root = Child(parent, "SortedOnRods");
            var game = root.AddComponent<SortedOnRodsMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            // CenterPos is positioned first because GameLogic copies its world position below.
            game.CenterPos = Child(root.transform, "CenterPos").At(-1.6f, 3f).transform;

            Transform prefabs = Child(root.transform, "Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            GameObject collectible = Child(prefabs, "Collectible", typeof(SphereCollider), typeof(MeshRenderer));
            collectible.transform.localScale = Vector3.one * 0.2f;
            // Collectibles are kinematic, so physics forces don't move them, and their Line child
            // starts hidden.
            collectible.AddComponent<Rigidbody>().isKinematic = true;
            var collectiblePrefab = collectible.AddComponent<Collectible>();
            collectiblePrefab.Line = Child(collectible.transform, "Line");
            collectiblePrefab.Line.SetActive(false);

            GameLogic logic = game.GameLogic = Child<GameLogic>(root.transform, "GameLogic");
            // GameLogic takes CenterPos's world position, (−1.6, 3), before its children are
            // created under it.
            logic.transform.position = game.CenterPos.position;
            logic.CollectiblePool = Child<CollectiblePool>(logic.transform, "CollectiblePool");
            logic.CollectiblePool.Prefab = collectiblePrefab;
            logic.CollectibleArea = Child(logic.transform, "CollectibleArea").At(-0.4f, 1.4f).transform;
            logic.CollectibleArea.localScale = new Vector3(2.4f, 1.6f, 1f);
            logic.RodsCollection = new List<LevelRods>
            {
                new LevelRods { Rod1 = Rod(prefabs, "Red Rod", Color.red, -0.9f), Rod2 = Rod(prefabs, "Blue Rod", Color.blue, 0.5f) },
            };

            GameObject collector = Child(logic.transform, "Collector", typeof(SphereCollider)).At(1.3f, 0.2f);
            collector.transform.localScale = Vector3.one * 0.6f;
            // With gravity off and a drag of 20, the collector's body stops moving soon after a
            // push ends.
            var body = collector.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.drag = 20f;
            Child(collector.transform, "VacuumObject", typeof(MeshRenderer));
            logic.Collector = collector.AddComponent<Collector>();
            logic.Collector.Indicator = Child<SpriteRenderer>(collector.transform, "Indicator");
            // EdgeController is a non-public instance field of Collector. If GetField finds no
            // field of that name with these flags it returns null, and the SetValue call on that
            // null throws.
            typeof(Collector).GetField("EdgeController", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(logic.Collector, collector.AddComponent<EdgeController>());
            return game;
        }

        /// <summary>
        /// Makes one rod under the prefab holder at (x, −1.5), with an AudioSource and a kinematic
        /// body. Each rod gets the given colour, a current capacity of 2 and three named correction
        /// clips.
        /// </summary>
        private static RodScript Rod(Transform prefabs, string name, Color color, float x)
        {
            GameObject rod = Child(prefabs, name, typeof(AudioSource)).At(x, -1.5f);
            rod.AddComponent<Rigidbody>().isKinematic = true;
            var script = rod.AddComponent<RodScript>();
            script.CollectedColor = color;
            script.CurrentCapacity = 2;
            script.CorrectionSounds = new[] { new AudioClip { name = "Correct 1" }, new AudioClip { name = "Correct 2" }, new AudioClip { name = "Correct 3" } };
            return script;
        }
    }
}
