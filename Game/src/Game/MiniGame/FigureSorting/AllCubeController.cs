/*
 * Runs a small sorting puzzle. Three sticks are laid in a row, one figure starts on each outer
 * stick, and the player wins by moving both figures onto the middle stick. Each stick's figures
 * are tracked in the stack at the same index in _objectStacks, and the sticks themselves are
 * always the last _stickCount children of this transform. FigureSortingMiniGame raises OnCubeDrop
 * with the target and source stick, and FindNewPosition moves the top figure there.
 * SecondTapFinished is called back when the jump ends, or at once if the source stick is empty,
 * and every move ends with the win check.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Vivid;
using Random = UnityEngine.Random;

namespace Game.MiniGame.FigureSorting
{
    public class AllCubeController : MonoBehaviour
    {
        /// <summary>
        /// Set to 3 in InitializeAll; ResetAll and every stick lookup by child index rely on it
        /// matching the number of sticks built last.
        /// </summary>
        private int _stickCount;
        private float _stickFirstX;
        private float _stickDistance;
        /// <summary>
        /// One stack per stick, at the same index as the stick; the top of a stack is the figure
        /// that moves next.
        /// </summary>
        private List<Stack<GameObject>> _objectStacks;
        public GameObject toyCube;
        
        
        public Action OnGameFinished;

        private void Start()
        {
            int _stickPositionRandomizer;
            _stickPositionRandomizer = UnityEngine.Random.Range(1, 3);
            //sistem elle oynarken random deger altinda calisiyor
            InitializeAll(_stickPositionRandomizer);

            FigureSortingMiniGame.Instance.OnCubeDrop += FindNewPosition;
        }

        /// <summary>
        /// The object is reused when the level comes round again, so the last round's sticks and figures go
        /// and new ones are laid. The first round is laid by Start.
        /// </summary>
        public void ResetAll()
        {
            if (_objectStacks == null) return;
            foreach (var figure in GetComponentsInChildren<DragObject>())
                Destroy(figure.gameObject);
            // Destroy only takes effect at the end of the frame, so these indices still reach the
            // old sticks, and the new sticks laid next are appended after them.
            for (var i = 1; i <= _stickCount; i++)
                Destroy(transform.GetChild(transform.childCount - i).gameObject);
            InitializeAll(Random.Range(1, 3));
        }

        private void FindNewPosition(int newStickNo,int oldStickNo)
        {
            // An empty stick has no figure to send, so the taps just end.
            if (_objectStacks[oldStickNo].Count == 0)
            {
                FigureSortingMiniGame.Instance.SecondTapFinished();
                return;
            }

            var hedefObje = _objectStacks[oldStickNo].Peek();
            var objeboyutu = hedefObje.GetComponent<MeshRenderer>().bounds.size.z;
            // Stick n is child childCount - _stickCount + n because the sticks are the last
            // children.
            var newStick = transform.GetChild(transform.childCount - _stickCount + newStickNo);

            // SetParent appends the figure, so GetChild(0) below is a child the stick already had.
            hedefObje.transform.SetParent(newStick);
            var objectWard = 0f;
            var yPos = 0f;
            // On an empty stick the figure lands at world y 0 and z 0. Otherwise it lands relative
            // to the stick's first child: a quarter of its size back in z and half its size up in
            // y.
            if (_objectStacks[newStickNo].Count > 0)
            {
                objectWard = newStick.GetChild(0).position.z -
                             objeboyutu * 0.5f / 2f;
                yPos = newStick.GetChild(0).position.y + objeboyutu/2f;
            }

            // Each figure already on the stick lifts the landing by 0.9 of the size. For example,
            // size 0.4 with one figure whose first child is at y 0.1 gives 0.1 + 0.2 + 0.36 =
            // 0.66.
            yPos += objeboyutu * _objectStacks[newStickNo].Count * 0.9f;

            var toPos = new Vector3(newStick.position.x, yPos, objectWard);
            hedefObje.transform.DOJump(toPos, 1, 1, 0.3f).OnComplete(FigureSortingMiniGame.Instance.SecondTapFinished);
            hedefObje.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            
            UISoundManager.instance.PlayUXSound_StageMade();

            // The stacks change now, before the jump ends, so Check sees the new layout.
            _objectStacks[newStickNo].Push(_objectStacks[oldStickNo].Pop());
            MainCanvas.instance.SendFigure = false;
            Check();
        }

        private void InitializeAll(int levelNo)
        {
            _objectStacks = new List<Stack<GameObject>>();
            
            _stickFirstX = 0;
            _stickDistance = 0.8f;
            
            _stickCount = 3;
            
            for (var i = 0; i < _stickCount; i++)
            {
                var objectStack = new Stack<GameObject>();
                
                // Each stick copies child 3, which itself stays in place, so every copy comes from
                // the same template.
                var baseGroundd = Instantiate(transform.GetChild(3).gameObject,transform);
            
                
                
                // Translate works in local space by default, so the sticks sit 0.8 apart along
                // this object's z axis.
                baseGroundd.transform.Translate(new Vector3(_stickFirstX,0,i * _stickDistance));
                _objectStacks.Add(objectStack);
                
            }
            
            
            GameObject toyCube2 = Instantiate(toyCube, Vector3.zero, toyCube.transform.rotation);
            toyCube2.SetActive(true);
            toyCube2.transform.SetParent(transform.GetChild(0));//ToCube
            toyCube2.transform.localScale = Vector3.one;

            // The two figures start on the outer sticks, one each.
            foreach (var stickNo in new[] { 0, _stickCount - 1 })
            {
                var figure = Instantiate(toyCube, transform.GetChild(transform.childCount - _stickCount + stickNo));
                figure.SetActive(true);
                _objectStacks[stickNo].Push(figure);
            }
        }

        
        private void Check()
        {
            if (CheckWin())
            {
                DisableStackedFigureColliders(-1);
                OnGameFinished?.Invoke();
            }
        }

        private bool CheckWin()
        {
            // True only when both figures are on the middle stick and both outer sticks are empty.
            if(0 == _objectStacks[0].Count && 2 == _objectStacks[1].Count &&
                0 == _objectStacks[2].Count)
            {
              
                
                return true;
            }
            else
            {
                
                return false;
            }
        }
        
        private void DisableStackedFigureColliders(int currentStick)
        {
          
            // Turns off the collider of every tracked figure on every stick, so none of them can
            // be hit by raycasts any more.
            for (var i = 0; i < _stickCount; i++)
            {
                foreach (var stackObject in _objectStacks[i])
                {
                    stackObject.GetComponent<Collider>().enabled = false;
                }
            }
        }

      
    }
}
