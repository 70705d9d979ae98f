using System.Reflection;
using Game.MiniGame.JigsawPuzzle;
using TMPro;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>Jigsaw Puzzle's part of the boot scene: eight coloured cards in two rows of four, seen by an orthographic camera.</summary>
    public static class JigsawPuzzle
    {
        public const int Id = 15;

        public static JigsawPuzzleMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "JigsawPuzzle");
            var game = root.AddComponent<JigsawPuzzleMiniGame>();
            game.ID = Id;
            game.Colors = new[] { Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta, Color.gray };

            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(-2f, 1.33f, -10f);
            game.miniGameCamera.orthographic = true;
            game.Container = Child(root.transform, "Cards").transform;

            // The card prefab, kept under an inactive holder as a prefab asset would be.
            GameObject prefabs = Child(root.transform, "Prefabs");
            prefabs.SetActive(false);
            game.Card = Child(prefabs.transform, "Card", typeof(SpriteRenderer), typeof(BoxCollider), typeof(GameCard)).GetComponent<GameCard>();
            typeof(GameCard).GetField("TextMesh", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(game.Card, Child<TextMeshPro>(game.Card.transform, "Number"));
            return game;
        }
    }
}
