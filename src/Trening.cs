/*
 * Runs a one-time tutorial as a step machine on treningStep: tilt the device left and right, hit
 * the left and right mailboxes, then show a last prompt and finish. Steps only run while the main
 * camera's local z is at least -2, and the player is halted on the instruction steps. EndTrening
 * restores run speed, grants 60 s, saves "TreningS" as 1 and destroys the component, so Start
 * removes it at once on later launches.
 */
using UnityEngine;

public class Trening : MonoBehaviour {
	public GameObject[] myTrening;
	public MainScript myMS;
	public UnityEngine.UI.Text myT;
	public GameObject box_l;
	public GameObject box_r;
	GameObject tempTrening;
	GameObject boxOnMap;
	UnityEngine.UI.Button myButton;
	public int treningStep = 0;
	public int dropcount = 0;
	float t=0;
	float sidePos=0;
	bool drop=false;
	// Use this for initialization
	void Start () {
		treningStep = PlayerPrefs.GetInt("TreningS");
		if(treningStep>=1) {Destroy(myT);Destroy(this);}
	}
	
	// Update is called once per frame
	void Update () {
		if(Camera.main.transform.localPosition.z >= -2)
		{
		if(treningStep==1 || treningStep==3 || treningStep ==4 || treningStep==5 ) myMS.playerRunSpeed = 0f; 
		else myMS.playerRunSpeed = 0.6f;
		switch(treningStep)
		{
			case 0:
				StartTrening();
				break;
			case 1:
				// dropcount doubles as the sub-step counter: tilt left past -0.3, return within
				// ±0.1, tilt right past 0.3, then stay centred for more than 1 s of accumulated
				// time.
				switch(dropcount)
				{
				case 0:
					myT.text = "Tilt left!";
					myT.color = Color.red;
					if(Input.acceleration.x<-0.3f) dropcount = 1;
					break;
				case 1:
					myT.text = "Align!";
					myT.color = Color.green;
					if(Input.acceleration.x<=-0.1f || Input.acceleration.x>=0.1f) {}
					else 
					{
						dropcount = 2;
					}
					break;
				case 2:
					myT.text = "Tilt right!";
					myT.color = Color.red;
					if(Input.acceleration.x>0.3f) dropcount = 3;
					break;
				case 3:
					myT.text = "Align!";
					myT.color = Color.green;
					if(Input.acceleration.x<=-0.1f || Input.acceleration.x>=0.1f) {}
					else 
					{
						t+=Time.deltaTime;
						if(t>1f)
						{
							dropcount = 0;
							Destroy(tempTrening);
							t = 0;
							treningStep = 2;
						}
					}
					break;
				}
				break;
			// Steps 2 and 4 wait over 0.2 s before loading the next prefab; t was reset to 0 when
			// the previous step ended.
			case 2:
				t+=Time.deltaTime;
				if(t>0.2f) TreningStageTwo();
				break;
			case 3:
				switch(dropcount)
				{
				case 0:
					myT.text = "Hit newspaper in the left mailbox!";
					myT.color = Color.red;
					// The mailbox spawns on the world z axis, 4 units ahead of the camera.
					boxOnMap = (GameObject)Instantiate(box_l,Vector3.forward*(Camera.main.transform.position.z+4f),Quaternion.identity);
					dropcount++;
					break;
				// Cases 1 and 3 wait here. This class never moves dropcount on from them, so
				// progress depends on the public field being raised elsewhere.
				case 1:
					break;
				case 2:
					Destroy(boxOnMap);
					myT.text = "Hit newspaper in the right mailbox!";
					myT.color = Color.red;
					boxOnMap = (GameObject)Instantiate(box_r,Vector3.forward*(Camera.main.transform.position.z+4f),Quaternion.identity);
					dropcount++;
					break;
				case 3:
					break;
				case 4:
					Destroy(boxOnMap);
					Destroy (tempTrening);
					Destroy(myT);
					treningStep = 4;
					break;


				}
				break;
			case 4:
				t+=Time.deltaTime;
				if(t>0.2f) TreningStageThree();
				break;
			case 5:
				t+=Time.deltaTime;
				if(t>2f) EndTrening();
				
				break;
		}
		}
	}
	public void StartTrening()
	{
		tempTrening = (GameObject)Instantiate(myTrening[0]);
		treningStep = 1;
	}
	void TreningStageTwo()
	{
		
		
		tempTrening = (GameObject)Instantiate(myTrening[1]);
		t = 0;
		treningStep = 3;
		
	}
	void TreningStageThree()
	{
		tempTrening = (GameObject)Instantiate(myTrening[2]);
		t = 0;
		treningStep = 5;
	}
	void EndTrening()
	{
		myMS.playerRunSpeed = 0.6f;
		myMS.timeRun = 60;
		PlayerPrefs.SetInt("TreningS",1);
		Destroy(tempTrening);
		Destroy(myT);
		Destroy(this);
	}
}
