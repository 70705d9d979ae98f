using Game.MiniGame.Beading;
using UnityEngine;

/// <summary>
/// The game's settings assets, loaded from Resources on first use.
/// </summary>
public class ConfigManager
{
	private static ConfigManager _instance;

	public static ConfigManager Instance => _instance ??= new ConfigManager();

	public BeadingConfig BeadingConfig { get; } = Resources.Load<BeadingConfig>("Configs/BeadingConfig");
}
