/*
 * Shows a rate prompt once about 240 seconds have passed and no run is active, repeating until the
 * player rates or declines.
 */
using UnityEngine;

public class RateApp : MonoBehaviour {

	const string rateText = "Like the game? Rate in Google Play Market!";
	const string rateUrl  = "market://details?id=com.Lanrinor.Runner";
	
	float t;
	
	MenuControll myMC;
	
	// Use this for initialization
	void Start () {
	
	// A stored Rated flag removes this component; otherwise t = 0.1 starts the clock, since t = 0
	// means stopped.
	if(PlayerPrefs.GetInt("Rated") == 0)
		{
		t = 0.1f;
		}
		else
		{
		Destroy(this);
		}
		
	myMC = Camera.main.GetComponent<MenuControll>();
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(t > 0)
		{
		t+= Time.deltaTime;
		
			if(t >240 && !myMC.game)
			{
			AndroidRateUsPopUp popup = AndroidRateUsPopUp.Create("Rate Us", rateText,rateUrl);
			popup.OnComplete += OnRatePopUpClose;
			t = 0;
			}
		}
	}
	
	private void OnRatePopUpClose(AndroidDialogResult result) 
	{
	    switch (result ) 
		{
	    case AndroidDialogResult.RATED:
	        Debug.Log ("RATED button pressed");
	        PlayerPrefs.SetInt ("Rated", 1);
			Destroy(this);
	        break;
	    case AndroidDialogResult.REMIND:
	        Debug.Log ("REMIND button pressed");
			// Remind restarts the 240-second wait; rated and declined both store the flag for
			// good.
			t = 0.1f;
	        break;
	    case AndroidDialogResult.DECLINED:
	        Debug.Log ("DECLINED button pressed");
	        PlayerPrefs.SetInt ("Rated", 1);
			Destroy(this);
	    break;
		}
	}
}
