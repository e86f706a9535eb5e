/*
 * Runs an endless forward runner in which a chain of road cells, each 6 units long, is built ahead
 * of the player, filled with obstacles, coins, hatches and power-ups, and deleted behind the
 * player. StartGame builds the first cells and sets preStartGame. Update then calls GoGameStart
 * every frame to swing the camera into place, and once the intro ends it sets gameOn and calls
 * CreatePlayer. While gameOn is set, Update moves the player, tests pickups and hatches against
 * each cell's object lists, and extends the chain. DoRagDoll ends a run: it replaces the player,
 * saves coins and best distance to PlayerPrefs, fills the end menu and may show an ad.
 */
using UnityEngine;

using UnityEngine.UI;

using System;

using System.Collections.Generic;

using UnityEngine.Advertisements;

using System.Collections;

using Random = UnityEngine.Random;



public class MainScript : MonoBehaviour

{



	/// <summary>
	/// Spawned by DoRagDoll in place of the rider when a run ends by a crash or a hatch, then
	/// pushed by a physics force.
	/// </summary>
	public GameObject ragdollPrefab;

	/// <summary>
	/// Instantiated by CreatePlayer as the rider, and reused by DoRagDoll as a still figure playing
	/// "Idle" when time runs out.
	/// </summary>
	public GameObject playerPrefab;
    /// <summary>
    /// Thrown by DropPaper on a horizontal swipe and destroyed 3 seconds later.
    /// </summary>
    public GameObject mailPaper;

	/// <summary>
	/// Cell prefabs chosen by CreateCellModel from enCellType. ClearW is used for Run cells and for
	/// the start cell, LedgeLeft uses RightBlockW, and LedgeRight uses LeftBlockW.
	/// </summary>
	public GameObject ClearW;

	public GameObject CrossRoadW;

	public GameObject LeftBlockW;

	public GameObject RightBlockW;

	public GameObject LeftHouseW;

	public GameObject RightHouseW;

	public GameObject TwoHouseW;

	/// <summary>
	/// Prefab for BridgeCell cells.
	/// </summary>
	public GameObject WtoC;


		/// <summary>
		/// Decoration placed by CreateSceneryDelay at x 0.81. It is not one of the hatches that
		/// UpdateMines tests.
		/// </summary>
		public GameObject roadLuk;
		public GameObject goldCoin;
		/// <summary>
		/// CreateSceneryDelay picks an index with Random.Range(0, 8), so this array needs at least
		/// 8 entries.
		/// </summary>
		public GameObject[] trees;

		/// <summary>
		/// Index 0 is double coins, 1 is magnet and 2 is shield, matching CreateDouble,
		/// CreateMagnet and CreateShield.
		/// </summary>
		public GameObject[] bonuses;
		/// <summary>
		/// Hatches that end the run when the player comes within 0.25 units of one, unless the
		/// shield is active.
		/// </summary>
		public GameObject roadHatch;

	public Transform myCam;
	/// <summary>
	/// DoRagDoll also writes dieReason into index 3, so the array needs four entries.
	/// </summary>
	public Text[] scoreTimeDistance;
		//0 - coinst,1 - time,2-distance
		public GameObject pausew;
		/// <summary>
		/// Set while the throw cooldown runs; DelayDrop clears it, and until then UpdatePlayer
		/// ignores swipes.
		/// </summary>
		bool dropMail;
		/// <summary>
		/// Set by StartGame. While it is set and gameOn is not, Update runs the camera intro in
		/// GoGameStart.
		/// </summary>
		bool preStartGame;
	bool gameOn;

		/// <summary>
		/// Power-up flags. Each timer is set to 7 seconds plus an upgrade bonus on pickup, and
		/// UpdatePlayer counts it down.
		/// </summary>
		bool _magnet, _doubleCoins, vibration;
		public bool _shieldon;
		/// <summary>
		/// delayDropMail is how much the upgrade takes off the 0.7 second throw cooldown, as set by
		/// DelayDrop.
		/// </summary>
		float _timeShield,_timeMagnet,_timeDoubleCoins,delayDropMail;
		int _coinMultiplier;

		/// <summary>
		/// Seconds left in the run. It starts at 60 + 2 × moreStartT, and the run ends when it
		/// reaches 0.
		/// </summary>
		public float timeRun;
	GameObject player;
	GameObject playerRagDoll;

	/// <summary>
	/// The cell under the player, advanced along NeighbourN by UpdatePlayer. CreateNewCellsIfNeeded
	/// uses its index to decide when to build and trim cells.
	/// </summary>
	stCell playerCell;
	/// <summary>
	/// Grows by deltaTime × run speed; CreateNewCellsIfNeeded builds nothing until it passes 0.35.
	/// </summary>
	float playerTimer;

		public string dieReason = string.Empty;
	/// <summary>
	/// distanceRun is the player's z position truncated to whole units. The best value is loaded
	/// from and saved to PlayerPrefs.
	/// </summary>
	long distanceRun=0, distanceRunBest=0;

	/// <summary>
	/// Reset to 0.6 by CreatePlayer, raised 0.002 per second and clamped to 0..3. It scales both
	/// forward motion and animation speed.
	/// </summary>
	public float playerRunSpeed = 0.6f;

	int coinsCollected = 0;
	/// <summary>
	/// Copy of the run's coins. AdsReward adds it to the saved total again if a rewarded video
	/// finishes.
	/// </summary>
	int coinsReward;

		/// <summary>
		/// Smoothed accelerometer tilt, applied each frame as sideways movement.
		/// </summary>
		float sidePos;

		/// <summary>
		/// Counts ended runs; on the third, if an ad is ready, ShowAd runs and the count resets.
		/// </summary>
		int adsDelay;
		//Sounds
		public AudioClip CoinCollect;
		public AudioClip fallAudio;
		public AudioClip bonusAudio;
		public AudioClip dropPaperAudio;

		public UpgradesList uL;
		public MenuControll mCo;
	public GPS myGPS;

	private const string MY_BANNERS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	/// <summary>
	/// Set by the interstitial loaded event and cleared by the opened event; ShowAd checks it
	/// before showing.
	/// </summary>
	bool IsInterstisialsAdReady;

	/// <summary>
	/// One road segment, doubly linked: NeighbourN is the cell 6 units ahead and NeighbourS the one
	/// behind. Each list holds the objects spawned for the cell so they are destroyed with it.
	/// Visited marks cells the player has reached, and only those are trimmed.
	/// </summary>
	[System.Serializable]

	public class stCell
	{

		public Vector3 CellPosition;

		public enCellType CellType;

		public GameObject CellModel;

		public stCell NeighbourN, NeighbourS;

			public GameObject DecoN, DecoS;

			public List<GameObject> decorate = new List<GameObject>();

			public List<GameObject> coinsList = new List<GameObject>();

			public List<GameObject> hatchList = new List<GameObject>();

			public List<GameObject> shieldList = new List<GameObject>();

			public List<GameObject> magnetList = new List<GameObject>();

			public List<GameObject> dcList = new List<GameObject>();

			public bool Visited;



			/// <summary>
			/// Both links start null; CreateNextCell wires them as cells are appended.
			/// </summary>
			public stCell(Vector3 cellPosition, enCellType cellType)

		{



			CellPosition = cellPosition;

			CellType = cellType;



			NeighbourN = null;

			NeighbourS = null;



		}

	};



	/// <summary>
	/// Ordered from oldest to newest, so index 0 is the earliest cell still alive and the last
	/// entry is the front of the road.
	/// </summary>
	List<stCell> my_cells = new List<stCell>();

	/// <summary>
	/// Number of cells one CreateNextCell chain appends. Starting at count 0, it adds a cell and
	/// recurses with 1, adds another and recurses with 2, then stops, giving two new cells.
	/// </summary>
	int maxCells = 2;



	// Use this for initialization

	void Start()

	{

			// PlayerPrefs.GetInt returns 0 for a missing key, so on first launch vibration is off
			// and the best distance is 0.
			SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();

			SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
			
			SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
			
			SA_Singleton<AndroidAdMobController>.instance.SetGender(GoogleGender.Male);
			
			SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment(false);
			
			// The loaded and opened events keep IsInterstisialsAdReady in step with the
			// interstitial's state.
			SA_Singleton<AndroidAdMobController>.instance.addEventListener(AndroidAdMobController.INTERSTITIAL_AD_LOADED, OnInterstisialsLoaded);
			SA_Singleton<AndroidAdMobController>.instance.addEventListener(AndroidAdMobController.INTERSTITIAL_AD_OPENED, OnInterstisialsOpen);


			SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
			if (PlayerPrefs.GetInt("Vibro") == 0)
			{
				vibration = false;
			}
			else
			{
				vibration = true;
			}
			distanceRunBest = PlayerPrefs.GetInt("BestDistance");

	}

		/// <summary>
		/// Gameplay updates need the player, which only CreatePlayer creates. Before that, once
		/// StartGame has run, each frame advances the camera intro instead.
		/// </summary>
		void Update()
		{
			
			if (gameOn)
			{
				
				UpdatePlayer();
				if (player != null)
				{
					UpdateCoins();
					UpdateMines();
					UpdateShields();
					UpdateDoubleCoins();
					UpdateMagnets();
					CreateNewCellsIfNeeded(false);
				}
				
			}

			if (!gameOn && preStartGame)
			{
				GoGameStart();
			}
		}

		void LateUpdate(){

			// Passes the current run distance to the GPS component every frame, after Update has
			// changed it.
			myGPS.distance = distanceRun;
		}

		void OnInterstisialsLoaded() {

			IsInterstisialsAdReady = true;

		}
		
		void OnInterstisialsOpen() {

			IsInterstisialsAdReady = false;

		}

	/// <summary>

	/// Makes sure that there are enough cells ahead of the player...

	/// </summary>

	/// <param name="ForceCreate">If set to <c>true</c> force create.</param>

	void CreateNewCellsIfNeeded(bool ForceCreate)

	{
		

			// && binds tighter than ||, so this reads as (index ≥ half the list and timer > 0.35)
			// or ForceCreate. For example, with 5 cells Count/2 is 2, so building starts once the
			// player stands on index 2 or later.
			if (my_cells.IndexOf (playerCell) >= (my_cells.Count / 2) && playerTimer > 0.35f || ForceCreate)

			{
				
				

				// Cells at index startCount and above are the ones CreateNextCell just appended,
				// and the loop below fills only those.
				int startCount = my_cells.Count;



				//Create cells ahead of the player

				CreateNextCell (my_cells[my_cells.Count - 1], 0);



				//Loop through most recent cells

				for (int i = startCount; i < my_cells.Count; i++) {
						
						// Order matters here. CreateObstacle sets CellType before CreateCellModel
						// picks the prefab, and CreateMine then sees the final type. The delayed
						// coin coroutine reads the type after it is set too. The newest cell has
						// no NeighbourN yet, so CreateObstacle always leaves it as Run.
						StartCoroutine(CreateSceneryDelay(my_cells[i]));

						CreateObstacle(my_cells[i]);

					CreateCellModel (my_cells[i]);
						CreateMine(my_cells[i]);

						StartCoroutine(CreateCoinsDelay(my_cells[i]));
						CreateShield(my_cells[i]);
						CreateMagnet(my_cells[i]);
						CreateDouble(my_cells[i]);
						
				}



				//If not forced created (means the game is restarting)

				//try to delete old cells to make the game faster

				if (!ForceCreate) {
						// Walks back from the player's cell. Removing at index i only shifts
						// entries above i, which the descending loop has already passed.
						for (int i = my_cells.IndexOf (playerCell); i >= 0; i--) {

								//Can't deleted cells behind the playerCell and the player...

								if (my_cells [i].Visited && playerCell != my_cells [i]) {
										for(int s = my_cells[i].decorate.Count - 1; s >= 0; s--){
												// Decorations and coins are destroyed after a short
												// delay (0.1 s and 0.2 s); the other objects go at
												// once.
												Destroy(my_cells[i].decorate[s], 0.1f);
										}
										my_cells[i].decorate.Clear();
										my_cells[i].decorate.TrimExcess();

										for(int c = my_cells[i].coinsList.Count - 1; c >= 0; c--){
												Destroy(my_cells[i].coinsList[c], 0.2f);
										}
										my_cells[i].coinsList.Clear();
										my_cells[i].coinsList.TrimExcess();

										for(int h = my_cells[i].hatchList.Count - 1; h >= 0; h--){
												Destroy(my_cells[i].hatchList[h]);
										}
										my_cells[i].hatchList.Clear();
										my_cells[i].hatchList.TrimExcess();

										for(int hs = my_cells[i].shieldList.Count - 1; hs >= 0; hs--){
										Destroy(my_cells[i].shieldList[hs]);
										}
										my_cells[i].shieldList.Clear();
										my_cells[i].shieldList.TrimExcess();

											for(int hm = my_cells[i].magnetList.Count - 1; hm >= 0; hm--){
												Destroy(my_cells[i].magnetList[hm]);
											}
											my_cells[i].magnetList.Clear();
											my_cells[i].magnetList.TrimExcess();

											for(int hdc = my_cells[i].dcList.Count - 1; hdc >= 0; hdc--){
												Destroy(my_cells[i].dcList[hdc]);
											}
											my_cells[i].dcList.Clear();
											my_cells[i].dcList.TrimExcess();

											Destroy(my_cells[i].CellModel);
										my_cells.RemoveAt(i);

								}

						}
				}

			}

	}

	/// <summary>
	/// Scans every cell's coins from back to front so RemoveAt does not skip entries. Coins within
	/// 0.3 units are collected. With the magnet on, coins within 2 units are pulled each frame
	/// toward a point 0.5 ahead of the player, at rate 5 × deltaTime.
	/// </summary>
	void UpdateCoins(){
		if (player == null){
			return;
		}
		for(int c = 0; c < my_cells.Count; c++){
			for(int i = my_cells[c].coinsList.Count - 1; i >= 0; i--){
				if (Vector3.Distance(my_cells[c].coinsList[i].transform.position, player.transform.position) < 0.3f){
					AudioSource.PlayClipAtPoint(CoinCollect, player.transform.position);
					Destroy(my_cells[c].coinsList[i]);
					my_cells[c].coinsList.RemoveAt(i);
					// The multiplier is 1 normally and 2 while double coins is active. CreatePlayer
					// resets it, and UpdateDoubleCoins sets it to 2.
					coinsCollected += _coinMultiplier;
					// Format "#" renders zero as an empty string, so the zero case writes "0"
					// explicitly.
					if (coinsCollected > 0){
						scoreTimeDistance[0].text = coinsCollected.ToString("#");
					}
					else if (coinsCollected < 1){
						scoreTimeDistance[0].text = "0";
					}
				}
				else if (Vector3.Distance(my_cells[c].coinsList[i].transform.position, player.transform.position) < 2.0f && _magnet){
						my_cells[c].coinsList[i].transform.position = Vector3.Lerp(my_cells[c].coinsList[i].transform.position,player.transform.position + Vector3.forward* 0.5f, Time.deltaTime * 5.0f);
				}
			}
		}

	}

		/// <summary>
		/// Picking up a shield within 0.3 units sets its timer to 7 + moreTimeShield seconds. A
		/// second pickup overwrites the remaining time rather than adding to it.
		/// </summary>
		void UpdateShields(){
			if (player == null){
				return;
			}
			for(int c = 0; c < my_cells.Count; c++){
				for(int i = my_cells[c].shieldList.Count - 1; i >= 0; i--){
					
					if (Vector3.Distance(my_cells[c].shieldList[i].transform.position, player.transform.position) < 0.3f){

					AudioSource.PlayClipAtPoint(bonusAudio, player.transform.position);	
						Destroy(my_cells[c].shieldList[i]);
						my_cells[c].shieldList.RemoveAt(i);
						_shieldon = true;
						_timeShield = 7 + uL.moreTimeShield;
						mCo.GoShield(_timeShield);
					}
				}

		}
	}

		/// <summary>
		/// On pickup, the coin counter turns green and the multiplier becomes 2; UpdatePlayer
		/// restores white and 1 when the timer runs out.
		/// </summary>
		void UpdateDoubleCoins(){
			if (player == null){
				return;
			}
			for(int c = 0; c < my_cells.Count; c++){
				for(int i = my_cells[c].dcList.Count - 1; i >= 0; i--){
					
					if (Vector3.Distance(my_cells[c].dcList[i].transform.position, player.transform.position) < 0.3f){
						AudioSource.PlayClipAtPoint(bonusAudio, player.transform.position);	
						Destroy(my_cells[c].dcList[i]);
						my_cells[c].dcList.RemoveAt(i);
						_doubleCoins = true;
						scoreTimeDistance[0].color = Color.green;
						_coinMultiplier = 2;
						_timeDoubleCoins = 7 + uL.moreTimeDoubleC;
						mCo.GoDoubleCoins(_timeDoubleCoins);
					}
				}
				
			}
		}

		void UpdateMagnets(){
			if (player == null){
				return;
			}
			for(int c = 0; c < my_cells.Count; c++){
				for(int i = my_cells[c].magnetList.Count - 1; i >= 0; i--){
					
					if (Vector3.Distance(my_cells[c].magnetList[i].transform.position, player.transform.position) < 0.3f){
						
						AudioSource.PlayClipAtPoint(bonusAudio, player.transform.position);	
						Destroy(my_cells[c].magnetList[i]);
						my_cells[c].magnetList.RemoveAt(i);
						_magnet = true;
						_timeMagnet = 7 + uL.moreTimeMagnet;
						mCo.GoMagnet(_timeMagnet);
					}
				}
				
			}
		}

	/// <summary>
	/// Hatches are not removed on contact. With the shield on, DoRagDoll does nothing, so the
	/// player passes over.
	/// </summary>
	void UpdateMines(){
		if (player == null){
			return;
		}
		for(int c = 0; c < my_cells.Count; c++){
			for(int i = my_cells[c].hatchList.Count - 1; i >= 0; i--){
				if (Vector3.Distance(my_cells[c].hatchList[i].transform.position, player.transform.position) < 0.25f){
						dieReason = "Avoid the open hatches!";
						DoRagDoll(true, true, fallAudio, false);
				}
			}
		}
	}

	/// <summary>
	/// Resets per-run state for a new rider. playerCell is set to my_cells[0], so CreateCells must
	/// have run first. For example, moreStartT = 5 gives timeRun = 70 seconds.
	/// </summary>
	void CreatePlayer()
	{

		player = Instantiate(playerPrefab) as GameObject;
			myCam.transform.localPosition = player.transform.position;
		player.animation["Ride_1"].speed =playerRunSpeed*1.5f;
		player.animation["Ride_2"].speed = playerRunSpeed*0.5f;
		playerCell = my_cells[0];
			playerRunSpeed = 0.6f;
			distanceRun = 0;

			coinsCollected = 0;
			scoreTimeDistance[0].text = "0";
			scoreTimeDistance[0].color = Color.white;
			_shieldon = _magnet = _doubleCoins = false;
			timeRun = 60 + uL.moreStartT * 2;
			scoreTimeDistance[1].color = Color.white;
			_coinMultiplier = 1;
			mCo.GoGame();



		if (playerRagDoll != null)
			Destroy(playerRagDoll);

		player.animation.Play("Ride_1");
	}

	/// <summary>
	/// Forward movement is 6 × speed units per second. At 0.6 that is 3.6 units per second, so a
	/// 6-unit cell passes in about 1.7 seconds. Reaching the cap of 3 from 0.6 takes (3 − 0.6) /
	/// 0.002 = 1200 seconds.
	/// </summary>
	void UpdatePlayer()
	{



		if (player == null)

			return;

			playerRunSpeed += Time.deltaTime * 0.002f;
			playerRunSpeed = Mathf.Clamp(playerRunSpeed, 0.0f, 3.0f);
			


			player.animation["Ride_1"].speed =playerRunSpeed*1.5f;
			player.animation["Ride_2"].speed = playerRunSpeed*0.5f;

			// When no clip is playing, picks "Ride_1" 70% of the time and "Ride_2" otherwise.
			if(!player.animation.isPlaying){
				float r = Random.Range(0.0f,1.0f);
				if(r < 0.7f){
					player.animation.CrossFade("Ride_1");
					
					}
				else{
					player.animation.CrossFade("Ride_2");
					}
					
				}
			



			playerTimer += Time.deltaTime * playerRunSpeed;
			distanceRun = (long)player.transform.position.z;
			timeRun -= Time.deltaTime;

		// Cells start 6 units apart and the switch happens 5 units past a cell's origin, moving at
		// most one cell per frame.
		if (player.transform.position.z - playerCell.CellPosition.z >= 5.0f)

			playerCell = playerCell.NeighbourN;

	

		playerCell.Visited = true;

		if (playerCell == null)

			playerCell = my_cells[0];

			player.transform.Translate(Vector3.forward * playerRunSpeed*Time.deltaTime*6.0f);
			myCam.transform.Translate(Vector3.forward * playerRunSpeed*Time.deltaTime*6.0f);

			// A touch moved more than 1 pixel sideways in a frame counts as a swipe. It throws
			// mail to that side, then dropMail blocks further throws until DelayDrop clears it.
			if (Input.touchCount >= 1) {
					Vector2 gesture = Input.GetTouch(0).deltaPosition;

					if(!dropMail){
					if(gesture.x < -1 || gesture.x > 1){
							if(gesture.x < -1){
								player.animation.Play("Drop_Left");
							}
							else if(gesture.x > 1){
								player.animation.Play("Drop_Right");
							}
					DropPaper(gesture.x, gesture.y);
							StartCoroutine(DelayDrop());
							mCo.GoPaper(0.7f - delayDropMail);

						AudioSource.PlayClipAtPoint(dropPaperAudio,player.transform.position);
							dropMail = true;
					}
				}


				}

			// The target offset is accelerometer x divided by 7. A tilt of 0.7 approaches a
			// sideways move of 0.1 units per frame.
			sidePos = Mathf.Lerp(sidePos, Input.acceleration.x/7, Time.deltaTime*7);

			// Paused sets timeScale to 0.00001, which fails the 0.9 check, so tilt steering stops
			// while paused.
			if (Time.timeScale > 0.9f && playerRunSpeed > 0.1f) {
				player.transform.Translate (Vector3.right * sidePos);
			}
			else{
			player.transform.Translate(Vector3.right * 0.0f);
			}

			scoreTimeDistance[1].text = timeRun.ToString("#.#");
			scoreTimeDistance[2].text = distanceRun.ToString("#");

			if (timeRun <= 10){
				scoreTimeDistance[1].color = Color.red;
			}

			if (timeRun <= 0){
				dieReason = "Ran out of time!";
				DoRagDoll(true,true,null,true);
			}
			// The road edge is x = ±1.3. DoRagDoll ends the run here even with the shield on.
			if (player.transform.position.x <= -1.3f || player.transform.position.x >= 1.3f){

				dieReason = "Do not crash into fences!";
				DoRagDoll(true,true,fallAudio,false);
			}

		if (_shieldon) {
				_timeShield -= Time.deltaTime;
				if (_timeShield <= 0){
					_shieldon = false;
			}
		}

			if (_doubleCoins) {
				_timeDoubleCoins -= Time.deltaTime;
				if (_timeDoubleCoins <= 0){
					_coinMultiplier = 1;
					scoreTimeDistance[0].color = Color.white;
					_doubleCoins = false;
				}
			}

			if (_magnet) {
				_timeMagnet -= Time.deltaTime;
				if (_timeMagnet <= 0){
					_magnet = false;
				}
			}

			
	}

	/// <summary>
	/// Cooldown is 0.7 − delayDropM/15 seconds; for example, delayDropM = 3 gives 0.2 off, so 0.5
	/// seconds. UpdatePlayer shows the same value through mCo.GoPaper.
	/// </summary>
	IEnumerator DelayDrop(){
			float dD = uL.delayDropM/15f;
			delayDropMail = dD;
			yield return new WaitForSeconds(0.7f-dD);
			dropMail = false;
	}

	/// <summary>
	/// Runs the same cleanup as the trimming in CreateNewCellsIfNeeded, but for every cell
	/// regardless of Visited, then leaves an empty list.
	/// </summary>
	void DestroyAllCells()

	{



			for (int i = my_cells.Count -1 ; i >= 0; i--) {
					if(my_cells[i].decorate.Count > 0){
							for(int d = my_cells[i].decorate.Count - 1; d >= 0; d--){
									Destroy(my_cells[i].decorate[d], 0.1f);
							}
							my_cells[i].decorate.Clear();
							my_cells[i].decorate.TrimExcess();
					}
					if(my_cells[i].coinsList.Count > 0){
								for(int c = my_cells[i].coinsList.Count - 1; c >= 0; c--){
										Destroy(my_cells[i].coinsList[c], 0.2f);
								}
							my_cells[i].coinsList.Clear();
							my_cells[i].coinsList.TrimExcess();
					}
						if(my_cells[i].hatchList.Count > 0){
								for(int h = my_cells[i].hatchList.Count - 1; h >= 0; h--){
										Destroy(my_cells[i].hatchList[h]);
								}
							my_cells[i].hatchList.Clear();
							my_cells[i].hatchList.TrimExcess();
						}
						if(my_cells[i].shieldList.Count > 0){
							for(int s = my_cells[i].shieldList.Count - 1; s >= 0; s--){
								Destroy(my_cells[i].shieldList[s]);
							}
							my_cells[i].shieldList.Clear();
							my_cells[i].shieldList.TrimExcess();
						}
						if(my_cells[i].magnetList.Count > 0){
							for(int m = my_cells[i].magnetList.Count - 1; m >= 0; m--){
								Destroy(my_cells[i].magnetList[m]);
							}
							my_cells[i].magnetList.Clear();
							my_cells[i].magnetList.TrimExcess();
						}
						if(my_cells[i].dcList.Count > 0){
							for(int d = my_cells[i].dcList.Count - 1; d >= 0; d--){
								Destroy(my_cells[i].dcList[d]);
							}
							my_cells[i].dcList.Clear();
							my_cells[i].dcList.TrimExcess();
						}


					Destroy (my_cells [i].CellModel);
					my_cells.RemoveAt (i);

			}

			my_cells.Clear ();

			my_cells.TrimExcess ();
			my_cells = new List<stCell> ();





	}



	/// <summary>
	/// The start cell sits at the origin with a ClearW model and gets no obstacles, coins or
	/// bonuses. The forced call then appends and fills the cells at z = 6 and z = 12.
	/// </summary>
	void CreateCells()

	{



		stCell startCell = new stCell (Vector3.zero, enCellType.Run);

		my_cells.Add (startCell);



		


			GameObject newCell = Instantiate (ClearW, startCell.CellPosition, Quaternion.identity) as GameObject;

			newCell.transform.parent = transform;

			startCell.CellModel = newCell;



		CreateNewCellsIfNeeded (true);

	}

	/// <summary>
	/// Only cells with both neighbours can change type, and only with a 90% chance. Random.Range(0,
	/// 5) on ints yields 0..4, so each case gets about 18%.
	/// </summary>
	void CreateObstacle(stCell cell)
	{
		if(cell.CellType == enCellType.Run 
		     && cell.NeighbourN != null 
		     && cell.NeighbourS != null
		     && Random.Range(0.0f, 1.0f) > 0.1f){
			int r = Random.Range(0, 5);
			switch(r){
			case 0:
				cell.CellType = enCellType.CrossRoad;
				break;
			case 1:
				cell.CellType = (Random.Range(0.0f, 1.0f) >= 0.5f) ? enCellType.LedgeLeft : enCellType.LedgeRight;
				break;
			case 2:
				cell.CellType = (Random.Range(0.0f, 1.0f) >= 0.5f) ? enCellType.LeftHouse : enCellType.RightHouse;
				break;
			case 3:
				cell.CellType = enCellType.DoubleHouse;
				break;
			case 4:
				cell.CellType = enCellType.BridgeCell;
				break;
			}
		}
	}

	/// <summary>
	/// The spawn chance is 0.02 + chanceDoubleC/50; for example, chanceDoubleC = 1 lowers the
	/// threshold to 0.96, giving 4%. Random.Range(-1, 2) yields −1, 0 or 1, so the lane is x −0.45,
	/// 0 or 0.45. Double coins spawn at z+2, magnets at z+3 and shields at z+4, so they sit apart.
	/// </summary>
	void CreateDouble(stCell cell){
		float p = uL.chanceDoubleC / 50f;
		if(Random.Range(0.0f, 1.0f) > 0.98f - p){
			GameObject sphere = (GameObject)Instantiate (bonuses[0], new Vector3 (0.45f * Random.Range (-1, 2), cell.CellPosition.y + 0.86f, cell.CellPosition.z + 2.0f), Quaternion.identity);
			cell.dcList.Add(sphere);
		}
	}

	void CreateMagnet(stCell cell){
		float p = uL.chanceMagnet / 50f;
		if(Random.Range(0.0f, 1.0f) > 0.98f - p){
			GameObject sphere = (GameObject)Instantiate (bonuses [1], new Vector3 (0.45f * Random.Range (-1, 2), cell.CellPosition.y + 0.86f, cell.CellPosition.z + 3.0f), Quaternion.identity);
			cell.magnetList.Add(sphere);
		}
	}

	void CreateShield(stCell cell){
		float p = uL.chanceShield / 50f;
if(Random.Range(0.0f, 1.0f) > 0.98f - p){
			GameObject cube = (GameObject)Instantiate (bonuses [2], new Vector3 (0.45f * Random.Range (-1, 2), cell.CellPosition.y + 0.86f, cell.CellPosition.z + 4.0f), Quaternion.identity);
			cell.shieldList.Add(cube);
		}
	}

	/// <summary>
	/// After 0.25 s, a 40% chance places a road decoration at x 0.81. After another 0.1 s, a 60%
	/// chance places a tree at x ±2.1 and z ±2.2; trees placed behind the cell are turned 180
	/// degrees.
	/// </summary>
	IEnumerator CreateSceneryDelay(stCell cell){
		
		yield return new WaitForSeconds(0.25f);

		if(Random.Range(0.0f, 1.0f) < 0.4f){
			Vector3 pos = cell.CellPosition;
			pos.y = 0.75f;
			pos.x = 0.81f;
			pos.z += 2.0f;
			GameObject luk = (GameObject)Instantiate(roadLuk, pos , Quaternion.Euler(new Vector3(-90f, -90f, 0f)));

			cell.decorate.Add(luk);

		} 
		
		yield return new WaitForSeconds(0.1f);

		if(Random.Range(0.0f, 1.0f) > 0.4f){
			int treeR = Random.Range(0, 8);
			int r = Random.Range(0,2);
			int r2 = Random.Range (0, 2);
			GameObject treePrefab  = trees[treeR];
			Vector3 pos = cell.CellPosition;
					pos.y = 0.76f;
					if(r == 0){
						pos.x = 2.1f;
					}
					else{
						pos.x = -2.1f;
					}
					if(r2 == 0){
						pos.z += 2.2f;
					}
					else{
						pos.z -= 2.2f;
					}
			GameObject tree = (GameObject)Instantiate(treePrefab, pos, Quaternion.identity);
					if(r2 > 0){
						tree.transform.Rotate(Vector3.up*180);
					}

					tree.transform.parent = transform;
					cell.decorate.Add(tree);
				
		}
		

	}

	/// <summary>
	/// A 20% chance, limited to Run cells whose index in my_cells is above 2. isCornerCell returns
	/// false, so it never excludes a cell. The hatch is shifted up to 1 unit sideways.
	/// </summary>
	void CreateMine(stCell cell){

		if(Random.Range(0.0f, 1.0f) > 0.8f && my_cells.IndexOf(cell) > 2 && cell.CellType == enCellType.Run &&  !isCornerCell(cell)){
			GameObject hatch = (GameObject)Instantiate(roadHatch,cell.CellPosition + Vector3.up*0.76f, Quaternion.identity);
			float rt = Random.Range(-1.0f, 1.0f);
			hatch.transform.Translate(Vector3.left * rt);
			cell.hatchList.Add(hatch);

		}

	}

	/// <summary>
	/// After 0.15 s, the loop runs for i = 0.5, 0.58, … 0.98, which is seven coins. offset = 6i − 3
	/// spreads them from z+0 to about z+2.88. On ledge cells the lane is fixed at ±0.45; otherwise
	/// it is random within ±0.7.
	/// </summary>
	IEnumerator CreateCoinsDelay(stCell cell){
		
		yield return new WaitForSeconds(0.15f);

		float r = Random.Range(-0.7f, 0.7f);
		if(cell.CellType == enCellType.LedgeLeft){
			r = -0.45f;
		}
		if(cell.CellType == enCellType.LedgeRight){
			r = 0.45f;
		}
		for(float i = 0.5f; i < 1.0f; i += 0.08f){
			Vector3 pos = cell.CellPosition;
			pos.y = 0.96f;
			float offset = i*6 - 3;
			pos.z += offset;
					pos.x = r;

			GameObject coin = (GameObject)Instantiate(goldCoin, pos , Quaternion.identity);
		
			cell.coinsList.Add(coin);
		}
	}

	/// <summary>
	/// Recursively appends maxCells cells, each 6 units beyond the previous, and links both
	/// directions. It returns false only on the stopping call; the top-level result is not used.
	/// </summary>
	bool CreateNextCell(stCell previous, int cellCount)

	{

		if (cellCount == maxCells)
			return false;

		stCell newCell = new stCell (Vector3.zero, enCellType.Run);

		Vector3 pos = previous.CellPosition;

		pos.z += 6f;



		newCell.CellPosition = pos;

		previous.NeighbourN = newCell;

		newCell.NeighbourS = previous;

		my_cells.Add(newCell);



		CreateNextCell (newCell, cellCount + 1);



			

		return true;

	}



	/// <summary>
	/// Instantiates the prefab for the cell's type at its position and parents it to this object. A
	/// type with no case keeps prefab null, so the cell gets no model.
	/// </summary>
	void CreateCellModel(stCell cell)

	{



		GameObject prefab = null;

		Quaternion rotation = Quaternion.identity;




		switch (cell.CellType) {



				case enCellType.LeftHouse:



					prefab = LeftHouseW;

					break;



				case enCellType.RightHouse:



					prefab = RightHouseW;

					break;

				case enCellType.DoubleHouse:



					prefab = TwoHouseW;

					break;

				case enCellType.BridgeCell:



					prefab = WtoC;

					break;



				case enCellType.LedgeLeft:



					prefab = RightBlockW;

					break;



				case enCellType.LedgeRight:



					prefab = LeftBlockW;

					break;



				case enCellType.CrossRoad:



					prefab = CrossRoadW;

					break;





				case enCellType.Run:



					prefab = ClearW;

					break;

				default:



					break;



		}






		if (prefab != null) {



				GameObject newCell = Instantiate (prefab, cell.CellPosition, rotation) as GameObject;

				newCell.transform.parent = transform;

				cell.CellModel = newCell;



		}

	}

		public enum enCellType { Run = 0, CrossRoad, LeftHouse, RightHouse, DoubleHouse, LedgeLeft, LedgeRight, BridgeCell};

		/// <summary>
		/// With the shield on, the run ends only when time is out or the player is past x ±1.3.
		/// Every call here passes true for upwardForce and Luk, so a ragdoll is pushed with (0,
		/// 300, 3000). On timeout, endGame spawns an idle rider instead and no force is applied.
		/// </summary>
		public void DoRagDoll(bool upwardForce, bool Luk, AudioClip aclip, bool endGame)
		{
			if (_shieldon == false || timeRun <= 0 || (player.transform.position.x < -1.3f || player.transform.position.x > 1.3f)){

			Vector3 spawnpoint = player.transform.position;

			spawnpoint.y += 0.25f;

			float force = 1500f;

			float fy = upwardForce ? 25f : 5f;

			if(Luk){
				force *= 2;
				fy = 300f;
			}

			if (endGame){

				playerRagDoll = Instantiate(playerPrefab, spawnpoint, player.transform.rotation) as GameObject;
				playerRagDoll.animation.CrossFade("Idle");
				Destroy (player);

					
				} 
				else if (endGame == false) {
					playerRagDoll = Instantiate (ragdollPrefab, spawnpoint, player.transform.rotation) as GameObject;
					playerRagDoll.rigidbody.AddForce (new Vector3 (0, fy, force));
					Destroy(player);
			}


			SaveStats();
			LoadBestStats();
			// Saved for AdsReward, which can grant this run's coins a second time.
			coinsReward = coinsCollected;
			mCo.EndGameM(distanceRun, coinsCollected);
			adsDelay ++; 
			if (Advertisement.isReady()) {
				mCo.rewardButton.interactable = true;
				mCo.rewardText.text = "WATCH";
				if(adsDelay >= 3){
					StartCoroutine(ShowAd());
					adsDelay = 0;
				}
			}
			else{
				mCo.rewardButton.interactable = true;
				mCo.rewardText.text = "Loading";
			}
				scoreTimeDistance[3].text = dieReason;
				//vibro
				if(vibration){
					Handheld.Vibrate();
				}
				//sounds
				if(aclip != null){
					AudioSource.PlayClipAtPoint(aclip, spawnpoint);
				}
			}

		}

		/// <summary>
		/// Shows the rewarded video. Only a "Finished" result adds coinsReward to the saved coins,
		/// and the button is disabled after either outcome.
		/// </summary>
		public void AdsReward(){
			if (Advertisement.isReady()) {
				Advertisement.Show("rewardedVideoZone", new ShowOptions{ pause = true, resultCallback = result => {
					if(result.ToString() == "Finished"){
						int coin = PlayerPrefs.GetInt("Coins");
						int c = (coin + coinsReward);
						PlayerPrefs.SetInt("Coins", c);
						mCo.rewardButton.interactable = false;
						mCo.bestCoin.text = c.ToString();
						mCo.rewardText.text = "ADDED";
					}
					else{
						mCo.rewardButton.interactable = false;
						mCo.rewardText.text = "ERROR";
					}
					}});
			}
		}

		/// <summary>
		/// After 1.5 s, picks AdMob or Unity Ads with equal odds. The AdMob branch shows an
		/// interstitial only if one is loaded, and requests the next one either way.
		/// </summary>
		IEnumerator ShowAd(){
			yield return new WaitForSeconds(1.5f);
			bool Admob = Random.Range (0.0f, 1.0f) >= 0.5f;
			if(Admob){

				if(IsInterstisialsAdReady){

					SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();

				}
				SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
			}
			else if (Advertisement.isReady()) {
				Advertisement.Show(null, null);
			}
		}

		bool isCornerCell(stCell cell){
			return false;
		}

	/// <summary>
	/// Adds this run's coins to the stored total; with double coins, collected coins were already
	/// counted twice.
	/// </summary>
	void SaveStats(){
			int coin = PlayerPrefs.GetInt("Coins");
			PlayerPrefs.SetInt("Coins", (coin + coinsCollected));
	}

		/// <summary>
		/// Stores a new best when it is beaten, with distance cast from long to int for
		/// PlayerPrefs. Format "#" shows an empty string for a value of 0.
		/// </summary>
		void LoadBestStats(){
			if(distanceRun > distanceRunBest){
				distanceRunBest = distanceRun;
				mCo.bestDist.text = "" + distanceRun.ToString("#");
				PlayerPrefs.SetInt("BestDistance", (int)distanceRun);
			}
			else{
				mCo.bestDist.text = "" + (PlayerPrefs.GetInt("BestDistance")).ToString("#");
			}
			mCo.bestCoin.text = "" + (PlayerPrefs.GetInt("Coins")).ToString("#");
		}

	/// <summary>
	/// Called every frame until the intro ends. It eases the camera toward the target pose at rate
	/// 1.5 × deltaTime. The target yaw of 370 lies past the 359 threshold, so the ease crosses that
	/// threshold instead of only approaching it.
	/// </summary>
	void GoGameStart()

	{

			Camera cam = Camera.main;

			Vector3 posTarget = new Vector3(-0.4f,6.3f,-0.35f);

			Vector3  rotTarget = new Vector3(52,370,0);

			if (!myGPS.game){
					myGPS.game = true;
			}

			if(cam.transform.eulerAngles.y < 359.0f){
				cam.transform.position = Vector3.Lerp(cam.transform.position , posTarget,Time.deltaTime*1.5f);
				cam.transform.eulerAngles = Vector3.Lerp(cam.transform.eulerAngles, rotTarget, Time.deltaTime * 1.5f);
			}

			else if(cam.transform.eulerAngles.y >= 359){
			// Places the camera at a fixed offset for play, then starts the run. Clearing
			// preStartGame keeps Update from running the intro again.
			cam.transform.localPosition = new Vector3(0.0f, 5.0f, -2.0f);

			cam.transform.localEulerAngles = new Vector3 (50, 0, 0);
			gameOn = true;
			CreatePlayer();
					StartCoroutine(HidePlatform());
			preStartGame = false;
				myGPS.game = true;
			}

	}

	/// <summary>
	/// Looks up the tagged platform at once, then destroys it 2 seconds later.
	/// </summary>
	IEnumerator HidePlatform(){
		
		GameObject platform = GameObject.FindGameObjectWithTag("firstplatform");
		yield return new WaitForSeconds(2.0f);
		Destroy(platform);
	}

	/// <summary>
	/// Creates only the cells; GoGameStart creates the player after the camera intro.
	/// </summary>
	public void StartGame()

	{

			CreateCells();

			preStartGame = true;

			

	}



	/// <summary>
	/// Restores timeScale in case the game was paused, rebuilds the road and creates the player at
	/// once, skipping the camera intro.
	/// </summary>
	public void RestartGame()

	{
			Time.timeScale = 1;
		DestroyAllCells();

		Destroy(player);

		CreateCells();

		CreatePlayer();

	}

		/// <summary>
		/// The impulse is (dx, 2, dy/2 + 5), clamped to x in −5..5 and z in 4..14. For example, a
		/// swipe of dx 20, dy 4 gives (20, 2, 7), clamped to (5, 2, 7).
		/// </summary>
		void DropPaper(float dx, float dy)
		{
			
			Vector3 dropP = player.transform.position;
			dropP.x += 0.14f;
			dropP.y += 0.5f;

			GameObject mail = Instantiate(mailPaper, dropP, Quaternion.identity) as GameObject;
			Vector3 dD = new Vector3(dx, 2f, dy/2 + 5);
			dD.x = Mathf.Clamp(dD.x, -5,5);
			dD.z = Mathf.Clamp(dD.z, 4, 14);
			mail.rigidbody.AddForce(dD, ForceMode.Impulse);
			Destroy(mail, 3.0f);
		}

		public void ExitGame(){
			Application.Quit();
		}

		/// <summary>
		/// A tiny non-zero timeScale nearly freezes motion while keeping time running.
		/// </summary>
		public void Paused(bool p){
			if(p){
				Time.timeScale = 0.00001f;
			}
			else if(p == false){
				Time.timeScale = 1;
			}

		}

		/// <summary>
		/// Time.timeScale persists across scene loads, so it is reset before reloading the current
		/// level.
		/// </summary>
		public void BackToMM(){
			Time.timeScale = 1;
			Application.LoadLevel(Application.loadedLevel);
		}

		/// <summary>
		/// Looks up the menu by name on every call, so an object named "UpgradesMenu" with an
		/// Animator must exist.
		/// </summary>
		public void UpgradesMenu(bool show){
			Animator showM = GameObject.Find("UpgradesMenu").GetComponent<Animator>();
		if(show){
				showM.SetBool("upgrades",true);
		}
		if(!show){
			showM.SetBool("upgrades",false);
		}
	}
		/// <summary>
		/// Deletes every stored key, including coins, best distance and the vibration setting.
		/// </summary>
		public void ClearData(){
			PlayerPrefs.DeleteAll();
		}

		public void Share () {
			
			AndroidSocialGate.StartShareIntent("Check this game!", "Check this game: https://play.google.com/store/apps/details?id=com.Lanrinor.Runner", string.Empty );
		}
		/// <summary>
		/// These share methods differ only in the third argument passed to StartShareIntent.
		/// Distance is formatted with "#", which gives an empty string for 0.
		/// </summary>
		public void ShareEndGAme(){
			AndroidSocialGate.StartShareIntent("My new distance!", "My new distance: "+ distanceRun.ToString("#") + "! In game: https://play.google.com/store/apps/details?id=com.Lanrinor.Runner", string.Empty);
		}

		public void TwitterShare(){
			AndroidSocialGate.StartShareIntent("My new distance!", "My new distance: "+ distanceRun.ToString("#") + "! In game: https://play.google.com/store/apps/details?id=com.Lanrinor.Runner", "twi" );
		}
		public void InstaShare(){
			AndroidSocialGate.StartShareIntent("My new distance!", "My new distance: "+ distanceRun.ToString("#") + "! In game: https://play.google.com/store/apps/details?id=com.Lanrinor.Runner", "insta" );
		}
		public void GoogleShare(){
			AndroidSocialGate.StartShareIntent("My new distance!", "My new distance: "+ distanceRun.ToString("#") + "! In game: https://play.google.com/store/apps/details?id=com.Lanrinor.Runner", "com.google.android.apps.plus" );
		}
		public void ShareFB(){
			AndroidSocialGate.StartShareIntent("My new distance!", "My new distance: "+ distanceRun.ToString("#") + "! In game: https://play.google.com/store/apps/details?id=com.Lanrinor.Runner", "facebook.katana" );
		}
		/// <summary>
		/// Does not check pauseStatus; during a live run it opens the pause window and slows time.
		/// </summary>
		void OnApplicationPause(bool pauseStatus){
			if(gameOn && player != null){
				pausew.SetActive(true);
				Paused(true);
			}
		}
		/// <summary>
		/// Stores 1 or 0 under "Vibro", which Start reads on the next launch.
		/// </summary>
		public void Vibration(bool v){
			vibration = v;
			if(v){
				PlayerPrefs.SetInt("Vibro", 1);
			}
			else if(!v){
				PlayerPrefs.SetInt("Vibro", 0);
			}
		}
}
