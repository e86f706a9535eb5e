// The scene that Unity would load, built in code: every object, prefab and field that the scripts
// read, with blank placeholders for art (no meshes; empty textures, sprites and clips).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the scene builder that Program hands to Host. Each new GameObject joins Host.scene as
/// it is made, and MarkPrefab takes prefabs back out, so only what remains gets messages, appears
/// in Show and is found by Find.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The parent is set before localPosition, so x, y and z are in the parent's space. Setting the
	/// parent keeps the world position, which is why the local position has to be written
	/// afterwards.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true, bool ui = false)
	{
		var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		g.tag = tag;
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		// The active state is set last. An inactive object also hides all its children, through
		// activeInHierarchy.
		g.SetActive(active);
		return g;
	}

	static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component => Obj(name, parent, active: active, ui: true).AddComponent<T>();

	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		var t = Ui<Text>(name, parent, active);
		t.text = text;
		return t;
	}

	/// <summary>
	/// The added Image becomes the button's image, and its colour is what Program.Show prints for
	/// the button.
	/// </summary>
	static Button Btn(string name, GameObject parent)
	{
		var b = Ui<Button>(name, parent);
		b.image = b.gameObject.AddComponent<Image>();
		return b;
	}

	static Animator WithAnimator(GameObject g, bool enabled = true) { var a = g.AddComponent<Animator>(); a.enabled = enabled; return a; }

	/// <summary>
	/// Each material is named after the part plus its index, so Part("Bike", root, 10) gives Bike0
	/// to Bike9.
	/// </summary>
	static GameObject Part(string name, GameObject parent, int materials, float x = 0)
	{
		var g = Obj(name, parent, x);
		g.AddComponent<Renderer>().materials = Enumerable.Range(0, materials).Select(i => new Material { name = name + i }).ToArray();
		return g;
	}

	/// <summary>
	/// sx, sy and sz give the box size. cy and cx move its centre up and sideways, while the
	/// centre's z stays 0.
	/// </summary>
	static BoxCollider Box(GameObject g, float sx, float sy, float sz, float cy = 0, float cx = 0)
	{
		var b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.center = new Vector3(cx, cy, 0);
		return b;
	}

	/// <summary>
	/// The object is made in the scene and at once taken out by MarkPrefab, so it only ever serves
	/// as an original for Instantiate.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged") => Host.MarkPrefab(Obj(name, tag: tag));
	static GameObject Spin<T>(GameObject g) where T : Component { g.AddComponent<T>(); return g; }
	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>
	/// Clips whose names start with Drop last 0.5 s, the rest 1 s. The engine stub plays each clip
	/// once, so isPlaying turns false after that time.
	/// </summary>
	static Animation Clips(GameObject g, params string[] clips)
	{
		var a = g.AddComponent<Animation>();
		foreach (var c in clips) a.AddClip(c, c.StartsWith("Drop") ? 0.5f : 1f);
		return a;
	}

	// The rider and bike parts: 8 rider, 10 bike and 3 materials on each wheel.
	static GameObject[] Rider(GameObject root) => new[] { Part("Rider", root, 8), Part("Bike", root, 10), Part("Wheel1", root, 3, 0.4f), Part("Wheel2", root, 3, -0.4f) };

	/// <summary>
	/// Every cell gets a Road child before its own contents. MarkPrefab then removes the cell and
	/// all its children from the scene.
	/// </summary>
	static GameObject Cell(string name, Action<GameObject> fill)
	{
		var g = Obj(name);
		Obj("Road", g);
		fill(g);
		return Host.MarkPrefab(g);
	}

	// A house sits left of the road; its mailbox, at x = -1.6 and just above the road, is where a
	// thrown paper lands. Rotated by 180 degrees it stands on the right.
	static GameObject House(int n, string mailTag)
	{
		var h = Obj("House" + n);
		Obj("HouseBody", h, -3.2f);
		// The mailbox carries the tag given as mailTag, passed through unchanged, and a 0.5 by 0.8
		// by 0.8 box.
		Box(Obj("Mailbox", h, -1.6f, 0.65f, 0, mailTag), 0.5f, 0.8f, 0.8f);
		return Host.MarkPrefab(h);
	}

	/// <summary>
	/// Every reference is set here before any script runs. Start is sent only inside Host.Frame, so
	/// a script can read these fields in its Start.
	/// </summary>
	public static void Build()
	{
		// These two clip objects are shared: the player, its ragdoll and MainScript get the same
		// fall clip, and the player and ragdoll share trash.
		var fall = Clip("fall"); var trash = Clip("trash");

		// Cameras and UI.
		var rig = Obj("CameraRig");
		// The MainCamera tag makes this object Camera.main. The follow camera below has no tag, so
		// it never takes that role.
		var cam = Obj("Main Camera", rig, -1, 2.5f, -13, "MainCamera");
		cam.transform.localEulerAngles = new Vector3(10, 0, 0);
		cam.AddComponent<Camera>(); cam.AddComponent<AudioListener>();
		var mc = cam.AddComponent<MenuControll>();
		var sl = cam.AddComponent<ScoreListener>();
		cam.AddComponent<RateApp>();
		sl.myText = Label("ScorePlus", null);

		var mainMenu = Obj("MainMenu", ui: true);
		// The HUD, the top menu and the end menu start inactive, which leaves the main menu as the
		// one shown.
		var hud = Obj("GameHUD", active: false, ui: true);
		var top = Obj("TopGameMenu", active: false, ui: true);
		var end = Obj("EndGameMenu", active: false, ui: true);
		mc.mMenu = mainMenu; mc.gMenu = hud; mc.tGameMenu = top; mc.eGameMenu = end;
		mc.guiDell = new[] { mainMenu };
		Btn("PauseButton", top);
		// The four bars start hidden inside the HUD.
		mc.bonus1 = Ui<Image>("MagnetBar", hud, false); mc.bonus2 = Ui<Image>("DoubleCoinsBar", hud, false);
		mc.bonus3 = Ui<Image>("ShieldBar", hud, false); mc.paper = Ui<Image>("PaperBar", hud, false);
		mc.endGameDistance = Label("EndDistance", end); mc.endGameCoins = Label("EndCoins", end);
		mc.bestDist = Label("BestDistance", end); mc.bestCoin = Label("BestCoins", end);
		// The reward text is a child of the reward button, so it shows and hides with it.
		mc.rewardButton = Btn("RewardButton", end); mc.rewardText = Label("RewardText", mc.rewardButton.gameObject);
		var pause = Obj("PauseWindow", active: false, ui: true);
		Label("PausedText", pause, "Paused");

		var mm = Obj("MMCont", mainMenu).AddComponent<MMCont>();
		mm.play = Btn("PlayButton", mainMenu); mm.ladder = Btn("LadderButton", mainMenu);
		mm.exit = Btn("ExitButton", mainMenu); mm.settings = Btn("SettingsButton", mainMenu);
		// Each of the four main-menu buttons gets an Animator that starts disabled.
		foreach (var b in new[] { mm.play, mm.ladder, mm.exit, mm.settings }) WithAnimator(b.gameObject, false);

		var st = Obj("Settings", mainMenu).AddComponent<Settings>();
		st.setting = mm.settings;
		// The settings panel starts inactive, and the sound, vibration, info and help controls
		// made inside it are hidden with it.
		st.bgSetting = Ui<Image>("SettingsPanel", mainMenu, false);
		var panel = st.bgSetting.gameObject;
		st.soundOn = Ui<Image>("SoundOn", panel).gameObject; st.soundOff = Ui<Image>("SoundOff", panel).gameObject;
		st.vibroOn = Ui<Image>("VibroOn", panel).gameObject; st.vibroOff = Ui<Image>("VibroOff", panel).gameObject;
		st.info = Btn("InfoButton", panel).gameObject; st.help = Btn("HelpButton", panel).gameObject;

		Obj("Info", mainMenu).AddComponent<InfoControll>().mySR = Ui<Image>("InfoPanel", mainMenu).rectTransform;
		Label("FPS", null).gameObject.AddComponent<HUDFPS>();

		var gps = Obj("GPS").AddComponent<GPS>();
		gps.defaulttexture = new Texture2D { name = "DefaultAvatar" };
		// This makes three rows, Friend1, Friend2 and MeRow. Each is a hidden LoadInfo in the HUD
		// with name and score labels, an avatar picture and its own animator.
		gps.infos = new[] { "Friend1", "Friend2", "MeRow" }.Select(n =>
		{
			var row = Ui<LoadInfo>(n, hud, false);
			row.playerName = Label(n + "Name", row.gameObject); row.score = Label(n + "Score", row.gameObject);
			row.avatar = Ui<RawImage>(n + "Avatar", row.gameObject);
			WithAnimator(row.gameObject);
			return row;
		}).ToArray();
		// One leaderboard button is shared by GPS and MenuControll.
		gps.rating = mc.rating = Btn("LeaderboardButton", mainMenu);
		gps.achivements = Btn("AchievementsButton", mainMenu);
		mc.gps = Btn("SignInButton", mainMenu);
		// The same sign-in button is a Button to MenuControll and a GameObject to GPS.
		gps.gps = mc.gps.gameObject;
		gps.submitScoreT = Label("SubmitText", Btn("SubmitButton", end).gameObject, "SUBMIT");

		// The shop stays active. Show leaves its children off the screen until its animator's
		// "upgrades" bool is true.
		var shop = Obj("UpgradesMenu", ui: true);
		WithAnimator(shop);
		shop.AddComponent<AudioSource>();
		var ul = shop.AddComponent<UpgradesList>();
		ul.error = Clip("error");
		ul.closedStar = new Sprite { name = "ClosedStar" };
		var open = new Sprite { name = "OpenStar" };
		string[] ups = { "DoubleTime", "MagnetTime", "ShieldTime", "StartTime", "DropDelay", "DoubleChance", "MagnetChance", "ShieldChance" };
		// There are 40 stars, five for each of the eight upgrades in ups order. Star i belongs to
		// ups[i / 5] and is number i % 5 + 1, so i = 7 gives StarMagnetTime3. Every star starts
		// with the open-star sprite.
		ul.stars = Enumerable.Range(0, 40).Select(i => { var s = Ui<Image>("Star" + ups[i / 5] + (i % 5 + 1), shop); s.sprite = open; return s; }).ToArray();
		// There is one price label per upgrade, each inside its Buy button, in the same order as
		// ups.
		ul.buttons = ups.Select(u => Label("Price" + u, Btn("Buy" + u, shop).gameObject)).ToArray();
		ul.coinsShow = Label("ShopCoins", shop);

		// The menu rider, whose colours the editor changes.
		var menuRider = Obj("MenuRider", null, 0.392f, 0.76f, -11.76f);
		// The menu rider gets no Drop clips, unlike the player.
		Clips(menuRider, "Idle", "Ride_1", "Ride_2");
		var pa = menuRider.AddComponent<Pl_Anima>();
		var mp = Rider(menuRider);
		pa.Pl = mp[0]; pa.Bk = mp[1]; pa.Wh1 = mp[2]; pa.Wh2 = mp[3];
		var editor = Obj("ColorEditor", mainMenu, ui: true);
		pa.showColorPro = Ui<Image>("ColorSliders", editor); pa.showColorCas = Ui<Image>("ColorPalette", editor);
		pa.pl_Sliders = new[] { "Red", "Green", "Blue" }.Select(n => Ui<Slider>(n + "Slider", editor)).ToArray();
		// The palette has 25 colours. Red comes from i % 5 and green from i / 5 % 5, both in
		// quarters, while blue falls from 1 to 0. For example, i = 7 gives red 0.5, green 0.25 and
		// blue 17/24.
		pa.myColors = Enumerable.Range(0, 25).Select(i => new Color(i % 5 / 4f, i / 5 % 5 / 4f, (24 - i) / 24f)).ToArray();

		Obj("FirstPlatform", null, 0, 0.5f, 0, "firstplatform");

		// Street prefabs.
		GameObject Car(string n) { var c = Prefab(n, "Car"); Box(c, 1.2f, 1, 1.2f, 0.5f); return c; }
		// Walkers are turned -90 degrees about y. Their box is 0.5 by 1.6 by 0.5, centred 0.8 up,
		// the same box the walker ragdoll gets.
		GameObject Walker(string n) { var w = Prefab(n, "People"); w.transform.localEulerAngles = new Vector3(0, -90, 0); Box(w, 0.5f, 1.6f, 0.5f, 0.8f); return w; }
		GameObject Block(string n, string tag) { var b = Prefab(n, tag); Box(b, 0.6f, 1, 0.4f, 0.5f); return b; }
		// Index 0 of blocks and houses is null, as are the first two crossing cars. Through
		// ToArray, each cell gets its own copy of these arrays.
		var blocks = new[] { null, Block("Barrier", "Finish"), Block("Boxes", "Block"), Block("Concrete", "BlockHard") };
		var houses = new[] { null, House(1, "5"), House(2, "5"), House(3, "2"), House(4, "2"), House(5, "0"), House(6, "0") };
		GameObject Houses(GameObject c, bool two, bool right)
		{
			// The houses sit 0.75 up and 3 forward in the cell. The Left, Right and Two cells pass
			// (false, false), (false, true) and (true, false) for twoSide and rightSide.
			var h = Obj("Houses", c, 0, 0.75f, 3).AddComponent<RandomHouses>();
			h.buks = houses.ToArray(); h.twoSide = two; h.rightSide = right;
			return c;
		}
		// A ledge of random blocks sits 0.45 left or right of the middle, 0.75 up and 2 forward.
		GameObject Ledge(GameObject c, float x) { Obj("Blocks", c, x, 0.75f, 2).AddComponent<RandomBlock>().blocks = blocks.ToArray(); return c; }

		// The main script's object is tagged Respawn, the same tag the tutorial mailboxes carry.
		var ms = Obj("Main", tag: "Respawn").AddComponent<MainScript>();
		ms.ClearW = Cell("ClearW", c => Spin<Rotate>(Obj("Windmill", c, 3, 2, 1)));
		ms.CrossRoadW = Cell("CrossRoadW", c =>
		{
			// The crossing's cars are 3 forward, and the zebra's walkers 1.5 forward.
			Obj("Crossing", c, 0, 0, 3).AddComponent<Perecrestok>().cars = new[] { null, null, Car("CarRed"), Car("CarBlue"), Car("Truck") };
			Obj("Zebra", c, 0, 0, 1.5f).AddComponent<ITilePerehod>().people = new[] { null, Walker("Walker1"), Walker("Walker2") };
			Spin<Rotate_b>(Obj("Sign", c, -2.5f, 2, 3));
		});
		ms.LeftBlockW = Cell("LeftBlockW", c => Ledge(c, -0.45f));
		ms.RightBlockW = Cell("RightBlockW", c => Ledge(c, 0.45f));
		ms.LeftHouseW = Cell("LeftHouseW", c => Houses(c, false, false));
		ms.RightHouseW = Cell("RightHouseW", c => Houses(c, false, true));
		ms.TwoHouseW = Cell("TwoHouseW", c => Houses(c, true, false));
		ms.WtoC = Cell("WtoC", c =>
		{
			// In AddComponent<Car>, Car is the script class. Car(...) on the next line is the
			// local prefab maker above. The bridge car is a prefab, and the water is a child 1
			// below the cell.
			var traffic = Obj("Traffic", c).AddComponent<Car>();
			traffic.carGO = Car("BridgeCar");
			traffic.waterGO = Obj("Water", c, 0, -1);
		});
		ms.roadLuk = Prefab("Drain");
		ms.goldCoin = Spin<Rotate>(Prefab("Coin"));
		ms.trees = Enumerable.Range(1, 8).Select(i => Prefab("Tree" + i)).ToArray();
		// The three bonus prefabs come in the order DoubleCoins, Magnet, Shield, each spun by
		// Rotate_b.
		ms.bonuses = new[] { "DoubleCoins", "Magnet", "Shield" }.Select(n => Spin<Rotate_b>(Prefab(n))).ToArray();
		ms.roadHatch = Prefab("Hatch");

		var paper = Obj("Newspaper");
		var ps = paper.AddComponent<PaperS>();
		ps.goodDrop = Clip("goodDrop"); ps.drop = Clip("drop");
		// The body is not kinematic, so once instantiated the stub's gravity pulls it down, and
		// its 0.3 by 0.1 by 0.3 box can enter triggers such as mailboxes.
		paper.AddComponent<Rigidbody>();
		Box(paper, 0.3f, 0.1f, 0.3f);
		ms.mailPaper = Host.MarkPrefab(paper);

		// The walker ragdoll prefab reaches the scripts through the player's Doll field.
		var doll = Obj("WalkerRagdoll");
		doll.AddComponent<Rigidbody>();
		Box(doll, 0.5f, 1.6f, 0.5f, 0.8f);
		Host.MarkPrefab(doll);

		var player = Obj("Player", null, 0, 0.78f, 0, "Player");
		Clips(player, "Ride_1", "Ride_2", "Drop_Left", "Drop_Right", "Idle");
		var pl = player.AddComponent<PlayerListener>();
		var pp = Rider(player);
		pl.Pl = pp[0]; pl.Bk = pp[1]; pl.Wh1 = pp[2]; pl.Wh2 = pp[3];
		pl.Doll = doll; pl.fall = fall; pl.trash = trash;
		Box(player, 0.4f, 1.2f, 0.8f, 0.6f);
		// The body is kinematic, so the stub's physics never moves the player. The body still lets
		// its box meet others and send OnTriggerEnter.
		player.AddComponent<Rigidbody>().isKinematic = true;
		ms.playerPrefab = Host.MarkPrefab(player);

		// The fallen rider, with the follow camera that closes in on it.
		var rag = Obj("Ragdoll");
		var lc = rag.AddComponent<LoadColorDoll>();
		var rp = Rider(rag);
		lc.Pl = rp[0]; lc.Bk = rp[1]; lc.Wh1 = rp[2]; lc.Wh2 = rp[3]; lc.trash = trash;
		// AddForce divides by the mass, so the same push gives this ragdoll a quarter of the
		// velocity a body of mass 1 would get.
		rag.AddComponent<Rigidbody>().mass = 4;
		Box(rag, 0.6f, 1, 2, 0.5f);
		var follow = Obj("FollowCamera", rag);
		follow.AddComponent<Camera>();
		var ss = follow.AddComponent<SollowS>();
		// The follow camera is a child of the ragdoll and targets it. Death is set on the prefab,
		// so every copy starts with it set.
		ss.target = rag.transform; ss.Death = true;
		ms.ragdollPrefab = Host.MarkPrefab(rag);

		ms.myCam = rig.transform;
		// The labels come in this order: coins (starting at "0"), time, distance, and the reason
		// label in the end menu.
		ms.scoreTimeDistance = new[] { Label("CoinsText", hud, "0"), Label("TimeText", hud), Label("DistanceText", hud), Label("ReasonText", end) };
		ms.pausew = pause;
		ms.CoinCollect = Clip("coin"); ms.fallAudio = fall; ms.bonusAudio = Clip("bonus"); ms.dropPaperAudio = Clip("dropPaper");
		ms.uL = ul; ms.mCo = mc; ms.myGPS = gps;

		// The first-run tutorial; its mailboxes are tagged "Respawn", as PaperS expects.
		var tr = Obj("Trening", tag: "Trening").AddComponent<Trening>();
		tr.myMS = ms;
		// The tutorial text sits at the root, outside every menu.
		tr.myT = Label("TutorialText", null);
		tr.myTrening = new[] { Prefab("TiltHint"), Prefab("ThrowHint"), Prefab("GoHint") };
		// Tutorial mailboxes are prefabs at the origin whose box is moved 1.4 up and 1.6 to the
		// side.
		GameObject TrainingBox(string n, float x) { var b = Prefab(n, "Respawn"); Box(b, 0.5f, 0.8f, 0.8f, 1.4f, x); return b; }
		tr.box_l = TrainingBox("MailboxLeft", -1.6f);
		tr.box_r = TrainingBox("MailboxRight", 1.6f);
	}
}
