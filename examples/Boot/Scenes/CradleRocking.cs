using Game.MiniGame.CradleRocking;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Cradle Rocking's part of the boot scene: a crib on the "Crib" layer in front of the game's camera and the zone slider
    /// beside it (white, yellow, green and red, a quarter each from the top). Holding on the crib rocks it and raises the
    /// slider; release lets it fall. Rocking in the yellow or green zone lulls the baby to sleep.
    /// </summary>
    public static class CradleRocking
    {
        public const int Id = 32;

        public static CradleRockingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "CradleRocking");
            var game = root.AddComponent<CradleRockingMiniGame>();
            game.ID = Id;
            game.barSpeed = 3f;
            game.MiniGameConfig = ScriptableObject.CreateInstance<MiniGameConfig>();
            game.MiniGameConfig.RockingWhiteZone = game.MiniGameConfig.RockingYellowZone = 25f;
            game.MiniGameConfig.RockingGreenZone = game.MiniGameConfig.RockingRedZone = 25f;

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
            game.minigameCamera = game.miniGameCamera.gameObject.AddComponent<CradleRockingCamera>();

            game.cradleRotationPoint = Child(root.transform, "CradlePivot").transform;
            GameObject crib = Child(game.cradleRotationPoint, "Crib", typeof(BoxCollider));
            crib.layer = LayerMask.NameToLayer("Crib");
            crib.GetComponent<BoxCollider>().size = new Vector3(3f, 2f, 2f);
            game.babyAnimator = Child<Animator>(crib.transform, "Baby");
            game.sleepingParticle = Child<ParticleSystem>(game.babyAnimator.transform, "Sleeping");
            game.cryingParticles = new[] { Child<ParticleSystem>(game.babyAnimator.transform, "Tears L"), Child<ParticleSystem>(game.babyAnimator.transform, "Tears R") };
            game.tutorialHandPoint = Child(root.transform, "TutorialHandPoint").transform;

            game.rockingZones = Child<RockingZones>(root.transform, "RockingZones");
            game.rockingZones.transform.localPosition = new Vector3(3f, 0f, 0f);
            game.rockingZones.changeSpeed = 1f;
            game.rockingZones.sliderState = RockingZones.State.RedZone;
            game.rockingZones.sliderTransform = Child(game.rockingZones.transform, "Slider").At(0f, -1.5f).transform;
            game.rockingZones.whiteArea = Child(game.rockingZones.transform, "White").transform;
            game.rockingZones.yellowArea = Child(game.rockingZones.transform, "Yellow").transform;
            game.rockingZones.greenArea = Child(game.rockingZones.transform, "Green").transform;
            game.rockingZones.redArea = Child(game.rockingZones.transform, "Red").transform;
            return game;
        }
    }
}
