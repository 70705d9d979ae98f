/*
 * Builds Beading's objects under a given parent, wires every reference the BeadingMiniGame needs
 * and returns the game. The first level is loaded before anything else, because its first colour
 * goes to the syringe manager and to the beads of the bead box template. The melted bead, the box
 * of beads and the finished box are built under an inactive Prefabs holder, while the camera, move
 * area, box rig, bead controller, syringe, heat gun and table are built as live children of the
 * root. FirstBox, FinishedBox, MeltedBox and Bead each build one piece, and Build calls them as it
 * goes.
 */
using System.Linq;
using Deform;
using Game.MiniGame.Beading;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Beading's part of the boot scene, seen from the front with the play on the plane z = 10: the bead box slides in
    /// beside a row of boxes (a base box and one per colour of the level), the finished boxes wait 11 below the boxes'
    /// beads, the syringe and the bead table lie below, the heat gun waits off to the right, and the move area the
    /// pointer drags over covers the plane.
    /// </summary>
    public static class Beading
    {
        public const int Id = 20;
        private const float PlayZ = 10f;

        public static BeadingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "Beading");
            var game = root.AddComponent<BeadingMiniGame>();
            game.ID = Id;
            // If the asset is missing this returns null and the next line throws; the path is
            // relative to a Resources folder.
            game.firstLevel = Resources.Load<BeadingLevel>("BeadingLevels/BeadingLevel1");
            // Takes whichever key the level's colour map enumerates first; a level with no colours
            // makes First throw InvalidOperationException.
            Color beadColor = game.firstLevel.colors.Keys.First();

            GameObject cameraObject = Child(root.transform, "Camera", typeof(Camera), typeof(FreeLookCameraController)).At(0f, 1f, -10f);
            cameraObject.tag = "MainCamera";
            game.miniGameCamera = cameraObject.GetComponent<Camera>();
            game.cameraPos = new Vector3(0f, -1f, -4f);

            game.moveAreaLayer = LayerMask.GetMask("DefaultMoveArea");
            // This mask is a single bit shifted from a layer index, while the masks around it are
            // looked up by layer name.
            game.cupLayer = 1 << Layers.Bead;
            game.boxLayer = LayerMask.GetMask("Box");
            game.syringeRadius = 0.01f;
            game.finishCheckInterval = 0f;

            GameObject moveArea = Child(root.transform, "MoveArea", typeof(BoxCollider)).At(0f, 0f, PlayZ);
            // The plane is put on DefaultMoveArea, the layer moveAreaLayer masks; its collider is
            // 40 by 40 and only 0.01 deep.
            moveArea.layer = LayerMask.NameToLayer("DefaultMoveArea");
            moveArea.GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 0.01f);

            // The syringe manager starts on beadColor, the same colour the beads of the box
            // template are given below.
            Child<SyringeManager>(root.transform, "SyringeManager").currentColor = beadColor;
            GameObject prefabs = Child(root.transform, "Prefabs");
            // Everything under this inactive holder is inactive in the hierarchy, so the melted
            // bead and the two box templates do not run while they sit here.
            prefabs.SetActive(false);
            var pool = Child<MeltedBeadPool>(root.transform, "MeltedBeadPool");
            pool.meltedBeadPrefab = Child<MeltedBead>(prefabs.transform, "MeltedBead");
            pool.meltedBeadPrefab.beadRenderer = Child<MeshRenderer>(pool.meltedBeadPrefab.transform, "Renderer");

            Transform boxRig = Child(root.transform, "BoxRig").transform;
            game.beadBox = Child<BeadBox>(boxRig, "BeadBox");
            // The bead box starts at x = 8, and its move target waits at x = 2.5 at the same
            // height of 4.2.
            game.beadBox.gameObject.At(8f, 4.2f, PlayZ);
            // An empty array, so the field holds zero areas rather than null.
            game.beadBox.beadBoxAreas = new BeadBoxArea[0];
            game.beadBox.boxMoveTarget = Child(boxRig, "BoxMoveTarget").At(2.5f, 4.2f, PlayZ).transform;
            game.beadBox.beadFirstBoxParent = Child(boxRig, "FirstBoxes").At(-1f, 4f, PlayZ).transform;
            game.beadBox.beadFallArea = Child(root.transform, "BeadFallArea").At(0f, -6.5f, PlayZ).transform;
            game.beadBox.beadFirstBox = FirstBox(prefabs.transform, game.firstLevel, beadColor);
            // The finished box template shares the one melted bead template that the pool holds.
            game.beadBox.finishedBoxPrefab = FinishedBox(prefabs.transform, game.firstLevel, pool.meltedBeadPrefab);

            game.beadController = Child<BeadController>(root.transform, "BeadController");
            // The controller's own transform serves as the parent for its beads.
            game.beadController.beadParent = game.beadController.transform;
            game.beadController.beadBoxArea = Child<BeadBoxArea>(game.beadController.transform, "OpenArea");
            game.beadController.beadBoxArea.moveTarget = Child(game.beadController.beadBoxArea.transform, "MoveTarget").At(0f, 7f, PlayZ).transform;
            game.knife = Child(root.transform, "Knife").At(-3f, 6f, PlayZ).transform;

            game.syringe = Child<Syringe>(root.transform, "Syringe");
            game.syringe.gameObject.At(3f, -3f, PlayZ);
            game.syringe.holderTransform = game.syringe.transform;
            game.syringe.insideCup = Child(game.syringe.transform, "InsideCup").At(0f, -0.3f).transform;
            game.syringe.speed = 3f;
            game.syringe.pusher = Child<Pusher>(game.syringe.transform, "Pusher").transform;
            // The pusher's MeshRenderer is added here rather than by Child, and the Pusher
            // component is fetched back from the transform so the renderer can be stored on it.
            game.syringe.pusher.GetComponent<Pusher>().pusherRenderer = game.syringe.pusher.gameObject.AddComponent<MeshRenderer>();
            game.syringe.pusherLimitPositions = new Vector2(-0.2f, 0.2f);
            // Three BoxBead children of the syringe, each with its own Renderer child.
            for (int i = 0; i < 3; i++)
            {
                var barrelBead = Child<BoxBead>(game.syringe.transform, "BarrelBead " + i);
                barrelBead.beadRenderer = Child<MeshRenderer>(barrelBead.transform, "Renderer");
            }

            Transform heatGunRig = Child(root.transform, "HeatGunRig").transform;
            // The rig starts inactive, so the heat gun under it is out of play until the rig is
            // switched on.
            heatGunRig.gameObject.SetActive(false);
            game.heatGun = Child<HeatGun>(heatGunRig, "HeatGun");
            // Unlike the other play pieces, the heat gun is not placed on PlayZ.
            game.heatGun.gameObject.At(10f, 1.055f, 0.204f);
            game.heatGun.speed = 4f;
            game.meltedBeadParent = Child(root.transform, "MeltedBeadParent").transform;

            // The table is the lowest play piece, at y = -8, below the bead fall area at y = -6.5.
            game.beadTable = Child(root.transform, "BeadTable").At(1.5f, -8f, PlayZ).transform;
            Child<MeshRenderer>(game.beadTable, "MeltedBeads");
            MeltedBox(game.beadTable);
            return game;
        }

        /// <summary>A box of beads: its lid, the pile it shows, and the area inside with its beads, covers and mask.</summary>
        private static BeadFirstBox FirstBox(Transform prefabs, BeadingLevel level, Color beadColor)
        {
            GameObject boxObject = Child(prefabs, "BeadFirstBox", typeof(BoxCollider));
            // An 0.8 cube has its faces at ±0.4, so the lid below sits on its top-left corner at
            // (-0.4, 0.4).
            boxObject.GetComponent<BoxCollider>().size = Vector3.one * 0.8f;
            var box = boxObject.AddComponent<BeadFirstBox>();
            box.level = level;
            box.beadRenderer = Child<MeshRenderer>(box.transform, "Pile");
            box.topLeftPart = Child(box.transform, "Lid").At(-0.4f, 0.4f).transform;
            box._mainBeadBox = Child<BeadBoxArea>(box.transform, "Area");
            BeadBoxArea area = box._mainBeadBox;
            area.moveTarget = Child(area.transform, "MoveTarget").At(0f, 0.5f).transform;
            // Twelve beads in six columns and two rows, 0.1 apart: bead 7 has i % 6 = 1 and i / 6
            // = 1, giving (-0.15, -0.1); x runs from -0.25 to 0.25, and y is -0.2 or -0.1.
            area.beads = Enumerable.Range(0, 12).Select(i =>
            {
                var bead = Bead(area.transform, "Bead " + i, beadColor);
                bead.gameObject.At(-0.25f + 0.1f * (i % 6), -0.2f + 0.1f * (i / 6));
                return bead;
            }).ToArray();
            // Covers and their targets are both listed left then right, so index 0 pairs Cover L
            // with CoverTarget L; each target is 0.6 further out than its cover, beyond the box's
            // 0.4 edge.
            area.boxCovers = new[] { Child(area.transform, "Cover L").At(-0.2f, 0.45f).transform, Child(area.transform, "Cover R").At(0.2f, 0.45f).transform };
            area.coverMoveTargets = new[] { Child(area.transform, "CoverTarget L").At(-0.8f, 0.45f).transform, Child(area.transform, "CoverTarget R").At(0.8f, 0.45f).transform };
            area.boxMask = Child(area.transform, "Mask");
            return box;
        }

        private static FinishedBeadBox FinishedBox(Transform prefabs, BeadingLevel level, MeltedBead meltedBeadPrefab)
        {
            // Unlike FirstBox, this template gets no collider and no area of beads, only a holder
            // and a pile renderer.
            var box = Child<FinishedBeadBox>(prefabs, "FinishedBeadBox");
            box.beadingLevel = level;
            box.meltedBeadPrefab = meltedBeadPrefab;
            box.holderTransform = Child(box.transform, "Holder").transform;
            box.beadRenderer = Child<MeshRenderer>(box.transform, "Pile");
            return box;
        }

        /// <summary>The bead picture on the table: four halo ring beads and four string beads over a box on the "Box" layer.</summary>
        private static void MeltedBox(Transform table)
        {
            GameObject boxObject = Child(table, "MeltedBeadBox", typeof(BoxCollider));
            boxObject.layer = LayerMask.NameToLayer("Box");
            boxObject.GetComponent<BoxCollider>().size = new Vector3(2f, 0.5f, 1f);
            var box = boxObject.AddComponent<MeltedBeadBox>();
            // Both sets are white rather than a level colour; the arrays only hand the four fields
            // of each set their beads in order.
            Bead[] rings = Enumerable.Range(0, 4).Select(i => Bead(box.transform, "HaloRing " + i, Color.white)).ToArray();
            Bead[] strings = Enumerable.Range(0, 4).Select(i => Bead(box.transform, "String " + i, Color.white)).ToArray();
            (box.haloRing1, box.haloRing2, box.haloRing3, box.haloRing4) = (rings[0], rings[1], rings[2], rings[3]);
            (box.string1, box.string2, box.string3, box.string4) = (strings[0], strings[1], strings[2], strings[3]);
            box.meltParticle = Child(box.transform, "MeltParticle", typeof(ParticleSystem));
            box.meltParticle.SetActive(false);
        }

        private static Bead Bead(Transform parent, string name, Color color)
        {
            GameObject beadObject = Child(parent, name, typeof(BoxCollider), typeof(MeshRenderer), typeof(CylindrifyDeformer));
            var collider = beadObject.GetComponent<BoxCollider>();
            // A thin collider, 0.06 across and 0.3 long along local z.
            collider.size = new Vector3(0.06f, 0.06f, 0.3f);
            var bead = beadObject.AddComponent<Bead>();
            bead.beadCollider = collider;
            bead.beadRenderer = beadObject.GetComponent<MeshRenderer>();
            // Each bead gets a material of its own through sharedMaterial, so changing one bead's
            // colour leaves the others unchanged; the rod gets a separate material too.
            bead.beadRenderer.sharedMaterial = new Material((Shader)null) { color = color };
            bead.beadRodRenderer = Child<MeshRenderer>(beadObject.transform, "Rod");
            bead.beadRodRenderer.sharedMaterial = new Material((Shader)null);
            bead.highlightRenderer = Child<MeshRenderer>(beadObject.transform, "Highlight");
            // The deformer was one of the types requested in the Child call above, so it is
            // fetched here rather than added a second time.
            bead.cylindrifyDeformer = beadObject.GetComponent<CylindrifyDeformer>();
            bead.scaleDeformerTransform = Child(beadObject.transform, "ScaleDeformer").transform;
            return bead;
        }
    }
}
