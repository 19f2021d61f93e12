// The start: plays the Unity host's part. It builds the scene as the Unity scene and prefabs would,
// runs frames and turns typed commands into input, physics touches and button presses.
using System;
using System.Globalization;
using System.Linq;
using ChartboostSDK;
using UnityEngine;

/// <summary>
/// Holds the scene that Build makes in static fields, so Handle and State reach the same objects;
/// Build must run before either of them.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Length of one frame in seconds; wait turns seconds into frames with it, so wait 0.5 runs
	/// Math.Round(0.5 / (1/60)) = 30 frames.
	/// </summary>
	public const float Frame = 1 / 60f;
	public static GameManager manager;
	public static GameObject player, overlay, pauseScreen, finishScreen, shield;
	public static ObstacleCreator creator;
	public static UILabel label;
	public static UITexture texture;
	public static Renderer glow;

	public static void Build ()
	{
		// Engine.Reset clears the objects, pending Invokes, keys, PlayerPrefs and time, but not
		// the ad count or the alert, so those two are cleared by hand.
		Engine.Reset();
		Chartboost.interstitialsAsked = 0;
		NativeAlert.shown = null;
		// AddComponent on a live, active object calls Awake at once, so GameManager.Instance is
		// set right here; fields assigned after AddComponent are in place by Start, which the
		// first Frame runs.
		manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.gameSpeed = 1;
		manager.obstacleInterval = 0.5f;
		manager.bonusInterval = 1;
		manager.powerTime = 5;
		var sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
		sounds.jump = sounds.gameObject.AddComponent<AudioSource>();
		sounds.bonus = sounds.gameObject.AddComponent<AudioSource>();
		new GameObject("FullScreenAd").AddComponent<FullScreenAd>();
		new GameObject("GameIDs").AddComponent<GameIDs>();
		new GameObject("DialogScript").AddComponent<DialogScript>();

		player = new GameObject("Player");
		player.AddComponent<UIAnchor>();
		player.AddComponent<UISprite>();
		var run = player.AddComponent<UISpriteAnimation>();
		run.namePrefix = "Run";
		run.framesPerSecond = 15;
		player.AddComponent<Collider>();
		new GameObject("PlayerController").AddComponent<PlayerController>().player = player;

		creator = new GameObject("ObstacleCreator").AddComponent<ObstacleCreator>();
		// Prefabs are kept out of Engine.objects, so their components neither awake nor update;
		// only their clones run. Left ones sit at x -0.25, right ones at 0.25 and the rest at 0.
		creator.left = Prefab<UIAnchor>("Left", -.25f);
		creator.left2 = Prefab<UIAnchor>("Left2", -.25f);
		creator.left3 = Prefab<UIAnchor>("Left3", -.25f);
		creator.right = Prefab<UIAnchor>("Right", .25f);
		creator.right2 = Prefab<UIAnchor>("Right2", .25f);
		creator.right3 = Prefab<UIAnchor>("Right3", .25f);
		creator.bonus = Prefab<UIAnchor>("Bonus", 0);
		creator.bonus2 = Prefab<UIAnchor>("Bonus2", 0);
		creator.powerUp = Prefab<UIAnchor>("PowerUp", 0);
		creator.powerUp.AddComponent<Collider>();
		creator.powerUp.AddComponent<PowerUpCollision>();
		creator.plusOne = Prefab<TweenPosition>("PlusOne", 0);
		creator.plusThree = Prefab<TweenPosition>("PlusThree", 0);

		label = new GameObject("Score").AddComponent<UILabel>();
		label.gameObject.AddComponent<ScoreUpdater>().score = label;
		shield = new GameObject("Shield");
		new GameObject("ShieldHolder").AddComponent<OnPowerUpShield>().shield = shield;
		texture = new GameObject("Title").AddComponent<UITexture>();
		texture.gameObject.AddComponent<OnPowerUpTextColor>().tintColor = new Color(1, .5f, 0, 1);

		// Made inactive before ScreenSections is added, so its Awake and OnEnable wait until the
		// overlay is first shown.
		overlay = new GameObject("Overlay");
		overlay.SetActive(false);
		var sections = overlay.AddComponent<ScreenSections>();
		sections.pauseScreen = pauseScreen = new GameObject("PauseScreen");
		sections.finishScreen = finishScreen = new GameObject("FinishScreen");
		pauseScreen.SetActive(false);
		finishScreen.SetActive(false);
		manager.overlay = overlay;

		glow = new GameObject("Glow").AddComponent<Renderer>();
		glow.sharedMaterial = new Material("Glow");
		glow.gameObject.AddComponent<SetRenderQueue>().renderQueue = 3100;
		// One frame, so every script that runs has had its Start before the first state is
		// printed.
		Engine.Frame(Frame);
	}

	static GameObject Prefab<T> (string name, float x) where T : Component, new()
	{
		var prefab = Engine.Prefab(name);
		prefab.AddComponent<T>();
		// Only anchored prefabs take the offset; the TweenPosition ones have no UIAnchor.
		if (prefab.GetComponent<UIAnchor>() != null) prefab.GetComponent<UIAnchor>().relativeOffset.x = x;
		return prefab;
	}

	/// <summary>Runs one typed command; returns what is to be said about it, or null.</summary>
	public static string Handle (string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return null;
		var n = new float[2];
		// Parses at most the first two arguments as invariant-culture floats into n; touch and
		// answer take text, so they are skipped, and slots with no argument stay 0.
		for (int i = 1; i < words.Length && i < 3 && words[0] != "touch" && words[0] != "answer"; i++)
			if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]))
				return "bad number: " + words[i];
		int count = words.Length - 1;
		// The key is the command plus its argument count, so "plus1 0.5 1" matches plus12, and a
		// wrong count falls through to unknown command.
		switch (words[0] + count) {
		case "wait1":
			// A negative or tiny wait rounds to zero frames, so no frame runs.
			for (int i = 0; i < Math.Round(n[0] / Frame); i++) Engine.Frame(Frame);
			break;
		case "space0":
			// The key is seen only in the frame run next, because Frame clears the keys at its
			// end.
			Engine.Press(KeyCode.Space, new Vector3());
			Engine.Frame(Frame);
			break;
		case "tap1":
			Engine.Press(KeyCode.Mouse0, new Vector3(0, n[0], 0));
			Engine.Frame(Frame);
			break;
		case "touch1":
			// A destroyed player compares equal to null here, as in Unity.
			if (player == null) return "the bunny is gone";
			// Substring match over live objects only, so touch Bonus reaches Bonus(Clone) and
			// Bonus2(Clone) alike; ToList copies the list first because a handler may create or
			// destroy objects.
			foreach (var g in Engine.objects.Where(g => g.name.Contains(words[1])).ToList())
				g.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
			break;
		// Only sets the flag; nothing follows until a command runs a frame.
		case "hit0": PlayerController.Instance.playerHit = true; break;
		case "pause0": manager.PauseGame(); break;
		case "resume0": manager.ResumeGame(); break;
		case "answer1":
			if (!NativeAlert.Press(words[1])) return "no alert button " + words[1];
			break;
		// The cast truncates, so score 2.9 gives 2.
		case "score1": manager.currentScore = (int)n[0]; break;
		case "power1": manager.powerScore = (int)n[0]; break;
		case "plus12": creator.CreatePlusOne(new Vector3(n[0], n[1], 0)); break;
		case "plus32": creator.CreatePlusThree(new Vector3(n[0], n[1], 0)); break;
		default: return "unknown command: " + line;
		}
		return null;
	}

	/// <summary>
	/// Builds a multi-line text snapshot of time, bunny, creator children, power, screens, alert,
	/// rating, ads, sounds and render queue.
	/// </summary>
	public static string State ()
	{
		var bunny = "gone";
		if (player != null) {
			var anim = player.GetComponent<UISpriteAnimation>();
			var at = player.GetComponent<UIAnchor>().relativeOffset;
			bunny = "x " + at.x.ToString("0.00") + " y " + at.y.ToString("0.00") + " " + anim.namePrefix + "@" + anim.framesPerSecond
				+ (anim.enabled ? "" : " (stopped)") + " flip " + player.GetComponent<UISprite>().flip;
		}
		// Lists the creator's children: tweens by their from->to, anchored ones by their x offset.
		var children = Engine.objects.Where(g => g.transform.parent == creator.transform).Select(g =>
			g.GetComponent<TweenPosition>() is TweenPosition t ? g.name + " " + t.from + "->" + t.to
			: g.name + " x " + g.GetComponent<UIAnchor>().relativeOffset.x);
		var m = manager;
		return "t " + Time.time.ToString("0.00") + " | bunny " + bunny + "\n"
			+ "  children: " + string.Join(", ", children) + "\n"
			+ "  power " + m.powerMode + " shield " + shield.activeSelf + " tint " + texture.color + " score \"" + label.text + "\"\n"
			+ "  overlay " + overlay.activeSelf + " pause " + pauseScreen.activeSelf + " finish " + finishScreen.activeSelf
			+ " alert " + (NativeAlert.shown == null ? "none" : string.Join(" / ", NativeAlert.shown)) + " rated " + GameIDs.Instance.RatedGame + "\n"
			+ "  ads " + Chartboost.interstitialsAsked + " jump " + SoundManager.Instance.jump.plays + " bonus " + SoundManager.Instance.bonus.plays
			+ " renderQueue " + glow.sharedMaterial.renderQueue;
	}

	static void Main ()
	{
		Build();
		Console.WriteLine("screen height " + Screen.height + "; commands: wait S, space, tap Y, touch NAME, hit, pause, resume, answer TEXT, score N, power N, plus1 X Y, plus3 X Y");
		Console.WriteLine(State());
		string line;
		// Reads until end of input and prints the state after every line, failed commands
		// included.
		while ((line = Console.ReadLine()) != null) {
			var said = Handle(line);
			if (said != null) Console.WriteLine(said);
			Console.WriteLine(State());
		}
	}
}
