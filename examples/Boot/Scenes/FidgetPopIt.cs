/*
 * Builds Fidget Pop-It's camera, sounds, pop-it and UI under a given parent and returns the game.
 * The pop-it is a live object made of a body and four bubbles from Bubble, and that same object
 * serves both as the game's popItPrefab and as the PrefabAsset's prefab. A single Standard
 * material instance is shared by the body and by every skin of every bubble, so changing it shows
 * on all of them.
 */
using _FidgetPopItMiniGame.Scripts;
using _FidgetPopItMiniGame.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>Fidget Pop-It's part of the boot scene: a pop-it of 2×2 bubbles in front of the camera, and its skip button.</summary>
    public static class FidgetPopIt
    {
        public const int Id = 70;

        public static FidgetPopItMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "FidgetPopIt");
            var game = root.AddComponent<FidgetPopItMiniGame>();
            game.ID = Id;
            // The UI name listed here is the name given to the FidgetPopItUI object built at the
            // end.
            game.MiniGameUIs = new[] { "FidgetPopItUI" };
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            game.popItCameraFrontPos = Child(root.transform, "CameraFront").At(0f, 1f, -5f).transform;
            // The front point is turned 180 degrees about y, so its forward axis points along -z.
            game.popItCameraFrontPos.rotation = Quaternion.Euler(0f, 180f, 0f);
            game.popItLayer = LayerMask.GetMask("PopIt");
            game.rotateStrength = 5f;
            game.popitSoundSource = Child<AudioSource>(root.transform, "PopitSound");
            // Fifteen one-channel clips of 44100 samples at 44100 Hz, one second each.
            for (int i = 0; i < 15; i++) game.popitSoundClips.Add(AudioClip.Create("Popit " + i, 44100, 1, 44100, false));

            var material = new Material(Shader.Find("Standard"));
            GameObject popIt = Child(root.transform, "PopIt").At(0f, 1f, 0f);
            Transform body = Child(popIt.transform, "Body", typeof(Popit), typeof(MeshRenderer)).transform;
            body.GetComponent<MeshRenderer>().sharedMaterial = material;
            for (int i = 0; i < 4; i++) Bubble(body, i, material);
            game.popItPrefab = popIt;
            Child<PrefabAsset>(root.transform, "PopIt Asset").prefab = popIt;

            var ui = Child<FidgetPopItUI>(root.transform, "FidgetPopItUI");
            ui.gameObject.AddComponent<UnderGameplayPanel>();
            ui.skipButton = Child<Button>(ui.transform, "Skip");
            return game;
        }

        private static void Bubble(Transform body, int index, Material material)
        {
            // index % 2 and index / 2 give the column and row, so the four bubbles sit at (±0.5,
            // ±0.5): index 3 goes to (0.5, 0.5); z = -0.2 moves them slightly toward the camera.
            GameObject bubble = Child(body, "Bubble " + index, typeof(PopitItem), typeof(BoxCollider)).At(index % 2 - 0.5f, index / 2 - 0.5f, -0.2f);
            bubble.layer = LayerMask.NameToLayer("PopIt");
            // Colliders 0.6 wide on 1-unit spacing leave a 0.4 gap, so neighbouring bubbles never
            // overlap; the PopIt layer set above is the one popItLayer masks.
            bubble.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.3f);
            var item = bubble.GetComponent<PopitItem>();
            item.popItItemAnim = Child(bubble.transform, "Press", typeof(Animation), typeof(AudioSource)).GetComponent<Animation>();
            item.popItItemAnim.clip = new AnimationClip { name = "Press" };
            // The empty path animates the Press object itself, squashing its local z scale from 1
            // to 0.2 over 0.3 seconds.
            item.popItItemAnim.clip.SetCurve("", typeof(Transform), "localScale.z", AnimationCurve.Linear(0f, 1f, 0.3f, 0.2f));
            // A two-second clip: 88200 samples at 44100 Hz.
            item.popItItemAnim.GetComponent<AudioSource>().clip = AudioClip.Create("Pop", 88200, 1, 44100, false);
            var skinSetter = Child<SkinSetter>(bubble.transform, "Skins");
            skinSetter.skins = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                skinSetter.skins[i] = Child(skinSetter.transform, "Skin " + i, typeof(MeshRenderer));
                skinSetter.skins[i].GetComponent<MeshRenderer>().sharedMaterial = material;
            }
        }
    }
}
