/*
 * Restores saved rider, bike and wheel colours from PlayerPrefs at start, and knocks loose tagged
 * objects that this collider touches. Each colour is read per material slot as three floats, under
 * keys built from a prefix, the slot index and x, y or z. Objects tagged Finish, Block or
 * BlockHard get a BoxCollider and a Rigidbody so physics takes them over. Each then has its tag
 * cleared.
 */
using UnityEngine;

public class LoadColorDoll : MonoBehaviour {

    public GameObject Pl;
    public GameObject Bk;
    public GameObject Wh1;
    public GameObject Wh2;
    public AudioClip trash;
	
	void Start() {
        // With no saved first rider colour, nothing was saved and defaults stay.
          if(PlayerPrefs.HasKey("PlayerColor0x"))  { LoadData(); }
    }

   void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Finish"))
        {
            other.gameObject.AddComponent<BoxCollider>();
            // Checked first because a GameObject can hold only one Rigidbody.
            if (other.rigidbody == null) { other.gameObject.AddComponent<Rigidbody>(); }
            // With the tag cleared, later contacts with this object match none of the three cases.
            other.tag = string.Empty;
        }


        if (other.CompareTag("Block"))
        {
            other.gameObject.AddComponent<BoxCollider>();
            if (other.rigidbody == null) { other.gameObject.AddComponent<Rigidbody>(); }
            other.tag = string.Empty;
        }

        if (other.CompareTag("BlockHard"))
        {
            other.gameObject.AddComponent<BoxCollider>();
            other.gameObject.AddComponent<Rigidbody>();
            // Heavy blocks get mass 15 and an impulse of 7 along world forward, so they are shoved
            // ahead rather than just dropping.
            other.rigidbody.mass = 15;
            other.rigidbody.AddForce(Vector3.forward * 7, ForceMode.Impulse);
            other.tag = string.Empty;
        }

    
    }


    void LoadData()
    {
        // Requires at least 8 rider, 10 bike and 3 materials per wheel; alpha is always forced to
        // 1.
        for (int i = 0; i < 8; i++)
        {
            // A missing key reads as 0 for that channel.
            Vector4 col = new Vector4(PlayerPrefs.GetFloat("PlayerColor" + i + "x"), PlayerPrefs.GetFloat("PlayerColor" + i + "y"), PlayerPrefs.GetFloat("PlayerColor" + i + "z"), 1);
            Pl.renderer.materials[i].color = col;
        }
        for (int i = 0; i < 10; i++)
        {
            Vector4 col = new Vector4(PlayerPrefs.GetFloat("BikeColor" + i + "x"), PlayerPrefs.GetFloat("BikeColor" + i + "y"), PlayerPrefs.GetFloat("BikeColor" + i + "z"), 1);
            Bk.renderer.materials[i].color = col;
        }
        for (int i = 0; i < 3; i++)
        {
            Vector4 col = new Vector4(PlayerPrefs.GetFloat("WheelColor" + i + "x"), PlayerPrefs.GetFloat("WheelColor" + i + "y"), PlayerPrefs.GetFloat("WheelColor" + i + "z"), 1);
            Wh1.renderer.materials[i].color = col;
            // Both wheels take the same saved colour for each slot, so they always match.
            Wh2.renderer.materials[i].color = col;
        }
    }
}
