/*
 * Builds the two parts in code, each on a GameObject kept inactive until its fields are filled.
 * The balloon's non-public fields are set partly by JsonUtility.FromJsonOverwrite and partly by
 * reflection through Set. The path drawer's public fields are assigned directly, and its
 * projectile template sits under a separate inactive Prefabs object.
 */
using System.Reflection;
using Game.MiniGame.BalloonInflating;
using UnityEngine;

namespace BalloonAndPathDrawer
{
    /// <summary>
    /// The two parts as a scene would hold them, placeholders for art: a balloon whose pumps add 20 to 25 and that bursts
    /// above 100, and a path drawer of 10 nodes that fires projectiles.
    /// </summary>
    public static class PartsScene
    {
        public static InflatableBalloon BuildBalloon(Transform parent)
        {
            var go = new GameObject("Balloon", typeof(SkinnedMeshRenderer));
            go.transform.SetParent(parent, false);
            // Stays inactive until the end, so the balloon's components start only after every
            // field below is set.
            go.SetActive(false);
            var balloon = go.AddComponent<InflatableBalloon>();
            var mesh = go.GetComponent<SkinnedMeshRenderer>();
            mesh.sharedMesh = new Mesh { blendShapeCount = 1 };
            var outline = new GameObject("Outline");
            outline.transform.SetParent(go.transform, false);

            // Overwrites only the fields named in the JSON and leaves the rest; the names must
            // match the balloon's serialized field names.
            JsonUtility.FromJsonOverwrite(
                "{\"blendShapeData\":{\"index\":0,\"maxAmount\":100,\"normalizedStartValue\":0},\"pumpDurationInSecond\":0.2,\"explosionBlendShapeValue\":100}",
                balloon);
            Set(balloon, "pumpCountRange", new Vector2Int(20, 26));
            Set(balloon, "balloonMesh", mesh);
            Set(balloon, "_balloonOutline", outline);
            // Empty (1) gives 0 and full (0) gives 1, so the shown amount rises with the pumps, slowly at first.
            Set(balloon, "pumpCurve", AnimationCurve.EaseInOut(0f, 1f, 1f, 0f));
            go.SetActive(true);
            return balloon;
        }

        public static PathDrawer BuildPathDrawer(Transform parent)
        {
            var go = new GameObject("PathDrawer");
            go.transform.SetParent(parent, false);
            go.SetActive(false);
            // The pose is set on the GameObject, so the drawer starts at (0, 1, 2) relative to
            // parent, turned 30° about y.
            go.transform.SetPositionAndRotation(new Vector3(0f, 1f, 2f), Quaternion.Euler(0f, 30f, 0f));
            var drawer = go.AddComponent<PathDrawer>();
            drawer.NodeMesh = new Mesh();
            drawer.NodeMaterial = new Material((Shader)null) { name = "Node" };
            drawer.NodeCount = 10;
            drawer.MinDistance = 0.5f;
            drawer.MaxDistance = 1f;
            drawer.curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

            var prefabs = new GameObject("Prefabs");
            prefabs.transform.SetParent(parent, false);
            // The holder is inactive, so the projectile template never simulates or collides in
            // the scene itself.
            prefabs.SetActive(false);
            var projectile = new GameObject("Projectile", typeof(SphereCollider), typeof(Rigidbody));
            projectile.transform.SetParent(prefabs.transform, false);
            drawer.ProjectilePrefab = projectile.GetComponent<Rigidbody>();
            drawer.ProjectilePrefab.useGravity = false;
            go.SetActive(true);
            return drawer;
        }

        /// <summary>
        /// GetField finds only instance fields that are non-public on the runtime type, not private
        /// ones from a base class. An unknown name returns null, so SetValue then throws
        /// NullReferenceException.
        /// </summary>
        private static void Set(Object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
