using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace FidgetTradingRemasteredMiniGame
{
	// Token: 0x020003B2 RID: 946
	public abstract partial class PlayerControllerBase : MonoBehaviour
	{
		// Token: 0x170000FC RID: 252
		// (get) Token: 0x06001CE0 RID: 7392 RVA: 0x000F71C8 File Offset: 0x000F55C8
		// (set) Token: 0x06001CE1 RID: 7393 RVA: 0x000F71D0 File Offset: 0x000F55D0
		public bool IsInitialized { get; private set; }

		// Token: 0x170000FD RID: 253
		// (get) Token: 0x06001CE2 RID: 7394 RVA: 0x000F71D9 File Offset: 0x000F55D9
		// (set) Token: 0x06001CE3 RID: 7395 RVA: 0x000F71E1 File Offset: 0x000F55E1
		public bool IsTurnActive { get; private set; }

		// Token: 0x170000FE RID: 254
		// (get) Token: 0x06001CE4 RID: 7396 RVA: 0x000F71EA File Offset: 0x000F55EA
		// (set) Token: 0x06001CE5 RID: 7397 RVA: 0x000F71F2 File Offset: 0x000F55F2
		public int CompletedTurnCount { get; private set; }

		// Token: 0x170000FF RID: 255
		// (get) Token: 0x06001CE6 RID: 7398 RVA: 0x000F71FB File Offset: 0x000F55FB
		// (set) Token: 0x06001CE7 RID: 7399 RVA: 0x000F7203 File Offset: 0x000F5603
		public bool ObjectThrowEnabled { get; private set; }

		// Token: 0x17000100 RID: 256
		// (get) Token: 0x06001CE8 RID: 7400 RVA: 0x000F720C File Offset: 0x000F560C
		// (set) Token: 0x06001CE9 RID: 7401 RVA: 0x000F7214 File Offset: 0x000F5614
		public bool IsThrowProcessActive { get; private set; }

		// Token: 0x17000101 RID: 257
		// (get) Token: 0x06001CEA RID: 7402 RVA: 0x000F721D File Offset: 0x000F561D
		// (set) Token: 0x06001CEB RID: 7403 RVA: 0x000F7225 File Offset: 0x000F5625
		protected FidgetTradingAction OtherSideAction { get; private set; }

		// Token: 0x17000102 RID: 258
		// (get) Token: 0x06001CEC RID: 7404 RVA: 0x000F722E File Offset: 0x000F562E
		// (set) Token: 0x06001CED RID: 7405 RVA: 0x000F7236 File Offset: 0x000F5636
		public ThrowObject[] ThrowObjectList { get; private set; }

		// Token: 0x17000103 RID: 259
		// (get) Token: 0x06001CEE RID: 7406 RVA: 0x000F7240 File Offset: 0x000F5640
		public int ThrownObjectsTotalValue
		{
			// Sums the value of every object now on the board; an empty list gives 0, and values 3
			// and 5 give 8.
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

		// Token: 0x1400007F RID: 127
		// (add) Token: 0x06001CF1 RID: 7409 RVA: 0x000F7298 File Offset: 0x000F5698
		// (remove) Token: 0x06001CF2 RID: 7410 RVA: 0x000F72A1 File Offset: 0x000F56A1
		public event Action<FidgetTradingAction> OnTurnComplete;

		// Token: 0x14000080 RID: 128
		// (add) Token: 0x06001CF3 RID: 7411 RVA: 0x000F72AA File Offset: 0x000F56AA
		// (remove) Token: 0x06001CF4 RID: 7412 RVA: 0x000F72B3 File Offset: 0x000F56B3
		public event Action<FidgetTradingActionButton> OnHandHitActionButton;

		// Token: 0x14000081 RID: 129
		// (add) Token: 0x06001CF5 RID: 7413 RVA: 0x000F72BC File Offset: 0x000F56BC
		// (remove) Token: 0x06001CF6 RID: 7414 RVA: 0x000F72C5 File Offset: 0x000F56C5
		public event Action<ThrowObject> OnObjectThrown;

		protected abstract void OnInitialize();

		protected abstract void OnSetTurn(FidgetTradingAction otherSideAction, float dealQuality);

		// Token: 0x06001CF7 RID: 7415 RVA: 0x000F72D0 File Offset: 0x000F56D0
		public void Initialize(ThrowObject[] throwObjectList)
		{
			// Runs once only: later calls return here, so a second throwObjectList is ignored.
			if (this.IsInitialized)
			{
				return;
			}
			this.IsInitialized = true;
			// The subclass hook runs before ThrowObjectList and _allActionButtons are assigned, so
			// an override cannot read them yet.
			this.OnInitialize();
			this.ThrowObjectList = throwObjectList;
			this._throwObjectStarts = Array.ConvertAll(throwObjectList, throwObject => (throwObject.transform.parent, throwObject.transform.localPosition, throwObject.transform.localRotation));
			// GetActionButton scans this array in order and returns the first button whose action
			// matches.
			this._allActionButtons = new FidgetTradingActionButton[]
			{
				this.moreButton,
				this.tradeButton,
				this.denyButton
			};
			// Rest position of the hand; every click sequence ends by moving back here.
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
				throwObject.GetComponent<Rigidbody>().velocity = throwObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
			this.IsThrowProcessActive = false;
			this._sideAction = this.OtherSideAction = FidgetTradingAction.None;
			for (int i = 0; i < this._allActionButtons.Length; i++)
			{
				this._allActionButtons[i].ShowResult(FidgetTradingAction.None);
			}
		}

		// Token: 0x06001CF8 RID: 7416 RVA: 0x000F7395 File Offset: 0x000F5795
		private void OnDestroy()
		{
			// Kill(false) skips the pending callbacks, so none of them run against a destroyed
			// controller.
			if (this._handModelButtonClickSequence != null && this._handModelButtonClickSequence.IsActive())
			{
				this._handModelButtonClickSequence.Kill(false);
				this._handModelButtonClickSequence = null;
			}
		}

		// Token: 0x06001CF9 RID: 7417 RVA: 0x000F73C8 File Offset: 0x000F57C8
		public void SetTurn(FidgetTradingAction otherSideAction, float dealQuality)
		{
			// Calls before Initialize are dropped, because _allActionButtons is still unassigned
			// then.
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
			// The subclass hook runs after OtherSideAction is set and the buttons are enabled.
			this.OnSetTurn(otherSideAction, dealQuality);
		}

		// Token: 0x06001CFA RID: 7418 RVA: 0x000F7423 File Offset: 0x000F5823
		protected void CompleteTurn(FidgetTradingAction chosenAction)
		{
			// The turn is marked inactive before the event fires, so a handler can start the next
			// turn through SetTurn.
			this.IsTurnActive = false;
			Action<FidgetTradingAction> onTurnComplete = this.OnTurnComplete;
			if (onTurnComplete == null)
			{
				return;
			}
			onTurnComplete(chosenAction);
		}

		// Token: 0x06001CFB RID: 7419 RVA: 0x000F7440 File Offset: 0x000F5840
		protected void PlayHandButtonClick(FidgetTradingAction actionResult)
		{
			FidgetTradingActionButton targetActionButton = this.GetActionButton(actionResult);
			this._sideAction = actionResult;
			ValueTuple<float, float> actionTimings = this.GetActionTimings(actionResult);
			// Kill(false) stops the running sequence without completing it, so its remaining
			// reparent and throw callbacks never run.
			if (this._handModelButtonClickSequence != null && this._handModelButtonClickSequence.IsActive())
			{
				this._handModelButtonClickSequence.Kill(false);
			}
			// The hit button shows the chosen result; each other button shows GetOtherActionResult
			// for its own action.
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
			Action<FidgetTradingActionButton> onHandHitActionButton = this.OnHandHitActionButton;
			if (onHandHitActionButton != null)
			{
				onHandHitActionButton(targetActionButton);
			}
			// Timeline: 0.3 s to the button, Item1 pause, 0.2 s to the throw start, reparent, 0.2
			// s hold, Item2 pause, throw, 0.5 s return. With Item1 = 0.5 and Item2 = 0.25 the
			// total is 1.95 s.
			this._handModelButtonClickSequence = DOTween.Sequence();
			this._handModelButtonClickSequence.Append(this.handModel.DOLocalMove(targetActionButton.handModelAnchor.localPosition, 0.3f, false));
			this._handModelButtonClickSequence.AppendInterval(actionTimings.Item1);
			this._handModelButtonClickSequence.Append(this.handModel.DOLocalMove(this.throwStartPoint.localPosition, 0.2f, false));
			this._handModelButtonClickSequence.AppendCallback(delegate()
			{
				// Both callbacks do nothing while PostThrowAction is still waiting for the
				// previous throw to settle.
				if (this.IsThrowProcessActive)
				{
					return;
				}
				for (int j = 0; j < this.ThrowObjectList.Length; j++)
				{
					this.ThrowObjectList[j].transform.SetParent(targetActionButton.thrownObjectContainer);
				}
			});
			// The hand is already at the throw start, so this tween acts as a 0.2 s hold.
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
				// The flag is set before the coroutine starts, so its wait loop exits on the first
				// check and clears the flag again.
				this.ObjectThrowEnabled = true;
				CoroutineHelper.Instance.StartRegisteredCoroutine(this.PostThrowAction());
			});
			this._handModelButtonClickSequence.Append(this.handModel.DOLocalMove(this._handModelOrigPosition, 0.5f, false));
			// Linking kills the sequence when this GameObject is destroyed.
			this._handModelButtonClickSequence.SetLink(base.gameObject);
		}

		// Token: 0x06001CFC RID: 7420 RVA: 0x000F762E File Offset: 0x000F5A2E
		protected void ThrowObjectToBoard(ThrowObject throwObject)
		{
			throwObject.GetThrown(throwObject.transform.position, this.GetRandomThrowEndPoint());
			Action<ThrowObject> onObjectThrown = this.OnObjectThrown;
			if (onObjectThrown == null)
			{
				return;
			}
			onObjectThrown(throwObject);
		}

		// Token: 0x06001CFD RID: 7421 RVA: 0x000F765B File Offset: 0x000F5A5B
		private IEnumerator PostThrowAction()
		{
			// Waits for the flag, then consumes it, so each throw must raise it again.
			while (!this.ObjectThrowEnabled)
			{
				yield return 0;
			}
			this.ObjectThrowEnabled = false;
			this.IsThrowProcessActive = true;
			// Polls every frame until all objects sit on throwEndPoint, then resets their local
			// pose and clears IsThrowProcessActive. Unity's Vector3 == uses a small tolerance.
			while (this.ThrowObjectList != null && this.ThrowObjectList.Length != 0)
			{
				bool flag = false;
				for (int i = 0; i < this.ThrowObjectList.Length; i++)
				{
					if (this.ThrowObjectList[i].transform.position != this.throwEndPoint.position)
					{
						// One object still away from the end point keeps the loop polling.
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
			yield break;
		}

		// Token: 0x06001CFE RID: 7422 RVA: 0x000F766C File Offset: 0x000F5A6C
		private FidgetTradingActionButton GetActionButton(FidgetTradingAction action)
		{
			// Returns null when no button has the requested action.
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

		// Token: 0x06001CFF RID: 7423 RVA: 0x000F76A3 File Offset: 0x000F5AA3
		private Vector3 GetRandomThrowEndPoint()
		{
			// Picks a point in a box centred on throwEndPoint with half-extents throwEndAreaSize.
			// The default (0.1, 0.05, 0.1) gives a 0.2 × 0.1 × 0.2 box.
			Vector3 result = this.throwEndPoint.position;
			result.x += UnityEngine.Random.Range(-this.throwEndAreaSize.x, this.throwEndAreaSize.x);
			result.y += UnityEngine.Random.Range(-this.throwEndAreaSize.y, this.throwEndAreaSize.y);
			result.z += UnityEngine.Random.Range(-this.throwEndAreaSize.z, this.throwEndAreaSize.z);
			return result;
		}

		// Token: 0x06001D01 RID: 7425 RVA: 0x000F7748 File Offset: 0x000F5B48
		private void OnDrawGizmos()
		{
			if (this.throwStartPoint != null)
			{
				Gizmos.DrawSphere(this.throwStartPoint.transform.position, 0.05f);
			}
			if (this.throwEndPoint != null)
			{
				// The size is doubled because throwEndAreaSize holds half-extents, so the gizmo
				// matches the random landing box.
				Gizmos.DrawCube(this.throwEndPoint.position, this.throwEndAreaSize * 2f);
			}
		}

		// Token: 0x04002049 RID: 8265
		[Header("References")]
		public FidgetTradingActionButton denyButton;

		// Token: 0x0400204A RID: 8266
		public FidgetTradingActionButton moreButton;

		// Token: 0x0400204B RID: 8267
		public FidgetTradingActionButton tradeButton;

		// Token: 0x0400204F RID: 8271
		[Header("Aim")]
		public Transform handModel;

		// Token: 0x04002050 RID: 8272
		[Header("Throw")]
		public Transform throwStartPoint;

		// Token: 0x04002051 RID: 8273
		public Transform throwEndPoint;

		// Token: 0x04002052 RID: 8274
		public Vector3 throwEndAreaSize = new Vector3(0.1f, 0.05f, 0.1f);

		// Token: 0x04002056 RID: 8278
		public List<ThrowObject> ObjectsThrownToBardInstances;

		// Token: 0x04002057 RID: 8279
		private FidgetTradingActionButton[] _allActionButtons;

		// Token: 0x04002058 RID: 8280
		private Vector3 _handModelOrigPosition;

		private (Transform parent, Vector3 position, Quaternion rotation)[] _throwObjectStarts;

		// Token: 0x04002059 RID: 8281
		private Sequence _handModelButtonClickSequence;

		// Token: 0x0400205A RID: 8282
		private bool _isThrowActive;

		// Token: 0x0400205B RID: 8283
		private Transform _thrownObjectsContainer;
	}
}
