/*
 * Drives the menu screens with scripted taps, slider values, swipes, waits and rate-dialog
 * answers, then reads PlayerPrefs, UI text, sprites, renderer colours and the printed log. Run1
 * runs one command and returns the coin balance, so the shop tests can check each purchase as a
 * drop in coins. Star returns an image's sprite, and Colour returns a renderer material's colour
 * in one slot. The tutorial test records each distinct tutorial prompt as it appears and compares
 * the whole sequence at the end.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop, the colour editor, settings, info, the rate prompt, sharing and the
/// tutorial.</summary>
public class MenuTests : GameTest
{
	static Sprite Star(string name) => Obj(name).GetComponent<Image>().sprite;

	[Fact]
	public void ShopBuysOnThePriceLadderShowsStarsAndRefusesWhenShort()
	{
		PlayerPrefs.SetInt("Coins", 2500);
		Launch();
		Run("tap MainScript.UpgradesMenu True", "wait 1.1");
		Assert.True(Obj("UpgradesMenu").GetComponent<Animator>().GetBool("upgrades"));
		Assert.Equal("500", Text("PriceMagnetTime"));
		// With 2500 coins, the first two steps of the ladder cost 500 and 1500, which leaves 500
		// coins at level 2.
		Run("tap UpgradesList.ChangeMagnetTime", "tap UpgradesList.ChangeMagnetTime", "wait 0.2");
		Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("moreTimeMagnet"));
		// The shop counter runs toward the new balance over time, so partway through it shows a
		// value in between; after 2 more seconds it shows 500.
		Assert.InRange(int.Parse(Text("ShopCoins")), 600, 2400);
		Run("wait 2");
		Assert.Equal("500", Text("ShopCoins"));
		Assert.Equal("5000", Text("PriceMagnetTime"));
		// At level 2, the second star shows the ClosedStar sprite and the third still shows
		// OpenStar.
		Assert.Equal("ClosedStar", Star("StarMagnetTime2").name);
		Assert.Equal("OpenStar", Star("StarMagnetTime3").name);
		// With 500 coins against a 5000 price, the purchase is refused, the level stays at 2 and
		// the price label turns red.
		Run("tap UpgradesList.ChangeMagnetTime", "wait 0.3");
		Assert.Equal(2, PlayerPrefs.GetInt("moreTimeMagnet"));
		Assert.Equal(Color.red, Obj("PriceMagnetTime").GetComponent<Text>().color);
		Run("tap MainScript.UpgradesMenu False", "tap MainScript.BackToMM", "wait 1.2");
		Assert.False(Obj("UpgradesMenu").GetComponent<Animator>().GetBool("upgrades"));
		Assert.Equal("ClosedStar", Star("StarMagnetTime2").name);
	}

	[Theory]
	[InlineData("ChangeDoubleTime", "moreTimeDoubleC", "PriceDoubleTime")]
	[InlineData("ChangeMagnetTime", "moreTimeMagnet", "PriceMagnetTime")]
	[InlineData("ChangeShieldTime", "moreTimeShield", "PriceShieldTime")]
	[InlineData("MoreStartTime", "moreStartT", "PriceStartTime")]
	[InlineData("DelayDropMail", "delayDropM", "PriceDropDelay")]
	[InlineData("ChangeDoubleChance", "chanceDoubleC", "PriceDoubleChance")]
	[InlineData("ChangeMagnetChance", "chanceMagnet", "PriceMagnetChance")]
	[InlineData("ChangeShieldChance", "chanceShield", "PriceShieldChance")]
	public void EveryUpgradeClimbsTheSameLadderToLevelFiveAndFlashesItsOwnPriceWhenShort(string buy, string key, string price)
	{
		// The ladder 500 + 1500 + 5000 + 15000 + 45000 adds up to 67000, so starting from 67499
		// leaves exactly 499 after level five.
		PlayerPrefs.SetInt("Coins", 67499);
		Launch();
		foreach (int left in new[] { 66999, 65499, 60499, 45499, 499 })
			Assert.Equal(left, Run1("tap UpgradesList." + buy));
		Assert.Equal(5, PlayerPrefs.GetInt(key));
		Run("wait 1.1");
		// A maxed upgrade shows dashes for its price, and a further tap spends nothing.
		Assert.Equal("-----", Text(price));
		Assert.Equal(499, Run1("tap UpgradesList." + buy));
		// With the level reset to 0 and only 499 coins, the 500 price can't be paid. The test
		// expects only this upgrade's price label to turn red.
		PlayerPrefs.SetInt(key, 0);
		Run("tap MainScript.BackToMM", "wait 0.1", "tap UpgradesList." + buy, "wait 0.3");
		Assert.Equal(0, PlayerPrefs.GetInt(key));
		Assert.Single(Host.objects.Where(g => g.name.StartsWith("Price") && g.GetComponent<Text>().color.Equals(Color.red)), g => g.name == price);
	}

	static int Run1(string command) { Run(command); return PlayerPrefs.GetInt("Coins"); }

	static Color Colour(string part, int slot) => Obj(part).GetComponent<Renderer>().materials[slot].color;

	[Fact]
	public void ColourEditorPaintsSpinsSavesAndTheRiderWearsTheColours()
	{
		Launch();
		// NextStage 8 is expected to zoom the camera in below a 30 degree field of view.
		Run("wait 3", "tap Pl_Anima.NextStage 8", "wait 1.2");
		Assert.True(Camera.main.fieldOfView < 30);
		// GetItem 0 with the sliders paints material slot 0 of Rider with the slider values.
		Run("tap Pl_Anima.GoPl", "tap Pl_Anima.GoPro True", "tap Pl_Anima.GetItem 0", "tap RedSlider.value 0.2", "tap GreenSlider.value 0.4", "tap BlueSlider.value 0.6", "wait 0.1");
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), Colour("Rider", 0));
		// After GetColor True, slot 1 of Wheel1 is expected to carry palette entry 1, and Wheel2
		// is expected to match Wheel1.
		Run("tap Pl_Anima.GoBk", "tap Pl_Anima.GoPro False", "tap Pl_Anima.GetItem 11", "tap Pl_Anima.GetColor True", "wait 0.1");
		var palette = Script<Pl_Anima>().myColors[1];
		Assert.Equal(palette.b, Colour("Wheel1", 1).b, 2);
		Assert.Equal(Colour("Wheel1", 1), Colour("Wheel2", 1));
		// Item 9 paints Bike slot 9 red 0.3 and item 12 paints slot 2 of both wheels red 0.7, as
		// the in-game checks confirm below.
		Run("tap Pl_Anima.GoPro True", "tap Pl_Anima.GetItem 9", "tap RedSlider.value 0.3", "wait 0.1", "tap Pl_Anima.GetItem 12", "tap RedSlider.value 0.7", "wait 0.1");
		var rider = Obj("MenuRider").transform;
		float yaw = rider.eulerAngles.y;
		Run("wait 0.5");
		// The idle menu rider turns 10 degrees in half a second, which is 20 degrees per second.
		Assert.Equal(yaw + 10, rider.eulerAngles.y, 0);
		// The swipe is expected to turn the rider back to the yaw recorded before the idle spin.
		Run("swipe 30 0 360 900");
		Assert.Equal(yaw, rider.eulerAngles.y, 0);
		Run("tap Pl_Anima.NextStage 11", "wait 2");
		Assert.True(Camera.main.fieldOfView > 55);
		Run("tap MainScript.BackToMM", "wait 0.1");
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), Colour("Rider", 0));
		Play();
		// InGame picks only the parts parented to the run's Player, so menu objects with the same
		// names are ignored.
		Color InGame(string part, int slot) => Host.objects.First(g => g.name == part && g.transform.parent == Player).GetComponent<Renderer>().materials[slot].color;
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), InGame("Rider", 0));
		Assert.Equal(0.3f, InGame("Bike", 9).r, 2);
		Assert.Equal(0.7f, InGame("Wheel1", 2).r, 2);
		Assert.Equal(0.7f, InGame("Wheel2", 2).r, 2);
	}

	[Fact]
	public void SettingsPanelSoundAndVibrationAreKeptAndClearDataForgetsThem()
	{
		Launch();
		Run("tap Settings.ShowSetting", "wait 0.2");
		// Partway through opening, the panel's fill lies between 0.2 and 0.9; a second tap closes
		// the panel and deactivates it.
		Assert.InRange(Obj("SettingsPanel").GetComponent<Image>().fillAmount, 0.2f, 0.9f);
		Run("wait 0.5", "tap Settings.ShowSetting", "wait 0.6");
		Assert.False(Obj("SettingsPanel").activeSelf);
		Run("tap Settings.SoundOnOff False", "tap MainScript.Vibration True");
		Assert.True(AudioListener.pause);
		Run("tap MainScript.BackToMM", "wait 0.1");
		Assert.True(AudioListener.pause);
		Assert.True(Obj("SoundOff").activeSelf && !Obj("SoundOn").activeSelf);
		Assert.True(Obj("VibroOn").activeSelf && !Obj("VibroOff").activeSelf);
		// ClearData drops the saved sound and vibration choices, so the menu comes back with sound
		// on and vibration off.
		Run("tap MainScript.ClearData", "tap MainScript.BackToMM", "wait 0.1");
		Assert.False(AudioListener.pause);
		Assert.True(Obj("SoundOn").activeSelf && Obj("VibroOff").activeSelf);
	}

	[Fact]
	public void InfoPanelMovesAndLinksOpen()
	{
		Launch();
		// Each GoInfo position moves the panel to a fixed height: 1 to -500, 2 to -100, 3 to 400.
		foreach (var (pos, y) in new[] { (1, -500), (2, -100), (3, 400) })
		{
			Run("tap InfoControll.GoInfo " + pos);
			Assert.Equal(y, Obj("InfoPanel").transform.localPosition.y);
		}
		Run("tap InfoControll.GoFP", "tap InfoControll.GoLJ", "tap InfoControll.GoMail");
		Assert.Equal(3, screen.ToString().Split("[Open] ").Length - 1);
		Assert.True(Printed("[Open] mailto:"));
	}

	[Theory]
	[InlineData("REMIND", 2)]
	[InlineData("RATED", 1)]
	[InlineData("DECLINED", 1)]
	public void RatePromptEvery240SecondsUntilRatedOrDeclined(string answer, int prompts)
	{
		Launch();
		Run("wait 239");
		Assert.False(Printed("[Rate dialog]"));
		// The first prompt appears between 239 and 241 seconds. After the answer, another 241
		// seconds gives a second prompt only for REMIND; RATED and DECLINED store Rated as 1, and
		// only RATED opens the store link.
		Run("wait 2", "answer " + answer, "wait 241");
		Assert.Equal(prompts, screen.ToString().Split("[Rate dialog]").Length - 1);
		Assert.Equal(answer == "REMIND" ? 0 : 1, PlayerPrefs.GetInt("Rated"));
		Assert.Equal(answer == "RATED", Printed("[Open] market://"));
	}

	[Fact]
	public void ShareTheGameOrTheDistance()
	{
		Launch();
		Run("tap MainScript.Share");
		Assert.True(Printed("[Share] Check this game!"));
		Play();
		Run("tilt 1", "wait 1.5");
		string distance = Text("EndDistance");
		foreach (var (tap, app) in new[] { ("ShareEndGAme", "any app"), ("TwitterShare", "twi"), ("InstaShare", "insta"), ("GoogleShare", "com.google.android.apps.plus"), ("ShareFB", "facebook.katana") })
		{
			Run("tap MainScript." + tap);
			// Every share button prints the same distance message, ending with the app it targets.
			Assert.True(Printed("My new distance: " + distance + "! In game: "));
			Assert.True(Printed("(to " + app + ")"), app);
		}
	}

	[Fact]
	public void TutorialTeachesTiltingAndThrowingOnceThenTheRunGoesOnWithSixtySeconds()
	{
		Launch(tutorialDone: false);
		Play();
		var steps = new System.Collections.Generic.List<string>();
		// Note runs the commands and then records the tutorial text only when it changes, so steps
		// holds each prompt once. "(done)" stands for a TutorialText that no longer has a Text
		// component.
		void Note(params string[] commands) { Run(commands); var t = Obj("TutorialText"); string s = t.GetComponent<Text>()?.text ?? "(done)"; if (steps.LastOrDefault() != s) steps.Add(s); }
		Note("wait 0.1");
		Note("tilt -0.5", "wait 0.2");
		Note("tilt 0", "wait 0.2");
		Note("tilt 0.5", "wait 0.2");
		Note("tilt 0", "wait 1.2");
		Note("wait 0.5");
		Note("swipe -30 5", "wait 0.8");
		Note("swipe 30 5", "wait 0.5");
		Assert.Equal(new[] { "Tilt left!", "Align!", "Tilt right!", "Align!", "Hit newspaper in the left mailbox!", "Hit newspaper in the right mailbox!", "(done)" }, steps);
		Run("wait 2.5");
		// Once the tutorial ends, the run is expected to restart its clock from 60 seconds;
		// TreningS set to 1 keeps later runs free of the tutorial.
		Assert.InRange(Main.timeRun, 59, 60);
		Assert.Equal(1, PlayerPrefs.GetInt("TreningS"));
		Run("tap MainScript.BackToMM", "wait 0.1");
		Play();
		Run("wait 1");
		Assert.Null(Obj("TutorialText").GetComponent<Text>());
		Assert.Null(Script<Trening>());
	}
}
