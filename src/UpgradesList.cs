/*
 * Runs an upgrade shop with eight tracks, each bought in five levels costing 500, 1500, 5000,
 * 15000 and 45000 coins. Each purchase method checks that its track is below level 5, prices the
 * next level and asks CheckBuy, which rereads "Coins", deducts the price and saves the new
 * balance. A successful buy saves the level, and one second later UpdateStars fills that track's
 * stars and relabels its button. A failed buy flashes the button red. Update eases the shown coin
 * count toward the balance.
 */
using UnityEngine;
using System.Collections;

public class UpgradesList : MonoBehaviour {
	/// <summary>
	/// Purchased levels run from 0 to 5; they are loaded in Start and saved after each buy.
	/// </summary>
	public int moreTimeMagnet = 0;
	public int moreTimeDoubleC = 0;
	public int moreTimeShield = 0;
	public int moreStartT =0;
	public int delayDropM =0;
	public int chanceMagnet = 0;
	public int chanceDoubleC = 0;
	public int chanceShield = 0;
	int coinsHave;
	public AudioClip error;
	public float[] bonuses;
	/// <summary>
	/// cNow is the displayed coin count, eased each frame toward cNext, the balance after the last
	/// purchase.
	/// </summary>
	float cNow=0;
	float cNext=0;
	/// <summary>
	/// Five images per track in blocks: double time 0-4, magnet time 5-9, shield time 10-14, start
	/// time 15-19, mail delay 20-24, double chance 25-29, magnet chance 30-34, shield chance 35-39.
	/// </summary>
	public UnityEngine.UI.Image[] stars;
	/// <summary>
	/// Price labels indexed 0 to 7 as double time, magnet time, shield time, start time, mail
	/// delay, double chance, magnet chance, shield chance; ErrorShow and UpdateStars use this
	/// order.
	/// </summary>
	public UnityEngine.UI.Text[] buttons;
	public UnityEngine.UI.Text coinsShow;
	public Sprite closedStar;

	float t;
	// Use this for initialization
	void Start () {
		moreTimeMagnet = PlayerPrefs.GetInt("moreTimeMagnet");
		moreTimeDoubleC = PlayerPrefs.GetInt("moreTimeDoubleC");
		moreTimeShield = PlayerPrefs.GetInt("moreTimeShield");
		moreStartT = PlayerPrefs.GetInt("moreStartT");
		delayDropM = PlayerPrefs.GetInt("delayDropM");
		chanceMagnet = PlayerPrefs.GetInt("chanceMagnet");
		chanceDoubleC = PlayerPrefs.GetInt("chanceDoubleC");
		chanceShield = PlayerPrefs.GetInt("chanceShield");
		coinsHave = PlayerPrefs.GetInt("Coins");
		// Both display values start at the saved balance, so no count animation plays on entry.
		cNow= coinsHave;
		cNext = coinsHave;
		StartCoroutine(UpdateStarsdelay());

	
	}
	
	// Update is called once per frame
	void Update () {
		// A Lerp factor of deltaTime*5 closes about 5×deltaTime of the gap per frame; at 60 fps a
		// drop from 1000 to 500 shows about 958 after one frame.
		cNow = Mathf.Lerp(cNow,cNext,Time.deltaTime*5);
		// The "#" format gives an empty string for values that round to zero, so anything under 1
		// is written as "0".
		if(cNow<1f)coinsShow.text = "0";
		else if(cNow>=0f) coinsShow.text = string.Empty +cNow.ToString("#");
	
	}

	IEnumerator UpdateStarsdelay()
	{
		yield return new WaitForSeconds(1.0f);
		UpdateStars();
	}

	/// <summary>
	/// The next level's price comes from the current level: at level 2 the next costs 5000, and at
	/// level 5 nothing happens. The seven methods below follow the same pattern.
	/// </summary>
	public void ChangeDoubleTime()
	{
		if(moreTimeDoubleC <5)
		{
			int price =0;
			switch(moreTimeDoubleC)
			{
				case 0: price = 500;break;
				case 1: price = 1500;break;
				case 2: price = 5000;break;
				case 3: price = 15000;break;
				case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				moreTimeDoubleC++;
				PlayerPrefs.SetInt("moreTimeDoubleC",moreTimeDoubleC);

			}
			else
			{
				StartCoroutine(ErrorShow(0));
			}
		}
	
	}
	public void ChangeMagnetTime()
	{
		if(moreTimeMagnet <5)
		{
			int price =0;
			switch(moreTimeMagnet)
			{
				case 0: price = 500;break;
				case 1: price = 1500;break;
				case 2: price = 5000;break;
				case 3: price = 15000;break;
				case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				moreTimeMagnet++;
				PlayerPrefs.SetInt("moreTimeMagnet",moreTimeMagnet);
			}
			else
			{
				StartCoroutine(ErrorShow(1));
			}
		}
		
	}
	public void ChangeShieldTime()
	{
		if(moreTimeShield <5)
		{
			int price =0;
			switch(moreTimeShield)
			{
			case 0: price = 500;break;
			case 1: price = 1500;break;
			case 2: price = 5000;break;
			case 3: price = 15000;break;
			case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				moreTimeShield++;
				PlayerPrefs.SetInt("moreTimeShield",moreTimeShield);
			}
			else
			{
				StartCoroutine(ErrorShow(2));
			}
		}
		
	}

	public void MoreStartTime()
	{
		if(moreStartT <5)
		{
			int price =0;
			switch(moreStartT)
			{
			case 0: price = 500;break;
			case 1: price = 1500;break;
			case 2: price = 5000;break;
			case 3: price = 15000;break;
			case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				moreStartT++;
				PlayerPrefs.SetInt("moreStartT",moreStartT);
			}
			else
			{
				StartCoroutine(ErrorShow(3));
			}
		}
		
	}
	public void DelayDropMail()
	{
		if(delayDropM <5)
		{
			int price =0;
			switch(delayDropM)
			{
			case 0: price = 500;break;
			case 1: price = 1500;break;
			case 2: price = 5000;break;
			case 3: price = 15000;break;
			case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				delayDropM++;
				PlayerPrefs.SetInt("delayDropM",delayDropM);
			}
			else
			{
				StartCoroutine(ErrorShow(4));
			}
		}
		
	}
	public void ChangeMagnetChance()
	{
		if(chanceMagnet <5)
		{
			int price =0;
			switch(chanceMagnet)
			{
			case 0: price = 500;break;
			case 1: price = 1500;break;
			case 2: price = 5000;break;
			case 3: price = 15000;break;
			case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				chanceMagnet++;
				PlayerPrefs.SetInt("chanceMagnet",chanceMagnet);


			}
			else
			{
				// Magnet chance flashes button 6 and double chance button 5, matching the label
				// order in UpdateStars rather than the order of these methods.
				StartCoroutine(ErrorShow(6));
			}
		}
		
	}
	public void ChangeDoubleChance()
	{
		if(chanceDoubleC <5)
		{
			int price =0;
			switch(chanceDoubleC)
			{
			case 0: price = 500;break;
			case 1: price = 1500;break;
			case 2: price = 5000;break;
			case 3: price = 15000;break;
			case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				chanceDoubleC++;
				PlayerPrefs.SetInt("chanceDoubleC",chanceDoubleC);
				
				
			}
			else
			{
				StartCoroutine(ErrorShow(5));
			}
		}
		
	}
	public void ChangeShieldChance()
	{
		if(chanceShield <5)
		{
			int price =0;
			switch(chanceShield)
			{
			case 0: price = 500;break;
			case 1: price = 1500;break;
			case 2: price = 5000;break;
			case 3: price = 15000;break;
			case 4: price = 45000;break;
			}
			if(CheckBuy(price))
			{
				chanceShield++;
				PlayerPrefs.SetInt("chanceShield",chanceShield);
				
				
			}
			else
			{
				StartCoroutine(ErrorShow(7));
			}
		}
		
	}


	/// <summary>
	/// The balance is reread from PlayerPrefs, so a value written by addCoins, which skips
	/// coinsHave, is seen. On success it plays this object's AudioSource, saves the balance,
	/// retargets the display and schedules a star refresh. On failure it only plays the error clip
	/// at a fixed point.
	/// </summary>
	public bool CheckBuy(int price)
	{
		coinsHave = PlayerPrefs.GetInt("Coins");
		if(coinsHave>=price)
		{
			audio.Play();
			coinsHave-=price;

			PlayerPrefs.SetInt("Coins",coinsHave);
			cNext = coinsHave;
			StartCoroutine(UpdateStarsdelay());
			return true;

		}
		else
		{
			Vector3 cameraPos = new Vector3(-1,2.5f,-11);
			AudioSource.PlayClipAtPoint(error,cameraPos);
			return false;
		}

	}

	/// <summary>
	/// Alternates the label between red and off-white three times at 0.25 s steps, about 1.5 s in
	/// all, ending on off-white. Overlapping calls on one button interleave their colours.
	/// </summary>
	IEnumerator ErrorShow(int but)
	{
		Color myColor = new Color32(246,246,246,255);
		yield return new WaitForSeconds(0.25f);
		buttons[but].color = Color.red;
		yield return new WaitForSeconds(0.25f);
		buttons[but].color = myColor;
		yield return new WaitForSeconds(0.25f);
		buttons[but].color = Color.red;
		yield return new WaitForSeconds(0.25f);
		buttons[but].color = myColor;
		yield return new WaitForSeconds(0.25f);
		buttons[but].color = Color.red;
		yield return new WaitForSeconds(0.25f);
		buttons[but].color = myColor;
		
	}

	public void GetVolue()
	{

	}

	/// <summary>
	/// Level n closes the first n stars of its track's block, and stars are never reopened. A level
	/// outside 0-5 leaves the price label unchanged, and one above 5 would close stars in the next
	/// block.
	/// </summary>
	public void UpdateStars()
	{
		// With moreTimeDoubleC at 3, stars 0-2 close; with moreTimeMagnet at 2, stars 5 and 6
		// close.
		if(moreTimeDoubleC>0) for(int i=0;i<moreTimeDoubleC;i++)
			{ 
				stars[i].sprite = closedStar;
			}
		if(moreTimeMagnet>0) for(int i=5;i<5+moreTimeMagnet;i++)stars[i].sprite = closedStar;
		if(moreTimeShield>0) for(int i=10;i<10+moreTimeShield;i++)stars[i].sprite = closedStar;
		if(moreStartT>0) for(int i=15;i<15+moreStartT;i++)stars[i].sprite = closedStar;
		if(delayDropM>0) for(int i=20;i<20+delayDropM;i++)stars[i].sprite = closedStar;
		if(chanceDoubleC>0) for(int i=25;i<25+chanceDoubleC;i++)stars[i].sprite = closedStar;
		if(chanceMagnet>0) for(int i=30;i<30+chanceMagnet;i++)stars[i].sprite = closedStar;
		if(chanceShield>0) for(int i=35;i<35+chanceShield;i++)stars[i].sprite = closedStar;
		switch(moreTimeDoubleC)
		{
			case 0: buttons[0].text = "500"; break; 
			case 1: buttons[0].text = "1500"; break;
			case 2: buttons[0].text = "5000"; break;
			case 3: buttons[0].text = "15000"; break;
			case 4: buttons[0].text = "45000"; break;
			case 5: buttons[0].text = "-----"; break;
		}
		switch(moreTimeMagnet)
		{
			case 0: buttons[1].text = "500"; break; 
			case 1: buttons[1].text = "1500"; break;
			case 2: buttons[1].text = "5000"; break;
			case 3: buttons[1].text = "15000"; break;
			case 4: buttons[1].text = "45000"; break;
			case 5: buttons[1].text = "-----"; break;
		}
		switch(moreTimeShield)
		{
			case 0: buttons[2].text = "500"; break; 
			case 1: buttons[2].text = "1500"; break;
			case 2: buttons[2].text = "5000"; break;
			case 3: buttons[2].text = "15000"; break;
			case 4: buttons[2].text = "45000"; break;
			case 5: buttons[2].text = "-----"; break;
		}
		switch(moreStartT)
		{
			case 0: buttons[3].text = "500"; break; 
			case 1: buttons[3].text = "1500"; break;
			case 2: buttons[3].text = "5000"; break;
			case 3: buttons[3].text = "15000"; break;
			case 4: buttons[3].text = "45000"; break;
			case 5: buttons[3].text = "-----"; break;
		}
		switch(delayDropM)
		{
			case 0: buttons[4].text = "500"; break; 
			case 1: buttons[4].text = "1500"; break;
			case 2: buttons[4].text = "5000"; break;
			case 3: buttons[4].text = "15000"; break;
			case 4: buttons[4].text = "45000"; break;
			case 5: buttons[4].text = "-----"; break;
		}
		switch(chanceDoubleC)
		{
			case 0: buttons[5].text = "500"; break; 
			case 1: buttons[5].text = "1500"; break;
			case 2: buttons[5].text = "5000"; break;
			case 3: buttons[5].text = "15000"; break;
			case 4: buttons[5].text = "45000"; break;
			case 5: buttons[5].text = "-----"; break;
		}
		switch(chanceMagnet)
		{
			case 0: buttons[6].text = "500"; break; 
			case 1: buttons[6].text = "1500"; break;
			case 2: buttons[6].text = "5000"; break;
			case 3: buttons[6].text = "15000"; break;
			case 4: buttons[6].text = "45000"; break;
			case 5: buttons[6].text = "-----"; break;
		}
		switch(chanceShield)
		{
			case 0: buttons[7].text = "500"; break; 
			case 1: buttons[7].text = "1500"; break;
			case 2: buttons[7].text = "5000"; break;
			case 3: buttons[7].text = "15000"; break;
			case 4: buttons[7].text = "45000"; break;
			case 5: buttons[7].text = "-----"; break;
		}
	}

	public void  addCoins()
	{
		// Sets the balance to exactly 10000 rather than adding to it, and only in PlayerPrefs; the
		// shown count stays the same until the next purchase.
		PlayerPrefs.SetInt("Coins",10000);
	}

	/// <summary>
	/// Writes all eight levels again on quit, repeating the values each purchase already saved.
	/// </summary>
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("moreTimeMagnet",moreTimeMagnet);
		PlayerPrefs.SetInt("moreTimeDoubleC",moreTimeDoubleC);
		PlayerPrefs.SetInt("moreTimeShield",moreTimeShield);
		PlayerPrefs.SetInt("moreStartT",moreStartT);
		PlayerPrefs.SetInt("delayDropM",delayDropM);
		PlayerPrefs.SetInt("chanceMagnet",chanceMagnet);
		PlayerPrefs.SetInt("chanceDoubleC",chanceDoubleC);
		PlayerPrefs.SetInt("chanceShield",chanceShield);
	}
}
