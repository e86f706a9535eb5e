// Stand-in for the Android native plug-in (Google Play sign-in and games services, AdMob, sharing,
// rate dialog, popups): nothing here talks to a phone; services keep what they are given and answer
// from it, printing a line where the phone would show something. "Host:" members play the other side.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE {
	public class CEvent { public object data; }

	public class EventDispatcher : MonoBehaviour {
		readonly Dictionary<string, List<Delegate>> listeners = new();

		List<Delegate> For(string name) {
			if (!listeners.TryGetValue(name, out List<Delegate> list)) listeners[name] = list = new();
			return list;
		}

		public void addEventListener(string name, Action listener) => For(name).Add(listener);
		public void addEventListener(string name, Action<CEvent> listener) => For(name).Add(listener);
		public void removeEventListener(string name, Action listener) => For(name).Remove(listener);
		public void removeEventListener(string name, Action<CEvent> listener) => For(name).Remove(listener);
		public void dispatch(string name) => dispatch(name, null);

		// Calls a copy of the list, so a listener may remove itself while being called.
		public void dispatch(string name, object data) {
			CEvent e = new CEvent { data = data };
			foreach (Delegate d in For(name).ToArray())
				if (d is Action a) a(); else ((Action<CEvent>)d)(e);
		}
	}
}

// One live T, made on first use and made again once destroyed; like the plug-in's services, it
// outlives a scene load.
public static class SA_Singleton<T> where T : MonoBehaviour {
	static T held;
	public static T instance => held != null ? held : (held = Kept(new GameObject(typeof(T).Name)).AddComponent<T>());
	static GameObject Kept(GameObject g) { UnityEngine.Object.DontDestroyOnLoad(g); return g; }
	internal static bool exists => held != null;
}

public class ImmersiveMode : MonoBehaviour {
	public void EnableImmersiveMode() => Console.WriteLine("[Immersive mode] on: system bars hidden");
}

public enum GoogleGender { Unknown, Male, Female }

public class AndroidAdMobController : EventDispatcher {
	public const string INTERSTITIAL_AD_LOADED = "interstitial_ad_loaded";
	public const string INTERSTITIAL_AD_OPENED = "interstitial_ad_opened";
	string bannerUnitId, interstitialUnitId;
	GoogleGender gender;
	bool childDirected;

	public void Init(string unitId) => bannerUnitId = unitId;
	public void SetInterstisialsUnitID(string unitId) => interstitialUnitId = unitId;
	public void SetGender(GoogleGender g) => gender = g;
	public void TagForChildDirectedTreatment(bool on) => childDirected = on;
	/// <summary>
	/// This reports the ad as loaded at once, with no network and no failure. On a phone the ad
	/// loads later and can fail to load.
	/// </summary>
	public void LoadInterstitialAd() => dispatch(INTERSTITIAL_AD_LOADED);

	public void ShowInterstitialAd() {
		Console.WriteLine($"[AdMob] interstitial ad shown (unit {interstitialUnitId})");
		dispatch(INTERSTITIAL_AD_OPENED);
	}
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GPBoardTimeSpan { ALL_TIME, TODAY, WEEK }
public enum GPCollectionType { GLOBAL, FRIENDS }
public enum GPAchievementType { STANDARD, INCREMENTAL }
public enum GPAchievementState { HIDDEN, REVEALED, UNLOCKED }

public class GooglePlayConnectionResult { public bool IsSuccess; }
public class GooglePlayResult { public bool isSuccess; public string message; }
public class GP_GamesResult { public string achievementId, message; }
public class GPScore { public int rank; public long score; public string playerId; }
public class GooglePlayerTemplate { public string playerId, name; public Texture2D icon; public bool hasIconImage; }

public class GPAchievement {
	public string id, name, description;
	public GPAchievementType type;
	public GPAchievementState state;
	public int currentSteps, totalSteps;
}

// One board serves every time span and collection. Kept ranked (rank 1 = highest); one entry a player, his best.
public class GPLeaderBoard {
	internal List<GPScore> scores = new();

	public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection) =>
		rank >= 1 && rank <= scores.Count ? scores[rank - 1] : null;
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) =>
		scores.Find(s => s.playerId == GooglePlayManager.me.playerId);

	internal void Post(string playerId, long score) {
		GPScore s = scores.Find(x => x.playerId == playerId);
		if (s == null) scores.Add(new GPScore { playerId = playerId, score = score });
		else if (score > s.score) s.score = score;
		else return;
		scores = scores.OrderByDescending(x => x.score).ToList();
		for (int i = 0; i < scores.Count; i++) scores[i].rank = i + 1;
	}
}

public class GooglePlayConnection : EventDispatcher {
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	/// <summary>
	/// Sign-in succeeds at once, with no sign-in screen and no failure, and achievements are
	/// reported loaded straight away. On a phone, sign-in takes time and can fail.
	/// </summary>
	public void connect() {
		state = GPConnectionState.STATE_CONNECTED;
		Console.WriteLine("[Google Play] " + GooglePlayManager.me.name + " signed in");
		dispatch("player_connected");
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
		SA_Singleton<GooglePlayManager>.instance.dispatch("achievements_loaded", new GooglePlayResult { isSuccess = true });
	}

	public void disconnect() {
		state = GPConnectionState.STATE_DISCONNECTED;
		Console.WriteLine("[Google Play] " + GooglePlayManager.me.name + " signed out");
		dispatch("player_disconnected");
	}

	internal static void ResetState() {
		state = GPConnectionState.STATE_DISCONNECTED;
		ActionConnectionResultReceived = null;
	}
}

public class GooglePlayManager : EventDispatcher {
	// The server's data: static, so it outlives a scene reload.
	internal static GooglePlayerTemplate me = NewMe();
	static readonly Dictionary<string, GooglePlayerTemplate> others = new();
	static readonly Dictionary<string, GPLeaderBoard> boards = new();
	static readonly Dictionary<string, GPAchievement> known = new();

	static GooglePlayerTemplate NewMe() => new GooglePlayerTemplate { playerId = "me", name = "Me" };
	static GPLeaderBoard Board(string id) => boards.TryGetValue(id, out GPLeaderBoard b) ? b : (boards[id] = new GPLeaderBoard());

	public GooglePlayerTemplate player => me;
	public Dictionary<string, GPAchievement> achievements => known;
	public GooglePlayerTemplate GetPlayerById(string id) => id == me.playerId ? me : id == null ? null : others.GetValueOrDefault(id);
	public GPAchievement GetAchievement(string id) => known.GetValueOrDefault(id);
	public GPLeaderBoard GetLeaderBoard(string id) => boards.GetValueOrDefault(id);

	public void SubmitScoreById(string leaderboardId, long score) {
		Board(leaderboardId).Post(me.playerId, score);
		Console.WriteLine($"[Google Play] score {score} submitted to {leaderboardId}");
		dispatch("score_submited");
	}

	/// <summary>
	/// Span, collection and maxResults are ignored, and the answer comes at once. The board is only
	/// created if it is missing.
	/// </summary>
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults) {
		Board(leaderboardId);
		dispatch("score_request_received");
	}

	public void ShowLeaderBoardById(string leaderboardId) {
		List<GPScore> scores = GetLeaderBoard(leaderboardId)?.scores ?? new List<GPScore>();
		Console.WriteLine($"[Leaderboard {leaderboardId}]" + (scores.Count == 0 ? " no scores" : ""));
		foreach (GPScore s in scores)
			Console.WriteLine($"  {s.rank}. {GetPlayerById(s.playerId)?.name ?? s.playerId} {s.score}");
	}

	public void ShowAchievementsUI() {
		Console.WriteLine("[Achievements] " + (known.Count == 0 ? "none" : known.Count.ToString()));
		foreach (GPAchievement a in known.Values)
			Console.WriteLine($"  {a.name}: {a.state} ({a.currentSteps}/{a.totalSteps})");
	}

	// Host: a friend's phone sends his score (he keeps his best).
	public static void AddFriendScore(string leaderboardId, string name, long score) {
		string id = "friend:" + name;
		if (!others.ContainsKey(id)) others[id] = new GooglePlayerTemplate { playerId = id, name = name };
		Board(leaderboardId).Post(id, score);
	}

	// Host: the server unlocks achievement id and tells the manager, if there is one.
	public static void UpdateAchievement(string id) {
		if (!known.TryGetValue(id, out GPAchievement a))
			known[id] = a = new GPAchievement { id = id, name = id, description = "", totalSteps = 1 };
		a.state = GPAchievementState.UNLOCKED;
		a.currentSteps = a.totalSteps;
		if (SA_Singleton<GooglePlayManager>.exists)
			SA_Singleton<GooglePlayManager>.instance.dispatch("achievement_updated", new GP_GamesResult { achievementId = id, message = "unlocked" });
	}

	// Host (tests): forget all server data, sign out, drop connection-result handlers.
	public static void Reset() {
		me = NewMe();
		others.Clear();
		boards.Clear();
		known.Clear();
		GooglePlayConnection.ResetState();
	}
}

public static class AN_PoupsProxy {
	public static void showMessage(string title, string message) => Console.WriteLine($"[Popup] {title}: {message}");
}

public static class SA_StatusBar {
	static string shown;
	public static string text { get => shown; set { shown = value; Console.WriteLine("[Status bar] " + value); } }
}

public static class AndroidSocialGate {
	public static void StartShareIntent(string caption, string message, string packageNamePattern) =>
		Console.WriteLine($"[Share] {caption}: {message} (to {(string.IsNullOrEmpty(packageNamePattern) ? "any app" : packageNamePattern)})");
}

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp {
	static AndroidRateUsPopUp open;
	string url;
	public event Action<AndroidDialogResult> OnComplete;

	public static AndroidRateUsPopUp Create(string title, string message, string url) {
		Console.WriteLine($"[Rate dialog] {title}: {message} (Rate / Remind me later / No, thanks)");
		return open = new AndroidRateUsPopUp { url = url };
	}

	// Host: the player answers the open dialog, which closes; false when none is open.
	public static bool Answer(AndroidDialogResult result) {
		AndroidRateUsPopUp p = open;
		if (p == null) return false;
		open = null;
		p.OnComplete?.Invoke(result);
		if (result == AndroidDialogResult.RATED) Application.OpenURL(p.url);
		return true;
	}
}
