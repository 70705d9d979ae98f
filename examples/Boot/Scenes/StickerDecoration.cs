/*
 * Builds Sticker Decoration's objects: an orthographic camera one unit in front of the origin with
 * a GameCamera added, a reference parent that holds three stickers and their start points, and an
 * empty final parent. Each sticker is a mesh object with a collider and a Sticker component. It
 * gets its own front material, the shared back-side material and the game's texture of the same
 * index.
 */
using Game;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Sticker Decoration's part of the boot scene: three stickers on a sheet, one above the other, seen by an orthographic
    /// camera just in front of them; the game lifts one and the player peels it off by its tab.
    /// </summary>
    public static class StickerDecoration
    {
        public const int Id = 51;

        public static StickerDecorationMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "StickerDecoration");
            var game = root.AddComponent<StickerDecorationMiniGame>();
            game.ID = Id;

            var camera = Child<Camera>(root.transform, "Camera");
            // At z −1 and orthographic, the camera shows the stickers at z 0 without perspective,
            // whatever their distance.
            camera.gameObject.At(0f, 0f, -1f);
            camera.orthographic = true;
            camera.gameObject.AddComponent<GameCamera>();
            game.miniGameCamera = camera;

            game.referenceStickerParent = Child(root.transform, "ReferenceStickers").transform;
            game.finalStickerParent = Child(root.transform, "FinalStickers").transform;
            // One back material is shared by all three stickers, while each sticker gets its own
            // front material in the loop.
            var backSide = new Material((Shader)null) { name = "StickerBack" };
            game.stickerTextures = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
            game.stickerInfos = new StickerDecorationMiniGame.StickerInfo[3];
            for (int i = 0; i < 3; i++)
            {
                // y = 3 − 3i places the stickers at 3, 0 and −3.
                float y = 3f - 3f * i;
                GameObject body = Child(game.referenceStickerParent, "Sticker " + (i + 1), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Sticker)).At(0f, y);
                // Each sticker gets a new, empty mesh of its own rather than a shared one.
                body.GetComponent<MeshFilter>().sharedMesh = new Mesh();
                var sticker = body.GetComponent<Sticker>();
                sticker.stickerMeshRenderer = body.GetComponent<MeshRenderer>();
                sticker.stickerMeshRenderer.sharedMaterial = new Material((Shader)null) { name = "Sticker" };
                sticker.backSideMaterial = backSide;
                // The texture for sticker i is stickerTextures[i], so both arrays must have the
                // same length and order.
                sticker.stickerTexture = game.stickerTextures[i];
                game.stickerInfos[i] = new StickerDecorationMiniGame.StickerInfo
                {
                    sticker = sticker,
                    startPos = Child(game.referenceStickerParent, "Start " + (i + 1)).At(0f, y).transform,
                };
            }
            return game;
        }
    }
}
