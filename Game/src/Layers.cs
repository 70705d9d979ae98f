using UnityEngine;

/// <summary>
/// The physics layers the game's objects move between.
/// </summary>
public static class Layers
{
	public static readonly int Table = LayerMask.NameToLayer("Table");
	public static readonly int Bead = LayerMask.NameToLayer("Bead");
}
