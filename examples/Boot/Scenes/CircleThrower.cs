/*
 * Builds Circle Thrower's objects under a given parent: a CircleThrowerMiniGame with a config made
 * in memory, a spline path with two swing settings, a trigger target on that path, and an inactive
 * ring template handed to the circle controller. Two counts are written straight into private
 * fields through Set.
 */
using System.Reflection;
using Dreamteck.Splines;
using Game.Managers;
using Game.MiniGame.CircleThrower;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Circle Thrower's part of the boot scene: a path from the ring stack up past the target, its aim swinging 40 degrees
    /// each way; any key or tap throws the next ring along it. Three hits of five throws win.
    /// </summary>
    public static class CircleThrower
    {
        public const int Id = 31;

        public static CircleThrowerMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "CircleThrower", typeof(CircleThrowerMiniGameManager));
            var game = root.AddComponent<CircleThrowerMiniGame>();
            game.ID = Id;
            // The config is a fresh in-memory instance, and its five throwables match
            // initialThrowCount below.
            game.MiniGameConfig = ScriptableObject.CreateInstance<MiniGameConfig>();
            game.MiniGameConfig.ThrowableMaxCount = 5;
            // Both names must match instance fields declared on game's runtime type; for a missing
            // name GetField returns null and the SetValue call then throws.
            Set(game, "initialThrowCount", 5);
            Set(game, "mustHitCount", 3);

            game.PathController = Child<PathController>(root.transform, "Path");
            PathController path = game.PathController;
            path.StartPoint = Child(path.transform, "Start").At(0f, -3f).transform;
            // Start (0, -3) and end (0, 6) are nine apart on a vertical line, and the target at y
            // = 3 lies on that line, three short of the end.
            path.EndPoint = Child(path.transform, "End").At(0f, 6f).transform;
            path.Spline = path.gameObject.AddComponent<SplineComputer>();
            path.SplineMesh = path.gameObject.AddComponent<SplineMesh>();
            path.MeshRenderer = path.gameObject.AddComponent<MeshRenderer>();
            path.MovingControllers = new[]
            {
                new MovingController { RotateAngle = 40f, ColorValue = Color.red },
                new MovingController { RotateAngle = -40f, ColorValue = Color.blue },
            };

            GameObject target = Child(root.transform, "Target", typeof(SphereCollider)).At(0f, 3f);
            target.tag = "Target";
            // The target's sphere is a trigger, so rings pass through it instead of bouncing off.
            target.GetComponent<SphereCollider>().isTrigger = true;

            game.circleController = Child(root.transform, "Circles", typeof(CircleController), typeof(SpriteRenderer)).GetComponent<CircleController>();
            game.circleController.Gap = 0.5f;
            GameObject prefabs = Child(root.transform, "Prefabs");
            prefabs.SetActive(false);
            var ring = Child(prefabs.transform, "Ring", typeof(Circle), typeof(SplineFollower), typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer))
                .GetComponent<Circle>();
            ring.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
            ring.SplineFollower = ring.GetComponent<SplineFollower>();
            ring.SplineFollower.followSpeed = 12f;
            ring.Rigidbody = ring.GetComponent<Rigidbody>();
            // Without gravity, the ring moves only as its SplineFollower carries it, at a
            // followSpeed of 12.
            ring.Rigidbody.useGravity = false;
            ring.MeshFilter = ring.GetComponent<MeshFilter>();
            ring.MeshRenderer = ring.GetComponent<MeshRenderer>();
            game.circleController.CirclePrefabs = new[] { ring };
            return game;
        }

        /// <summary>
        /// Writes a non-public instance field by name, for values this builder cannot set through a
        /// public member.
        /// </summary>
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
