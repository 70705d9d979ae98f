// Puts a countdown, a progress bar, a star row and an upgrade button on a canvas, runs the clock and prints what they show.
using System;
using System.Linq;
using Lanbenex.UI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Widgets
{
    public static class Program
    {
        /// <summary>
        /// All widgets are parented here, so it must be set before Widget is first called.
        /// </summary>
        private static Transform s_Canvas;

        /// <summary>A widget on an inactive object, so its references are set before Awake, as a scene holds them.</summary>
        private static T Widget<T>(string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            // Passing false keeps the RectTransform's local values instead of changing them to
            // hold its world position.
            go.transform.SetParent(s_Canvas, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The child is active itself but sits under an inactive widget, so it wakes only when that
        /// widget is activated.
        /// </summary>
        private static T Child<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        public static void Main()
        {
            EngineHost.Reset();
            // The canvas is created active; only the widgets under it start inactive.
            s_Canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;

            var countdown = Widget<CountdownTextWidget>("Countdown");
            countdown.useWarning = true;
            countdown.warningDuration = 1f;
            countdown.warningColor = Color.red;
            countdown.warningScale = 1.5f;
            // Activation comes only after all four warning fields are set.
            countdown.gameObject.SetActive(true);
            // This is the text the loop prints, and its colour is compared with the red
            // warningColor to mark the warning.
            TextMeshProUGUI countdownText = countdown.GetComponent<TextMeshProUGUI>();
            countdown.OnCountdownFinished += () => Console.WriteLine("countdown finished");

            var progress = Widget<GenericProgressBar>("Progress");
            progress.fillImage = Child<SlicedFilledImage>(progress, "Fill");
            progress.progressText = Child<TextMeshProUGUI>(progress, "Percent");
            progress.useTimedFill = true;
            progress.timedFillSpeed = 0.25f;
            progress.useDynamicColoring = true;
            progress.startDynamicColor = Color.red;
            progress.endDynamicColor = Color.green;
            progress.gameObject.SetActive(true);
            progress.OnTimedFillFinished += () => Console.WriteLine("progress bar reached its target");

            var stars = Widget<StarProgressWidget>("Stars");
            // There are three star items, each a RectTransform child of the widget with an Image
            // child named Fill whose fillAmount the loop prints.
            stars.starItems = Enumerable.Range(0, 3).Select(i =>
            {
                RectTransform star = Child<RectTransform>(stars, "Star" + i);
                return new StarProgressWidget.StarItem { parentTransform = star, fillImage = Child<Image>(star, "Fill") };
            }).ToArray();
            stars.useStartAnimation = true;
            stars.startAnimItemDuration = 0.25f;
            stars.useFillAnimation = true;
            stars.fillAnimItemDuration = 0.5f;
            stars.gameObject.SetActive(true);
            stars.OnPlayFinished += () => Console.WriteLine("stars finished");

            var upgrade = Widget<UpgradeButton>("Upgrade");
            upgrade.button = Child<Button>(upgrade, "Button");
            upgrade.titleText = Child<TextMeshProUGUI>(upgrade, "Title");
            upgrade.currencyText = Child<TextMeshProUGUI>(upgrade, "Cost");
            upgrade.upgradeIconImage = Child<Image>(upgrade, "Icon");
            upgrade.currencyIconImage = Child<Image>(upgrade, "Coin");
            upgrade.gameObject.SetActive(true);
            upgrade.SetTitleText("Speed");
            upgrade.SetCurrency(250);

            // Countdown, fill and star play all begin together, after every widget is active.
            countdown.StartCountdown(4f);
            progress.SetFill(0.75f);
            stars.Reset();
            stars.Play(2);

            // Ten runs of half a second cover 5 seconds, past the 4-second countdown. At tick 6,
            // about 3 seconds in, the button is disabled, so the lines from then on show the
            // change.
            for (int tick = 1; tick <= 10; tick++)
            {
                EngineHost.Run(0.5f);
                if (tick == 6) upgrade.SetEnabled(false);
                Color fill = progress.fillImage.color;
                // Fill colour channels are printed to two decimals, showing where the bar's colour
                // lies between the red start and green end.
                Console.WriteLine($"t={Time.time:0.0}s countdown \"{countdownText.text}\"{(countdownText.color == Color.red ? " (warning)" : "")}"
                    + $" | progress {progress.progressText.text} colour ({fill.r:0.00}, {fill.g:0.00}, {fill.b:0.00})"
                    + $" | stars {string.Join(" ", stars.starItems.Select(s => s.fillImage.fillAmount.ToString("0.00")))}"
                    + $" | {upgrade.titleText.text} {upgrade.currencyText.text} {(upgrade.IsEnabled ? "enabled" : "disabled")}");
            }
        }
    }
}
