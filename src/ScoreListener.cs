/*
 * Pops up a short "+Ns" bonus: ShowScorePlus adds the seconds to MainScript.timeRun, resets the
 * text small and randomly tilted, and zeroes myTimer. LateUpdate then grows the text for 0.35 s
 * and clears it.
 */
using UnityEngine;

public class ScoreListener : MonoBehaviour {
	public UnityEngine.UI.Text myText;
	MainScript mySc;
	float myTimer;
	// Use this for initialization
	void Start () {
		myText.text = string.Empty;
		mySc = GameObject.FindGameObjectWithTag("Respawn").GetComponent<MainScript>();
	}
	void LateUpdate()
	{
		if(myTimer< 2)
		{
			if(myTimer>=0.35f)
			{
				myText.text = string.Empty;
				// Parking the timer at 3 puts it outside both branches, so LateUpdate idles until
				// ShowScorePlus zeroes it again.
				myTimer = 3;
			}
			else if(myTimer>=0f)
			{
				myTimer += Time.deltaTime;
				ShowScale();
			}
		}
	}
	public void ShowScorePlus(int score)
	{
		if(score==0)return;
		mySc.timeRun+=score;
		myText.rectTransform.localScale = new Vector3(0.3f,0.3f,1f);
		myText.text = "+" + score.ToString() + "s";
		myText.rectTransform.rotation = Quaternion.Euler(Vector3.forward*Random.Range(-15,15));
		myTimer= 0;

	}

	void ShowScale()
	{
		myText.rectTransform.localScale = Vector3.Lerp(myText.transform.localScale,new Vector3(1.3f,1.3f, 0),Time.deltaTime*15);

	}
}
