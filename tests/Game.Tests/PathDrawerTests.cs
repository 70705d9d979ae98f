/*
 * Drives the PathDrawer in the example scene. While the pointer is held, it draws its nodes along
 * an arc in front of it, and on release it fires projectiles along that arc for about a second. A
 * release right after firing stops does nothing; after a short rest, a release fires again. Drawn
 * nodes are read from Graphics.DrawnThisFrame, and shots are counted as rigidbodies named
 * "Projectile(Clone)".
 */
using System.Linq;
using BalloonAndPathDrawer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The path drawer of the example scene: 10 nodes, at (0, 1, 2) turned 30° about y; it fires for about a second.</summary>
    public class PathDrawerTests : EngineTestBase
    {
        private readonly PathDrawer _drawer;

        public PathDrawerTests()
        {
            _drawer = PartsScene.BuildPathDrawer(new GameObject("Scene").transform);
            // One step lets the drawer's start-up logic run before each test.
            EngineHost.Step();
        }

        /// <summary>
        /// Only clones are counted, so a projectile template already in the scene is not mistaken
        /// for a shot.
        /// </summary>
        private static Rigidbody[] Projectiles => Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "Projectile(Clone)").ToArray();

        private static void Release()
        {
            EngineHost.PointerDown(Vector2.zero);
            EngineHost.Step();
            EngineHost.PointerUp(Vector2.zero);
            EngineHost.Step();
        }

        [Fact]
        public void HoldingDrawsTheArcFromTheDrawerForwardAndReleasingFiresAlongIt()
        {
            EngineHost.Step();
            // Even before any hold, all 10 nodes are drawn, and none of them is rotated.
            Assert.Equal(10, Graphics.DrawnThisFrame.Count);
            Assert.All(Graphics.DrawnThisFrame, m => Assert.Equal(Quaternion.identity, m.rotation));

            EngineHost.PointerDown(Vector2.zero);
            EngineHost.Run(0.5f);
            // In the drawer's frame node i lies at height curve(i/10) and at the sum of the steps 0.5 to 0.5 + i/20.
            Vector3[] nodes = Graphics.DrawnThisFrame.Select(m => Quaternion.Inverse(_drawer.transform.rotation) * ((Vector3)m.GetColumn(3) - _drawer.transform.position)).ToArray();
            Assert.Equal(10, nodes.Length);
            for (int i = 0; i < 10; i++)
                Assert.True(Vector3.Distance(new Vector3(0f, _drawer.curve.Evaluate(i / 10f), 0.5f * (i + 1) + i * (i + 1) / 40f), nodes[i]) < 1e-4f, $"node {i} at {nodes[i]}");
            Assert.All(Graphics.DrawnThisFrame, m => Assert.True(Quaternion.Angle(_drawer.transform.rotation, m.rotation) < 0.01f));
            Assert.Empty(Projectiles);

            EngineHost.PointerUp(Vector2.zero);
            EngineHost.Run(0.2f);

            Assert.NotEmpty(Projectiles);
            // Each shot's velocity must point at the last node, seen from the drawer, within 0.1
            // degrees.
            Assert.All(Projectiles, p => Assert.True(Vector3.Angle(p.velocity, _drawer.transform.rotation * nodes[9]) < 0.1f));
        }

        [Fact]
        public void FiringLastsAboutASecondAndRestsBeforeTheNextRelease()
        {
            Release();
            EngineHost.Run(1.05f);
            int fired = Projectiles.Length;
            // About 50 shots in 1.05 s means one roughly every 0.02 s; the range leaves room for
            // frame timing.
            Assert.InRange(fired, 49, 52);

            Release();
            // A release straight after firing has ended adds no projectiles.
            Assert.Equal(fired, Projectiles.Length);

            // A 0.3 s rest is enough for the next release to fire again.
            EngineHost.Run(0.3f);
            Release();
            EngineHost.Run(0.1f);
            Assert.True(Projectiles.Length > fired);
        }
    }
}
