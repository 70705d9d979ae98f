/*
 * Builds the boot scene in code and returns its GameManager. All objects hang under one root that
 * is deactivated first and activated last, so no component starts before its references are in
 * place. Mini-games are found by reflection, built in ascending Id order and their IDs joined into
 * GameData.levelOrder. The manager's non-public references are then filled by reflection, and the
 * UI panels are built with their buttons, texts and tutorial widgets.
 */
using System.Linq;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.UI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Boot.SceneBuilder;

namespace Boot
{
    /// <summary>
    /// The boot scene's objects, built in code: the camera, the marketing SDK, the game's manager with its GameData, the
    /// mini-game controller with the mini-games in the build, and the UI panels. Built inactive and switched on at the end, so every Awake sees
    /// its fields set, as after a scene load.
    /// </summary>
    public static class BootScene
    {
        public static GameManager Build()
        {
            var root = new GameObject("Boot");
            // This must come first, because components added under an inactive root wake only when
            // root.SetActive(true) runs at the end.
            root.SetActive(false);

            GameObject camera = Child(root.transform, "Main Camera", typeof(Camera)).At(0f, 1f, -10f);
            camera.tag = "MainCamera";
            camera.GetComponent<Camera>().depth = -1f; // as a new scene's Main Camera: a mini-game's own camera draws over it
            Child(root.transform, "MarketingSDK", typeof(MarketingSDK));

            // Created at runtime rather than loaded as an asset, so nothing set on it is saved.
            var gameData = ScriptableObject.CreateInstance<GameData>();
            // Each mini-game's part of the scene is a class in Boot.Scenes with its Id and Build(parent).
            BaseMiniGame[] miniGames = typeof(BootScene).Assembly.GetTypes()
                .Where(t => t.Namespace == "Boot.Scenes" && t.GetMethod("Build", new[] { typeof(Transform) }) != null)
                .OrderBy(t => (int)t.GetField("Id").GetValue(null))
                .Select(t => (BaseMiniGame)t.GetMethod("Build", new[] { typeof(Transform) }).Invoke(null, new object[] { root.transform }))
                .ToArray();
            // The ordering step needs each matching type to have a public static int field named
            // Id, or it throws. With BabyShopping (21) and BabyOiling (60) as the only scenes,
            // levelOrder becomes "21,60".
            gameData.levelOrder = string.Join(",", miniGames.Select(g => g.ID));

            // The manager, controller, render-settings and dynamic-settings components share one
            // GameObject, so the GetComponent calls below find them there.
            GameObject managerObject = Child(root.transform, "GameManager", typeof(GameManager), typeof(MiniGameController), typeof(RenderSettingsChanger), typeof(DynamicSettings));
            var miniGameController = managerObject.GetComponent<MiniGameController>();
            miniGameController.miniGames = miniGames;

            // The UI is built before the manager's fields are set, because uiController is one of
            // them.
            UIController uiController = BuildUI(root.transform);
            var gameManager = managerObject.GetComponent<GameManager>();
            // These fields are not public, so Set fills them by reflection; each name must match a
            // field declared on GameManager itself.
            Set(gameManager, "gameData", gameData);
            Set(gameManager, "miniGameController", miniGameController);
            Set(gameManager, "uiController", uiController);
            Set(gameManager, "renderSettingsChanger", managerObject.GetComponent<RenderSettingsChanger>());
            Set(gameManager, "dynamicSettings", managerObject.GetComponent<DynamicSettings>());

            root.SetActive(true);
            return gameManager;
        }

        /// <summary>
        /// Same lookup as elsewhere: an unknown or base-class private field name makes GetField
        /// return null and SetValue throw.
        /// </summary>
        private static void Set(Object target, string field, object value) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>
        /// The canvas and the UIController are siblings under parent; the panels and the settings
        /// popup go under the canvas.
        /// </summary>
        private static UIController BuildUI(Transform parent)
        {
            Transform canvas = Child(parent, "Canvas", typeof(Canvas)).transform;
            var ui = Child<UIController>(parent, "UIController");

            ui.menuPanel = Child<MenuPanel>(canvas, "MenuPanel");
            ui.menuPanel.startButton = Child<Button>(ui.menuPanel.transform, "Start");
            ui.menuPanel.settingsButton = Child<Button>(ui.menuPanel.transform, "Settings");
            // The popup is a child of the canvas, not of the menu panel, though the menu panel
            // holds the reference.
            ui.menuPanel.settingsPopup = Child<SettingsPopup>(canvas, "SettingsPopup");
            ui.menuPanel.settingsPopup.vibrationToggle = Child<Toggle>(ui.menuPanel.settingsPopup.transform, "Vibration");
            ui.menuPanel.settingsPopup.closeButton = Child<Button>(ui.menuPanel.settingsPopup.transform, "Close");
            // Starts hidden, while the three panels are left active.
            ui.menuPanel.settingsPopup.gameObject.SetActive(false);

            ui.gameplayPanel = Child<GameplayPanel>(canvas, "GameplayPanel");
            ui.gameplayPanel.levelText = Child<TextMeshProUGUI>(ui.gameplayPanel.transform, "LevelText");
            ui.gameplayPanel.gameInfoText = Child<TextMeshProUGUI>(ui.gameplayPanel.transform, "GameInfoText");
            ui.gameplayPanel.gamePointsText = Child<TextMeshProUGUI>(ui.gameplayPanel.transform, "GamePointsText");
            ui.gameplayPanel.changePointsText = Child<TextMeshProUGUI>(ui.gameplayPanel.transform, "ChangePointsText");
            ui.gameplayPanel.tutorialHandler = BuildTutorialHandler(ui.gameplayPanel.transform);

            ui.losePanel = Child<LosePanel>(canvas, "LosePanel");
            ui.losePanel.retryButton = Child<Button>(ui.losePanel.transform, "Retry");
            ui.losePanel.noThanksButton = Child<Button>(ui.losePanel.transform, "NoThanks");
            // NoThanksButton and its CanvasGroup go on the same object as the Retry-style Button,
            // so that group covers the button itself.
            var noThanks = ui.losePanel.noThanksButton.gameObject.AddComponent<NoThanksButton>();
            noThanks.parentCanvasGroup = noThanks.gameObject.AddComponent<CanvasGroup>();
            noThanks.playFadeInOnEnable = true;
            noThanks.fadeInDelay = 2f;
            noThanks.fadeInDuration = 0.5f;
            return ui;
        }

        private static TutorialHandler BuildTutorialHandler(Transform parent)
        {
            var handler = Child<TutorialHandler>(parent, "TutorialHandler");
            handler.tapWidget = Widget<TutorialTapWidget>(handler.transform, (w, hand, tap) => { w.handImage = hand; w.tapImage = tap; w.animationTime = 1f; w.pauseTime = 0.5f; });
            handler.holdWidget = Widget<TutorialHoldWidget>(handler.transform, (w, hand, tap) => { w.handImage = hand; w.tapImage = tap; w.tapAnimationTime = 0.5f; w.holdAnimationTime = 1f; w.pauseTime = 0.5f; });
            handler.dragDropWidget = Widget<TutorialDragDropWidget>(handler.transform, (w, hand, tap) =>
            {
                w.handImage = hand;
                w.tapImage = tap;
                w.dropTarget = Child<RectTransform>(w.transform, "DropTarget");
                // DropTarget sits 200 units right of the widget's origin, the same 200 used for
                // the swipe and slide distances.
                w.dropTarget.gameObject.At(200f, 0f);
                w.tapAnimationTime = 0.5f;
                w.moveAnimationTime = 1f;
                w.pauseTime = 0.5f;
            });
            handler.swipeWidget = Widget<TutorialSwipeWidget>(handler.transform, (w, hand, tap) => { w.handImage = hand; w.tapImage = tap; w.swipeDistance = 200f; w.tapAnimationTime = 0.5f; w.swipeAnimationTime = 1f; w.pauseTime = 0.5f; });
            handler.sliderWidget = Widget<TutorialSliderWidget>(handler.transform, (w, hand, tap) => { w.handImage = hand; w.tapImage = tap; w.slideAngle = Mathf.PI / 2f; w.slideDistance = 200f; w.tapAnimationTime = 0.5f; w.slideAnimationTime = 1f; w.pauseTime = 0.5f; });
            return handler;
        }

        private static T Widget<T>(Transform parent, System.Action<T, Image, Image> setUp) where T : MonoBehaviour
        {
            // Passing RectTransform makes Child hand it to the GameObject constructor, so the
            // widget object is a UI object from the start.
            GameObject go = Child(parent, typeof(T).Name, typeof(RectTransform));
            // Deactivated on its own, so the widget stays inactive after the root is switched on
            // and wakes only when something activates it.
            go.SetActive(false);
            var widget = go.AddComponent<T>();
            // Hand is created before Tap, so Tap is the later sibling under the same parent.
            setUp(widget, Child<Image>(go.transform, "Hand"), Child<Image>(go.transform, "Tap"));
            return widget;
        }
    }
}
