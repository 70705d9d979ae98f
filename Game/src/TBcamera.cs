/*
 * A component that exposes a target Transform; its Update method has no body.
 */
using UnityEngine;

public class TBcamera : MonoBehaviour
{
	public Transform target;

	private void Update()
	{
	}
}
