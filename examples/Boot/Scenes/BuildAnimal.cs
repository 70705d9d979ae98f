using System.Linq;
using Game.MiniGame.BuildAnimal;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Build Animal's part of the boot scene: a target animal and three rings (heads, bodies, legs) of three parts each;
    /// holding turns a ring, releasing stops it. The game's input comes from the scene's MmoGameController.
    /// </summary>
    public static class BuildAnimal
    {
        public const int Id = 30;

        public static BuildAnimalMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "BuildAnimal");
            var controller = root.AddComponent<MmoGameController>();
            controller.InputProvider = root.AddComponent<InputProvider>();
            var game = root.AddComponent<BuildAnimalMiniGame>();
            game.ID = Id;
            game.Radius = 1f;
            game.ScrollSpeed = 120f;

            game.TargetContainer = Child(root.transform, "Target").At(-1.5f, 0f).transform;
            game.HeadContainer = Child(root.transform, "Heads").At(1.5f, 1.1f).transform;
            game.BodyContainer = Child(root.transform, "Bodies").At(1.5f, 0.16f).transform;
            game.LegContainer = Child(root.transform, "Legs").At(1.5f, -0.35f).transform;

            // The part prefabs: each holds its model, named after the part.
            GameObject prefabs = Child(root.transform, "Prefabs");
            prefabs.SetActive(false);
            GameObject[] Parts(string kind) => new[] { "Cat", "Dog", "Bear" }.Select(animal =>
            {
                GameObject part = Child(prefabs.transform, animal + kind);
                Child(part.transform, animal + " " + kind, typeof(MeshFilter), typeof(MeshRenderer));
                return part;
            }).ToArray();
            game.Heads = Parts("Head");
            game.Bodies = Parts("Body");
            game.Legs = Parts("Legs");
            return game;
        }
    }
}
