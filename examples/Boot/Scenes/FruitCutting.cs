using System.Collections.Generic;
using System.Reflection;
using Minigame.FruitCutting;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Fruit Cutting's part of the boot scene: the game container (shown when play starts) with the knife and the first
    /// level's pool, a stack of four fruits, the bottom and the top one turned (0, 180, 0) so an obstacle may be put in
    /// above either; the pool's models are three fruits and an obstacle, made from one blank fruit prefab.
    /// </summary>
    public static class FruitCutting
    {
        public const int Id = 62;
        public const int StackHeight = 4;

        public static FruitCuttingMiniGame Build(Transform parent)
        {
            InputSource.Ensure(parent);
            GameObject root = Child(parent, "FruitCutting");
            var game = root.AddComponent<FruitCuttingMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.tag = "MainCamera";
            Child<ParticleSystem>(Child<CloudsManager>(root.transform, "Clouds").transform, "Cloud");

            GameLogic logic = game.GameLogic = Child<GameLogic>(root.transform, "GameLogic");
            logic.CameraMover = game.miniGameCamera.gameObject.AddComponent<CameraMover>();
            logic.GameContainer = Child(logic.transform, "GameContainer").transform;
            logic.GameContainer.gameObject.SetActive(false);
            logic.Knife = Child(logic.GameContainer, "Knife", typeof(Animator)).At(0f, 3f).transform;
            logic.Knife.gameObject.SetActive(false);

            GameObject prefab = Child(root.transform, "FruitPrefab");
            prefab.SetActive(false);
            Fruit fruit = prefab.AddComponent<Fruit>();
            Set(fruit, "MeshPart1", Child(prefab.transform, "Part1", typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>());
            Set(fruit, "MeshPart2", Child(prefab.transform, "Part2", typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>());
            Set(fruit, "Particles", new[] { Child<ParticleSystem>(prefab.transform, "Juice") });

            var pool = Child<FruitPool>(Child(logic.GameContainer, "Container").transform, "Pool 0");
            pool.Models = new List<FruitData>();
            foreach (Color color in new[] { Color.red, Color.green, Color.yellow, Color.gray })
            {
                var model = ScriptableObject.CreateInstance<FruitData>();
                model.ObjectPref = prefab;
                model.Color = color;
                model.IsObstacle = color == Color.gray;
                pool.Models.Add(model);
            }
            for (int i = 0; i < StackHeight; i++)
            {
                GameObject stacked = Object.Instantiate(prefab, pool.transform);
                stacked.name = "Fruit " + i;
                if (i == 0 || i == StackHeight - 1) stacked.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                stacked.SetActive(true);
            }
            return game;
        }

        private static void Set(Object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
