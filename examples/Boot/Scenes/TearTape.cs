/*
 * Builds Tear Tape's two boxes, each inactive at (0, 1) with an animator, a toy child and three
 * tapes, plus a camera and a sound manager with one box-complete clip. Each tape object carries a
 * spline, a spline mesh, both Unity's and RandomPack's BoxCollider, and the Tape component. The
 * tape's fields are filled from those components, and the RandomPack collider is pointed back at
 * the tape.
 */
using Dreamteck.Splines;
using Game.MiniGame;
using GameAudio;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Tear Tape's part of the boot scene: two boxes in turn on the same spot, each closed by three tapes side by side, torn
    /// left to right by taps on them. The camera rides on the game's object, which rises as the game plays.
    /// </summary>
    public static class TearTape
    {
        public const int Id = 11;

        public static TearTapeMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "TearTape");
            var game = root.AddComponent<TearTapeMiniGame>();
            game.ID = Id;

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";

            game.Boxes = new Box[2];
            for (int i = 0; i < game.Boxes.Length; i++)
            {
                GameObject boxObject = Child(root.transform, "Box " + i, typeof(Animator)).At(0f, 1f);
                // Both boxes start inactive at the same spot, so neither shows until something
                // activates it.
                boxObject.SetActive(false);
                Box box = game.Boxes[i] = boxObject.AddComponent<Box>();
                box.BoxAnimator = boxObject.GetComponent<Animator>();
                box.Toy = Child(boxObject.transform, "Toy").transform;
                box.Tapes = new Tape[3];
                // The loops run to each array's length, so the array sizes alone set how many
                // boxes and tapes are built.
                for (int j = 0; j < box.Tapes.Length; j++)
                {
                    GameObject tapeObject = Child(boxObject.transform, "Tape " + j, typeof(SplineComputer), typeof(SplineMesh), typeof(MeshFilter),
                        typeof(MeshRenderer), typeof(BoxCollider), typeof(RandomPack.BoxCollider), typeof(Tape)).At(-1f + j, 0f);
                    Tape tape = box.Tapes[j] = tapeObject.GetComponent<Tape>();
                    tape.SplineComputer = tapeObject.GetComponent<SplineComputer>();
                    tape.SplineMesh = tapeObject.GetComponent<SplineMesh>();
                    tape.MeshFilter = tapeObject.GetComponent<MeshFilter>();
                    tape.MeshRenderer = tapeObject.GetComponent<MeshRenderer>();
                    tape.BoxCollider = tapeObject.GetComponent<BoxCollider>();
                    tape.BoxCollider.size = new Vector3(0.8f, 0.3f, 0.3f);
                    tape.a = 0.1f;
                    tape.b = 0.1f;
                    tape.degreeGap = 30;
                    // Each RandomPack.BoxCollider refers to the tape on its own object, so every
                    // tape's collider leads back to that tape.
                    tapeObject.GetComponent<RandomPack.BoxCollider>().Tape = tape;
                }
            }

            game.soundManager = Child<SoundManager>(root.transform, "Sounds");
            game.soundManager.audioSource = game.soundManager.gameObject.AddComponent<AudioSource>();
            // The only sound mapped is ConveyourBoxComplete.
            game.soundManager.sounds = new[] { new SoundManager.Sound { soundType = SoundType.ConveyourBoxComplete, clip = new AudioClip { name = "BoxComplete" } } };
            return game;
        }
    }
}
