using System.Reflection;
using Game.MiniGame.FigureSorting;
using UnityEngine;
using Vivid;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Figure Sorting's part of the boot scene: three sticks in a row before the camera, a figure on each outer one. A tap
    /// on a stick and then on another sends the first one's top figure over; both on the middle stick win.
    /// </summary>
    public static class FigureSorting
    {
        public const int Id = 40;

        public static FigureSortingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "FigureSorting");
            var game = root.AddComponent<FigureSortingMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";

            GameObject managers = Child(root.transform, "Managers", typeof(AudioSource), typeof(EventManager), typeof(AudioManager), typeof(UISoundManager), typeof(MainCanvas));
            var audioManager = managers.GetComponent<AudioManager>();
            audioManager.audioSource = managers.GetComponent<AudioSource>();
            audioManager.sounds = System.Array.ConvertAll((Audios[])System.Enum.GetValues(typeof(Audios)),
                a => new AudioManager.Sound { audio = a, clip = new AudioClip { name = a.ToString() } });
            var uiSounds = managers.GetComponent<UISoundManager>();
            uiSounds.audioSource = audioManager.audioSource;
            uiSounds.stageMadeClip = new AudioClip { name = "StageMade" };

            // The figure the controller clones: a half-unit cube, kept inactive.
            GameObject figure = Child(root.transform, "Figure", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(DragObject));
            figure.GetComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one * 0.5f) };
            figure.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
            figure.SetActive(false);

            // The controller lays its sticks out along its z; turned a quarter, they stand in a row along x, 0.8 apart.
            game.allCubeController = Child<AllCubeController>(root.transform, "Cubes");
            game.allCubeController.toyCube = figure;
            Transform cubes = game.allCubeController.gameObject.At(0.8f, 0f).transform;
            cubes.localRotation = Quaternion.Euler(0f, 90f, 0f);
            Child(cubes, "ToyCube");
            Transform sticks = Child(cubes, "Sticks").transform;
            FieldInfo stickNo = typeof(Stick).GetField("_stickNo", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < 3; i++)
            {
                // Each stick's box takes the taps on its whole column, figures included.
                GameObject stick = Child(sticks, "Stick " + i, typeof(Stick), typeof(BoxCollider)).At(0f, 1.2f, 0.8f * i);
                stick.GetComponent<BoxCollider>().size = new Vector3(1.6f, 3f, 0.7f);
                stickNo.SetValue(stick.GetComponent<Stick>(), i);
            }
            Child(cubes, "Table");
            Child(cubes, "Ground", typeof(MeshFilter), typeof(MeshRenderer));

            // Saved inactive, as in the scene: the sticks start once the game is started.
            root.SetActive(false);
            return game;
        }
    }
}
