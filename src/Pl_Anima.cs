/*
 * Drives the menu rider with a float t used as a timeline: set ranges of t play the intro ride,
 * the exit ride, and camera zooms into and out of customization, and NextStage jumps t into a
 * range. Each frame either the sliders or a preset palette recolor one material slot of the rider,
 * bike or wheels. Colors are loaded from PlayerPrefs at Start and saved when customization ends,
 * under the keys PlayerListener reads in the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pl_Anima : MonoBehaviour {

	public GameObject Pl, Bk, Wh1,Wh2;
	// golobal referense on UI object
	public Image showColorPro,showColorCas;
	
	bool playerSelected;
	bool colorChange;
	bool pro;
	/// <summary>
	/// Selected material slot; on the bike side values 0 to 9 index the bike's materials and 10 and
	/// up index the wheels' materials at slot-10, so slot 12 edits wheel material 2.
	/// </summary>
	int  slotMat;
	/// <summary>
	/// Timeline clock; only 0 to 3, 4 to 7, 8 to 10 and 11 to 14 are animated, and t parks at 3, 7,
	/// 10 or 14 where no block runs until NextStage moves it.
	/// </summary>
	float t;
	public Slider [] pl_Sliders;
	public Color [] myColors;
	Color curentColor;
	int colorIndex;
	
	void Start ()
	{
		//Check! saved settings
		if(PlayerPrefs.HasKey("PlayerColor0x"))
		{
		LoadData();
		}
	
	animation["Idle"].speed = 0.3f;
	animation["Ride_1"].speed = 0.7f;
	animation["Ride_2"].speed = 0.6f;
	
	playerSelected = true;
	
	// Sliders start at the rider's first material color, which also becomes the fallback
	// curentColor.
	Vector4 temp = Pl.renderer.materials[0].color;
	pl_Sliders[0].value = temp.x; pl_Sliders[1].value = temp.y; pl_Sliders[2].value = temp.z;
	
	curentColor = temp;
	}
	
	void Update () 
	{
	// here we catch delta time for animation developing our player
		if(t < 3)
		{
		t += Time.deltaTime;
		
			// = 'Ride' 
			if(t > 1 && t < 2.7f)
			{
			Wh1.transform.Rotate(Vector3.right * Time.deltaTime * 300);
			Wh2.transform.Rotate(Vector3.right * Time.deltaTime * 300);
			transform.Translate(Vector3.forward * Time.deltaTime);
				if(animation.isPlaying == false)
				{
				animation.Play("Ride_2");
				}
			}
			// = 'Stop' 
			else if(t > 2.7f)
			{
			animation.CrossFade("Idle");
			t = 3.0f;
			}
		}
	
		if(t >= 4 && t < 7)  
		{
		t += Time.deltaTime;
		// Lerp by deltaTime*1.5 covers a fraction of the remaining distance each frame, so the
		// move eases in rather than arriving at a fixed time.
		transform.position = Vector3.Lerp(transform.position,new Vector3(-0.06f,0.75f,1.95f),Time.deltaTime * 1.5f);
		
			// = 'Ride'
			if(t > 4.0f && t <= 5.0f)
			{
			animation.CrossFade("Ride_1");
			}
			else if(t > 5.0f && t < 5.1f) // =' transition ride to bravo'
			{
			animation.CrossFade("Ride_2");
			}
			// = 'Bravo
			else if(t > 5.2f)
			{
			// Entered at t = 4, this fires after roughly 1.2 seconds of the exit ride.
			Destroy(gameObject);
			t = 7.0f;
			}
		}
		
		
		if(t >= 8 && t < 10) 
		{
		t += Time.deltaTime;
		// The rider is pinned to a fixed spot while the field of view eases toward 25, and after
		// about a second t parks at 10.
		transform.position = new Vector3(0.392f,0.76f,-10.06f);
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView,25,Time.deltaTime * 5);
			if(t > 9)
			{
			t = 10;
			}
		}
		
		// when we got to the shop
		if(t >= 11 && t < 14) 
		{
		t += Time.deltaTime;
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView,60,Time.deltaTime * 5);
			if(t > 13)
			{
			t = 14;
			}
		}
		
	// we got touch on slider
	 if(pro)
		{
		// change material color
			if(playerSelected == true)
			{
			// In slider mode the selected slot follows the three sliders as RGB with full alpha,
			// every frame.
			Pl.renderer.materials[slotMat].color = new Vector4(pl_Sliders[0].value,pl_Sliders[1].value,
			pl_Sliders[2].value,1.0f);
			}
			else if(playerSelected == false)
			{
				if(slotMat < 10)
				{
				Bk.renderer.materials[slotMat].color = new Vector4(pl_Sliders[0].value,pl_Sliders[1].value,
				pl_Sliders[2].value,1.0f);
				}
				
				if(slotMat > 9)
				{
				Wh1.renderer.materials[ slotMat-10].color = new Vector4(pl_Sliders[0].value,pl_Sliders[1].value,
				pl_Sliders[2].value,1.0f);
				Wh2.renderer.materials[ slotMat-10].color = new Vector4(pl_Sliders[0].value,pl_Sliders[1].value,
				pl_Sliders[2].value,1.0f);
				}
			}
		// parralel set color pannel
		showColorPro.color = new Vector4(	pl_Sliders[0].value,
											pl_Sliders[1].value,
											pl_Sliders[2].value,
			1);
		}
			
		else 
		{
			// Outside slider mode the selected slot shows curentColor, picked from the palette by
			// GetColor or read from the material by GetItem.
			if(playerSelected == true)
			{
			Pl.renderer.materials[slotMat].color = curentColor;
			}
			else if(playerSelected == false)
			{
				if(slotMat < 10)
				{		
				Bk.renderer.materials[slotMat].color = curentColor;
				}
				
				if(slotMat > 9)
				{		
				Color32 temp2 = curentColor;
				temp2.a=255;
				Wh1.renderer.materials[slotMat-10].color = temp2;
				Wh2.renderer.materials[slotMat-10].color = temp2;
				}
			}
		Color fol = curentColor;
		fol.a= 255;
		showColorCas.color = fol;
		}
		
	// custom menuprocessed
	if(colorChange == true)
		{
			if(Input.touchCount >=1) 
			{
			Vector2 vTouch = Input.GetTouch(0).deltaPosition;
			
			// position exception
			Vector2 pos = Input.GetTouch(0).position;
				// Touches in the bottom seventh of the screen do not turn the model; elsewhere a
				// 30-pixel horizontal drag turns it 10 degrees.
				if(pos.y > Screen.height /7)
				{
				transform.eulerAngles = new Vector3(0.0f, transform.eulerAngles.y- vTouch.x/3, 0.0f);
				}
			}
			else
			{
			transform.Rotate(Vector3.up * Time.deltaTime * 20);
			}
		}
	}
	
	//check! parrent goBtn and dropBtn
	public void GoPro(bool b)
	{
	pro = b;
	}
	
	// have 2 button for select what we want seeing : player or bmx
	public void GoPl()
	{
	playerSelected = true;
	}
	
	public void GoBk()
	{
	playerSelected = false;
	}
	
	// Set curent color for player
	public void GetColor(bool b)
	{
		// from previus
		if(b == true)
		{
		colorIndex += 1;
		}
		else
		{
		colorIndex -= 1;
		}
		//change and set curent color
		if(playerSelected == true && slotMat == 1)
		{
			if(colorIndex >= 25)
			{
			colorIndex = 20;
			}
			if(colorIndex <= 19)
			{
			colorIndex = 24;
			}
		curentColor = myColors[colorIndex];
		}
		else
		{
			if(colorIndex >= 20)
			{
			colorIndex = 0;
			}
			if(colorIndex <= -1)
			{
			colorIndex = 19;
			}
		curentColor = myColors[colorIndex];
		}
		
	}
	// when we create any slot item in menu, we instantly get color this menu
	public void GetItem(int slot)
	{
		// In slider mode the sliders load the slot's current material color so editing starts from
		// it; otherwise that color becomes curentColor and the preview swatch.
		if(pro) 
		{
			if(playerSelected == true)
			{
			Vector4 temp = Pl.renderer.materials[slot].color;
			pl_Sliders[0].value = temp.x; 
			pl_Sliders[1].value = temp.y; 
			pl_Sliders[2].value = temp.z;
			}
			else if(playerSelected == false)
			{
				if(slot < 10)
				{
				Vector4 temp2 = Bk.renderer.materials[slot].color;
				pl_Sliders[0].value = temp2.x; 
				pl_Sliders[1].value = temp2.y; 
				pl_Sliders[2].value = temp2.z;
				}
				
				if(slot > 9)
				{
				Vector4 temp2 = Wh1.renderer.materials[slot-10].color;
				pl_Sliders[0].value = temp2.x; 
				pl_Sliders[1].value = temp2.y; 
				pl_Sliders[2].value = temp2.z;
				}
			}
		slotMat = slot;
		}
		else
		{
			if(playerSelected == true)
			{
			curentColor = Pl.renderer.materials[slot].color;
			}
			else if(playerSelected == false)
			{
				if(slot < 10)
				{
				curentColor = Bk.renderer.materials[slot].color;	
				}
				else if(slot > 9)
				{		
				curentColor = Wh1.renderer.materials[slot-10].color;
				}
			}
		Color fol = curentColor;
		fol.a= 255;
		showColorCas.color = fol;	
		slotMat = slot;
		}
	}
	
	// when we start game inwhole time, we check! change color, and we save this color
	// when we out from menu and destroy 'Player object' we er setting all saved settings
	// in any next game
	
		void LoadData()
		{
			// Player materials 2 and 5 and bike materials 3 and 8 are skipped, as in SaveData, so
			// they keep their own colors; alpha is set to 1.
			for(int i = 0; i < 8; i++)
			{
				if(i == 2 || i == 5)
				{
				continue;
				}
			Vector4 temp = new Vector4
			(PlayerPrefs.GetFloat("PlayerColor" + i + "x"),PlayerPrefs.GetFloat("PlayerColor" + i + "y"),PlayerPrefs.GetFloat("PlayerColor" + i + "z"),1);
			Pl.renderer.materials[i].color = temp;
			}
			
			for(int i = 0; i < 10; i++)
			{
				if(i == 3 || i == 8)
				{
				continue;
				}
			Vector4 temp = new Vector4
			(PlayerPrefs.GetFloat("BikeColor" + i + "x"),PlayerPrefs.GetFloat("BikeColor" + i + "y"),PlayerPrefs.GetFloat("BikeColor" + i + "z"),1);
			Bk.renderer.materials[i].color = temp;
			}
			
			for(int i = 0; i < 3; i++)
			{
			Vector4 temp = new Vector4
			(PlayerPrefs.GetFloat("WheelColor" + i + "x"),PlayerPrefs.GetFloat("WheelColor" + i + "y"),PlayerPrefs.GetFloat("WheelColor" + i + "z"),1);
			Wh1.renderer.materials[i].color = temp;
			Wh2.renderer.materials[i].color = temp;
			}
		}
	
	/// <summary>
	/// Writes x, y and z of each material under keys such as PlayerColor0x, whose presence Start
	/// and PlayerListener check before loading.
	/// </summary>
	void SaveData()
	{
	for(int i = 0; i < 8; i++)
			{
				if(i == 2 || i == 5)
				{
				continue;
				}
			Vector4 temp =Pl.renderer.materials[i].color;
			PlayerPrefs.SetFloat("PlayerColor" + i + "x", temp.x);
			PlayerPrefs.SetFloat("PlayerColor" + i + "y", temp.y);
			PlayerPrefs.SetFloat("PlayerColor" + i + "z", temp.z);
			}
			
			for(int i = 0; i < 10; i++)
			{
				if(i == 3 || i == 8)
				{
				continue;
				}
			Vector4 temp =Bk.renderer.materials[i].color;
			PlayerPrefs.SetFloat("BikeColor" + i + "x", temp.x);
			PlayerPrefs.SetFloat("BikeColor" + i + "y", temp.y);
			PlayerPrefs.SetFloat("BikeColor" + i + "z", temp.z);
			}
			
			for(int i = 0; i < 3; i++)
			{
			Vector4 temp =Wh1.renderer.materials[i].color;
			PlayerPrefs.SetFloat("WheelColor" + i + "x", temp.x);
			PlayerPrefs.SetFloat("WheelColor" + i + "y", temp.y);
			PlayerPrefs.SetFloat("WheelColor" + i + "z", temp.z);
			}
	}
	
	// for x = change menu, we get command from 'Menucontroll'  , we going from menu to shop, shop to game
	public void NextStage(float x)
	{
		// 8 enters customization and enables touch rotation; 11 leaves it, resets the rotation and
		// saves the colors before t jumps to the zoom-out range.
		if( x == 8)
		{
		colorChange = true;
		}
		
		if( x == 11)
		{
		transform.localEulerAngles = Vector3.zero;
		colorChange = false;
		SaveData();
		}
		t = x;
	}
}
