/*
 * Scores a thrown paper by the tagged trigger it lands in, reports it to the camera's
 * ScoreListener or the Trening counter, plays a sound and destroys the paper.
 */
using UnityEngine;

public class PaperS : MonoBehaviour {
	
	public ScoreListener mySL;
	
	public AudioClip goodDrop;
	public AudioClip drop;

	void Start()
	{
	mySL = Camera.main.GetComponent<ScoreListener>();
	}

	/// <summary>
	/// Tags '5', '2' and '0' award 5, 2 and 1 points; each hit ends the paper's life.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// we got the money, if that have tag '5'
		if(other.gameObject.tag == "5")
		{
		mySL.ShowScorePlus(5);
		AudioSource.PlayClipAtPoint(goodDrop,transform.position);
		Destroy(gameObject);
		}
		
		if(other.gameObject.tag == "2")
		{
		mySL.ShowScorePlus(2);
		AudioSource.PlayClipAtPoint(drop,transform.position);
		Destroy(gameObject);
		}
		
		if(other.gameObject.tag == "0")
		{
		mySL.ShowScorePlus(1);
		AudioSource.PlayClipAtPoint(drop,transform.position);
		Destroy(gameObject);
		}
		
		if(other.gameObject.tag == "Respawn")
		{
		Trening MyTrening = GameObject.FindWithTag("Trening").GetComponent<Trening>();
		MyTrening.dropcount += 1;
		AudioSource.PlayClipAtPoint(goodDrop,transform.position);
		Destroy(gameObject);
		}
	}
}
