using UnityEngine;

/// <summary>
/// Mini-game tuning kept in one asset: how many rings Circle Thrower deals.
/// </summary>
[CreateAssetMenu(fileName = "MiniGameConfig", menuName = "MiniGameConfig")]
public class MiniGameConfig : ScriptableObject
{
	public int ThrowableMaxCount;
}
