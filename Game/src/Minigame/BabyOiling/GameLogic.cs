using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Minigame.BabyOiling {

    // Class handle the minigame basic logic flow
    public class GameLogic : MonoBehaviour {

        // Baby lotion tool
        public LotionTool LotionTool;

        // Physical hand tool
        public HandTool HandTool;

        // Lotion renderer
        public Renderer LotionRenderer;

        // Baby animator component
        public Animator BabyAnimator;

        public List<GameObject> SplatObjectsList;
        private MaterialPropertyBlock _materialBlock;
        private int _lotionValueID;

        private float _radius = 0.015f;
        private float _lotionTempValue;
        /// <summary>
        /// The clamp ceiling, and the divisor of LotionApplyingPercentage.
        /// </summary>
        private float _lotionMaxValue = 220f;

        public event Action<HapticTypes> OnVibrationRequested;

        private void Awake() {
            _materialBlock = new MaterialPropertyBlock();
            _lotionValueID = Shader.PropertyToID("_LotionValue");

            LotionTool.OnVibrationRequested += LotionTool_OnVibrationRequested;
        }

        private void Start() {
            // Splat spacing becomes half the lotion renderer's x scale, replacing the 0.015
            // default.
            _radius = LotionRenderer.transform.localScale.x / 2;
        }

        private void LotionTool_OnVibrationRequested(HapticTypes hapticTypes) {
            OnVibrationRequested?.Invoke(hapticTypes);
        }

        internal void ResetAll() {
            // The list is the pool the splats are laid from, so they are put away, not dropped.
            SplatObjectsList.ForEach(s => s.SetActive(false));

            _lotionTempValue = 0;

            // A property block overrides _LotionValue on this renderer only, so the shared
            // material is left unchanged.
            _materialBlock.SetFloat(_lotionValueID, 0);
            LotionRenderer.SetPropertyBlock(_materialBlock);
        }

        internal bool SetSplatObject(Vector3 pos) {
            // Only an inactive object is reused. When none is found, nothing is placed and false
            // is returned.
            var obj = NearestObjects(pos).FirstOrDefault(s => s != null && s.activeSelf == false);

            if (obj == null)
                return false;

            // Set position and fold
            obj.transform.position = pos;
            // Splats are a third of their size once the lotion value reaches 80.
            obj.transform.localScale = Vector3.one * Utils.RandFloatingPoint(0.0075f, 0.0065f) / (_lotionTempValue >= 80 ? 3 : 1);

            // Rotate randomly
            obj.transform.rotation = Quaternion.Euler(new Vector3(-90, Utils.RandFloatingPoint(-90, 90), Utils.RandInt(0, 360)));

            // Set active true
            obj.SetActive(true);

            // Add it to the list
            SplatObjectsList.Add(obj);

            return true;
        }

        /// <summary>
        /// This is a lazy iterator, so sorting and distance checks run only when it is enumerated.
        /// It yields the first active splat at least _radius away. If there is none, it yields the
        /// nearest inactive one.
        /// </summary>
        internal IEnumerable<GameObject> NearestObjects(Vector3 pos)
        {
            // Sorted all splat objects by order of distance
            IEnumerable<GameObject> splatObjects = SplatObjectsList.OrderBy(s => Vector3.Distance(s.transform.position, pos));

            // Checking for comparing objects whether inside a specific area or enough away
            var comp = splatObjects.FirstOrDefault(s => Vector3.Distance(s.transform.position, pos) >= _radius && s.activeSelf);
            if (comp == null)
                yield return splatObjects.FirstOrDefault(s => s.activeSelf == false);
            else
            {
                int index = SplatObjectsList.IndexOf(comp);
                yield return comp;
                yield return SplatObjectsList.GetRange(index, SplatObjectsList.Count - index).FirstOrDefault(s => s.activeSelf == false);
            }
                
        }

        internal GameObject[] GetActiveSplatObjects() {
            return SplatObjectsList.Where(s => s.activeSelf).ToArray();
        }
        
        internal void ChangeLotionValue(float value) {
            // Negative values lower the total; the result stays within 0 to 220.
            _lotionTempValue = Mathf.Clamp(_lotionTempValue + value, 0, _lotionMaxValue);
        }

        internal bool GameLotionApplying() {
            return _lotionTempValue >= 80;
        }

        internal float LotionApplyingPercentage() {
            // A lotion value of 198 gives 0.9.
            return _lotionTempValue / _lotionMaxValue;
        }

        private void OnDrawGizmos() {
        }
    }
}
