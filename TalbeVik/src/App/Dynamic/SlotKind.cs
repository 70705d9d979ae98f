/*
 * Three slot kinds, implicitly numbered 0, 1 and 2 in declaration order.
 */
namespace App.Dynamic
{
	public enum SlotKind
	{
		Primary,
		Secondary,
		Tertiary
	}
}
