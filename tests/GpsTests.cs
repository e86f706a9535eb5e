/*
 * Exercises the Google Play layer through the shared GameTest base: each test launches the game,
 * drives it with scripted commands (taps, waits, fake friends, achievement events) and then checks
 * UI objects, their text and the printed screen log. Pressable reads a button's interactable flag,
 * and Pos reads the "Pos" integer on a row's Animator. The friends tests use Pos as a rank slot:
 * with Ann 30, Bob 12 and Me 0, the order is 2, 1, 0, so the highest score gets the highest slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Google Play sign-in, friends' scores during a run, the leaderboard and achievements.</summary>
public class GpsTests : GameTest
{
	static bool Pressable(string button) => Obj(button).GetComponent<Button>().interactable;
	static int Pos(string row) => Obj(row).GetComponent<Animator>().GetInteger("Pos");

	[Fact]
	public void SignInAndOutWithTheButtonsFollowing()
	{
		Launch();
		Assert.True(Printed("[Google Play] Me signed in"));
		Assert.True(Pressable("LeaderboardButton") && !Obj("SignInButton").activeSelf);
		// Tapping ConnectGPS while signed in signs out, and tapping it again signs back in; the
		// leaderboard button and the sign-in button swap visibility each time.
		Run("tap GPS.ConnectGPS");
		Assert.True(Printed("signed out"));
		Assert.True(!Pressable("LeaderboardButton") && Obj("SignInButton").activeSelf);
		Run("tap GPS.ConnectGPS");
		Assert.True(Pressable("LeaderboardButton") && !Obj("SignInButton").activeSelf);
		Run("tap MenuControll.ConnectedGPS False");
		Assert.True(!Pressable("LeaderboardButton") && Obj("SignInButton").activeSelf);
		// The test expects the signed-out state to survive the trip back to the menu, and expects
		// the ConnectGPS tap there not to sign in.
		Run("tap MainScript.BackToMM", "wait 0.1", "tap GPS.ConnectGPS");
		Assert.True(!Pressable("LeaderboardButton") && Obj("SignInButton").activeSelf);
		Run("achievement runner_1000");
		// Split returns one more piece than there are matches, so a length of 2 means exactly one
		// "Achievment Updated" popup was shown.
		Assert.Equal(2, screen.ToString().Split("[Popup] Achievment Updated").Length);
		Assert.False(Printed("[Exception]"));
	}

	[Fact]
	public void FriendsScoresAreShownAgainstTheLiveDistanceInOrder()
	{
		Run("friend Ann 30", "friend Bob 12");
		Launch();
		Play();
		Assert.Equal("Ann", Text("Friend1Name"));
		Assert.Equal("Bob", Text("Friend2Name"));
		Assert.Equal("Me", Text("MeRowName"));
		Assert.Equal(new[] { 2, 1, 0 }, new[] { Pos("Friend1"), Pos("Friend2"), Pos("MeRow") });
		// Bob has 12, so a distance past 13 puts Me ahead of him; after the wait the expected
		// slots are Ann 2, Me 1, Bob 0.
		Assert.True(RideShielded(() => Main.myGPS.distance > 13, 10));
		Run("wait 0.4");
		Assert.Equal(new[] { 2, 0, 1 }, new[] { Pos("Friend1"), Pos("Friend2"), Pos("MeRow") });
		// Friend1Score shows Ann's 30 minus the distance, so 30 minus it recovers a distance. The
		// range allows that number to trail the live distance by up to 2.
		Assert.InRange(30 - long.Parse(Text("Friend1Score")), Main.myGPS.distance - 2, Main.myGPS.distance);
		Assert.True(RideShielded(() => Main.myGPS.distance > 31, 10));
		Run("wait 0.4");
		Assert.Equal(new[] { 1, 0, 2 }, new[] { Pos("Friend1"), Pos("Friend2"), Pos("MeRow") });
		// Past 31, Me leads both friends, so Bob's gap turns negative and the Me row shows the
		// distance itself.
		Assert.StartsWith("-", Text("Friend2Score"));
		Assert.InRange(long.Parse(Text("MeRowScore")), Main.myGPS.distance - 2, Main.myGPS.distance);
	}

	[Fact]
	public void AMissingFriendsRowIsHiddenAndAnyDistancePassesIt()
	{
		Run("friend Ann 30");
		Launch();
		Play();
		Assert.True(Obj("Friend1").activeSelf);
		Assert.False(Obj("Friend2").activeSelf);
		Assert.True(Obj("MeRow").activeSelf);
		Assert.Equal(new[] { 2, 1 }, new[] { Pos("Friend1"), Pos("MeRow") });
		// Sort must not throw when one friend row is hidden.
		Run("tap GPS.Sort");
		Assert.False(Printed("[Exception]"));
		Assert.Equal("Ann", Text("Friend1Name"));
	}

	[Fact]
	public void SubmitTheBestDistanceShowTheBoardAndAchievementsAndSort()
	{
		PlayerPrefs.SetInt("BestDistance", 20);
		Run("friend Ann 30", "friend Bob 12");
		Launch();
		Run("tap GPS.submitScore");
		Assert.Equal("OK", Text("SubmitText"));
		Run("tap GPS.showLeaderBoard");
		// The submitted best of 20 is expected to sit between Ann's 30 and Bob's 12.
		Assert.True(Printed("1. Ann 30") && Printed("2. Me 20") && Printed("3. Bob 12"));
		Run("tap GPS.showAchievementsUI");
		Assert.True(Printed("[Achievements] none"));
		// After Sort, the three name labels read in score order, so the label on the Me row can
		// hold a friend's name.
		Run("wait 2.5", "tap GPS.Sort");
		Assert.Equal(new[] { "Ann", "Me", "Bob" }, new[] { Text("Friend1Name"), Text("Friend2Name"), Text("MeRowName") });
	}

	[Fact]
	public void AchievementsLoadedAndUpdatedMessages()
	{
		Launch();
		Assert.True(Printed("[Popup] Achievments Loaded: Total Achievements: 0"));
		Run("tap GPS.ConnectGPS", "tap GPS.ConnectGPS");
		// A length of 2 means the screen text is expected to hold one load message after signing
		// out and back in.
		Assert.Equal(2, screen.ToString().Split("Achievments Loaded:").Length);
		Run("achievement runner_1000");
		Assert.True(Printed("[Popup] Achievment Updated : Id: runner_1000\n status: unlocked"));
		Assert.True(Printed("[Status bar] Achievment Updated: Id: runner_1000"));
	}
}
