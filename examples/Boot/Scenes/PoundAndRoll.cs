/*
 * Builds Pound and Roll's objects under the given parent and wires them into the mini-game. The
 * baby's hand IK and the baby share one hand target. A three-point spline forms the tube. The
 * toy's ball holder gets three path splines spaced evenly around it, and the ball and peg prefabs
 * sit in an inactive holder beside the game. The holder's ballCount and obstacleCount of 3 match
 * the three slots in each prefab array, and a sound manager maps three pound events to named
 * clips.
 */
using Dreamteck.Splines;
using Game.MiniGame.PoundAndRoll;
using GameAudio;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Pound and Roll's part of the boot scene: the toy with its turning ball holder (three paths, one ball and three pegs
    /// each) and the tube that runs down from under the baby's hammer.
    /// </summary>
    public static class PoundAndRoll
    {
        public const int Id = 13;

        public static PoundAndRollMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "PoundAndRoll");
            var game = root.AddComponent<PoundAndRollMiniGame>();
            game.ID = Id;
            game.poundDistance = 1.5f;

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";

            game.baby = Child<Baby>(root.transform, "Baby");
            game.baby.babyAnimator = Child<Animator>(game.baby.transform, "Model");
            game.baby.handTarget = Child(game.baby.transform, "HandTarget").At(0f, 1.2f).transform;
            // The IK component goes on the model that carries the animator and gets the same
            // transform the baby holds as handTarget. Both therefore point at one object at (0,
            // 1.2).
            game.baby.babyAnimator.gameObject.AddComponent<BabyHandIK>().handTarget = game.baby.handTarget;
            // The hammer bottom starts at height 1.2, the top of the 1 to 1.2 range set just
            // below.
            game.baby.hammerBottomPoint = Child(game.baby.transform, "HammerBottom").At(0f, 1.2f).transform;
            game.baby.minHammerHeight = 1f;
            game.baby.maxHammerHeight = 1.2f;

            game.tubeSpline = Child<SplineComputer>(root.transform, "Tube");
            // The tube drops 1 for every 2 across, through the points (0, 0), (2, −1) and (4, −2).
            game.tubeSpline.SetPoints(new[] { new SplinePoint(Vector3.zero), new SplinePoint(new Vector3(2f, -1f, 0f)), new SplinePoint(new Vector3(4f, -2f, 0f)) });

            game.ballBox = Child(root.transform, "Toy").transform;
            game.ballHolder = Child<BallHolder>(game.ballBox, "BallHolder");
            game.ballHolder.gameObject.At(0f, 1f);
            game.ballHolder.ballCount = 3;
            game.ballHolder.obstacleCount = 3;
            game.ballHolder.radius = 0.5f;
            game.ballHolder.rotateSpeed = 30f;
            game.ballHolder.topPart = Child(game.ballHolder.transform, "Top").transform;
            game.ballHolder.ballsParent = Child(game.ballHolder.transform, "Paths").transform;
            for (int i = 0; i < 3; i++)
            {
                // Paths lie 120° apart on a circle of radius 0.5 in the x–z plane, the same as the
                // holder's radius. For example, i = 0 gives (0.5, 0, 0), i = 1 gives (−0.25, 0,
                // 0.433) and i = 2 gives (−0.25, 0, −0.433).
                float angle = i * 120f * Mathf.Deg2Rad;
                Child<SplineComputer>(game.ballHolder.ballsParent, "Path " + i).gameObject.At(0.5f * Mathf.Cos(angle), 0f, 0.5f * Mathf.Sin(angle));
            }

            // The prefabs, kept under an inactive holder beside the game (which looks for its pegs among its children), as
            // prefab assets would be.
            GameObject prefabs = Child(parent, "PoundAndRoll Prefabs");
            // With the holder inactive, the prefab balls' Rigidbody, SplineFollower and Ball
            // components, and the pegs, take no part in the running scene.
            prefabs.SetActive(false);
            game.ballHolder.ballPrefabs = new Ball[3];
            game.ballHolder.obstaclePrefabs = new Obstacle[3];
            for (int i = 0; i < 3; i++)
            {
                // Each ball gets its Rigidbody, SplineFollower and Ball in the one creation call.
                // All three balls share the name Ball and all three pegs the name Peg, so they
                // differ only by array slot.
                game.ballHolder.ballPrefabs[i] = Child(prefabs.transform, "Ball", typeof(Rigidbody), typeof(SplineFollower), typeof(Ball)).GetComponent<Ball>();
                game.ballHolder.ballPrefabs[i].thresholdDistance = 0.6f;
                game.ballHolder.obstaclePrefabs[i] = Child<Obstacle>(prefabs.transform, "Peg");
            }

            game.soundManager = Child<SoundManager>(root.transform, "Sounds");
            game.soundManager.audioSource = game.soundManager.gameObject.AddComponent<AudioSource>();
            // There is one entry per pound event, each with an empty clip told apart by its name.
            game.soundManager.sounds = new[]
            {
                new SoundManager.Sound { soundType = SoundType.OnPoundStart, clip = new AudioClip { name = "PoundStart" } },
                new SoundManager.Sound { soundType = SoundType.OnPoundSuccess, clip = new AudioClip { name = "PoundSuccess" } },
                new SoundManager.Sound { soundType = SoundType.OnPoundFinish, clip = new AudioClip { name = "PoundFinish" } },
            };
            return game;
        }
    }
}
