/*
 * Drives the settings panel. Start mirrors the saved "Sound" and "Vibro" flags into on/off icons,
 * SoundOnOff pauses audio and saves the choice, and ShowSetting starts a fill animation that
 * Update plays on bgSetting.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
	public UnityEngine.UI.Image bgSetting;
	public GameObject info;
	public GameObject help;
	public GameObject soundOn;
	public GameObject soundOff;
	public GameObject vibroOn;
	public GameObject vibroOff;
	public UnityEngine.UI.Button setting;
	float t=0;

	void Start()
	{
		// Sound 0 means on but Vibro 0 means off, so the two saved flags read in opposite ways.
		if(PlayerPrefs.GetInt("Sound")==0) {soundOn.SetActive(true); soundOff.SetActive(false);}
		else {soundOn.SetActive(false);soundOff.SetActive(true);}

		if(PlayerPrefs.GetInt("Vibro")==0){vibroOn.SetActive(false);vibroOff.SetActive(true);} 
		else {vibroOn.SetActive(true);vibroOff.SetActive(false);}

	}
	void Update()
	{
		// A positive t fills the panel from 0.1 up to 1. A negative t starts at 0.9 fill and
		// empties it, then hides the panel. Zero means idle.
		if(t>0)
		{
			t+=Time.deltaTime*2f;
			bgSetting.fillAmount = t;
			if(t>=1)t=0;

		}
		if(t<0)
		{
			t-=Time.deltaTime*2f;
			bgSetting.fillAmount = t+1;
			if(t<=-1) {bgSetting.gameObject.SetActive(false);t=0;}
		}

	}

	public void SoundOnOff(bool b)
	{
		if(b)
		{
			AudioListener.pause = false;
			Camera.main.GetComponent<AudioListener>().enabled = true;
			PlayerPrefs.SetInt("Sound",0);
		}
		else
		{
			AudioListener.pause = true;
			Camera.main.GetComponent<AudioListener>().enabled = false;
			PlayerPrefs.SetInt("Sound",1);
		}
	}

	public void ShowSetting()
	{
		if(bgSetting.gameObject.activeSelf) {t = -0.1f;}
		else if(!bgSetting.gameObject.activeSelf) {bgSetting.gameObject.SetActive(true); t = 0.1f;}
	}
}
