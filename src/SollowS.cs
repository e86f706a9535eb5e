using UnityEngine;

/// <summary>
/// Follows the target from behind at a fixed distance, easing only the height; on Death it slowly
/// closes in.
/// </summary>
public class SollowS : MonoBehaviour {
	public Transform target;
	public bool Death;
	public float distance = 15.0f;
	public float height = 6.0f;
	private float currentHeight=5f;
	
	[AddComponentMenu("Camera-Control/Smooth Follow")]
	void LateUpdate () {
		// Early out if we don't have a target
		if (!target) return;
		if(Death)
		{
			// Each frame moves a share of the gap toward 3 units back and 4 up, so the approach
			// slows as it nears.
			distance = Mathf.Lerp(distance,3,Time.deltaTime*2);
			height = Mathf.Lerp(height,4,Time.deltaTime*2);
		}
		else
		{
			// While alive the offsets snap back to 4 and 6 every frame, overriding inspector
			// values.
			distance = 4;
			height = 6;
		}
		float wantedHeight = target.position.y + height;
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, Time.deltaTime);
		
		// Set the camera's position to be eqiudistant from the target
		// and 'currentHeight' above the target
		Vector3 qPos= target.position;
		qPos-= Vector3.forward * distance;
		qPos.y = currentHeight;
		
		transform.position = qPos;
		
		// Make the camera look at the target
		transform.LookAt (target);
	}
}
