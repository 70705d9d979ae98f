using System;
using System.Linq;
using BalloonAndPathDrawer;
using Game.MiniGame.BalloonInflating;
using UnityEngine;

// Presses the balloon's pump as its UI button would, lets the air out and pumps again until it bursts; then holds the
// pointer to draw the path drawer's preview and releases it to fire.
EngineHost.Reset();
var root = new GameObject("Scene");
InflatableBalloon balloon = PartsScene.BuildBalloon(root.transform);
PathDrawer drawer = PartsScene.BuildPathDrawer(root.transform);
EngineHost.Step();

InflatableBalloon.OnPumpStart += () => Console.WriteLine("pump start");
InflatableBalloon.OnPump += () => Console.WriteLine($"pumped: {balloon.CurrentPumpAmount:0.#}");
InflatableBalloon.OnPumpFinish += () => Console.WriteLine("pump finish");
InflatableBalloon.OnExplode += () => Console.WriteLine("balloon burst");

balloon.StartPump();
for (int i = 0; i < 3; i++)
{
    EngineHost.Run(0.6f);
    balloon.Pump();
}
EngineHost.Run(0.6f);
balloon.FinishPump();
balloon.LoseAirInTime(1f);
EngineHost.Run(1.1f);
Console.WriteLine($"let the air out: {balloon.CurrentPumpAmount:0.#}");
balloon.StartPump();
for (int i = 0; i < 6; i++)
{
    EngineHost.Run(0.6f);
    balloon.Pump();
}
EngineHost.Run(0.5f);

EngineHost.PointerDown(new Vector2(540f, 960f));
EngineHost.Step();
Console.WriteLine($"path preview: {Graphics.DrawnThisFrame.Count} nodes from {(Vector3)Graphics.DrawnThisFrame[0].GetColumn(3)} to {(Vector3)Graphics.DrawnThisFrame[^1].GetColumn(3)}, drawer at {drawer.transform.position} turned {drawer.transform.eulerAngles.y:0}°");
EngineHost.PointerUp(new Vector2(540f, 960f));
EngineHost.Run(0.5f);
Rigidbody[] projectiles = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => r.name.StartsWith("Projectile(")).ToArray();
Console.WriteLine($"fired: {projectiles.Length} projectiles so far, heading {projectiles[0].velocity.normalized}");
