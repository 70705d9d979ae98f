using UnityEngine;

/// <summary>
/// Mini-game tuning kept in one asset: how many rings Circle Thrower deals, and Cradle Rocking's zone
/// shares of the slider in percent, used unless RockingGetRandom is set.
/// </summary>
[CreateAssetMenu(fileName = "MiniGameConfig", menuName = "MiniGameConfig")]
public class MiniGameConfig : ScriptableObject
{
	public int ThrowableMaxCount;

	public bool RockingGetRandom;
	public float RockingWhiteZone;
	public float RockingYellowZone;
	public float RockingGreenZone;
	public float RockingRedZone;
}
