/*
 * Builds Fidget Trading Remastered's camera, sub-rounds, throw object templates, both sides and
 * the player's UI under a given parent, and returns the game. Side builds either controller type
 * with three buttons from ActionButton, and Items gives each side three ThrowObjects made by Item.
 * The main player's list is built before BuildUI, which makes one item button per entry, so the UI
 * shows exactly the player's items in list order.
 */
using System.Collections.Generic;
using FidgetTradingRemasteredMiniGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Boot.SceneBuilder;
using TradingGame = FidgetTradingRemasteredMiniGame.FidgetTradingRemasteredMiniGame;

namespace Boot.Scenes
{
    /// <summary>
    /// Fidget Trading Remastered's part of the boot scene: the player's three action buttons near the camera (Deny, More, Trade
    /// from left to right), the opponent's across the table, three items on each side and the UI with an item button for each
    /// of the player's items (Item1–Item3), the deal bar and the round's title and percentage.
    /// </summary>
    public static class FidgetTradingRemastered
    {
        public const int Id = 72;

        public static TradingGame Build(Transform parent)
        {
            GameObject root = Child(parent, "FidgetTradingRemastered");
            var game = root.AddComponent<TradingGame>();
            game.ID = Id;
            game.MiniGameUIs = new[] { "FidgetTradingRemasteredUI" };
            game.miniGameCamera = Child<Camera>(root.transform, "Camera");
            game.miniGameCamera.gameObject.At(0f, 1f, -10f).tag = "MainCamera";
            // Listed in play order: BeforeDeal, then Deal, then Match, each with the title shown
            // for it.
            game.subRounds = new[]
            {
                new TradingGame.SubRound { RoundTitle = "Throw an item", RoundType = TradingGame.SubRoundType.BeforeDeal },
                new TradingGame.SubRound { RoundTitle = "Make a deal", RoundType = TradingGame.SubRoundType.Deal },
                new TradingGame.SubRound { RoundTitle = "Deal!", RoundType = TradingGame.SubRoundType.Match },
            };

            // The throw objects the sides make, kept under an inactive holder as prefab assets would be.
            GameObject prefabs = Child(root.transform, "Prefabs");
            prefabs.SetActive(false);
            // The templates are worth 2, 3 and 5, and only Vim carries a type other than None.
            game.throwObjectList = new[]
            {
                Item(prefabs.transform, "Spinner", 2, ThrowObjectType.None),
                Item(prefabs.transform, "PopTube", 3, ThrowObjectType.None),
                Item(prefabs.transform, "Vim", 5, ThrowObjectType.VimOfJealousy),
            };

            // The main player stands at z = -2 at floor height; the opponent stands at z = 3,
            // raised to y = 2.
            game.mainPlayerController = Side<MainPlayerController>(root.transform, "MainPlayer", -2f, 0f);
            game.mainPlayerController.mfgtMoretext = Child<TextMeshPro>(game.mainPlayerController.transform, "MoreText");
            // Only the main player gets a MoreText, and it starts hidden.
            game.mainPlayerController.mfgtMoretext.gameObject.SetActive(false);
            game.opponentController = Side<OpponentController>(root.transform, "Opponent", 3f, 2f);
            game.MainPlayerThrowObjects = Items(game.mainPlayerController.transform);
            game.OtherSidePlayerThrowObjects = Items(game.opponentController.transform);

            BuildUI(root.transform, game.MainPlayerThrowObjects);
            return game;
        }

        private static ThrowObject Item(Transform parent, string name, int value, ThrowObjectType type)
        {
            var item = Child(parent, name, typeof(Rigidbody), typeof(ThrowObject), typeof(MeshRenderer)).GetComponent<ThrowObject>();
            item.value = value;
            item.ThrowObjectType = type;
            // No table to land on here: the throw glides to its end point and stops.
            var body = item.GetComponent<Rigidbody>();
            body.useGravity = false;
            // Drag takes whatever throwingStrength the new ThrowObject holds at this point,
            // because nothing assigns that field first.
            body.drag = item.throwingStrength;
            return item;
        }

        private static List<ThrowObject> Items(Transform side)
        {
            Transform items = Child(side, "Items").transform;
            var list = new List<ThrowObject>();
            for (int i = 0; i < 3; i++)
            {
                // Item i is named Item(i + 1) and is worth i + 2, giving values 2, 3 and 4; x = i
                // - 1 lays the items out at -1, 0 and 1, at local z = -0.5.
                ThrowObject item = Item(items, "Item" + (i + 1), i + 2, ThrowObjectType.None);
                item.gameObject.At(i - 1f, 0f, -0.5f);
                list.Add(item);
            }
            return list;
        }

        /// <summary>One side of the table: its buttons in a row at height y, its hand, and its throw points toward the middle.</summary>
        private static T Side<T>(Transform parent, string name, float z, float y) where T : PlayerControllerBase
        {
            var side = Child<T>(parent, name);
            side.gameObject.At(0f, y, z);
            // A side in front of z = 0 throws toward +z and any other side toward -z, so a side at
            // exactly z = 0 counts as the far side.
            float towardMiddle = z < 0f ? 1f : -1f;
            side.denyButton = ActionButton(side.transform, "Deny", FidgetTradingAction.Deny, -1.5f);
            side.moreButton = ActionButton(side.transform, "More", FidgetTradingAction.More, 0f);
            side.tradeButton = ActionButton(side.transform, "Trade", FidgetTradingAction.Trade, 1.5f);
            side.handModel = Child(side.transform, "Hand").At(0f, 1f, 0f).transform;
            side.throwStartPoint = Child(side.transform, "ThrowStart").At(0f, 0.5f, towardMiddle).transform;
            // rotation is a world rotation, so this turns the start point's forward axis along the
            // throw direction regardless of the side's own rotation.
            side.throwStartPoint.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, towardMiddle));
            // The end point is a child of parent, not of the side, so the side's height does not
            // move it: the player's lands at -2 + 2.5 = 0.5 and the opponent's at 3 - 2.5 = 0.5,
            // the same spot.
            side.throwEndPoint = Child(parent, name + " ThrowEnd").At(0f, 0f, z + towardMiddle * 2.5f).transform;
            return side;
        }

        private static FidgetTradingActionButton ActionButton(Transform side, string name, FidgetTradingAction action, float x)
        {
            GameObject go = Child(side, name, typeof(MeshRenderer), typeof(BoxCollider)).At(x, 0f, 0f);
            go.GetComponent<BoxCollider>().size = new Vector3(1f, 0.3f, 1f);
            var button = go.AddComponent<FidgetTradingActionButton>();
            button.action = action;
            button.modelRenderer = go.GetComponent<MeshRenderer>();
            button.textSpriteRenderer = Child<SpriteRenderer>(go.transform, "Text");
            button.textSpriteRenderer.color = new Color(0.9f, 0.2f, 0.2f);
            button.highlightRenderer = Child<SpriteRenderer>(go.transform, "Highlight");
            button.highlightRenderer.enabled = false;
            button.hitParticle = Child<ParticleSystem>(go.transform, "Hit");
            // The hand anchor is made on the side rather than under the button, at the button's x
            // and 0.5 up.
            button.handModelAnchor = Child(side, name + " HandAnchor").At(x, 0.5f, 0f).transform;
            button.thrownObjectContainer = Child(go.transform, "Thrown").transform;
            return button;
        }

        private static void BuildUI(Transform parent, List<ThrowObject> items)
        {
            var ui = Child(parent, "FidgetTradingRemasteredUI", typeof(RectTransform)).AddComponent<FidgetTradingRemasteredUI>();
            ui.gameObject.AddComponent<UnderGameplayPanel>();
            ui.itemAreaContainer = Child(ui.transform, "ItemArea", typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            ui.throwItemContainer = Child(ui.itemAreaContainer.transform, "Items", typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            for (int i = 0; i < items.Count; i++)
            {
                // Each button object takes the name of its item, Item1 to Item3.
                GameObject buttonObject = Child(ui.throwItemContainer.transform, items[i].name, typeof(RectTransform), typeof(Image), typeof(Button));
                var itemButton = buttonObject.AddComponent<ThrowItemButton>();
                itemButton.thumbnailImage = Child(buttonObject.transform, "Thumbnail", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
                // The thumbnail is wired first, so it is already in place when SetThrowObject
                // runs.
                itemButton.SetThrowObject(items[i]);
            }
            ui.uiContainer = Child(ui.transform, "UI", typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            // The bar is built with a RectTransform, so the next line can cast its transform and
            // size it to 400 by 40.
            ui.dealQualityBar = Child(ui.uiContainer.transform, "DealQualityBar", typeof(RectTransform), typeof(DealQualityBar)).GetComponent<DealQualityBar>();
            ((RectTransform)ui.dealQualityBar.transform).sizeDelta = new Vector2(400f, 40f);
            ui.dealQualityBar.pinImage = Child(ui.dealQualityBar.transform, "Pin", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            ui.infoText = Child(ui.uiContainer.transform, "InfoText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            ui.infoTextTransform = ui.infoText.rectTransform;
            // The info text is placed 700 above its anchor.
            ui.infoTextTransform.anchoredPosition = new Vector2(0f, 700f);
            ui.percentText = Child(ui.uiContainer.transform, "PercentText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            ui.progressBatImage = Child(ui.uiContainer.transform, "ProgressBar", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            // The progress image starts empty.
            ui.progressBatImage.fillAmount = 0f;
            ui.progressArrowImage = Child(ui.uiContainer.transform, "ProgressArrow", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            ui.optionUndealedButtonContainer = Child(ui.transform, "Options", typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        }
    }
}
