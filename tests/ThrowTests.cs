/*
 * Covers throwing newspapers, the hatch hazard, the countdown clock, game over bookkeeping, the
 * reward video, pause and restart. Papers counts the live Newspaper objects. Most tests launch,
 * start a run and then crash, wait or swipe to reach the state being checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Throwing, hazards, the clock, game over, the reward, pause and restart.</summary>
public class ThrowTests : GameTest
{
	static int Papers => Host.objects.Count(g => g.name == "Newspaper");

	[Fact]
	public void SwipeThrowsAPaperAfterACooldownAndAMailboxHitAddsTime()
	{
		Launch();
		Play();
		Shield(60);
		// The first swipe throws a paper and shows the PaperBar cooldown; a swipe at 0.5 seconds
		// is refused and one at 0.8 seconds is accepted.
		Run("swipe 30 5");
		Assert.Equal(1, Papers);
		Assert.True(Obj("PaperBar").activeSelf);
		Run("wait 0.5", "swipe 30 5");
		Assert.Equal(1, Papers);
		Run("wait 0.3", "swipe -30 5");
		Assert.Equal(2, Papers);
		// Rides until a mailbox is within 2.3 units ahead, close enough for a throw to reach it.
		Assert.True(RideShielded(() => Ahead("Mailbox", 3) is GameObject m && m.transform.position.z - Player.position.z < 2.3f));
		var box = Ahead("Mailbox", 3);
		float time = Main.timeRun;
		// The throw goes to the side the mailbox stands on: negative x means a left swipe.
		Run($"swipe {(box.transform.position.x < 0 ? -30 : 30)} 5", "wait 0.4");
		// The mailbox tag holds its seconds, and a tag of "0" counts as 1.
		int worth = box.tag == "0" ? 1 : int.Parse(box.tag);
		Assert.Equal("+" + worth + "s", Text("ScorePlus"));
		// The range allows up to half a second of clock drain while the paper flies.
		Assert.InRange(Main.timeRun - time, worth - 0.5f, worth);
	}

	[Fact]
	public void AnOpenHatchEndsTheRun()
	{
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead("Hatch", 8) != null));
		SteerInto(Ahead("Hatch"), unshieldWithin: 1);
		Assert.Null(Obj("Player"));
		Assert.Equal("Avoid the open hatches!", Text("ReasonText"));
	}

	[Fact]
	public void ClockTurnsRedUnderTenSecondsAndEndsTheRunAtZero()
	{
		Launch();
		Play();
		var time = Obj("TimeText").GetComponent<Text>();
		Assert.True(RideShielded(() => Main.timeRun < 9.9f));
		// Below ten seconds, the clock text turns red.
		Assert.Equal(Color.red, time.color);
		RideShielded(() => Text("ReasonText") != "", 11);
		Assert.Equal("Ran out of time!", Text("ReasonText"));
		Assert.Equal("Idle", Obj("Player").GetComponent<Animation>().clip);
	}

	[Fact]
	public void GameOverBanksCoinsKeepsTheBestVibratesAndShowsAnAdEveryThirdTime()
	{
		PlayerPrefs.SetInt("Coins", 100);
		PlayerPrefs.SetInt("Vibro", 1);
		Launch();
		Play();
		int best = 0;
		// Three fence crashes in a row; each must show the end menu, copy the distance, keep the
		// highest distance as best and bank the coins.
		for (int run = 1; run <= 3; run++)
		{
			Run("tilt 1", "wait 1.5", "tilt 0");
			Assert.Equal("Do not crash into fences!", Text("ReasonText"));
			Assert.True(Obj("EndGameMenu").activeSelf);
			Assert.Equal(Text("DistanceText"), Text("EndDistance"));
			best = System.Math.Max(best, int.Parse(Text("EndDistance")));
			Assert.Equal(best.ToString(), Text("BestDistance"));
			Assert.Equal(best, PlayerPrefs.GetInt("BestDistance"));
			Assert.Equal(100 + int.Parse(Text("EndCoins")), PlayerPrefs.GetInt("Coins"));
			Run("wait 2");
			// Only the third game over is expected to show an ad.
			Assert.Equal(run == 3, Printed("[Ads] video ad shown") || Printed("[AdMob] interstitial ad shown"));
			if (run < 3) Run("tap MainScript.RestartGame");
		}
		// With Vibro set to 1, each of the three game overs vibrates once.
		Assert.Equal(3, screen.ToString().Split("[Vibrate]").Length - 1);
	}

	[Theory]
	[InlineData("Finished", "ADDED")]
	[InlineData("Skipped", "ERROR")]
	public void RewardVideoAddsTheRunsCoinsAgainOnlyWhenWatchedToTheEnd(string result, string label)
	{
		Launch();
		Play();
		// Waits until the run holds coins, so the reward has something to add.
		Assert.True(RideShielded(() => int.Parse("0" + Text("CoinsText")) > 0 && Player.position.x > -0.5f));
		Run("tilt -1", "wait 1.5");
		Assert.Equal("WATCH", Text("RewardText"));
		int coins = PlayerPrefs.GetInt("Coins"), run = int.Parse(Text("EndCoins"));
		Run("ad " + result, "tap MainScript.AdsReward");
		Assert.Equal(label, Text("RewardText"));
		Assert.False(Obj("RewardButton").GetComponent<Button>().interactable);
		// Finished adds the run's coins a second time and Skipped adds nothing; the button is
		// disabled either way.
		Assert.Equal(result == "Finished" ? coins + run : coins, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void PauseResumeFocusLossRestartBackToMenuAndExit()
	{
		Launch();
		Play();
		Shield(60);
		// While paused, the clock text and the player's z stay still; after resuming, the player
		// moves more than 3 units in a second.
		Run("tap MainScript.Paused True", "wait 1");
		string time = Text("TimeText");
		float z = Player.position.z;
		Run("wait 1");
		Assert.Equal(time, Text("TimeText"));
		Assert.Equal(z, Player.position.z, 2);
		Run("tap MainScript.Paused False", "wait 1");
		Assert.True(Player.position.z > z + 3);
		// Losing focus opens the pause window and drops the time scale below 0.1.
		Run("focus lost");
		Assert.True(Obj("PauseWindow").activeSelf);
		Assert.True(Time.timeScale < 0.1f);
		Run("tap PauseWindow.SetActive False", "tap MainScript.Paused False", "tap MainScript.RestartGame", "wait 0.1");
		// Restart puts the player back near z 0.
		Assert.True(Player.position.z < 1);
		Run("tap MainScript.BackToMM", "wait 0.1");
		Assert.NotNull(Obj("MainMenu"));
		Assert.Null(Obj("Player"));
		Run("tap MainScript.ExitGame");
		Assert.True(Host.quit);
	}
}
