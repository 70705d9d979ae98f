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
            EngineHost.Step();
        }

        private static Rigidbody[] Projectiles => Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "Projectile(Clone)").ToArray();

        private static void Release()
        {
            EngineHost.PointerDown(Vector2.zero);
            EngineHost.Step();
            EngineHost.PointerUp(Vector2.zero);
            EngineHost.Step();
        }

        [Fact]
        public void HoldingDrawsEveryNodeInTheDrawersPoseAndReleasingFiresAlongThePath()
        {
            EngineHost.Step();
            Assert.Equal(10, Graphics.DrawnThisFrame.Count);
            Assert.All(Graphics.DrawnThisFrame, m => Assert.Equal(Quaternion.identity, m.rotation));

            EngineHost.PointerDown(Vector2.zero);
            EngineHost.Step();
            Assert.Equal(10, Graphics.DrawnThisFrame.Count);
            Assert.All(Graphics.DrawnThisFrame, m =>
            {
                Assert.True(Quaternion.Angle(_drawer.transform.rotation, m.rotation) < 0.01f);
                Assert.Equal(_drawer.transform.position, (Vector3)m.GetColumn(3));
            });
            Assert.Empty(Projectiles);

            EngineHost.PointerUp(Vector2.zero);
            EngineHost.Run(0.2f);

            Assert.NotEmpty(Projectiles);
            Assert.All(Projectiles, p => Assert.True(Vector3.Angle(p.velocity, new Vector3(0f, 1f, 2f)) < 0.1f));
        }

        [Fact]
        public void FiringLastsAboutASecondAndRestsBeforeTheNextRelease()
        {
            Release();
            EngineHost.Run(1.05f);
            int fired = Projectiles.Length;
            Assert.InRange(fired, 49, 52);

            Release();
            Assert.Equal(fired, Projectiles.Length);

            EngineHost.Run(0.3f);
            Release();
            EngineHost.Run(0.1f);
            Assert.True(Projectiles.Length > fired);
        }
    }
}
