/*
 * Tests UI widgets by building them on bare engine objects, driving them through the shared engine
 * host, and checking text, fill amounts, colours, scales and event counts at chosen moments. Two
 * helpers create the objects. Widget returns a component on an inactive object, so a test can set
 * its fields before activation runs its start-up code. Ui returns an active component, used for
 * child images, texts and canvases. Run advances the host by a number of seconds and Step by a
 * single frame. The expected values in each test follow from the durations and speeds the test
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using Lanbenex.UI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WidgetsTests : EngineTestBase
    {
        /// <summary>A widget on an inactive object, so its fields can be set before Awake.</summary>
        private static T Widget<T>(Transform parent = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            // The object stays inactive until the caller activates it, so Awake and OnEnable see
            // the fields the test has assigned rather than their defaults.
            go.SetActive(false);
            // Passing false keeps the new object's local values instead of adjusting them to the
            // parent's world transform; a null parent leaves the object at the scene root.
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Unlike Widget, the object is active at once, so the component starts as soon as it is
        /// added; tests use this for plain parts such as images, texts and canvases.
        /// </summary>
        private static T Ui<T>(Transform parent = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        #region Countdowns

        [Fact]
        public void TextCountdownShowsWholeSecondsWarnsAndFinishesOnce()
        {
            // All fields are set while the object is inactive; the text component the test reads
            // is taken from the same object once it is active.
            var countdown = Widget<CountdownTextWidget>();
            countdown.useWarning = true;
            countdown.warningDuration = 1f;
            countdown.warningColor = Color.red;
            countdown.warningScale = 2f;
            countdown.gameObject.SetActive(true);
            var text = countdown.GetComponent<TextMeshProUGUI>();
            int finished = 0;
            countdown.OnCountdownFinished += () => finished++;

            // The expected text is the remaining time cut down to whole seconds: at 1.5 s left the
            // text shows "1", not "2".
            countdown.StartCountdown(3f);
            Assert.Equal("3", text.text);
            EngineHost.Run(1.5f);
            Assert.Equal("1", text.text);
            // At 1.5 s left the countdown is still outside the one-second warning window, so the
            // colour has not changed yet.
            Assert.Equal(Color.white, text.color);
            EngineHost.Run(0.6f);
            // After 2.1 s, 0.9 s is left, which is 0.1 s into the warning window. The scale has
            // only just started to grow toward warningScale, so it lies between 1 and 1.2.
            Assert.InRange(text.transform.localScale.x, 1f, 1.2f);
            EngineHost.Run(0.4f);
            Assert.Equal(Color.red, text.color);
            // After 2.5 s, 0.5 s is left, halfway through the warning window. The scale is halfway
            // from 1 to warningScale 2, giving 1.5, and the colour is fully red.
            Assert.Equal(1.5f, text.transform.localScale.x, 1);
            // This runs well past the end, so the assertions below check that the finish event
            // fired exactly once and the countdown went inactive.
            EngineHost.Run(1f);

            Assert.Equal(1, finished);
            Assert.False(countdown.IsCountdownActive);
        }

        /// <summary>
        /// In this format the minutes are never folded into hours: 3605 s is 60 minutes and 5
        /// seconds, shown as "60:05". Below one minute the minute part is dropped altogether, so 45
        /// s shows as "45".
        /// </summary>
        [Theory]
        [InlineData(3605f, "60:05")]
        [InlineData(45f, "45")]
        public void MinuteFormatCountsAllMinutesAndDropsThemUnderOne(float seconds, string shown)
        {
            var countdown = Widget<CountdownTextWidget>();
            countdown.timerFormat = CountdownTextWidget.TimerFormat.MinuteMinDigitSecondTwoDigit;
            countdown.gameObject.SetActive(true);

            countdown.StartCountdown(seconds);

            Assert.Equal(shown, countdown.GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void ClockCountdownEmptiesItsClockAndWarnsInBothColours()
        {
            var clock = Widget<CountdownClockWidget>();
            clock.fillImage = Ui<Image>(clock.transform);
            clock.timerText = Ui<TextMeshProUGUI>(clock.transform);
            // SecondTwoDigit pads the seconds to two digits, which gives "04" at the start and
            // "00" at the end.
            clock.timerFormat = CountdownClockWidget.TimerFormat.SecondTwoDigit;
            clock.useWarning = true;
            clock.warningDuration = 1f;
            clock.warningColor = Color.red;
            clock.gameObject.SetActive(true);
            int finished = 0;
            clock.OnCountdownFinished += () => finished++;

            clock.StartCountdown(4f);
            Assert.Equal("04", clock.timerText.text);
            EngineHost.Run(2.5f);
            Assert.Equal("01", clock.timerText.text);
            // After 2.5 s of 4 s, 1.5 s is left, and the clock fills 1.5 / 4 = 0.375 of its image,
            // emptying as time runs out.
            Assert.Equal(0.375f, clock.fillImage.fillAmount, 2);
            Assert.Equal(Color.white, clock.fillImage.color);
            EngineHost.Run(1f);
            // After 3.5 s, 0.5 s is left, inside the one-second warning window, so both the fill
            // image and the text take the warning colour.
            Assert.Equal(Color.red, clock.fillImage.color);
            Assert.Equal(Color.red, clock.timerText.color);
            EngineHost.Run(2f);

            Assert.Equal(1, finished);
            Assert.Equal(0f, clock.fillImage.fillAmount);
            Assert.Equal("00", clock.timerText.text);
        }

        /// <summary>
        /// Both curves are linear from 0 to 1, so halfway through a number the scale is halfway to
        /// endScale and the alpha is halfway to endAlpha. Each number lasts 1 s and the final
        /// sprite 0.5 s.
        /// </summary>
        private CountdownImageWidget ImageCountdown(Sprite[] numbers, Sprite final)
        {
            var countdown = Widget<CountdownImageWidget>();
            countdown.numberSprites = numbers;
            countdown.finalSprite = final;
            countdown.scaleAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            countdown.endScale = 2f;
            countdown.alphaAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            countdown.endAlpha = 0f;
            countdown.numberDuration = 1f;
            countdown.finalSpriteDuration = 0.5f;
            countdown.gameObject.SetActive(true);
            return countdown;
        }

        [Fact]
        public void ImageCountdownShowsEachNumberThenTheFinalSprite()
        {
            Sprite[] numbers = { new Sprite(), new Sprite(), new Sprite() };
            var final = new Sprite();
            CountdownImageWidget countdown = ImageCountdown(numbers, final);
            Image image = countdown.GetComponent<Image>();
            int finished = 0;
            countdown.OnCountdownFinished += () => finished++;

            // With true, the final sprite follows the numbers. The timeline is number 0 for 0–1 s,
            // number 1 for 1–2 s, number 2 for 2–3 s, then the final sprite for 3–3.5 s.
            countdown.StartCountdown(true);
            Assert.Same(numbers[0], image.sprite);
            EngineHost.Run(0.5f);
            // At 0.5 s the scale is 1 + (2 − 1) × 0.5 = 1.5 and the alpha is 1 + (0 − 1) × 0.5 =
            // 0.5 on the CanvasGroup, which the widget supplies itself.
            Assert.Equal(1.5f, countdown.transform.localScale.x, 1);
            Assert.Equal(0.5f, countdown.GetComponent<CanvasGroup>().alpha, 1);
            EngineHost.Run(1f);
            Assert.Same(numbers[1], image.sprite);
            // 2.75 s in total falls inside the third number's second.
            EngineHost.Run(1.25f);
            Assert.Same(numbers[2], image.sprite);
            EngineHost.Run(0.5f);
            // At 3.25 s the final sprite is showing, but its 0.5 s has not run out, so nothing has
            // finished yet.
            Assert.Same(final, image.sprite);
            Assert.Equal(0, finished);
            EngineHost.Run(0.5f);
            // The extra second after the finish at 3.5 s checks that the event does not fire
            // again.
            EngineHost.Run(1f);

            Assert.Equal(1, finished);
        }

        [Fact]
        public void ImageCountdownWithoutWaitingFinishesAfterTheLastNumber()
        {
            Sprite[] numbers = { new Sprite(), new Sprite() };
            CountdownImageWidget countdown = ImageCountdown(numbers, new Sprite());
            int finished = 0;
            countdown.OnCountdownFinished += () => finished++;

            // With false, the two numbers take 2 s and the finish comes right after the last one.
            // The final sprite never replaces the last number.
            countdown.StartCountdown(false);
            EngineHost.Run(1.9f);
            Assert.Equal(0, finished);
            EngineHost.Run(0.2f);

            Assert.Equal(1, finished);
            Assert.Same(numbers[1], countdown.GetComponent<Image>().sprite);
        }

        [Fact]
        public void RealClockCountdownShowsTimeLeftOfItsPeriodAndFinishesOnce()
        {
            var clock = Widget<CountdownRealClockWidget>();
            clock.fillImage = Ui<Image>(clock.transform);
            clock.timerText = Ui<TextMeshProUGUI>(clock.transform);
            clock.gameObject.SetActive(true);
            int finished = 0;
            clock.OnCountdownFinished += () => finished++;

            // The period is two hours and the end is 90 minutes away, so the fill is 90 / 120 =
            // 0.75. The extra half second keeps the remaining time at 90 minutes or more when the
            // frame runs, so the cut-down text reads exactly 01:30:00.
            clock.StartCountdown(DateTime.Now.AddMinutes(90).AddSeconds(0.5), TimeSpan.FromHours(2));
            EngineHost.Step();
            Assert.Equal("01:30:00", clock.timerText.text);
            Assert.Equal(0.75f, clock.fillImage.fillAmount, 2);

            // Restarting with an end time already past makes the clock finish on the next frame.
            // The second Step checks that it does not finish again.
            clock.StartCountdown(DateTime.Now.AddSeconds(-1), TimeSpan.FromHours(2));
            EngineHost.Step();
            EngineHost.Step();

            Assert.Equal(1, finished);
            Assert.Equal("00:00:00", clock.timerText.text);
            Assert.Equal(0f, clock.fillImage.fillAmount);
            Assert.False(clock.IsCountdownActive);
        }

        #endregion

        #region Progress bars

        private GenericProgressBar ProgressBar()
        {
            var bar = Widget<GenericProgressBar>();
            bar.fillImage = Ui<SlicedFilledImage>(bar.transform);
            bar.progressText = Ui<TextMeshProUGUI>(bar.transform);
            bar.useTimedFill = true;
            // A speed of 1 means the fill moves one whole unit per second toward its target.
            bar.timedFillSpeed = 1f;
            bar.gameObject.SetActive(true);
            return bar;
        }

        [Fact]
        public void ProgressBarFillsTowardItsTargetOverTimeOrAtOnce()
        {
            GenericProgressBar bar = ProgressBar();
            int finished = 0;
            bar.OnTimedFillFinished += () => finished++;

            bar.SetFill(0.6f);
            // Starting from 0 at speed 1, 0.3 s brings the fill to 0.3, still short of the 0.6
            // target, so the finish event has not fired.
            EngineHost.Run(0.3f);
            Assert.Equal(0.3f, bar.FillAmount, 1);
            Assert.Equal(0, finished);
            // After 0.8 s the fill would have passed 0.6 but stops at the target. The text shows
            // the fill as a whole percent in the current culture's P0 format.
            EngineHost.Run(0.5f);
            Assert.Equal(0.6f, bar.FillAmount);
            Assert.Equal(0.6f.ToString("P0"), bar.progressText.text);
            EngineHost.Run(0.5f);
            Assert.Equal(1, finished);

            // Passing true sets the fill at once without a timed fill, so the finish count stays
            // at 1.
            bar.SetFill(0.2f, true);
            EngineHost.Run(0.5f);
            Assert.Equal(0.2f, bar.FillAmount);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void ProgressBarStopsAtFullForATargetAboveOneAndColoursByFill()
        {
            GenericProgressBar bar = ProgressBar();
            bar.useDynamicColoring = true;
            bar.startDynamicColor = Color.red;
            bar.endDynamicColor = Color.green;
            int finished = 0;
            bar.OnTimedFillFinished += () => finished++;

            bar.SetFill(0.5f, true);
            EngineHost.Step();
            // With dynamic colouring the fill colour is blended between the start and end colours
            // by the fill amount, so 0.5 gives the midpoint of red and green.
            Assert.Equal(Color.Lerp(Color.red, Color.green, 0.5f), bar.fillImage.color);

            // The target 1.5 is above 1, but the fill stops at 1: from 0.5 at speed 1 it reaches
            // full in 1 s, fires the finish event, and turns fully green.
            bar.SetFill(1.5f);
            EngineHost.Run(1f);
            Assert.Equal(1f, bar.FillAmount);
            Assert.Equal(1, finished);
            Assert.Equal(Color.green, bar.fillImage.color);
        }

        [Fact]
        public void UnlockProgressFillsOnItsOwnMaterialCopyWithTheSpriteRect()
        {
            var unlock = Widget<UnlockProgressWidget>();
            unlock.fillImage = Ui<Image>(unlock.transform);
            // This reads the image's material before activation, so the test can show that
            // activation replaces it with a separate copy.
            Material shared = unlock.fillImage.material;
            unlock.useTimedFill = true;
            unlock.timedFillSpeed = 2f;
            unlock.gameObject.SetActive(true);
            int finished = 0;
            unlock.OnTimedFillFinished += () => finished++;

            // After activation the image renders with FillImageMaterial, a copy distinct from the
            // material it had before.
            Assert.NotSame(shared, unlock.FillImageMaterial);
            Assert.Same(unlock.FillImageMaterial, unlock.fillImage.material);
            var sprite = new Sprite { textureRect = new Rect(10f, 20f, 30f, 40f) };
            unlock.SetSprite(sprite);
            Assert.Same(sprite, unlock.fillImage.sprite);
            // The sprite rect is passed as its two corners: (x, y, x + width, y + height) = (10,
            // 20, 10 + 30, 20 + 40).
            Assert.Equal(new Vector4(10f, 20f, 40f, 60f), unlock.FillImageMaterial.GetVector("_SpriteRect"));

            // The fill jumps to 1 at once, then falls toward 0.5 at speed 2. After 0.1 s it is 1 −
            // 0.2 = 0.8, and it reaches 0.5 after 0.25 s, firing the finish event once.
            unlock.SetFill(1f, true);
            unlock.SetFill(0.5f);
            EngineHost.Run(0.1f);
            Assert.Equal(0.8f, unlock.FillAmount, 1);
            EngineHost.Run(0.5f);

            Assert.Equal(0.5f, unlock.FillAmount);
            Assert.Equal(1, finished);
        }

        #endregion

        #region Stars and stages

        /// <summary>
        /// Each star gets its own parent transform and fill image; the widget adds the canvasGroup
        /// the tests read from each item. Every pop-in and fill step lasts 0.25 s.
        /// </summary>
        private StarProgressWidget Stars(int count, bool startAnimation)
        {
            var widget = Widget<StarProgressWidget>();
            widget.starItems = Enumerable.Range(0, count).Select(i =>
            {
                RectTransform star = Ui<RectTransform>(widget.transform);
                return new StarProgressWidget.StarItem { parentTransform = star, fillImage = Ui<Image>(star) };
            }).ToArray();
            widget.useStartAnimation = startAnimation;
            widget.startAnimItemDuration = 0.25f;
            widget.useFillAnimation = true;
            widget.fillAnimItemDuration = 0.25f;
            widget.gameObject.SetActive(true);
            return widget;
        }

        [Fact]
        public void StarsPopInThenFillTheEarnedOnes()
        {
            StarProgressWidget widget = Stars(3, true);
            int finished = 0;
            widget.OnPlayFinished += () => finished++;

            // Reset plus one frame hides every star by setting its alpha to 0, which gives the
            // start animation a known starting point.
            widget.Reset();
            EngineHost.Step();
            Assert.All(widget.starItems, s => Assert.Equal(0f, s.canvasGroup.alpha));
            widget.Play(2);
            EngineHost.Run(0.25f);
            // A quarter second into Play, the third star is expected to be scaled past 1.5.
            Assert.True(widget.starItems[2].parentTransform.localScale.x > 1.5f);
            // 1.45 s in total covers the pop-in and fill steps for all three stars at 0.25 s each.
            // Afterwards only the two earned stars are filled, and every star is back to full
            // alpha and unit scale.
            EngineHost.Run(1.2f);

            Assert.Equal(new[] { 1f, 1f, 0f }, widget.starItems.Select(s => s.fillImage.fillAmount));
            Assert.All(widget.starItems, s => Assert.Equal(1f, s.canvasGroup.alpha));
            Assert.All(widget.starItems, s => Assert.Equal(Vector3.one, s.parentTransform.localScale));
            Assert.Equal(1, finished);
        }

        [Fact]
        public void StarResetStopsAPlayAndNoStarsFinishAtOnce()
        {
            StarProgressWidget widget = Stars(3, false);
            int finished = 0;
            widget.OnPlayFinished += () => finished++;

            widget.Play(3);
            EngineHost.Run(0.25f);
            // Reset in the middle of a play stops it: a full second later nothing has finished and
            // every fill is back at 0.
            widget.Reset();
            EngineHost.Run(1f);
            Assert.Equal(0, finished);
            Assert.All(widget.starItems, s => Assert.Equal(0f, s.fillImage.fillAmount));

            // With zero stars to fill, the finish event fires at once, before any time passes.
            widget.Play(0);
            Assert.Equal(1, finished);
        }

        private StageProgressWidget Stages(Sprite standard, Sprite active)
        {
            var widget = Widget<StageProgressWidget>();
            var knob = Widget<StageProgressWidgetKnob>(widget.transform);
            knob.backgroundImage = Ui<Image>(knob.transform);
            knob.iconImage = Ui<Image>(knob.transform);
            knob.checkImage = Ui<Image>(knob.transform);
            knob.standardBackgroundSprite = standard;
            knob.activeBackgroundSprite = active;
            // The knob and fill bar samples are created inactive, so GetComponentsInChildren,
            // which skips inactive objects, finds only the copies the widget lays out and not the
            // samples.
            var bar = Widget<StageProgressWidgetFillBar>(widget.transform);
            bar.fillImage = Ui<Image>(bar.transform);
            widget.knobSample = knob;
            widget.fillBarSample = bar;
            widget.knobDistance = 100f;
            widget.knobAnimationDuration = 0.5f;
            widget.knobAnimationStartScale = 0.5f;
            widget.fillBarAnimationDuration = 0.25f;
            widget.gameObject.SetActive(true);
            return widget;
        }

        [Fact]
        public void StagePassFillsTheBarToTheNextStageChecksThePassedOneAndCallsBack()
        {
            Sprite standard = new Sprite(), active = new Sprite();
            StageProgressWidget widget = Stages(standard, active);
            // With four stages and active index 1, the one bar before the active knob is full.
            // Only the knob before it is checked, and only the active knob uses the active
            // background.
            widget.Initialize(4, 1);
            StageProgressWidgetKnob[] knobs = widget.GetComponentsInChildren<StageProgressWidgetKnob>();
            StageProgressWidgetFillBar[] bars = widget.GetComponentsInChildren<StageProgressWidgetFillBar>();
            Assert.Equal(4, knobs.Length);
            Assert.Equal(new[] { 1f, 0f, 0f }, bars.Select(b => b.fillImage.fillAmount));
            Assert.Equal(new[] { true, false, false, false }, knobs.Select(k => k.checkImage.gameObject.activeSelf));
            Assert.Equal(new[] { standard, active, standard, standard }, knobs.Select(k => k.backgroundImage.sprite));
            int called = 0;

            // The callback fires only after the animation ends. At 0.25 s the next knob is still
            // growing from its start scale of 0.5 toward 1.
            widget.PlayStagePassAnimation(() => called++);
            EngineHost.Run(0.25f);
            Assert.Equal(0, called);
            Assert.InRange(knobs[2].transform.localScale.x, 0.6f, 0.9f);
            EngineHost.Run(0.5f);
            // After 1.75 s in total the animation has ended: the active index moves to 2, the
            // second bar is filled, knob 1 is checked, and knob 2 takes the active background at
            // full scale.
            EngineHost.Run(1f);

            Assert.Equal(1, called);
            Assert.Equal(2, widget.ActiveItemIndex);
            Assert.Equal(new[] { 1f, 1f, 0f }, bars.Select(b => b.fillImage.fillAmount));
            Assert.Equal(new[] { true, true, false, false }, knobs.Select(k => k.checkImage.gameObject.activeSelf));
            Assert.Same(active, knobs[2].backgroundImage.sprite);
            Assert.Equal(1f, knobs[2].transform.localScale.x);
        }

        [Fact]
        public void InitializingAgainLaysOutOneRowWithEachBarBetweenItsKnobs()
        {
            StageProgressWidget widget = Stages(new Sprite(), new Sprite());
            // Initializing again replaces the earlier layout. The Step lets the removal of the old
            // knobs and bars take effect before the children are counted.
            widget.Initialize(4, 2);
            widget.Initialize(3, 1);
            EngineHost.Step();

            StageProgressWidgetKnob[] knobs = widget.GetComponentsInChildren<StageProgressWidgetKnob>();
            StageProgressWidgetFillBar[] bars = widget.GetComponentsInChildren<StageProgressWidgetFillBar>();
            // Knobs are placed knobDistance apart along negative x: 0, −100, −200.
            Assert.Equal(new[] { 0f, -100f, -200f }, knobs.Select(k => ((RectTransform)k.transform).anchoredPosition.x));
            // Each bar sits midway between its two knobs, at −50 and −150, and is as wide as the
            // knob distance.
            Assert.Equal(new[] { -50f, -150f }, bars.Select(b => ((RectTransform)b.transform).anchoredPosition.x));
            Assert.All(bars, b => Assert.Equal(100f, ((RectTransform)b.transform).sizeDelta.x));
            Assert.Equal(new[] { 1f, 0f }, bars.Select(b => b.fillImage.fillAmount));
        }

        [Fact]
        public void PassingTheLastStageCallsBackAtOnce()
        {
            StageProgressWidget widget = Stages(new Sprite(), new Sprite());
            Sprite[] icons = { new Sprite(), new Sprite() };
            // The number of knobs comes from the icon array, and each knob shows its icon in
            // order.
            widget.Initialize(icons, 1);
            StageProgressWidgetKnob[] knobs = widget.GetComponentsInChildren<StageProgressWidgetKnob>();
            Assert.Equal(icons, knobs.Select(k => k.iconImage.sprite));
            int called = 0;

            // Index 1 is the last stage, so nothing is animated. The callback runs at once, the
            // index moves past the end to 2, and the last knob is checked.
            widget.PlayStagePassAnimation(() => called++);

            Assert.Equal(1, called);
            Assert.Equal(2, widget.ActiveItemIndex);
            Assert.True(knobs[1].checkImage.gameObject.activeSelf);
        }

        #endregion

        [Fact]
        public void HoldHintShowsItsTapMarkAgainEachLoop()
        {
            var hold = Widget<TutorialHoldWidget>();
            hold.handImage = Ui<Image>(hold.transform);
            hold.tapImage = Ui<Image>(hold.transform);
            // The tap mark is hidden at 0.7 s, shown at 1.2 s and hidden again at 1.7 s, which
            // shows it reappears as the hint repeats.
            hold.tapAnimationTime = 0.5f;
            hold.holdAnimationTime = 1f;
            hold.pauseTime = 0.5f;
            hold.gameObject.SetActive(true);

            EngineHost.Run(0.7f);
            Assert.False(hold.tapImage.gameObject.activeSelf);
            EngineHost.Run(0.5f);
            Assert.True(hold.tapImage.gameObject.activeSelf);
            EngineHost.Run(0.5f);
            Assert.False(hold.tapImage.gameObject.activeSelf);
        }

        [Fact]
        public void JoystickFollowsThePointerWithinItsRadiusOnAScaledCanvasAndHidesAfterRelease()
        {
            Canvas canvas = Ui<Canvas>();
            canvas.scaleFactor = 2f;
            // Both the canvas scale factor and its transform are doubled, so two screen pixels
            // make one unit inside the canvas.
            canvas.transform.localScale = new Vector3(2f, 2f, 1f);
            var joystick = Widget<VirtualJoystickWidget>(canvas.transform);
            joystick.contentCanvasGroup = Ui<CanvasGroup>(joystick.transform);
            joystick.knobImage = Ui<Image>(joystick.contentCanvasGroup.transform);
            joystick.knobMoveRadius = 50f;
            joystick.useDynamicPositioning = true;
            joystick.autoHideAtDynamicPositioning = true;
            joystick.gameObject.SetActive(true);
            var values = new List<Vector2>();
            joystick.OnValueChanged += values.Add;

            // With dynamic positioning, the content moves to the pointer. Screen point (200, 100)
            // divided by the scale of 2 gives (100, 50), and the value starts at zero.
            joystick.OnPointerDown(new PointerEventData { position = new Vector2(200f, 100f) });
            Assert.Equal(new Vector2(100f, 50f), ((RectTransform)joystick.contentCanvasGroup.transform).anchoredPosition);
            Assert.Equal(Vector2.zero, joystick.Value);
            // The drag is 60 screen pixels to the right, which is 30 canvas units, well inside the
            // 50 radius.
            joystick.OnDrag(new PointerEventData { position = new Vector2(260f, 100f) });
            Assert.Equal(new Vector2(30f, 0f), joystick.Value);
            // A 200-pixel drag is 100 units, so the value and the knob are clamped to the 50-unit
            // radius. The value is in canvas units, not normalised.
            joystick.OnDrag(new PointerEventData { position = new Vector2(400f, 100f) });
            Assert.Equal(new Vector2(50f, 0f), joystick.Value);
            Assert.Equal(new Vector2(50f, 0f), joystick.knobImage.rectTransform.anchoredPosition);
            // While the pointer is held, auto-hide leaves the content fully visible.
            EngineHost.Run(2f);
            Assert.Equal(1f, joystick.contentCanvasGroup.alpha);

            // Releasing the pointer sends a last value of zero. After that, auto-hide fades the
            // content: about half alpha at 1.25 s and fully hidden by 2.25 s.
            joystick.OnPointerUp(new PointerEventData { position = new Vector2(400f, 100f) });
            Assert.Equal(Vector2.zero, values.Last());
            EngineHost.Run(1.25f);
            Assert.Equal(0.5f, joystick.contentCanvasGroup.alpha, 1);
            EngineHost.Run(1f);
            Assert.Equal(0f, joystick.contentCanvasGroup.alpha);
        }

        #region Buttons

        [Fact]
        public void NoThanksButtonFadesInAfterItsDelayEachTimeItIsShown()
        {
            var button = Widget<NoThanksButton>();
            // The canvas group faded here is on a separate object, not on the button itself.
            button.parentCanvasGroup = Ui<CanvasGroup>();
            button.playFadeInOnEnable = true;
            button.fadeInDelay = 1f;
            button.fadeInDuration = 0.5f;

            // Activating the object starts the fade: alpha stays 0 for the 1 s delay, then rises
            // over 0.5 s. At 1.25 s it is a quarter second in, so about 0.5.
            button.gameObject.SetActive(true);
            EngineHost.Run(0.9f);
            Assert.Equal(0f, button.parentCanvasGroup.alpha);
            EngineHost.Run(0.35f);
            Assert.Equal(0.5f, button.parentCanvasGroup.alpha, 1);
            EngineHost.Run(1f);
            Assert.Equal(1f, button.parentCanvasGroup.alpha);

            button.gameObject.SetActive(false);
            // Turning the button off and on restarts the fade, so a frame later the alpha is back
            // at 0.
            button.gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Equal(0f, button.parentCanvasGroup.alpha);
        }

        [Fact]
        public void UpgradeButtonShowsItsCostAndTitleAndSwapsIconsWhenDisabled()
        {
            var upgrade = Widget<UpgradeButton>();
            upgrade.button = Ui<Button>(upgrade.transform);
            upgrade.titleText = Ui<TextMeshProUGUI>(upgrade.transform);
            upgrade.currencyText = Ui<TextMeshProUGUI>(upgrade.transform);
            upgrade.upgradeIconImage = Ui<Image>(upgrade.transform);
            upgrade.currencyIconImage = Ui<Image>(upgrade.transform);
            Sprite upgradeIcon = upgrade.upgradeIconImage.sprite = new Sprite();
            Sprite currencyIcon = upgrade.currencyIconImage.sprite = new Sprite();
            upgrade.upgradeIconDisabledSprite = new Sprite();
            upgrade.currencyIconDisabledSprite = new Sprite();
            upgrade.gameObject.SetActive(true);

            upgrade.SetCurrency(250);
            upgrade.SetTitleText("Speed");
            // Disabling the button also makes it non-interactable and swaps both icons for their
            // disabled sprites. Enabling it again restores the sprites the images had before.
            upgrade.SetEnabled(false);
            Assert.Equal("250", upgrade.currencyText.text);
            Assert.Equal("Speed", upgrade.titleText.text);
            Assert.False(upgrade.IsEnabled);
            Assert.False(upgrade.button.interactable);
            Assert.Same(upgrade.upgradeIconDisabledSprite, upgrade.upgradeIconImage.sprite);
            Assert.Same(upgrade.currencyIconDisabledSprite, upgrade.currencyIconImage.sprite);

            upgrade.SetEnabled(true);
            Assert.True(upgrade.IsEnabled && upgrade.button.interactable);
            Assert.Same(upgradeIcon, upgrade.upgradeIconImage.sprite);
            Assert.Same(currencyIcon, upgrade.currencyIconImage.sprite);
        }

        [Fact]
        public void RewardedButtonSweepsItsShineEveryTwoSeconds()
        {
            var button = Ui<Image>();
            ShinyEffectForUGUI shine = button.gameObject.AddComponent<ShinyEffectForUGUI>();
            button.gameObject.AddComponent<RewardedButton>();

            // The shine factor is 0.25 both 0.5 s and 2.5 s after start, so the sweep repeats
            // every two seconds.
            EngineHost.Run(0.5f);
            Assert.Equal(0.25f, shine.effectFactor, 2);
            EngineHost.Run(2f);
            Assert.Equal(0.25f, shine.effectFactor, 2);
        }

        #endregion

        #region Effects and helpers

        [Fact]
        public void OutlineDrawsFourShiftedBlackCopiesUnderTheGraphic()
        {
            var image = Ui<Image>();
            var outline = image.gameObject.AddComponent<UIOutline>();
            // A vertical distance of 700 is set so the test can show that ModifyMesh lowers it to
            // 600 while keeping the horizontal 2.
            outline.effectDistance = new Vector2(2f, 700f);
            outline.useGraphicAlpha = true;
            var vh = new VertexHelper();
            var half = new Color32(255, 255, 255, 128);
            vh.AddVert(new Vector3(0f, 0f), half, Vector2.zero);
            vh.AddVert(new Vector3(0f, 10f), half, Vector2.up);
            vh.AddVert(new Vector3(10f, 10f), half, Vector2.one);
            vh.AddTriangle(0, 1, 2);

            outline.ModifyMesh(vh);

            Assert.Equal(new Vector2(2f, 600f), outline.effectDistance);
            // The three source vertices become five sets: four outline copies followed by the
            // original, 5 × 3 = 15.
            Assert.Equal(15, vh.currentVertCount);
            var v = new UIVertex();
            var shifts = new List<Vector3>();
            // Vertex 0 of each copy started at the origin, so its position is exactly that copy's
            // shift. Each copy is black and keeps the graphic's alpha of 128 because
            // useGraphicAlpha is set.
            foreach (int i in new[] { 0, 3, 6, 9 })
            {
                vh.PopulateUIVertex(ref v, i);
                shifts.Add(v.position);
                Assert.Equal(new Color32(0, 0, 0, 128), v.color);
            }
            // The copies go in the order (+x, +y), (+x, −y), (−x, +y), (−x, −y).
            Assert.Equal(new[] { new Vector3(2f, 600f), new Vector3(2f, -600f), new Vector3(-2f, 600f), new Vector3(-2f, -600f) }, shifts);
            // The original triangle comes last, at index 12, unmoved and with its colour
            // unchanged, so it is drawn over the outline copies.
            vh.PopulateUIVertex(ref v, 12);
            Assert.Equal(Vector3.zero, v.position);
            Assert.Equal(half, v.color);
        }

        [Fact]
        public void GradientImageRendersWithItsOwnGradientMaterial()
        {
            var image = Widget<GradientColorImage>();
            image.backColor = Color.black;
            image.foreColor = Color.yellow;
            image.foreColorPosition = 0.5f;
            image.foreColorWidth = 2f;
            image.gameObject.SetActive(true);

            // After one frame the image renders with its own material instance carrying the
            // gradient colours and position, not with its base material.
            EngineHost.Step();
            Material rendered = image.materialForRendering;
            Assert.NotSame(image.material, rendered);
            Assert.Equal(Color.yellow, rendered.GetColor("_ForeColor"));
            Assert.Equal(0.5f, rendered.GetFloat("_ForeColorPosition"));

            // The value −1 is passed through as it stands, and the update writes it into the same
            // rendering material instance rather than creating a new one.
            image.foreColorPosition = -1f;
            image.UpdateGradientMaterial();
            Assert.Equal(-1f, image.materialForRendering.GetFloat("_ForeColorPosition"));
            Assert.Same(rendered, image.materialForRendering);
        }

        [Fact]
        public void ListPoolHandsReleasedListsBackEmpty()
        {
            // The pool is static, so lists are shared across every use of ListPool<int>.
            List<int> list = ListPool<int>.Get();
            list.Add(7);
            ListPool<int>.Release(list);

            List<int> again = ListPool<int>.Get();

            Assert.Same(list, again);
            Assert.Empty(again);
            // Once the only released list has been taken, Get returns a different list.
            Assert.NotSame(again, ListPool<int>.Get());
        }

        #endregion
    }
}
