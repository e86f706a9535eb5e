/*
 * Spins the object about its forward axis at 40 degrees per second.
 */
using UnityEngine;

public class Rotate_b : MonoBehaviour {

	void LateUpdate () 
	{
		transform.Rotate(Vector3.forward * Time.deltaTime * 40);
	}
}
