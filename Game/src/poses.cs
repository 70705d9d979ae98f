/*
 * Stores one public integer, pose, serialized on its GameObject.
 */
using UnityEngine;

public class poses : MonoBehaviour
{

	public int pose;

	private void Start()
	{

	}
}
