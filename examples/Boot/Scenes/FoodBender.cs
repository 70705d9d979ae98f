using Game.MiniGame.FoodBender;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Food Bender's part of the boot scene: the spoon below the baby's head, moved by the Horizontal and Vertical axes and
    /// aimed by the pointer; the mouth above it and an obstacle on either side.
    /// </summary>
    public static class FoodBender
    {
        public const int Id = 41;

        public static FoodBenderMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "FoodBender");
            var game = root.AddComponent<FoodBenderMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";

            game.BabyAnimator = Child<Animator>(root.transform, "Baby");
            game.HeadIKRotator = Child<HeadIKRotator>(game.BabyAnimator.transform, "Head");
            game.HeadIKRotator.gameObject.At(0f, 3f);
            game.Mouth = Child<BoxCollider>(game.HeadIKRotator.transform, "Mouth").transform;
            game.Mouth.gameObject.At(0f, -0.75f).tag = "Mouth";
            game.Mouth.GetComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 1f);
            game.CryParticles = new[] { Child<ParticleSystem>(game.HeadIKRotator.transform, "Tears L"), Child<ParticleSystem>(game.HeadIKRotator.transform, "Tears R") };
            Child<BoxCollider>(root.transform, "Obstacle L").gameObject.At(-1.5f, 0.5f);
            Child<BoxCollider>(root.transform, "Obstacle R").gameObject.At(1.5f, 0.5f);

            // One spawn point a food; each food eaten moves the next start to the next one.
            game.SpawnPoints = Child(root.transform, "SpawnPoints").transform;
            Child(game.SpawnPoints, "Food 0").At(-0.2f, -2f);
            Child(game.SpawnPoints, "Food 1").At(0.2f, -2f);

            game.Spoon = Child<Spoon>(root.transform, "Spoon");
            game.Spoon.gameObject.At(-0.2f, -2f);
            game.Spoon.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
            game.Spoon.Rigidbody = game.Spoon.gameObject.AddComponent<Rigidbody>();
            game.Spoon.Rigidbody.useGravity = false;
            game.Spoon.Visual = Child(game.Spoon.transform, "Visual").transform;
            game.Spoon.TrailObject = Child(game.Spoon.transform, "Trail");
            game.Spoon.LineObject = Child(game.Spoon.transform, "Line");
            game.Spoon.HitParticle = Child<ParticleSystem>(game.Spoon.transform, "HitParticle").transform;
            game.Spoon.HitParticle.gameObject.SetActive(false);
            game.Spoon.CamTransform = game.miniGameCamera.transform;
            game.Spoon.CamStartTransform = Child(root.transform, "CameraStart").At(0f, 1f, -10f).transform;

            // Saved inactive, as in the scene: it wakes when the game is created.
            root.SetActive(false);
            return game;
        }
    }
}
