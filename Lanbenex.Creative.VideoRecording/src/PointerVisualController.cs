using UnityEngine;

namespace Lanbenex.Creative.VideoRecording
{
	/// <summary>
	/// The pointer/touch visual shown in recordings; PointerVisualSettings holds its prefab.
	/// </summary>
	public class PointerVisualController : MonoBehaviour
	{
	}
}
