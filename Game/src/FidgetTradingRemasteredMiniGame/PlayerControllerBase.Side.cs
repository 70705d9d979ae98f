using UnityEngine;

namespace FidgetTradingRemasteredMiniGame
{
	public abstract partial class PlayerControllerBase
	{
		[Header("Tutorial")]
		public ETutorialMiniGamePhase TutorialMiniGamePhase;

		[Header("Timings")]
		public float buttonHoldTime = 0.5f;

		public float throwWaitTime = 0.25f;

		private FidgetTradingAction _sideAction = FidgetTradingAction.None;

		/// <summary>
		/// The game this side plays in; the controllers sit under it.
		/// </summary>
		protected BaseMiniGame MiniGameController => base.GetComponentInParent<BaseMiniGame>();

		public int OverallPerfectStreak { get; private set; }

		public bool VimOfJealousyThrown { get; set; }

		/// <summary>
		/// The action this side's hand hit last; None before its first.
		/// </summary>
		public FidgetTradingAction GetSideAction()
		{
			return this._sideAction;
		}

		/// <summary>
		/// Makes one of the game's throw objects at this side's throw start point: the one at index,
		/// wrapping round the list, or a random one without. An object for the inventory stays
		/// hidden until it flies.
		/// </summary>
		protected ThrowObject TakableObjectFactory(int? index, bool forInventory)
		{
			ThrowObject[] throwObjects = ((FidgetTradingRemasteredMiniGame)this.MiniGameController).throwObjectList;
			ThrowObject original = throwObjects[index.HasValue ? index.Value % throwObjects.Length : Random.Range(0, throwObjects.Length)];
			ThrowObject throwObject = Object.Instantiate(original, this.throwStartPoint.position, this.throwStartPoint.rotation, base.transform);
			throwObject.gameObject.SetActive(!forInventory);
			return throwObject;
		}

		/// <summary>
		/// The hand's pause on the button, then its wait before the throw; the same for every action.
		/// </summary>
		private (float, float) GetActionTimings(FidgetTradingAction action)
		{
			return (this.buttonHoldTime, this.throwWaitTime);
		}

		/// <summary>
		/// A button the hand did not hit shows the other side's last action if it is its own, and
		/// nothing otherwise.
		/// </summary>
		private FidgetTradingAction GetOtherActionResult(FidgetTradingAction action)
		{
			return action == this.OtherSideAction ? action : FidgetTradingAction.None;
		}
	}
}
