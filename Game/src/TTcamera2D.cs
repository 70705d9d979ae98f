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
		// Follows the target's x and y and keeps its own depth, so the target stays in front of the
		// camera; without a target it stays still.
		if (target) transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
	}
}
