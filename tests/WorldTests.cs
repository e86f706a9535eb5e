/*
 * Rides into hazards with and without a shield, checks the ragdoll's colours and collisions, and
 * measures moving street life. ServiceTests covers the follow camera, the FPS counter, ads at
 * start-up and the chance and drop-delay upgrades. Ahead finds a named object in front of the
 * player, and SteerInto drives the player into it. Bonuses forces cells to spawn through
 * reflection and counts the power-ups they contain.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Hazards, the shield, the fallen rider and street life.</summary>
public class WorldTests : GameTest
{
	[Theory]
	[InlineData("Barrier", "Avoid obstacles!")]
	[InlineData("Walker", "That the robot is doing here?")]
	[InlineData("Car", "Beware of the Car!")]
	public void ObstaclesPeopleAndCarsEndTheRunWithTheirReason(string hazard, string reason)
	{
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead(hazard) != null, 120));
		// Without a shield, each hazard removes the Player and names its own reason.
		SteerInto(Ahead(hazard), unshieldWithin: 1.5f);
		Assert.Null(Obj("Player"));
		Assert.Equal(reason, Text("ReasonText"));
	}

	[Theory]
	[InlineData("Barrier")]
	[InlineData("Walker")]
	[InlineData("Car")]
	[InlineData("Hatch")]
	public void AShieldKnocksHazardsAwayAndTheRunGoesOn(string hazard)
	{
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead(hazard) != null, 120));
		var target = Ahead(hazard);
		SteerInto(target);
		Assert.NotNull(Player);
		// A walker leaves a WalkerRagdoll behind; barriers and cars lose their tag, which marks
		// them as knocked away. A hatch only has to be passed.
		if (hazard == "Walker") Assert.NotNull(Obj("WalkerRagdoll"));
		else if (hazard != "Hatch") Assert.Equal("", target.tag);
	}

	[Fact]
	public void AShieldDoesNotSaveTheRiderFromAFence()
	{
		Launch();
		Play();
		// A shield does not protect against fences: a full tilt still ends the run.
		Shield(30);
		Run("tilt 1", "wait 1.5");
		Assert.Null(Obj("Player"));
		Assert.Equal("Do not crash into fences!", Text("ReasonText"));
	}

	[Fact]
	public void PlainBlocksAreKnockedAwayWithoutEndingTheRun()
	{
		Launch();
		Play();
		// Waits for plain Boxes with no Barrier or Concrete ahead, so the collision involves only
		// a plain block.
		Assert.True(RideShielded(() => Ahead("Boxes") != null && Ahead("Barrier") == null && Ahead("Concrete") == null, 200));
		var block = Ahead("Boxes");
		SteerInto(block, unshieldWithin: 1.5f);
		Assert.NotNull(Player);
		Assert.Equal("", block.tag);
		Run("wait 0.5");
		// Half a second later the block lies ahead of the player, so it was pushed forward, not
		// left behind.
		Assert.True(block.transform.position.z > Player.position.z);
	}

	[Fact]
	public void TheFallenRiderWearsTheSavedColoursAndKnocksThingsOver()
	{
		// PlayerColor0x and BikeColor9x store the red channel of rider slot 0 and bike slot 9,
		// which is why both read back as (0.5, 0, 0).
		PlayerPrefs.SetFloat("PlayerColor0x", 0.5f);
		PlayerPrefs.SetFloat("BikeColor9x", 0.5f);
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead("Boxes", 30) != null, 200));
		var block = Ahead("Boxes", 30);
		Run("tilt 1", "wait 1.5");
		var ragdoll = Obj("Ragdoll");
		Assert.Equal(new Color(0.5f, 0, 0), Host.objects.First(g => g.name == "Rider" && g.transform.parent == ragdoll.transform).renderer.materials[0].color);
		Assert.Equal(new Color(0.5f, 0, 0), Host.objects.First(g => g.name == "Bike" && g.transform.parent == ragdoll.transform).renderer.materials[9].color);
		// Moves the block into the ragdoll's path; the collision is expected to clear its tag and
		// give it a rigidbody.
		block.transform.position = ragdoll.transform.position + new Vector3(0, -0.5f, 1.5f);
		Run("wait 0.2");
		Assert.Equal("", block.tag);
		Assert.NotNull(block.rigidbody);
	}

	[Fact]
	public void StreetLifeMovesTrafficWaterAWalkerAndProps()
	{
		Launch();
		Play();
		// Near returns the first object whose name starts with the prefix and which sits under the
		// given cell ahead.
		Transform Near(string name, string cell) => Host.objects.First(g => g.name.StartsWith(name) && Program.Under(g, Ahead(cell, 10))).transform;
		Assert.True(RideShielded(() => Ahead("CrossRoadW", 10) != null, 200));
		Transform car = Near("Car", "CrossRoadW"), walker = Near("Walker", "CrossRoadW"), prop = Obj("Windmill").transform;
		Vector3 c = car.position, w = walker.position;
		var spin = prop.rotation;
		Run("wait 0.5");
		// In 0.5 seconds, a car moves more than 0.5 in x and a walker exactly 0.25, which is 0.5
		// units per second.
		Assert.True(System.Math.Abs(car.position.x - c.x) > 0.5f);
		Assert.Equal(0.25f, System.Math.Abs(walker.position.x - w.x), 2);
		Assert.NotEqual(spin, prop.rotation);
		Assert.True(RideShielded(() => Ahead("WtoC", 4) != null, 200));
		Transform water = Near("Water", "WtoC"), traffic = Near("BridgeCar", "WtoC");
		Vector3 wa = water.localPosition, t = traffic.position;
		Run("wait 0.5");
		Assert.True(water.localPosition.x < wa.x);
		// The bridge car moves 2.5 along z in 0.5 seconds, which is 5 units per second, while the
		// water slides toward negative x.
		Assert.Equal(2.5f, traffic.position.z - t.z, 1);
	}
}

/// <summary>The follow camera, the FPS counter, start-up services and the chance and drop-delay
/// upgrades.</summary>
public class ServiceTests : GameTest
{
	[Fact]
	public void FollowCameraClosesInOnTheFallenRider()
	{
		Launch();
		Play();
		Run("tilt 1");
		// Polls in 0.03 second steps, at most 60 times, until the ragdoll appears.
		for (int i = 0; i < 60 && Obj("Ragdoll") == null; i++) Run("wait 0.03");
		Run("wait 0.03");
		Transform cam = Obj("FollowCamera").transform, body = Obj("Ragdoll").transform;
		float Behind() => body.position.z - cam.position.z;
		// The camera starts 13 to 15 units behind the ragdoll, is 4 to 5 behind after a second and
		// settles at 2.9 to 3.5.
		Assert.InRange(Behind(), 13, 15);
		Run("wait 1");
		Assert.InRange(Behind(), 4, 5);
		Run("wait 3");
		Assert.InRange(Behind(), 2.9f, 3.5f);
	}

	[Theory]
	[InlineData(1 / 60f, "green")]
	[InlineData(1 / 20f, "yellow")]
	[InlineData(1 / 5f, "red")]
	public void FpsCounterShowsTheRateInThreeColours(float step, string colour)
	{
		Launch();
		// Feeds 1.2 seconds of fixed-length frames; the text shows 1/step to two decimals, for
		// example 20.00 for a step of 1/20.
		for (int i = 0; i < 1.2f / step; i++) Host.Frame(step);
		var fps = Obj("FPS").GetComponent<UnityEngine.UI.Text>();
		Assert.Equal((1 / step).ToString("F2"), fps.text);
		Assert.Equal(colour == "green" ? Color.green : colour == "yellow" ? Color.yellow : Color.red, fps.color);
	}

	[Fact]
	public void StartUpTurnsOnImmersiveModeAndLoadsInterstitialsThatAGameOverShows()
	{
		Launch();
		Assert.True(Printed("[Immersive mode] on"));
		Play();
		// Crashes up to 12 times until an interstitial ad is shown, then checks that the message
		// names an AdMob unit.
		for (int run = 0; run < 12 && !Printed("[AdMob] interstitial ad shown"); run++) Run("tap MainScript.RestartGame", "tilt 1", "wait 1.5", "tilt 0", "wait 2");
		Assert.True(Printed("[AdMob] interstitial ad shown (unit ca-app-pub-"));
	}

	static int Bonuses(int chance)
	{
		foreach (var key in new[] { "chanceMagnet", "chanceDoubleC", "chanceShield" }) PlayerPrefs.SetInt(key, chance);
		Program.Start();
		Run("wait 0.1", "tap MainScript.StartGame");
		// CreateNewCellsIfNeeded is private, so it is invoked through reflection with true, 150
		// times.
		var force = typeof(MainScript).GetMethod("CreateNewCellsIfNeeded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		for (int i = 0; i < 150; i++) force.Invoke(Main, new object[] { true });
		return Host.objects.Count(g => g.name == "Magnet" || g.name == "DoubleCoins" || g.name == "Shield");
	}

	[Fact]
	public void EachChancePointAddsTwoPercentToEveryPowerUp()
	{
		int none = Bonuses(0), five = Bonuses(5); // 300 cells, three power-ups: 2% against 12%
		Assert.InRange(none, 6, 30);
		Assert.InRange(five, 80, 140);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(5, true)]
	public void EachDropDelayPointShortensTheThrowCooldownByAFifteenth(int level, bool throwsAgain)
	{
		PlayerPrefs.SetInt("delayDropM", level);
		Launch();
		Play();
		Run("swipe 30 5", "wait 0.1");
		float fill = Obj("PaperBar").GetComponent<UnityEngine.UI.Image>().fillAmount;
		// The bar fills as 1 minus elapsed over cooldown, where elapsed is 0.1 + 1/30 and the
		// cooldown is 0.7 minus level/15. That gives about 0.81 at level 0 and about 0.64 at level
		// 5, where the cooldown is about 0.367.
		Assert.Equal(1 - (0.1f + 1 / 30f) / (0.7f - level / 15f), fill, 1);
		// By the second swipe, about 0.48 seconds have passed: past the level 5 cooldown but short
		// of the 0.7 at level 0.
		Run("wait 0.35", "swipe -30 5");
		Assert.Equal(throwsAgain ? 2 : 1, Host.objects.Count(g => g.name == "Newspaper"));
	}
}
