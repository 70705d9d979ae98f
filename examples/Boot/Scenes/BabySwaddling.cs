using Minigame.BabySwaddling;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Baby Swaddling's part of the boot scene: the baby (tagged "Baby") with four swaddles, one a level, whose cloth
    /// pieces lie in a row at y 1 in front of the main camera. Level 0 has five pieces; level 1 three columns numbered
    /// 1 to 3, with six tweens; levels 2 and 3 four pieces each.
    /// </summary>
    public static class BabySwaddling
    {
        public const int Id = 61;

        public static BabySwaddlingMiniGame Build(Transform parent)
        {
            InputSource.Ensure(parent);
            GameObject root = Child(parent, "BabySwaddling");
            var game = root.AddComponent<BabySwaddlingMiniGame>();
            game.ID = Id;
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            Child<RollBall.ShootEngine>(root.transform, "ShootEngine");

            GameLogic logic = game.GameLogic = Child<GameLogic>(root.transform, "Baby");
            logic.gameObject.tag = "Baby";
            int[] pieces = { 5, 3, 4, 4 };
            logic.swaddles = new GameObject[pieces.Length];
            logic.levels = new GameLogic.Level[pieces.Length];
            for (int level = 0; level < pieces.Length; level++)
            {
                GameObject swaddle = logic.swaddles[level] = Child(logic.transform, "Swaddle " + level);
                swaddle.SetActive(false);
                logic.levels[level] = new GameLogic.Level { correctSequence = new int[0], levelSprite = new Sprite { name = "Level " + level }, swaddle = swaddle };
                for (int i = 0; i < pieces[level]; i++)
                {
                    GameObject piece = Child(swaddle.transform, "Piece " + i, typeof(BoxCollider)).At(i - 2f, 1f);
                    piece.transform.localScale = Vector3.one * 0.8f;
                    var roll = piece.AddComponent<RollObject>();
                    roll.RollId = i;
                    roll.Hand = level == 1 ? i % 2 : i % 4;
                    roll.ShapeRenderer = Child<SkinnedMeshRenderer>(piece.transform, "Shape");
                    if (level == 1) piece.AddComponent<InsertionColumn>().index = i + 1;
                }
            }

            var columns = logic.swaddles[1].GetComponentsInChildren<RollObject>(true);
            Child<TweenController>(logic.swaddles[1].transform, "Tweens").tweens = new[]
            {
                columns[0].transform, columns[0].ShapeRenderer.transform, columns[1].transform, columns[1].ShapeRenderer.transform,
                columns[2].transform, columns[2].ShapeRenderer.transform,
            };
            return game;
        }
    }
}
