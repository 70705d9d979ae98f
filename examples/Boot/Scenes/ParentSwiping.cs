/*
 * Builds Parent Swiping's objects under the given parent and hands them to the game component,
 * mostly through public fields and, for three private fields, through Set by reflection. Build
 * makes the root, camera, spots, line and slider, while Couple, Parent and Baby each build one
 * object with its children and return it. The couples must exist before the babies, which hold
 * references to them. The root is left inactive at the end.
 */
using System.Reflection;
using Game.MiniGame.ParentSwiping;
using UnityEngine;
using UnityEngine.UI;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Parent Swiping's part of the boot scene: a line of couples walking up to two standing spots, a baby in a cradle
    /// beside them. Swipe right when the baby's couple is the right one, left when it is not; three babies handed over
    /// win, a wrong swipe loses.
    /// </summary>
    public static class ParentSwiping
    {
        public const int Id = 43;

        public static ParentSwipingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "ParentSwiping");
            var game = root.AddComponent<ParentSwipingMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            // The swiping camera component sits on the same object as the Camera, and its confetti
            // is a child of that camera.
            game.swipingCamera = game.miniGameCamera.gameObject.AddComponent<ParentSwipingCamera>();
            game.swipingCamera.confettiParticles = new[] { Child<ParticleSystem>(game.miniGameCamera.transform, "Confetti") };
            Child<SwipeListener>(root.transform, "SwipeListener");

            // Index 0 is the right spot at x 1 and index 1 the left at x -1, while the cradles on
            // the next line run left to right.
            game.standingSpots = new[] { Child(root.transform, "Spot Right").At(1f, 0f, -1f).transform, Child(root.transform, "Spot Left").At(-1f, 0f, -1f).transform };
            game.cradles = new[] { Child(root.transform, "Cradle Left").At(-2.5f, 0f, -2f).transform, Child(root.transform, "Cradle Right").At(2.5f, 0f, -2f).transform };
            game.leftFinishPoint = Child(root.transform, "Finish Left").At(-4f, 0f, -2f).transform;
            game.rightFinishPoint = Child(root.transform, "Finish Right").At(4f, 0f, -2f).transform;

            // Four couples wait in line one step apart; the game fills the line with copies. The first is a baby's parents.
            game.coupleParent = Child(root.transform, "Line").transform;
            game.parentCouples = new ParentCouple[4];
            for (int i = 0; i < game.parentCouples.Length; i++)
                game.parentCouples[i] = Couple(game.coupleParent, "Couple " + i, i * 6.5f / 15f, i % 2 == 0 ? ParentCouple.Side.RightSide : ParentCouple.Side.LeftSide);
            // Only couple 0 is flagged as correct, and the rest keep the field's default.
            game.parentCouples[0].isCorrectCouple = true;

            Transform babies = Child(root.transform, "Babies").transform;
            // Baby A is tied to couple 0 and Baby B to couple 1.
            game.allBabies = new[] { Baby(babies, "Baby A", game.parentCouples[0]), Baby(babies, "Baby B", game.parentCouples[1]) };

            var slider = Child<SliderManager>(root.transform, "ProgressSlider");
            slider.Slider = slider.gameObject.AddComponent<Slider>();
            slider.Slider.maxValue = 100f;
            // These three fields are private, so they are written by name; if a field is renamed,
            // GetField returns null and the call throws.
            Set(game, "_sliderManager", slider);
            Set(game, "_totalBabyCount", 3);
            Set(game, "_lineLength", 12);

            // Saved inactive, as in the scene: it wakes when the game is created.
            root.SetActive(false);
            return game;
        }

        /// <summary>
        /// Each couple gets a receive point half a unit up and half a unit toward the camera, a
        /// male transform with its own Animator, and two parents.
        /// </summary>
        private static ParentCouple Couple(Transform line, string name, float z, ParentCouple.Side side)
        {
            var couple = Child<ParentCouple>(line, name);
            couple.gameObject.At(0f, 0f, z);
            couple.side = side;
            couple.babyReceivePoint = Child(couple.transform, "ReceivePoint").At(0f, 0.5f, -0.5f).transform;
            couple.male = Child(couple.transform, "Male").transform;
            couple.maleAnimator = couple.male.gameObject.AddComponent<Animator>();
            couple.parents = new[] { Parent(couple.transform, "Mother"), Parent(couple.transform, "Father") };
            return couple;
        }

        /// <summary>
        /// Every clothing slot gets one child object, so each array has length one.
        /// </summary>
        private static Parent Parent(Transform couple, string name)
        {
            var parent = Child<Parent>(couple, name);
            parent.animator = parent.gameObject.AddComponent<Animator>();
            parent.shoes = new[] { Child(parent.transform, "Shoes") };
            parent.tShirts = new[] { Child(parent.transform, "TShirt") };
            parent.legs = new[] { Child(parent.transform, "Legs") };
            parent.jacket = Child(parent.transform, "Jacket");
            parent.glasses = Child(parent.transform, "Glasses");
            return parent;
        }

        private static ParentSwipingBaby Baby(Transform holder, string name, ParentCouple parents)
        {
            var baby = Child<ParentSwipingBaby>(holder, name);
            baby.animator = baby.gameObject.AddComponent<Animator>();
            baby.parents = parents;
            return baby;
        }

        /// <summary>
        /// The lookup uses the instance's runtime type with NonPublic, so it finds only that type's
        /// own private fields and not private ones declared on a base class.
        /// </summary>
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
