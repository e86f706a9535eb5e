/*
 * Handles the in-game rider's collisions by tag and applies the colors saved in customization.
 * With the shield on, Finish obstacles, people and cars are knocked away and their tag cleared;
 * without it, those hits set a death message on MainScript and call DoRagDoll. Block and BlockHard
 * are knocked aside whether or not the shield is on.
 */
using UnityEngine;

public class PlayerListener : MonoBehaviour {

	MainScript myCS;
	// objects for change player
	public GameObject Pl,Bk,Wh1,Wh2;
	// ragdoll object
	public GameObject Doll;
	
	public AudioClip fall;
	public AudioClip trash;
	
	void Start ()
	{
	// MainScript is looked up on the object tagged Respawn; its _shieldon flag picks each branch
	// below.
	myCS = GameObject.FindGameObjectWithTag("Respawn").GetComponent<MainScript>();
	// is Playercolor saved ?
	
		// if we got tag we check value first. 'Playercolor' and change color player
		if(PlayerPrefs.HasKey("PlayerColor0x"))
		{
		LoadData();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Finish obstacles get a collider, a rigidbody and a forward impulse of 7 in both
		// branches; clearing the tag afterwards stops a second trigger from counting the same
		// obstacle.
		if(other.CompareTag("Finish"))
		{
			
			if(myCS._shieldon)
			{
			other.gameObject.AddComponent<BoxCollider>();
			other.gameObject.AddComponent<Rigidbody>();
			other.rigidbody.AddForce(Vector3.forward * 7,ForceMode.Impulse);
			AudioSource.PlayClipAtPoint(trash,other.transform.position);
			other.tag = string.Empty;
			}
			else
			{
			other.gameObject.AddComponent<BoxCollider>();
				if(other.rigidbody == null)
				{
				other.gameObject.AddComponent<Rigidbody>();
				}
			other.rigidbody.AddForce(Vector3.forward * 7,ForceMode.Impulse);
			myCS.dieReason = "Avoid obstacles!";
			myCS.DoRagDoll(true,true,fall,false);
			AudioSource.PlayClipAtPoint(trash,other.transform.position);
			other.tag = string.Empty;
			}
		}
		
		if(other.CompareTag("People"))
		{
			if(myCS._shieldon)
			{
			Vector3 tempPos = other.transform.position;
			Destroy(other.gameObject);
			// With the shield, a person is swapped for a ragdoll at the same spot, pushed forward
			// and removed after 2 seconds.
			GameObject tempDoll = (GameObject)Instantiate(Doll,tempPos,Quaternion.identity);
			tempDoll.rigidbody.AddForce(Vector3.forward * 10,ForceMode.Impulse);
			AudioSource.PlayClipAtPoint(trash,other.transform.position);
			Destroy(tempDoll,2);
			other.tag = string.Empty;
			}
			else
			{
			myCS.dieReason = "That the robot is doing here?";
			myCS.DoRagDoll(true,true,fall,false);
			}
		}
		
		if(other.CompareTag("Block"))
		{
		other.gameObject.AddComponent<BoxCollider>();
		other.gameObject.AddComponent<Rigidbody>();
		other.rigidbody.AddForce(Vector3.forward * 7,ForceMode.Impulse);
		
		other.tag = string.Empty;
		}
		
		if(other.CompareTag("BlockHard"))
		{
		other.gameObject.AddComponent<BoxCollider>();
		other.gameObject.AddComponent<Rigidbody>();
		// Mass 15 makes the same impulse of 7 change its speed by only 7/15, so hard blocks barely
		// move.
		other.rigidbody.mass = 15;
		other.rigidbody.AddForce(Vector3.forward * 7,ForceMode.Impulse);
		
		other.tag = string.Empty;
		}
		
		if(other.CompareTag("Car"))
		{
			if(myCS._shieldon)
			{
			other.gameObject.AddComponent<BoxCollider>();
			other.gameObject.AddComponent<Rigidbody>();
				// Cars are pushed away toward the side the rider is on; at x exactly 0 no force is
				// applied.
				if(transform.position.x< 0)
				{
				other.rigidbody.AddForce(Vector3.left * 7,ForceMode.Impulse);
				}
				else if(transform.position.x > 0)
				{
				other.rigidbody.AddForce(Vector3.right * 7,ForceMode.Impulse);
				}
			AudioSource.PlayClipAtPoint(trash,other.transform.position);
			other.tag = string.Empty;
			}
			else
			{
			myCS.dieReason = "Beware of the Car!";
			myCS.DoRagDoll(true,true,fall,false);
			}
		}
	}
	// LoadColor
	void LoadData()
		{
			// Same keys and skipped indices as Pl_Anima's SaveData, so the game rider matches the
			// menu one.
			for(int t = 0; t < 8; t++)
			{
				if(t == 2 || t == 5)
				{
				continue;
				}
			Vector4 temp = new Vector4
			(PlayerPrefs.GetFloat("PlayerColor" + t + "x"),PlayerPrefs.GetFloat("PlayerColor" + t + "y"),PlayerPrefs.GetFloat("PlayerColor" + t + "z"),1);
			Pl.renderer.materials[t].color = temp;
			}
			
			for(int t = 0; t < 10; t++)
			{
				if(t == 3 || t == 8)
				{
				continue;
				}
			Vector4 temp = new Vector4
			(PlayerPrefs.GetFloat("BikeColor" + t + "x"),PlayerPrefs.GetFloat("BikeColor" + t + "y"),PlayerPrefs.GetFloat("BikeColor" + t + "z"),1);
			Bk.renderer.materials[t].color = temp;
			}
			
			for(int t = 0; t < 3; t++)
			{
			Vector4 temp = new Vector4
			(PlayerPrefs.GetFloat("WheelColor" + t + "x"),PlayerPrefs.GetFloat("WheelColor" + t + "y"),PlayerPrefs.GetFloat("WheelColor" + t + "z"),1);
			Wh1.renderer.materials[t].color = temp;
			Wh2.renderer.materials[t].color = temp;
			}
		}
}
