using System;

namespace Game.MiniGame.PillowThrowing
{
	/// <summary>
	/// The fall's tuning: the arrow's target angle range and how long the baby moves to the fall point.
	/// </summary>
	[Serializable]
	public class ProtectionData
	{
		public float minTargetAngle;
		public float maxTargetAngle;
		public float dropTime;
	}
}
