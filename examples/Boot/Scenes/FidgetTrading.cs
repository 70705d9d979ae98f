/*
 * Builds Fidget Trading's table, camera, sounds and both sides under a given parent and returns
 * the game. Three tradable templates go under an inactive holder, and the one list holding them is
 * handed to both the player's and the opponent's PlayerTradingController, so the two sides share
 * the same List instance. Side builds either controller; only the name, the opponent flag and the
 * depth change between the two.
 */
using System.Collections.Generic;
using _FidgetTradingMiniGame.Scripts;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Fidget Trading's part of the boot scene: the player's hand and buttons near the camera, the opponent's across the table,
    /// three kinds of tradable. Its keys: A trade, R reject, M more, T throw; the opponent's 1 trade, 2 reject, 3 more, 4 throw.
    /// </summary>
    public static class FidgetTrading
    {
        public const int Id = 71;

        public static FidgetTradingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "FidgetTrading");
            var game = root.AddComponent<FidgetTradingMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            (game.Accept, game.Reject, game.More, game.Throw) = (KeyCode.A, KeyCode.R, KeyCode.M, KeyCode.T);
            (game.OAccept, game.OReject, game.OMore, game.OThrow) = (KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4);
            game.animTime = 0.8f;
            game.animTimeScam = 0.8f;
            game.wooshSoundSource = Child<AudioSource>(root.transform, "Woosh");
            game.wooshClips = new AudioClip[4];
            // Four half-second, one-channel clips: 22050 samples at 44100 Hz.
            for (int i = 0; i < 4; i++) game.wooshClips[i] = AudioClip.Create("Woosh " + i, 22050, 1, 44100, false);

            game.table = Child(root.transform, "Table", typeof(BoxCollider)).At(0f, -0.5f, 0f).transform;
            game.table.tag = "Table";
            // With its centre at y = -0.5 and a height of 1, the table's collider spans y = -1 to
            // 0, so its top face is at y = 0.
            game.table.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 6f);
            game.getter = Child(root.transform, "Getter", typeof(MeshRenderer)).transform;
            // The getter stays in the scene, but its renderer is switched off.
            game.getter.GetComponent<MeshRenderer>().enabled = false;
            game.getterPos = Child(root.transform, "GetterPos").transform;

            // The tradables, kept under an inactive holder as prefab assets would be.
            GameObject prefabs = Child(root.transform, "Prefabs");
            prefabs.SetActive(false);
            var tradables = new List<GameObject> { Tradable(prefabs.transform, "Spinner"), Tradable(prefabs.transform, "Cube"), Tradable(prefabs.transform, "PopTube") };

            // The player's side sits at z = -2, nearer the camera at z = -10, and the opponent's
            // side sits at z = 2.
            game.playerTrading = Side(root.transform, "Player", false, -2f, tradables);
            game.aiController = Side(root.transform, "Opponent", true, 2f, tradables);
            return game;
        }

        private static GameObject Tradable(Transform parent, string name)
        {
            GameObject go = Child(parent, name, typeof(Rigidbody), typeof(BoxCollider), typeof(ConfigurableJoint), typeof(RopeConnect), typeof(Saveable), typeof(Tradable));
            go.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
            // The joint and the rope of each tradable hang on the same Anchor child, which is
            // kinematic, so physics never moves it.
            var anchor = Child<Rigidbody>(go.transform, "Anchor");
            anchor.isKinematic = true;
            go.GetComponent<ConfigurableJoint>().connectedBody = anchor;
            go.GetComponent<RopeConnect>().node = anchor;
            var tradable = go.GetComponent<Tradable>();
            tradable.solidBody = go.GetComponent<Rigidbody>();
            tradable.throwingStrength = 10f;
            tradable.softbodyEffect = Child<RubberEffect>(go.transform, "Body");
            tradable.softbodyEffect.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            return go;
        }

        /// <summary>One side of the table at depth z: its buttons in a row, its hand above them with a rope, its throwing point.</summary>
        private static PlayerTradingController Side(Transform parent, string name, bool isOpponent, float z, List<GameObject> tradables)
        {
            GameObject side = Child(parent, name).At(0f, 0f, z);
            var controller = side.AddComponent<PlayerTradingController>();
            controller.isOpponent = isOpponent;
            controller.tradePrefabList = tradables;
            // Buttons run AddMore, Reject, Accept from x = -1.5 to 1.5, and each one gets its own
            // particle child.
            controller.addMoreButton = Child(side.transform, "AddMore").At(-1.5f, 0f, 0f).transform;
            controller.rejectButton = Child(side.transform, "Reject").At(0f, 0f, 0f).transform;
            controller.acceptButton = Child(side.transform, "Accept").At(1.5f, 0f, 0f).transform;
            controller.addButtonParticle = Child<ParticleSystem>(controller.addMoreButton, "Particle");
            controller.rejectButtonParticle = Child<ParticleSystem>(controller.rejectButton, "Particle");
            controller.tradeButtonParticle = Child<ParticleSystem>(controller.acceptButton, "Particle");
            controller.hand = Child(side.transform, "Hand").At(0f, 1f, 0f).transform;
            controller.handMesh = Child(controller.hand, "HandMesh").At(0f, 0.2f, 0f).transform;
            controller.handPressedYOffset = -0.1f;
            var rope = Child<RopeConnect>(controller.hand, "Rope");
            // The rope's node is a kinematic child of the rope itself.
            rope.node = Child<Rigidbody>(rope.transform, "RopeNode");
            rope.node.isKinematic = true;
            // The throwing point is one unit toward the middle of the table: the player at z = -2
            // gets local +1 (world z = -1), and the opponent at z = 2 gets local -1 (world z = 1).
            controller.objectThrowingPos = Child(side.transform, "ThrowingPos").At(0f, 0.5f, isOpponent ? -1f : 1f).transform;
            controller.allObjectsParent = Child(side.transform, "Tradables").transform;
            controller.cameraFrontPoint = Child(side.transform, "CameraFront").At(0f, 1f, -3f).transform;
            // The area centre repeats the side's own offset (0, 0, z), and size makes the area 4
            // by 2.
            controller.playerAreaCenter = new Vector3(0f, 0f, z);
            controller.size = new Vector2(4f, 2f);
            return controller;
        }
    }
}
