/*
 * Builds Table Cutting in metres at millimetre sizes: a camera looking straight down, a thin
 * move-area collider on its own layer, the table with its cube prefab, background and ruler, and
 * the cutter head. The table mesh has bounds only, centred at x 6 mm, and the camera, move area
 * and background share that centre. A single TablePair gives the game the texture, the sprite and
 * the 10 × 4 mm size.
 */
using Game.MiniGame.TableCutting;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Table Cutting's part of the boot scene, at the game's millimetre scale: a 10 × 4 mm table of 2 mm cubes seen from
    /// above, the cutter head (a trigger tagged K_Release) that follows the pointer along x over the move area, and the ruler.
    /// </summary>
    public static class TableCutting
    {
        public const int Id = 50;

        public static TableCuttingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "TableCutting");
            var game = root.AddComponent<TableCuttingMiniGame>();
            game.ID = Id;

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            // Turning the camera 90° about x points it straight down. With orthographic size 0.01
            // (half the view height), it sees 20 mm from top to bottom.
            game.miniGameCamera.gameObject.At(0.006f, 1f, 0f).transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            game.miniGameCamera.orthographic = true;
            game.miniGameCamera.orthographicSize = 0.01f;

            GameObject moveArea = Child(root.transform, "MoveArea", typeof(BoxCollider)).At(0.006f, 0f, 0f);
            // The move area is 12 mm across x, 20 mm along z and 0.1 mm thick. It is centred on x
            // 6 mm, so it covers more than the 10 × 4 mm table.
            moveArea.GetComponent<BoxCollider>().size = new Vector3(0.012f, 0.0001f, 0.02f);
            moveArea.layer = LayerMask.NameToLayer("TableCutting_MoveArea");
            // The object's layer index and the game's mask both name TableCutting_MoveArea. If
            // that layer isn't defined, NameToLayer returns −1 and GetMask returns 0.
            game.moveAreaLayer = LayerMask.GetMask("TableCutting_MoveArea");

            GameObject tableObject = Child(root.transform, "Table", typeof(MeshFilter), typeof(MeshRenderer), typeof(Table));
            tableObject.GetComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(new Vector3(0.006f, 0f, 0f), new Vector3(0.01f, 0.001f, 0.004f)) };
            Table table = game.table = tableObject.GetComponent<Table>();
            // At 2 mm per cube, the 10 × 4 mm table holds 5 × 2 cubes.
            table.cubeSize = 0.002f;

            GameObject prefabs = Child(root.transform, "Prefabs");
            prefabs.SetActive(false);
            GameObject cubeObject = Child(prefabs.transform, "Cube", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), typeof(Cube));
            table.cubePrefab = cubeObject.GetComponent<Cube>();
            table.cubePrefab.thisRenderer = cubeObject.GetComponent<MeshRenderer>();
            table.cubePrefab.thisRigidbody = cubeObject.GetComponent<Rigidbody>();
            // The cube prefab is kinematic and sits under the inactive Prefabs object, so it stays
            // out of the running scene.
            table.cubePrefab.thisRigidbody.isKinematic = true;

            table.background = Child<SpriteRenderer>(tableObject.transform, "Background");
            table.background.gameObject.At(0.006f, 0f, 0f).transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            // The background lies flat like the camera and is scaled to 0.01 × 0.004, the table's
            // size in metres.
            table.background.transform.localScale = new Vector3(0.01f, 0.004f, 1f);
            table.background.sprite = new Sprite();

            GameObject ruler = Child(tableObject.transform, "Ruler", typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody)).At(0f, 0f, -0.004f);
            table.ruler = ruler.transform;
            table.rulerRigidbody = ruler.GetComponent<Rigidbody>();
            table.rulerRigidbody.isKinematic = true;
            table.rulerMeshRenderer = ruler.GetComponent<MeshRenderer>();

            // The cutter head starts at x 0.43 mm and 10 mm up. Its K_Release tag and trigger box
            // are on the same object.
            GameObject cutterHead = Child(root.transform, "CutterHead", typeof(BoxCollider)).At(0.00043f, 0.01f, 0f);
            cutterHead.tag = "K_Release";
            var blade = cutterHead.GetComponent<BoxCollider>();
            blade.isTrigger = true;
            // As a trigger, the box reports overlaps without blocking anything. It is 0.4 mm thin
            // along x, 2 mm tall and 10 mm long along z.
            blade.size = new Vector3(0.0004f, 0.002f, 0.01f);
            table.cutterHead = cutterHead.transform;

            game.tables = new[]
            {
                new TableCuttingMiniGame.TablePair
                {
                    // The last argument turns mipmaps off for this 2 × 2 RGBA32 texture.
                    tableTexture = new Texture2D(2, 2, TextureFormat.RGBA32, false),
                    background = table.background.sprite,
                    TableSize = new Vector2(0.01f, 0.004f),
                    RulerScale = new Vector2(1f, 1f),
                },
            };
            return game;
        }
    }
}
