using UnityEngine;
// dont forget import this library
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Drives the menu, end-game and shop canvases and the four power-up timer bars; the game and menu
/// flags gate which of these run.
/// </summary>
public class MenuControll : MonoBehaviour {
	// golobal referense on UI menu Canvas
	public GameObject gMenu, mMenu, eGameMenu, tGameMenu, platform;
	
	// define this bool for check,where we are
	public bool game,menu,shop,online;
	
	// this valiable we need becouse this bonus give buff for player
	float timerM,timeM1,timerD,timeD1,timerS,timeS1,timerP,timesP1;
	
	public float rtime; // rotate time after endGame
	public int	 coins; // this our catch coins on score
	public long distance; // .., length role
	
	//referense on UI objects
	// = 4 buffs
	public Image bonus1,bonus2,bonus3,paper;
	public Text 	coinsT,timeT,distanceT,bestDist,bestCoin,endGameCoins,endGameDistance,sendText;
	public Text	rewardText; 
	// = 2 Button
	public Button rating,gps;
	// referense on UI button for reward
	public Button 		rewardButton;
	
	//we destrou UI objects (when Game start all UI object i whant destroy, this all 
	//	object we looking in MainScipts
	public GameObject[] guiDell;
	
	void Start ()
	{
	// A missing "Sound" key reads as 0, so sound plays unless a non-zero value was saved.
	if(PlayerPrefs.GetInt("Sound") == 0)
		{
		AudioListener.pause = false;
		}
		else if(PlayerPrefs.GetInt("Sound") != 0)
		{
		AudioListener.pause = true;
		}
	}
	
	void LateUpdate () 
	{
	 if(game)
		{
		// when we catch buff, script change 'fillAmount' to '1'  and buffs appear on UI
		if(timerM > 0) 
			{
			// The timer runs from 1 to 0 over t seconds: with t = 5 it drops by 0.2 per second,
			// which is also the bar fill.
			timerM -= Time.deltaTime / timeM1;
			bonus1.fillAmount = 	timerM; 
			}
			else if(timerM < 0) 
			{
			bonus1.gameObject.SetActive(false); 
			timeM1 = 0; timerM = 0;
			}
		if(timerD > 0) 
			{
			timerD -= Time.deltaTime / timeD1;
			bonus2.fillAmount = 	timerD;
			}
			else if(timerD < 0) 
			{
			bonus2.gameObject.SetActive(false); 
			timerD = 0;
			}
		if(timerS > 0) 
			{
			timerS -= Time.deltaTime / timeS1; 
			bonus3.fillAmount = 	timerS; 
			}
			else if(timerS < 0) 
			{
			bonus3.gameObject.SetActive(false); 
			timerS = 0;
			}
		if(timerP > 0) 
			{
			timerP -= Time.deltaTime / timesP1;
			paper.fillAmount = 	timerP;
			}
			else if(timerP < 0) 
			{
			paper.gameObject.SetActive(false);
			timerP = 0;
			}
		}
	}
	
	public void GoGame()
	{
	gMenu.SetActive(true);
	tGameMenu.SetActive(true);
	game = true;
	menu = false;
	// A new run starts with no buffs, so LateUpdate hides the bars left from the last one.
	timerM = timerD = timerS = -1;
	}
	
	public void DellGui()
	{
		for(int t = 0; t < guiDell.Length; t++)
		{
		Destroy(guiDell[t]);
		}
	}
	
	/// <summary>
	/// Stores the run's result and shows the end menu; the in-game menu hides 1.5 seconds later in
	/// DelayEndGame.
	/// </summary>
	public void EndGameM(long distTake,int coinTake)
	{
	
	distance = distTake;
	coins = coinTake;
	eGameMenu.SetActive(true);
	StartCoroutine(DelayEndGame());
	}
	
	IEnumerator DelayEndGame()
	{
	// we want't show nums ".00" on screen
	endGameDistance.text = distance.ToString("#");
		// The "#" format prints nothing for zero, so zero coins is written out by hand.
		if(coins > 0)
		{
		endGameCoins.text = coins.ToString("#");
		}
		else if (coins < 1)
		{ 
		endGameCoins.text = "0";
		}
	yield return new WaitForSeconds(1.5f);
	tGameMenu.SetActive(false);
	menu = true;
	game = false;
	}
	
	//buffs
	// we need time for draw timeline
	public void GoMagnet(float t)
	{	
	// Resetting to 1 restarts the bar even when the buff is already running.
	timerM = 1;
	bonus1.gameObject.SetActive(true);
	timeM1 = t;
	}
	
	public void GoDoubleCoins(float t)
	{
	timerD = 1;
	bonus2.gameObject.SetActive(true);
	timeD1 = t;
	}
	
	public void GoShield(float t)
	{
	timerS = 1;
	bonus3.gameObject.SetActive(true);
	timeS1 = t;
	}
	
	public void GoPaper(float t)
	{
	timerP = 1;
	paper.gameObject.SetActive(true);
	timesP1 = t;
	}
	
	/// <summary>
	/// Rating stays usable only while connected; otherwise it is dimmed and the connect button is
	/// shown.
	/// </summary>
	public void ConnectedGPS(bool co)
	{
	if(co)
	{
	rating.interactable = true;
	gps.gameObject.SetActive(false);
	rating.image.color = Color.white;
	}
	else
	{
	rating.interactable = false;
	gps.gameObject.SetActive(true);
	rating.image.color = new Color(0.75f,0.75f,0.75f,0.55f);
	}
	}
}
