/*
 * Stores a public target transform and a float, far, both serialized on the component.
 */
using UnityEngine;

public class TTcamera3D : MonoBehaviour
{

	public Transform target;
	public float far;


	private void Update()
	{
		
	}

}
