/*
 * Lays out a row of stage knobs joined by fill bars, all cloned from two hidden sample objects,
 * and animates the move from one stage to the next. Initialize checks the icons and the active
 * index, destroys any earlier clones and creates one knob per stage with one bar fewer. It places
 * them at decreasing x from the origin and marks each knob as done, active or pending.
 * PlayStagePassAnimation checks the active knob, advances ActiveItemIndex, and starts the next
 * knob's grow and the linking bar's fill. The knob's finish callback ends the pass and runs the
 * stored _stagePassAnimationFinishCallback. Initialize must run before any pass, since Awake
 * leaves both lists empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanbenex.UI.Widgets
{
    public class StageProgressWidget : MonoBehaviour
    {
        public StageProgressWidgetFillBar fillBarSample;

        public StageProgressWidgetKnob knobSample;

        public float knobDistance;

        public float fillBarSizeOffset;

        public float knobAnimationDuration;

        public float knobAnimationStartScale;

        public float fillBarAnimationDuration;

        /// <summary>
        /// True from PlayStagePassAnimation until StagePassAnimationFinished; while it is false,
        /// KnobStagePassAnimationFinished returns without doing anything.
        /// </summary>
        private bool _isStagePassAnimationActive;

        private List<StageProgressWidgetFillBar> _fillBars;

        private List<StageProgressWidgetKnob> _knobs;

        private Action _stagePassAnimationFinishCallback;

        /// <summary>
        /// Index of the current stage; once the last stage is passed it equals TotalItemCount, and
        /// at that value ActiveItemKnob and ActiveItemFillBar both return null.
        /// </summary>
        public int ActiveItemIndex { get; private set; }

        public int TotalItemCount { get; private set; }

        private StageProgressWidgetKnob ActiveItemKnob
        {
            get
            {
                if (ActiveItemIndex < 0 || ActiveItemIndex >= _knobs.Count)
                {
                    return null;
                }
                return _knobs[ActiveItemIndex];
            }
        }

        private StageProgressWidgetFillBar ActiveItemFillBar
        {
            get
            {
                // Bar j joins knob j and knob j+1, so the bar that leads to the active knob is the
                // one before it; the first knob has none and this yields null.
                if (ActiveItemIndex < 1 || ActiveItemIndex > _fillBars.Count)
                {
                    return null;
                }
                return _fillBars[ActiveItemIndex - 1];
            }
        }

        private void Awake()
        {
            // Hiding the samples keeps the templates off screen, and clones made from an inactive
            // sample start inactive until InitializeUIElements turns them on.
            fillBarSample.gameObject.SetActive(value: false);
            knobSample.gameObject.SetActive(value: false);
            _fillBars = new List<StageProgressWidgetFillBar>();
            _knobs = new List<StageProgressWidgetKnob>();
        }

        public void Initialize(int itemCount, int activeItemIndex)
        {
            // Every stage gets the sample knob's current icon sprite, so the row shows the same
            // icon at each position.
            Sprite[] itemIcons = new Sprite[itemCount];
            Sprite iconSprite = knobSample.iconImage.sprite;
            for (int i = 0; i < itemCount; i++)
            {
                itemIcons[i] = iconSprite;
            }
            Initialize(itemIcons, activeItemIndex);
        }

        public void Initialize(Sprite[] itemIcons, int activeItemIndex)
        {
            // Invalid input returns before any state changes, so an earlier row and index stay as
            // they were.
            if (itemIcons == null || itemIcons.Length <= 0)
            {
                return;
            }
            int itemCount = itemIcons.Length;
            if (activeItemIndex < 0 || activeItemIndex >= itemCount)
            {
                return;
            }
            TotalItemCount = itemCount;
            ActiveItemIndex = activeItemIndex;

            // Each call replaces the knobs and bars of an earlier one, so a second Initialize (a
            // level restart) lays out a fresh row.
            CreateUIElements(itemIcons.Length);
            InitializeLayout(itemIcons.Length);
            InitializeUIElements(itemIcons.Length, activeItemIndex);
            // Clearing the pass state here drops a pass started on the old row, and its callback
            // is not called.
            _isStagePassAnimationActive = false;
            _stagePassAnimationFinishCallback = null;
            // Icons are set after InitializeUIElements, and itemIcons[i] goes to knob i.
            for (int i = 0; i < itemIcons.Length; i++)
            {
                SetItemIcon(i, itemIcons[i]);
            }
        }

        public void SetItemIcon(int itemIndex, Sprite itemIcon)
        {
            // Indexes the knob list directly, so itemIndex must lie in 0..TotalItemCount-1, or the
            // list throws ArgumentOutOfRangeException.
            _knobs[itemIndex].iconImage.sprite = itemIcon;
        }

        private void CreateUIElements(int itemCount)
        {
            // Unity defers Destroy to the end of the frame, but the lists are cleared at once, so
            // later steps only see the new clones.
            foreach (StageProgressWidgetKnob knob in _knobs)
            {
                UnityEngine.Object.Destroy(knob.gameObject);
            }
            _knobs.Clear();
            foreach (StageProgressWidgetFillBar fillBar in _fillBars)
            {
                UnityEngine.Object.Destroy(fillBar.gameObject);
            }
            _fillBars.Clear();
            for (int i = 0; i < itemCount; i++)
            {
                StageProgressWidgetKnob knob = UnityEngine.Object.Instantiate(knobSample, base.transform);
                _knobs.Add(knob);
            }
            // There is one bar fewer than knobs, so a single stage gets no bars.
            for (int j = 0; j < itemCount - 1; j++)
            {
                StageProgressWidgetFillBar fillBar = UnityEngine.Object.Instantiate(fillBarSample, base.transform);
                _fillBars.Add(fillBar);
            }
        }

        private void InitializeLayout(int itemCount)
        {
            RectTransform fillBarSampleTransform = (RectTransform)fillBarSample.transform;
            // Every bar spans one knob distance (plus fillBarSizeOffset) at the sample bar's height,
            // centred between knob i and knob i+1.
            float x = knobDistance + fillBarSizeOffset;
            float y = fillBarSampleTransform.rect.height;
            Vector2 sizeDelta = new Vector2(x, y);
            for (int i = 0; i < _fillBars.Count; i++)
            {
                StageProgressWidgetFillBar stageProgressWidgetFillBar = _fillBars[i];
                RectTransform fillBarTransform = (RectTransform)stageProgressWidgetFillBar.transform;
                // Example with knobDistance 100: knob 0 sits at x 0, knob 1 at -100 and bar 0 at
                // -50, so the row runs toward negative x. The bar width is knobDistance +
                // fillBarSizeOffset, for example 110 with an offset of 10.
                fillBarTransform.anchoredPosition = new Vector2(knobDistance * (-0.5f - i), 0f);
                fillBarTransform.sizeDelta = sizeDelta;
                fillBarTransform.eulerAngles = Vector3.zero;
            }
            RectTransform knobSampleTransform = (RectTransform)knobSample.transform;
            for (int j = 0; j < _knobs.Count; j++)
            {
                StageProgressWidgetKnob stageProgressWidgetKnob = _knobs[j];
                RectTransform knobTransform = (RectTransform)stageProgressWidgetKnob.transform;
                knobTransform.anchoredPosition = new Vector2(knobDistance * -j, 0f);
                // Each clone takes the sample's sizeDelta and zero rotation, which overwrites
                // whatever an earlier layout left.
                knobTransform.sizeDelta = knobSampleTransform.sizeDelta;
                knobTransform.eulerAngles = Vector3.zero;
            }
        }

        private void InitializeUIElements(int itemCount, int activeItemIndex)
        {
            for (int i = 0; i < _knobs.Count; i++)
            {
                StageProgressWidgetKnob stageProgressWidgetKnob = _knobs[i];
                // Stages before the active one are checked and their bars filled. Bars at or after
                // the active index start empty. Example with 4 stages and active index 2: knobs 0
                // and 1 are checked, bars 0 and 1 are full and bar 2 is empty.
                bool isActive = i == activeItemIndex;
                bool isChecked = i < activeItemIndex;
                stageProgressWidgetKnob.Initialize(isActive, isChecked, knobAnimationDuration, knobAnimationStartScale);
                stageProgressWidgetKnob.gameObject.SetActive(value: true);
                if (i == activeItemIndex)
                {
                    // Must follow the knob's Initialize, because SetAsActiveItem scales the knob
                    // by the start scale that Initialize stores.
                    stageProgressWidgetKnob.SetAsActiveItem();
                }
            }
            for (int j = 0; j < _fillBars.Count; j++)
            {
                StageProgressWidgetFillBar stageProgressWidgetFillBar = _fillBars[j];
                bool isFilled = j < activeItemIndex;
                stageProgressWidgetFillBar.Initialize(isFilled, fillBarAnimationDuration);
                stageProgressWidgetFillBar.gameObject.SetActive(value: true);
            }
        }

        /// <summary>
        /// Passes the active stage: its knob is checked, the bar to the next knob fills and that
        /// knob grows in as the new active one. finishCallback runs when the knob's animation
        /// ends, or at once when the last stage is passed.
        /// </summary>
        public void PlayStagePassAnimation(Action finishCallback = null)
        {
            _isStagePassAnimationActive = true;
            _stagePassAnimationFinishCallback = finishCallback;
            // Calls the step directly; the flag set just above lets it pass its guard.
            KnobStagePassAnimationFinished();
        }

        private void KnobStagePassAnimationFinished()
        {
            if (!_isStagePassAnimationActive)
            {
                return;
            }
            // Marks the current knob as passed: standard background with the check mark shown.
            ActiveItemKnob?.Initialize(false, true, knobAnimationDuration, knobAnimationStartScale);
            ActiveItemIndex++;
            // Passing the last stage leaves no next knob to animate, so the pass ends here and the
            // callback runs within the same call.
            if (ActiveItemIndex == TotalItemCount)
            {
                StagePassAnimationFinished();
            }
            else
            {
                StageProgressWidgetKnob activeItemKnob = ActiveItemKnob;
                if (activeItemKnob != null)
                {
                    activeItemKnob.SetAsActiveItem();
                    // The pass ends when this knob's grow finishes. The bar's fill runs alongside
                    // it, and its completion is not awaited. Example with active index 1 of 4:
                    // knob 1 is checked, the index becomes 2, knob 2 grows and bar 1 fills.
                    activeItemKnob.PlayStagePassAnimation(StagePassAnimationFinished);
                }
                StageProgressWidgetFillBar activeItemFillBar = ActiveItemFillBar;
                if (activeItemFillBar != null)
                {
                    activeItemFillBar.PlayStagePassAnimation(FillBarStagePassAnimationFinished);
                }
            }
        }

        private void FillBarStagePassAnimationFinished()
        {
        }

        /// <summary>
        /// The flag and callback are cleared before the callback runs, so a callback that starts
        /// a new pass is not wiped out.
        /// </summary>
        private void StagePassAnimationFinished()
        {
            Action stagePassAnimationFinishCallback = _stagePassAnimationFinishCallback;
            _isStagePassAnimationActive = false;
            _stagePassAnimationFinishCallback = null;
            if (stagePassAnimationFinishCallback != null)
            {
                stagePassAnimationFinishCallback();
            }
        }
    }
}
