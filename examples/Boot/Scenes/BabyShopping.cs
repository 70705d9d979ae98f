/*
 * Builds Baby Shopping's objects and returns the mini-game with ID 21. The item template sits
 * under an inactive Prefabs object, while eight item slots, eight monitor letters and twelve keys
 * are laid out by formula. The twelve keys and the submit key get box colliders on the
 * KeyboardButton layer, which is the layer the keyboard's buttonLayer mask selects.
 */
using System.Linq;
using Game.MiniGame.BabyShopping;
using TMPro;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>
    /// Baby Shopping's part of the boot scene: a till with its monitor, a row of item slots, the customers' spot and a
    /// 4×3 keyboard with a submit key below it, all on the tap layer "KeyboardButton".
    /// </summary>
    public static class BabyShopping
    {
        public const int Id = 21;

        public static BabyShoppingMiniGame Build(Transform parent)
        {
            GameObject root = Child(parent, "BabyShopping");
            var game = root.AddComponent<BabyShoppingMiniGame>();
            game.ID = Id;
            // words holds three of wordPool's six entries.
            game.wordPool = new[] { "milk", "toy", "bib", "sock", "hat", "soap" };
            game.words = new System.Collections.Generic.List<string> { "milk", "toy", "bib" };

            GameObject cameraObject = Child(root.transform, "Camera", typeof(Camera)).At(0f, 1f, -10f);
            // Tagged MainCamera like the boot camera, so Camera.main can return either one while
            // both are enabled.
            cameraObject.tag = "MainCamera";
            game.miniGameCamera = cameraObject.GetComponent<Camera>();
            game.camera = cameraObject.AddComponent<BabyShoppingCamera>();

            GameObject prefabs = Child(root.transform, "Prefabs");
            // Inactive so the item template is never shown or run; itemPool lists only this one
            // template.
            prefabs.SetActive(false);
            var item = Child<BabyShoppingItem>(prefabs.transform, "Item");
            item.icon = Child<TextMeshPro>(item.transform, "Icon");
            game.itemPool = new[] { item.transform };
            // Slot i sits at x = -2.8 + 0.8i, so slot 0 is at -2.8, slot 7 at 2.8, and the slots
            // are 0.8 apart.
            game.itemPositions = Enumerable.Range(0, 8).Select(i => Child(root.transform, "ItemSlot " + i).At(-2.8f + 0.8f * i, 0.5f, 1f).transform).ToArray();
            game.customerParent = Child(root.transform, "Customers").At(0f, 1.5f, 3f).transform;
            game.scanZone = Child(root.transform, "ScanZone").At(2.5f, -0.3f, 1f).transform;

            game.monitor = Child<Monitor>(root.transform, "Monitor");
            game.monitor.gameObject.At(0f, 3.5f, 0f);
            game.monitor.lettersOnScreen = Enumerable.Range(0, 8).Select(i =>
            {
                var slot = Child<LetterOnScreen>(game.monitor.transform, "Letter " + i);
                // Letter i sits at x = -1.75 + 0.5i, running from -1.75 to 1.75 and centred on the
                // monitor.
                slot.gameObject.At(-1.75f + 0.5f * i, 0f);
                slot.pressedLetterParent = Child(slot.transform, "Pressed");
                slot.holderLetter = Child<TextMeshPro>(slot.pressedLetterParent.transform, "Text");
                // Each letter's pressed part starts hidden.
                slot.pressedLetterParent.SetActive(false);
                return slot;
            }).ToArray();
            game.monitor.correctMark = Child<SpriteRenderer>(game.monitor.transform, "CorrectMark");
            game.monitor.correctBorder = Child<SpriteRenderer>(game.monitor.transform, "CorrectBorder");
            game.monitor.correctBorder.color = Color.green;
            game.monitor.falseMark = Child<SpriteRenderer>(game.monitor.transform, "FalseMark");
            game.monitor.totalCostText = Child<TextMeshPro>(game.monitor.transform, "TotalCost");
            game.monitor.targetText = Child<TextMeshPro>(game.monitor.transform, "Target");

            // When no layer has this name, NameToLayer returns -1 and GetMask contributes no bit.
            int keyLayer = LayerMask.NameToLayer("KeyboardButton");
            game.keyboard = Child<Keyboard>(root.transform, "Keyboard");
            game.keyboard.buttonLayer = LayerMask.GetMask("KeyboardButton");
            game.keyboard.buttons = Enumerable.Range(0, 12).Select(i =>
            {
                // Key i sits in column i % 4 and row i / 4 (integer division), at x = -1.5 +
                // column and y = -1 - row. Key 5 lands at (-0.5, -2) and key 11 at (1.5, -3).
                GameObject key = Child(game.keyboard.transform, "Key " + i, typeof(BoxCollider)).At(-1.5f + i % 4, -1f - i / 4);
                key.layer = keyLayer;
                // Keys are 1 apart and 0.8 wide, which leaves a 0.2 gap between neighbouring
                // colliders.
                key.GetComponent<BoxCollider>().size = Vector3.one * 0.8f;
                var button = key.AddComponent<KeyboardButton>();
                button.letter = Child<TextMeshPro>(key.transform, "Letter");
                return button;
            }).ToArray();
            // Submit is centred at y = -4, one row below the last key row at -3, and its 3-wide
            // collider spans x -1.5 to 1.5, the same span as the key centres.
            GameObject submit = Child(game.keyboard.transform, "Submit", typeof(BoxCollider)).At(0f, -4f);
            submit.layer = keyLayer;
            submit.GetComponent<BoxCollider>().size = new Vector3(3f, 0.8f, 1f);
            game.keyboard.submitButton = submit.AddComponent<SubmitButton>();
            return game;
        }
    }
}
