using UnityEngine;
public class TTcamera2D : MonoBehaviour
{
	public Transform target;
	private Vector3 way;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Copies the whole position, z included, so the camera takes the target's depth; without a
		// target it stays still.
		if (target) transform.position = target.position;
	}
}
