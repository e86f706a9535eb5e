/*
 * Checks the main menu's intro animation, how a run builds street cells ahead of the player and
 * removes them behind, tilt steering and fence crashes. PickupTests, in the same file, picks up
 * each power-up by riding until one lies ahead and steering into it, then reads the power-up's
 * fill bar and the coin counter.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu, a run and its end.</summary>
public class RunTests : GameTest
{
	[Fact]
	public void MenuRiderRidesInAndButtonsComeInOneByOne()
	{
		Launch();
		var rider = Obj("MenuRider").transform;
		float z0 = rider.position.z;
		Run("wait 0.5");
		bool On(string b) => Obj(b).GetComponent<Animator>().enabled;
		// Half a second in, the Play and Ladder animators are on but Exit's is not, so the buttons
		// start one after another.
		Assert.True(On("PlayButton") && On("LadderButton") && !On("ExitButton"));
		Run("wait 2.7");
		Assert.Equal("Idle", rider.GetComponent<Animation>().clip);
		// By 3.2 seconds, the rider has come 1.5 to 1.8 units forward and switched to the Idle
		// clip.
		Assert.InRange(rider.position.z - z0, 1.5f, 1.8f);
		Assert.True(On("SettingsButton"));
		// Reset switches the button animators off and starts the sequence again.
		Run("tap MMCont.Reset");
		Assert.False(On("PlayButton"));
		Run("wait 0.5");
		Assert.True(On("LadderButton") && !On("ExitButton"));
	}

	[Fact]
	public void StartBuildsTheStreetAheadAndRemovesItBehind()
	{
		Launch();
		Play();
		Assert.NotNull(Player);
		Assert.NotNull(Obj("FirstPlatform"));
		Assert.Equal(new Vector3(0, 5, -2), Obj("Main Camera").transform.localPosition);
		Assert.StartsWith("59", Text("TimeText"));
		var seen = new System.Collections.Generic.HashSet<string>();
		// The callback adds every object name it sees and always returns false, so it rides the
		// full span and collects every cell, prop and bonus that appeared.
		RideShielded(() => { foreach (var g in Host.objects) seen.Add(g.name); return false; }, 50);
		Assert.Null(Obj("FirstPlatform"));
		Assert.Empty(new[] { "ClearW", "CrossRoadW", "LeftBlockW", "RightBlockW", "TwoHouseW", "RightHouseW", "WtoC", "Drain", "Coin", "Hatch" }.Except(seen));
		Assert.Contains(seen, n => n.StartsWith("Tree"));
		Assert.Contains(seen, n => n == "Magnet" || n == "DoubleCoins" || n == "Shield");
		// Only 3 to 6 cells are expected at once, each less than 12 units behind the player, which
		// shows old cells are removed.
		var cells = Host.objects.Where(g => g.name.EndsWith("W") || g.name == "WtoC").ToList();
		Assert.InRange(cells.Count, 3, 6);
		Assert.All(cells, c => Assert.True(c.transform.position.z > Player.position.z - 12));
		// The distance label is the player's z position truncated to a whole number.
		Assert.Equal(((long)Player.position.z).ToString(), Text("DistanceText"));
	}

	[Fact]
	public void TiltSteersAndAFenceEndsTheRun()
	{
		Launch();
		Play();
		Run("tilt 0.3", "wait 0.5");
		float x = Player.position.x;
		Assert.True(x > 0.2f);
		Run("tilt -0.3", "wait 0.5");
		Assert.True(Player.position.x < x);
		Run("tilt -1", "wait 2");
		Assert.Null(Player);
		Assert.Equal("Do not crash into fences!", Text("ReasonText"));
		Assert.NotNull(Obj("Ragdoll"));
	}
}

public class PickupTests : GameTest
{
	static float Fill(string bar) => Obj(bar).GetComponent<Image>().fillAmount;
	/// <summary>
	/// Prefixing "0" makes an empty label parse as 0 instead of throwing.
	/// </summary>
	static int Coins => int.Parse("0" + Text("CoinsText"));

	static void PickUp(string bonus)
	{
		// Rides up to 120 seconds until the bonus lies ahead, steers into it and then expects its
		// bar to be showing.
		Assert.True(RideShielded(() => Ahead(bonus) != null, 120));
		SteerInto(Ahead(bonus));
		Assert.True(Obj(bonus + "Bar").activeSelf, bonus + " was not picked up");
	}

	[Fact]
	public void CoinsMagnetDoubleCoinsAndShieldEachShowADrainingBar()
	{
		// Level 5 chances make all three bonuses frequent, and level 5 magnet time lengthens the
		// magnet bar.
		foreach (var key in new[] { "chanceMagnet", "chanceDoubleC", "chanceShield", "moreTimeMagnet" }) PlayerPrefs.SetInt(key, 5);
		Launch();
		Play();
		PickUp("Magnet");
		Run("wait 1");
		Assert.InRange(Fill("MagnetBar"), 0.9f, 0.93f); // 7 + 5 s: 1/12 a second
		int before = Coins;
		RideShielded(() => false, 4);
		Assert.True(Coins - before >= 10, "the magnet pulls in every coin near the road");
		PickUp("DoubleCoins");
		Assert.Equal(Color.green, Obj("CoinsText").GetComponent<Text>().color);
		before = Coins;
		RideShielded(() => Coins > before, 10);
		// While double coins is active, each pickup adds 2, so the gain is always even.
		Assert.Equal(0, (Coins - before) % 2);
		PickUp("Shield");
		Run("wait 1");
		Assert.InRange(Fill("ShieldBar"), 0.84f, 0.87f); // 7 s
		// Hitting the fence and restarting must not carry the shield into the new run.
		Run("tilt 1", "wait 1.5", "tilt 0", "tap MainScript.RestartGame", "wait 0.1");
		Assert.False(Main._shieldon || Obj("ShieldBar").activeSelf, "a new run starts without the last one's shield");
	}
}
