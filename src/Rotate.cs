using UnityEngine;

public class Rotate : MonoBehaviour {

	// Update is called once per frame
	void LateUpdate () 
	{
		// Spins at 120 degrees per second regardless of frame rate.
		transform.Rotate(Vector3.left * Time.deltaTime * 120);
	}
}
