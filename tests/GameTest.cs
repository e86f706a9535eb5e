using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's scene afresh, with its own PlayerPrefs file, and plays it
/// through the example's commands.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter screen = new StringWriter();

	protected GameTest()
	{
		PlayerPrefs.path = Path.GetTempFileName();
		Host.Clear(all: true);
		GooglePlayManager.Reset();
		Advertisement.Reset();
		Input.SetTilt(0);
		UnityEngine.Random.InitState(1);
		Console.SetOut(screen);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PlayerPrefs.path);
	}

	/// <summary>Starts the app; a test that isn't about the tutorial has it done already.</summary>
	protected void Launch(bool tutorialDone = true)
	{
		if (tutorialDone) PlayerPrefs.SetInt("TreningS", 1);
		Program.Start();
		Program.Wait(0.1f);
	}

	protected static void Run(params string[] commands) { foreach (var c in commands) Program.Run(c); }

	protected static void Play() => Run("tap MainScript.StartGame", "tap MenuControll.DellGui", "tap Pl_Anima.NextStage 4", "wait 3");

	protected static GameObject Obj(string name) => Host.objects.FirstOrDefault(g => g.name == name);
	protected static T Script<T>() where T : Component => Host.objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	protected static string Text(string name) => Obj(name).GetComponent<Text>().text;
	protected static MainScript Main => Script<MainScript>();
	protected static Transform Player => Obj("Player")?.transform;

	/// <summary>Gives the rider a shield lasting that long, as picking one up does (0: none).</summary>
	protected static void Shield(float seconds)
	{
		Main._shieldon = seconds > 0;
		typeof(MainScript).GetField("_timeShield", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Main, seconds);
	}

	/// <summary>Rides with a shield kept up (so nothing but a fence or the clock ends the run) until
	/// the condition holds; returns false at the time limit.</summary>
	protected static bool RideShielded(Func<bool> until, float seconds = 60)
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			Shield(60);
			if (until()) return true;
			Host.Frame(Program.Step);
		}
		return false;
	}

	/// <summary>The nearest object whose name starts so, still ahead of the rider.</summary>
	protected static GameObject Ahead(string name, float within = 8) => Host.objects
		.Where(g => g.name.StartsWith(name) && g.activeInHierarchy && g.transform.position.z > Player.position.z + 0.5f && g.transform.position.z < Player.position.z + within)
		.OrderBy(g => g.transform.position.z).FirstOrDefault();

	/// <summary>Tilts the phone toward the lane where the target will be when the rider gets there,
	/// a frame at a time, as a player would, until the target is gone or passed. A shield that the
	/// rider has is kept up until the target is that near.</summary>
	protected static void SteerInto(GameObject target, float unshieldWithin = float.MinValue)
	{
		bool shielded = Main._shieldon;
		float lastX = target.transform.position.x;
		for (int i = 0; i < 300 && target != null && Player != null && target.transform.position.z > Player.position.z - 0.5f; i++)
		{
			Vector3 t = target.transform.position, p = Player.position;
			float arrival = (t.z - p.z) / (Main.playerRunSpeed * 6), aim = Mathf.Clamp(t.x + (t.x - lastX) / Program.Step * arrival, -1.1f, 1.1f);
			lastX = t.x;
			Input.SetTilt(Mathf.Clamp((aim - p.x) * 2, -1, 1));
			if (shielded) Shield(t.z - p.z < unshieldWithin ? 0 : 60);
			Host.Frame(Program.Step);
		}
		Input.SetTilt(0);
	}

	protected bool Printed(string text) => screen.ToString().Contains(text);
}
