/*
 * Runs the cup-stacking round. Each start resets the cups to their saved places, shuffles the list
 * and gives all cups one random material. Taps are cast against cupLayer. With no active cup, the
 * tapped cup becomes active; tapping another cup makes the active one jump into it, taking it as
 * parent and shrinking. A touch that hits moveAreaLayer starts a drag that moves the active cup on
 * mobile. After each stack, the win is decided by counting cups with a target parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.CupStacking
{
	/// <summary>
	/// Cups are stacked by tapping one cup to pick it and then tapping another to drop it in; the
	/// game hides the hand hint and is won once 9 cups have a target parent.
	/// </summary>
	public class CupStackingMiniGame : BaseMiniGame
	{
		[Header("References")]
		[SerializeField] public List<Cup> cups;
		[SerializeField] public CupMaterial[] cupMaterials;
		[SerializeField] public CupStackingBaby baby;
		[SerializeField] public CupStackingCamera gameCamera;
		[Header("References")]
		[SerializeField] public float scaleDivider;
		[SerializeField] public float VerticalOffset;
		[SerializeField] public float LowerFirstPosition;

		/// <summary>
		/// Set on every start, so it points at the game started last.
		/// </summary>
		public static CupStackingMiniGame Instance { get; private set; }

		/// <summary>
		/// The height the next cup stacks at, kept by the cups as they stack.
		/// </summary>
		public float FirstPosition { get; set; }

		public LayerMask cupLayer;
		public LayerMask moveAreaLayer;
		
		/// <summary>
		/// Rebuilt from zero on each finish check rather than kept running.
		/// </summary>
		private int _stackedCount;

		private bool _isDragging;
		/// <summary>
		/// The cup picked and waiting to be dropped; null between stacks.
		/// </summary>
		private Cup _activeCup;
		private Cup _targetCup;
		private Cup _lastTargetedCup;

		private void Awake()
		{
			// A level played again reuses the cups, so where each one stands is kept.
			foreach (var cup in cups) cup.InitialPosition = cup.transform.localPosition;
		}

		protected override void OnMiniGameStart()
		{
			base.OnMiniGameStart();
			Instance = this;
			// The last round's stack is taken apart first.
			foreach (var cup in cups)
			{
				cup.transform.SetParent(transform, false);
				cup.transform.localPosition = cup.InitialPosition;
				cup.transform.localScale = Vector3.one;
				cup.targetedParent = null;
				cup.stackOrder = 0;
				cup.cupCollider.enabled = true;
				cup.tableRender.SetActive(false);
				cup.babyBedEffect.SetActive(true);
			}
			Shuffle(cups);
			int cupMaterialRandom = UnityEngine.Random.Range(0, cupMaterials.Length);
			foreach (var cup in cups)
			{
				cup.ChangeMaterial(cupMaterials[cupMaterialRandom]);
			}
			// Roles go by list position after the shuffle, so different cups get them each round;
			// at least two cups are needed.
			cups[0].SetTableRender();
			cups[1].TurnOffBabyBedEffect();
			cups[^1].Open();
		}

		private void Update()
		{
			if (IsCompleted || IsWaitingForEnd) return;
			if (Application.isMobilePlatform)
			{
				// Lifting all fingers ends the drag.
				if (Input.touchCount < 1) _isDragging = false;
				else
				{
					var touch = Input.GetTouch(0);

					if (touch.phase == TouchPhase.Began)
					{
						var ray = gameCamera.cameraComponent.ScreenPointToRay(touch.position);
						Debug.DrawRay(ray.origin, ray.direction*20, Color.green, 100f);
						if (Physics.Raycast(ray, out var hit,100f, cupLayer))
						{
							var foundedCup = hit.transform.GetComponent<Cup> () ?? hit.transform.GetComponentInParent<Cup>();
							// Tapping the active cup again opens it instead of stacking it on
							// itself.
							if (foundedCup != _activeCup)
							{
								// On touch, a cup reporting busy is neither picked nor targeted.
								if (foundedCup && !foundedCup.IsCupBusy)
								{
									AddCups(foundedCup, _activeCup);
								}
							}
							else
							{
								_activeCup.Open();
							}
						}
						// The same touch ray can also hit the move area and start a drag.
						if (Physics.Raycast(ray, out var hit3,100f, moveAreaLayer))
						{
							HideTutorial();
							_isDragging = true;
						}
					}
					else
					{
						if (_isDragging)
						{
							var ray = gameCamera.cameraComponent.ScreenPointToRay(touch.position);
							Debug.DrawRay(ray.origin, ray.direction*20, Color.green, 100f);
							// While dragging, the active cup follows the move-area hit point each
							// frame.
							if (_activeCup && Physics.Raycast(ray, out RaycastHit hit2, 100f, moveAreaLayer))
							{
								Debug.LogError(hit2.point);
								_activeCup.Move(hit2.point);
							}
						}
					}
				}
			}
			else
			{
				if (Input.GetMouseButtonDown(0))
				{
					var ray = gameCamera.cameraComponent.ScreenPointToRay(Input.mousePosition);
					Debug.DrawRay(ray.origin, ray.direction*20, Color.green, 100f);
					if (Physics.Raycast(ray, out var hit,100f, cupLayer))
					{
						var foundedCup = hit.transform.GetComponent<Cup> ()?? hit.transform.GetComponentInParent<Cup>();
						if (foundedCup != _activeCup)
						{
							if (foundedCup)
							{
								AddCups(foundedCup, _activeCup);
							}
						}
						else
						{
							_activeCup.Open();
						}
					}
				}
				else
				{
					if (Input.GetMouseButton(0))
					{
						var ray = gameCamera.cameraComponent.ScreenPointToRay(Input.mousePosition);
						Debug.DrawRay(ray.origin, ray.direction*200, Color.green, 100f);
						if (Physics.Raycast(ray, out var hit, 100f))
						{
							Debug.LogError(hit.collider.name);
						}
						if (Physics.Raycast(ray, out var hit3,100f, moveAreaLayer))
						{
							_isDragging = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// The first call only makes targetCup active: it clears its target, moves it last among
		/// siblings, closes it and shows the tap hint once closed. Later calls drop the active cup
		/// into targetCup. They set its target before checking the win, so the round can be decided
		/// as the jump starts.
		/// </summary>
		private void AddCups(Cup targetCup, Cup activeCup)
		{
			Debug.LogError("s s " + activeCup + " to t " + targetCup);
			if (activeCup == null)
			{
				activeCup = targetCup;
				activeCup.targetedParent = null;
				_activeCup = activeCup;
				activeCup.transform.SetAsLastSibling();
				activeCup.Close(() =>
				{
					ShowTutorial(TutorialType.Tap);
				});
				return;
			}
		
			_lastTargetedCup = activeCup;
			if (activeCup)
			{
				activeCup.targetedParent = targetCup;
			}

			activeCup.blockInteractions = true;
			activeCup.Open();

			CheckFinishGame();
			gameCamera.ShakeScreen();

			activeCup.cupCollider.enabled = false;
			var ts = activeCup.transform;
			ts.SetParent(targetCup.transform);
			var locScale = ts.localScale;
			// Divides the scale kept through reparenting by the parent's scale and scaleDivider.
			// For example, 1 with a parent scale of 1 and a divider of 1.25 gives 0.8.
			var scale = new Vector3(locScale.x/targetCup.transform.localScale.x/scaleDivider, locScale.y/targetCup.transform.localScale.y/scaleDivider, locScale.z/targetCup.transform.localScale.z/scaleDivider);
			
			ts.localRotation = Quaternion.identity;

			DOTween.Sequence()
				.Append(ts.DOJump(ts.parent.position, 1f, 1, 0.3f))
				.Join(ts.DOScale(scale, 0.3f))
				.SetEase(Ease.OutQuad)
				.OnStart(() =>
				{
					
					// Recomputed when the sequence starts; the DOScale tween already holds the
					// earlier value, so this one only shows in the snap at completion.
					ts.SetParent(targetCup.transform);
					var locScale = ts.localScale;
					scale = new Vector3(locScale.x/targetCup.transform.localScale.x/scaleDivider, locScale.y/targetCup.transform.localScale.y/scaleDivider, locScale.z/targetCup.transform.localScale.z/scaleDivider);
				})
				.OnComplete(() =>
				{
					// Each cup stacks one level above the cup it lands in.
					activeCup.stackOrder = targetCup.stackOrder + 1;
					ts.localScale = scale;
					ts.localPosition = Vector3.zero;
					activeCup.blockInteractions = false;
					activeCup = null;
					// Clearing the field lets the next tap pick a new cup.
					_activeCup = activeCup;
					
					CheckFinishGame();
					// The hint stays hidden once the stack has won the round.
					if (!IsWaitingForEnd) ShowTutorial(TutorialType.Tap);
				});
		}

		private void CheckFinishGame()
		{
			_stackedCount = 0;
			foreach (var res in cups)
			{
				if (res.targetedParent)
				{
					_stackedCount++;
				}
			}
				
			// Exact match, so any count other than 9 does nothing. All ten cups in one win the round,
			// once: the call after the last jump finds it already decided.
			if (_stackedCount == 9 && !IsWaitingForEnd)
			{
				HideTutorial();
				FinishMiniGame(1f);
			} 
		}

		public void GetBabySmile()
		{
			baby.GetHappy();
		}

		/// <summary>
		/// Swaps each position from 0 to n−3 with a random one at or after it. Ten cups give eight
		/// swaps; two or fewer cups are left as they are.
		/// </summary>
		public static void Shuffle<T>(IList<T> list)
		{
			int n = list.Count;
				
			for (int i = 0; i < n - 2; i++)
			{
				int j = UnityEngine.Random.Range(i, n);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}
	}

}
