using UnityEngine;

namespace Lanbenex.Creative.VideoRecording
{
	/// <summary>
	/// The end card shown at the end of a recording; EndCardSettings holds its prefab.
	/// </summary>
	public class StandardEndCardWidget : MonoBehaviour
	{
	}
}
