// The host: loads the scene, runs frames of 1/30 s and turns a player's commands (one a line on
// standard input) into touches, tilts, taps and answers, printing what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program
{
	public const float Step = 1 / 30f;

	public static void Main()
	{
		Start();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) Run(line);
		// This is reached at end of input, or once quit is set by the quit command or by
		// Application.Quit. Only behaviours that have already started get the message.
		Host.Send("OnApplicationQuit");
	}

	public static void Start()
	{
		// With the invariant culture, parsing and every printed number use a dot, whatever the
		// machine's settings.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Quitting and time scale are reset, so a later call of Start begins with quit cleared and
		// normal time.
		Host.quit = false;
		Time.timeScale = 1;
		// Application.LoadLevel only sets Host.reload, and the scene is then rebuilt at the end of
		// the current frame through this builder.
		Host.sceneBuilder = Scene.Build;
		Host.LoadScene();
		// This first frame sends Start to every script before the first command is read.
		Host.Frame(Step);
	}

	/// <summary>
	/// Seconds become a whole number of frames: "wait 0.5" runs 15 frames, and "wait 0.01" rounds
	/// to 0 and runs none. A quit stops it early.
	/// </summary>
	public static void Wait(float seconds) { for (int i = (int)Math.Round(seconds / Step); i > 0 && !Host.quit; i--) Host.Frame(Step); }

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>Carries out one command; unknown ones are said so.</summary>
	public static void Run(string line)
	{
		// Words are split on runs of spaces. An empty line, or one whose first word starts with #,
		// does nothing.
		var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		switch (a[0])
		{
			case "wait": Wait(F(a[1])); break;
			case "tilt": Input.SetTilt(F(a[1])); break;
			case "swipe":
				// swipe dx dy [x y] is a touch with that delta at x, y, or at the screen's centre
				// (360, 640). The frame runs at once because touches are cleared at the end of
				// every frame.
				Input.SetTouch(a.Length > 4 ? new Vector2(F(a[3]), F(a[4])) : new Vector2(Screen.width / 2f, Screen.height / 2f), new Vector2(F(a[1]), F(a[2])));
				Host.Frame(Step);
				break;
			case "tap": Tap(a[1], a.Length > 2 ? a[2] : null); break;
			// "focus lost" sends OnApplicationPause(true); any other word sends false.
			case "focus": Host.Send("OnApplicationPause", a[1] == "lost"); break;
			// The word must be the name of an AndroidDialogResult, such as RATED.
			case "answer": if (!AndroidRateUsPopUp.Answer(Enum.Parse<AndroidDialogResult>(a[1]))) Console.WriteLine("no dialog is open"); break;
			case "friend": GooglePlayManager.AddFriendScore(Board, a[1], long.Parse(a[2])); break;
			case "achievement": GooglePlayManager.UpdateAchievement(a[1]); break;
			// This sets the result of the next ad only, because the Ads stub goes back to Finished
			// after each Show.
			case "ad": Advertisement.nextResult = Enum.Parse<ShowResult>(a[1]); break;
			// A fixed seed makes UnityEngine.Random give the same numbers from run to run.
			case "seed": UnityEngine.Random.InitState(int.Parse(a[1])); break;
			case "show": Show(); break;
			// The rest of the line is one name, so names that contain spaces work.
			case "inspect": Inspect(string.Join(" ", a.Skip(1))); break;
			case "quit": Host.quit = true; break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	/// <summary>
	/// GPS's private static LEADERBOARD_ID is read by reflection. The object passed to GetValue is
	/// null because the field is static.
	/// </summary>
	static string Board => (string)typeof(GPS).GetField("LEADERBOARD_ID", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	// A button press: Target is a script type in the scene, or an object's name for SetActive (or
	// for a slider's value, as dragging it sets).
	static void Tap(string target, string arg)
	{
		// The method is the part after the last dot. For example, "PauseWindow.SetActive true"
		// finds no script named PauseWindow, so it falls through to the object of that name and
		// activates it.
		int dot = target.LastIndexOf('.');
		string type = target.Substring(0, dot), method = target.Substring(dot + 1);
		// Scripts are matched by class name, only on active objects, and the first one in scene
		// order wins.
		var script = Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		if (script == null)
		{
			// This lookup includes inactive objects, so a hidden window can be switched on.
			var go = Host.objects.FirstOrDefault(g => g.name == type);
			if (go != null && method == "SetActive") go.SetActive(bool.Parse(arg));
			else if (go?.GetComponent<Slider>() is Slider slider && method == "value") slider.value = F(arg);
			else Console.WriteLine("nothing to tap: " + target);
			return;
		}
		// The method is chosen by name and by parameter count: none without an argument, one with
		// it. The argument text is converted to that parameter's type, so "3" becomes the int 3
		// for an int parameter.
		var m = script.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
		var args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		// An exception thrown by the tapped method is printed rather than rethrown, so the session
		// goes on.
		try { m.Invoke(script, args); }
		catch (TargetInvocationException e) { Console.WriteLine("[Exception] " + target + ": " + e.InnerException.Message); }
	}

	static string C(Color c) => c.ToString();

	// The screen: every active text, image, button and slider, except a shop that has slid out.
	static void Show()
	{
		var shop = GameObject.Find("UpgradesMenu");
		// The shop counts as slid in only while its animator's "upgrades" bool is true. Until
		// then, everything below it is left off the screen.
		bool shopIn = shop != null && shop.GetComponent<Animator>().GetBool("upgrades");
		foreach (var g in Host.objects.Where(g => g.activeInHierarchy))
		{
			if (!shopIn && shop != null && g != shop && Under(g, shop)) continue;
			if (g.GetComponent<Text>() is Text t && t.enabled) Console.WriteLine($"text {g.name}: \"{t.text.Replace("\n", "\\n")}\" {C(t.color)}");
			// Btn gives every button an Image as well, so the else keeps a button from also
			// printing as an image.
			if (g.GetComponent<Button>() is Button b) Console.WriteLine($"button {g.name}: {(b.interactable ? "pressable" : "not pressable")} {C(b.image.color)}");
			else if (g.GetComponent<Image>() is Image i) Console.WriteLine($"image {g.name}: fill {i.fillAmount:0.00} sprite {(i.sprite != null ? i.sprite.name : "none")} {C(i.color)}");
			if (g.GetComponent<Slider>() is Slider s) Console.WriteLine($"slider {g.name}: {s.value:0.00}");
			if (g.GetComponent<RawImage>() is RawImage r) Console.WriteLine($"picture {g.name}: {(r.texture != null ? r.texture.name : "none")}");
		}
	}

	/// <summary>
	/// The walk starts at g itself, so an object counts as under itself.
	/// </summary>
	public static bool Under(GameObject g, GameObject root) { for (var t = g.transform; t != null; t = t.parent) if (t.gameObject == root) return true; return false; }

	static void Inspect(string name)
	{
		// An active object with that name wins over an inactive one. Prefabs are not in
		// Host.objects, so they cannot be inspected.
		var g = Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Host.objects.FirstOrDefault(o => o.name == name);
		if (g == null) { Console.WriteLine("no object " + name); return; }
		Console.WriteLine($"{g.name}: position {g.transform.position} rotation {g.transform.eulerAngles} active {g.activeInHierarchy} tag {g.tag}");
		if (g.animation != null) Console.WriteLine("  animation: " + (g.animation.clip ?? "none") + (g.animation.isPlaying ? " (playing)" : ""));
		if (g.GetComponent<Animator>() is Animator an) Console.WriteLine($"  animator: {(an.enabled ? "enabled" : "disabled")} {an.Values}");
		if (g.GetComponent<Camera>() is Camera cam) Console.WriteLine($"  camera: field of view {cam.fieldOfView:0.0}");
		// This prints the object itself, then every scene object below it, each with the colours
		// of its materials in order.
		foreach (var part in new[] { g.transform }.Concat(Host.objects.Where(o => o != g && Under(o, g)).Select(o => o.transform)))
			if (part.gameObject.renderer is Renderer r) Console.WriteLine($"  {part.gameObject.name} colours: " + string.Join(" ", r.materials.Select(m => C(m.color))));
	}
}
