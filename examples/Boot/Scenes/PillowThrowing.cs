/*
 * Builds Pillow Throwing's objects under the given parent and wires them into the mini-game's
 * fields. The baby and her tears, the fall point and its ground marker, the aiming arrow, and the
 * pillow with its throw destination are all placed as children of one root. A sound manager maps
 * four baby events to named clips.
 */
using Game.MiniGame.PillowThrowing;
using GameAudio;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>Pillow Throwing's part of the boot scene: the baby moves to her fall point while a tap throws the pillow.</summary>
    public static class PillowThrowing
    {
        public const int Id = 1;

        public static PillowThrowingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "PillowThrowing");
            var game = root.AddComponent<PillowThrowingMiniGame>();
            game.ID = Id;
            // The protection data sets a target angle window of 20° to 60° and a dropTime of 2.
            game.protectionData = new ProtectionData { minTargetAngle = 20f, maxTargetAngle = 60f, dropTime = 2f };

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            // Both camera fields point at one object: miniGameCamera holds the Camera, and
            // minigameCamera holds the PillowThrowingCamera added beside it.
            game.minigameCamera = game.miniGameCamera.gameObject.AddComponent<PillowThrowingCamera>();
            // The baby starts at (−3, 3) and the fall point is at (2, 3), the same height, while
            // its indicator sits at (2, 0) straight below.
            game.baby = Child(root.transform, "Baby", typeof(Animator)).At(-3f, 3f).transform;
            game.babyAnimator = game.baby.GetComponent<Animator>();
            game.fallPoint = Child(root.transform, "FallPoint").At(2f, 3f).transform;
            game.fallPointIndicator = Child(root.transform, "FallPointIndicator").At(2f, 0f);
            // The tear particle systems are children of the baby, so they move with her.
            game.cryingParticles = new[] { Child<ParticleSystem>(game.baby, "Tears L"), Child<ParticleSystem>(game.baby, "Tears R") };
            game.indicatorArrowPivot = Child(root.transform, "ArrowPivot").transform;
            game.indicatorArrow = Child<SpriteRenderer>(game.indicatorArrowPivot, "Arrow");
            game.pillow = Child(root.transform, "Pillow").At(0f, 0f).transform;
            game.throwDestination = Child(root.transform, "ThrowDestination").At(2f, 0.5f).transform;
            // Left, Right and Feathers are kept in no field; they exist only as children of the
            // throw destination and move with it.
            Child(game.throwDestination, "Left");
            Child(game.throwDestination, "Right");
            Child<ParticleSystem>(game.throwDestination, "Feathers");

            game.soundManager = Child<SoundManager>(root.transform, "Sounds");
            game.soundManager.audioSource = game.soundManager.gameObject.AddComponent<AudioSource>();
            // There is one entry per SoundType, each with an empty clip told apart by its name.
            game.soundManager.sounds = new[]
            {
                new SoundManager.Sound { soundType = SoundType.OnBabyFall, clip = new AudioClip { name = "Fall" } },
                new SoundManager.Sound { soundType = SoundType.OnBabyCry, clip = new AudioClip { name = "Cry" } },
                new SoundManager.Sound { soundType = SoundType.OnBabyLaugh, clip = new AudioClip { name = "Laugh" } },
                new SoundManager.Sound { soundType = SoundType.OnBabyThrow, clip = new AudioClip { name = "Throw" } },
            };
            return game;
        }
    }
}
