/*
 * Builds Nose Cleaning's objects under the given parent and fills in the references the mini-game
 * reads: its camera, the baby face animator, and the syringe with its animator, plunger and slime
 * list. The finished game component is returned to the caller.
 */
using Game.MiniGame.NoseCleaning;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>Nose Cleaning's part of the boot scene: the syringe at the baby's nose, pressed by a tap on it, with two slimes.</summary>
    public static class NoseCleaning
    {
        public const int Id = 14;

        public static NoseCleaningMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "NoseCleaning");
            var game = root.AddComponent<NoseCleaningMiniGame>();
            game.ID = Id;
            game.StepCount = 3;

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            // The MainCamera tag makes this the camera that Camera.main returns.
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            game.CameraTransform = game.miniGameCamera.transform;
            game.BabyFaceAnimator = Child<Animator>(root.transform, "BabyFace");

            // The collider is stretched to 1 × 3 × 1 so that a tap anywhere along the syringe can
            // hit it.
            GameObject syringe = Child(root.transform, "Syringe", typeof(Syringe), typeof(Animator), typeof(BoxCollider)).At(0f, 1f);
            syringe.GetComponent<BoxCollider>().size = new Vector3(1f, 3f, 1f);
            game.Syringe = syringe.GetComponent<Syringe>();
            game.Syringe.Animator = syringe.GetComponent<Animator>();
            game.Syringe.Plunger = Child(syringe.transform, "Plunger").transform;
            game.Syringe.Slimes = new Slime[2];
            for (int i = 0; i < 2; i++)
            {
                // Each slime is parented to the root, not the syringe, but is listed in the
                // syringe's Slimes array. Both of its curves run linearly from (0, 0) to (1, 1),
                // so each curve's output equals its input over 0 to 1.
                Slime slime = game.Syringe.Slimes[i] = Child<Slime>(root.transform, "Slime " + i);
                slime.PositionYAnimValues.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
                slime.ScaleAnimValues.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            }
            return game;
        }
    }
}
