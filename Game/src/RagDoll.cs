/*
 * A component whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class RagDoll : MonoBehaviour
{
	private float time;
	private float counter;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
