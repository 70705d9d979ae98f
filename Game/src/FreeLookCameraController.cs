using DG.Tweening;
using UnityEngine;

/// <summary>
/// The camera's look: turns it to a local rotation over a duration.
/// </summary>
public class FreeLookCameraController : MonoBehaviour
{
	public static FreeLookCameraController Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void Rotate(Vector3 eulerAngles, float duration)
	{
		transform.DOLocalRotate(eulerAngles, duration);
	}
}
