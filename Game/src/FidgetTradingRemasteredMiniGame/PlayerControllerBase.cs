/*
 * Base class for one side of the trade: it owns the side's throwable objects, its three action
 * buttons and a hand model that acts out the chosen action. Initialize takes effect once and
 * records each object's starting place, which ResetAll restores. SetTurn opens the buttons and
 * passes the other side's action to the subclass, which ends the turn with CompleteTurn.
 * PlayHandButtonClick moves the hand to a button, gathers the objects and throws them, then starts
 * PostThrowAction, whose IsThrowProcessActive flag makes later throw callbacks skip until the
 * objects settle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace FidgetTradingRemasteredMiniGame
{
	public abstract partial class PlayerControllerBase : MonoBehaviour
	{
		public bool IsInitialized { get; private set; }

		public bool IsTurnActive { get; private set; }

		public int CompletedTurnCount { get; private set; }

		public bool ObjectThrowEnabled { get; private set; }

		public bool IsThrowProcessActive { get; private set; }

		protected FidgetTradingAction OtherSideAction { get; private set; }

		public ThrowObject[] ThrowObjectList { get; private set; }

		/// <summary>
		/// Sums value over ObjectsThrownToBardInstances: objects worth 3 and 5 give 8, and an empty
		/// list gives 0.
		/// </summary>
		public int ThrownObjectsTotalValue
		{
			get
			{
				int num = 0;
				foreach (ThrowObject throwObject in this.ObjectsThrownToBardInstances)
				{
					num += throwObject.value;
				}
				return num;
			}
		}

		public event Action<FidgetTradingAction> OnTurnComplete;

		public event Action<FidgetTradingActionButton> OnHandHitActionButton;

		public event Action<ThrowObject> OnObjectThrown;

		protected abstract void OnInitialize();

		protected abstract void OnSetTurn(FidgetTradingAction otherSideAction, float dealQuality);

		/// <summary>
		/// Only the first call has any effect. OnInitialize runs before the object list, start
		/// poses, button array and hand position are stored, so it cannot use them.
		/// </summary>
		public void Initialize(ThrowObject[] throwObjectList)
		{
			if (this.IsInitialized)
			{
				return;
			}
			this.IsInitialized = true;
			this.OnInitialize();
			this.ThrowObjectList = throwObjectList;
			// Records each object's parent, local position and local rotation at this moment;
			// ResetAll matches the entries to ThrowObjectList by index.
			this._throwObjectStarts = Array.ConvertAll(throwObjectList, throwObject => (throwObject.transform.parent, throwObject.transform.localPosition, throwObject.transform.localRotation));
			// Fixed order more, trade, deny; GetActionButton returns the first button whose action
			// matches, or null.
			this._allActionButtons = new FidgetTradingActionButton[]
			{
				this.moreButton,
				this.tradeButton,
				this.denyButton
			};
			this._handModelOrigPosition = this.handModel.localPosition;
			this._thrownObjectsContainer = new GameObject("Thrown Object Container")
			{
				transform = 
				{
					parent = base.transform,
					localPosition = Vector3.zero,
					localRotation = Quaternion.identity,
					localScale = Vector3.one
				}
			}.transform;
		}

		/// <summary>
		/// Another round: the objects back where they lay at Initialize, the hand back with no click
		/// or throw under way, no action taken and no button lit. Before Initialize there is nothing
		/// to reset.
		/// </summary>
		public void ResetAll()
		{
			if (!this.IsInitialized)
			{
				return;
			}
			this._handModelButtonClickSequence.Kill(false);
			this.handModel.localPosition = this._handModelOrigPosition;
			for (int i = 0; i < this.ThrowObjectList.Length; i++)
			{
				Transform throwObject = this.ThrowObjectList[i].transform;
				throwObject.SetParent(this._throwObjectStarts[i].parent);
				throwObject.localPosition = this._throwObjectStarts[i].position;
				throwObject.localRotation = this._throwObjectStarts[i].rotation;
				// Zeroing both velocities stops leftover motion from a throw from carrying the
				// object off its restored pose.
				throwObject.GetComponent<Rigidbody>().velocity = throwObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
			this.IsThrowProcessActive = false;
			// Clearing IsThrowProcessActive lets the next click's callbacks reparent and throw the
			// objects again.
			this._sideAction = this.OtherSideAction = FidgetTradingAction.None;
			for (int i = 0; i < this._allActionButtons.Length; i++)
			{
				this._allActionButtons[i].ShowResult(FidgetTradingAction.None);
			}
		}

		private void OnDestroy()
		{
			if (this._handModelButtonClickSequence != null && this._handModelButtonClickSequence.IsActive())
			{
				this._handModelButtonClickSequence.Kill(false);
				this._handModelButtonClickSequence = null;
			}
		}

		public void SetTurn(FidgetTradingAction otherSideAction, float dealQuality)
		{
			if (!this.IsInitialized)
			{
				return;
			}
			this.OtherSideAction = otherSideAction;
			this.IsTurnActive = true;
			for (int i = 0; i < this._allActionButtons.Length; i++)
			{
				FidgetTradingActionButton fidgetTradingActionButton = this._allActionButtons[i];
				if (fidgetTradingActionButton != null)
				{
					fidgetTradingActionButton.SetInteractable(true);
				}
			}
			// The subclass gets the turn after the buttons are open; only CompleteTurn clears
			// IsTurnActive and raises OnTurnComplete.
			this.OnSetTurn(otherSideAction, dealQuality);
		}

		protected void CompleteTurn(FidgetTradingAction chosenAction)
		{
			this.IsTurnActive = false;
			this.OnTurnComplete?.Invoke(chosenAction);
		}

		/// <summary>
		/// The chosen button shows actionResult, and the other two show GetOtherActionResult for
		/// their own action. All three lock, OnHandHitActionButton fires, and any running hand
		/// sequence is replaced.
		/// </summary>
		protected void PlayHandButtonClick(FidgetTradingAction actionResult)
		{
			FidgetTradingActionButton targetActionButton = this.GetActionButton(actionResult);
			this._sideAction = actionResult;
			ValueTuple<float, float> actionTimings = this.GetActionTimings(actionResult);
			if (this._handModelButtonClickSequence != null && this._handModelButtonClickSequence.IsActive())
			{
				this._handModelButtonClickSequence.Kill(false);
			}
			targetActionButton.SetInteractable(false);
			targetActionButton.ShowResult(actionResult);
			for (int i = 0; i < this._allActionButtons.Length; i++)
			{
				FidgetTradingActionButton fidgetTradingActionButton = this._allActionButtons[i];
				if (fidgetTradingActionButton != targetActionButton)
				{
					fidgetTradingActionButton.SetInteractable(false);
					fidgetTradingActionButton.ShowResult(this.GetOtherActionResult(fidgetTradingActionButton.action));
				}
			}
			this.OnHandHitActionButton?.Invoke(targetActionButton);
			this._handModelButtonClickSequence = DOTween.Sequence();
			// Timeline: 0.3 s to the button, a hold of Item1, 0.2 s to the throw start,
			// reparenting, 0.2 s more at that point, a hold of Item2, the throw, then 0.5 s back
			// home. With timings of (0.4, 0.6) the hand is home after 2.2 s.
			this._handModelButtonClickSequence.Append(this.handModel.DOLocalMove(targetActionButton.handModelAnchor.localPosition, 0.3f, false));
			this._handModelButtonClickSequence.AppendInterval(actionTimings.Item1);
			this._handModelButtonClickSequence.Append(this.handModel.DOLocalMove(this.throwStartPoint.localPosition, 0.2f, false));
			this._handModelButtonClickSequence.AppendCallback(delegate()
			{
				// While an earlier throw is still settling, this callback and the throw callback
				// do nothing, and only the hand moves.
				if (this.IsThrowProcessActive)
				{
					return;
				}
				for (int j = 0; j < this.ThrowObjectList.Length; j++)
				{
					this.ThrowObjectList[j].transform.SetParent(targetActionButton.thrownObjectContainer);
				}
			});
			this._handModelButtonClickSequence.Append(this.handModel.DOLocalMove(this.throwStartPoint.localPosition, 0.2f, false));
			this._handModelButtonClickSequence.AppendInterval(actionTimings.Item2);
			this._handModelButtonClickSequence.AppendCallback(delegate()
			{
				if (this.IsThrowProcessActive)
				{
					return;
				}
				for (int j = 0; j < this.ThrowObjectList.Length; j++)
				{
					this.ThrowObjectToBoard(this.ThrowObjectList[j]);
				}
				// PostThrowAction waits on this flag, so it is set before the coroutine starts;
				// the coroutine clears it at once.
				this.ObjectThrowEnabled = true;
				CoroutineHelper.Instance.StartRegisteredCoroutine(this.PostThrowAction());
			});
			this._handModelButtonClickSequence.Append(this.handModel.DOLocalMove(this._handModelOrigPosition, 0.5f, false));
			this._handModelButtonClickSequence.SetLink(base.gameObject);
		}

		protected void ThrowObjectToBoard(ThrowObject throwObject)
		{
			// The throw starts from the object's current world position toward a random point in
			// the end area, then listeners are told.
			throwObject.GetThrown(throwObject.transform.position, this.GetRandomThrowEndPoint());
			this.OnObjectThrown?.Invoke(throwObject);
		}

		private IEnumerator PostThrowAction()
		{
			while (!this.ObjectThrowEnabled)
			{
				yield return 0;
			}
			this.ObjectThrowEnabled = false;
			this.IsThrowProcessActive = true;
			// Checks once per frame. The process ends only when every object is at throwEndPoint's
			// position, within Unity's Vector3 comparison tolerance; then each object is zeroed to
			// its parent's origin.
			while (this.ThrowObjectList != null && this.ThrowObjectList.Length != 0)
			{
				bool flag = false;
				for (int i = 0; i < this.ThrowObjectList.Length; i++)
				{
					if (this.ThrowObjectList[i].transform.position != this.throwEndPoint.position)
					{
						flag = true;
					}
				}
				if (!flag)
				{
					for (int j = 0; j < this.ThrowObjectList.Length; j++)
					{
						this.ThrowObjectList[j].transform.localPosition = Vector3.zero;
						this.ThrowObjectList[j].transform.localRotation = Quaternion.identity;
					}
					this.IsThrowProcessActive = false;
					break;
				}
				yield return 0;
			}
		}

		private FidgetTradingActionButton GetActionButton(FidgetTradingAction action)
		{
			for (int i = 0; i < this._allActionButtons.Length; i++)
			{
				FidgetTradingActionButton fidgetTradingActionButton = this._allActionButtons[i];
				if (fidgetTradingActionButton.action == action)
				{
					return fidgetTradingActionButton;
				}
			}
			return null;
		}

		private Vector3 GetRandomThrowEndPoint()
		{
			Vector3 result = this.throwEndPoint.position;
			// Each axis gets a uniform offset within ±throwEndAreaSize, so the default (0.1, 0.05,
			// 0.1) gives a 0.2 × 0.1 × 0.2 box. This is the same box OnDrawGizmos draws with size
			// × 2.
			result.x += UnityEngine.Random.Range(-this.throwEndAreaSize.x, this.throwEndAreaSize.x);
			result.y += UnityEngine.Random.Range(-this.throwEndAreaSize.y, this.throwEndAreaSize.y);
			result.z += UnityEngine.Random.Range(-this.throwEndAreaSize.z, this.throwEndAreaSize.z);
			return result;
		}

		private void OnDrawGizmos()
		{
			if (this.throwStartPoint != null)
			{
				Gizmos.DrawSphere(this.throwStartPoint.transform.position, 0.05f);
			}
			if (this.throwEndPoint != null)
			{
				Gizmos.DrawCube(this.throwEndPoint.position, this.throwEndAreaSize * 2f);
			}
		}

		[Header("References")]
		public FidgetTradingActionButton denyButton;

		public FidgetTradingActionButton moreButton;

		public FidgetTradingActionButton tradeButton;

		[Header("Aim")]
		public Transform handModel;

		[Header("Throw")]
		public Transform throwStartPoint;

		public Transform throwEndPoint;

		public Vector3 throwEndAreaSize = new Vector3(0.1f, 0.05f, 0.1f);

		public List<ThrowObject> ObjectsThrownToBardInstances;

		private FidgetTradingActionButton[] _allActionButtons;

		private Vector3 _handModelOrigPosition;

		private (Transform parent, Vector3 position, Quaternion rotation)[] _throwObjectStarts;

		private Sequence _handModelButtonClickSequence;

		private bool _isThrowActive;

		private Transform _thrownObjectsContainer;
	}
}
