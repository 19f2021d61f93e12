/*
 * Drives the game scene through text commands passed to Scene.Handle, then checks the state that
 * results: the player, obstacles, bonuses, power mode, popups, the pause and finish screens, the
 * rating prompt and material copies. The constructor rebuilds the scene before every test, and the
 * helpers read the player's animation, its lane offset and the creator's children by name prefix.
 * Test parallelization is disabled for the whole assembly because the tests share static state
 * such as Scene, Engine.objects, Time.time and SoundManager.Instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, through the example's scene and commands, then the rules the jobs rest on.
public class JobTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test starts from a freshly built scene;
	/// tests that call Scene.Build again begin a second run on a clean scene.
	/// </summary>
	public JobTests () { Scene.Build(); }

	static GameManager Game { get { return Scene.manager; } }
	static UISpriteAnimation Anim { get { return Scene.player.GetComponent<UISpriteAnimation>(); } }
	/// <summary>
	/// The player starts in the lane at .25, and a jump moves it to -.25.
	/// </summary>
	static float X { get { return Scene.player.GetComponent<UIAnchor>().relativeOffset.x; } }

	static GameObject[] Children (string prefix)
	{
		// Only direct children of the creator count, matched by name prefix, so "Bonus(" matches
		// clones of Bonus and skips Bonus2.
		return Engine.objects.Where(g => g.transform.parent == Scene.creator.transform && g.name.StartsWith(prefix)).ToArray();
	}

	static GameObject[] Obstacles () { return Children("Left").Concat(Children("Right")).ToArray(); }

	static void Do (params string[] lines)
	{
		// Handle returns null on success, so a non-null result fails the test at that command;
		// later commands in the list then do not run.
		foreach (var line in lines) Assert.Null(Scene.Handle(line));
	}

	[Fact]
	public void JumpGoesToTheOtherLaneAndLands ()
	{
		Do("space");
		Assert.Equal(("Jump", 30), (Anim.namePrefix, Anim.framesPerSecond));
		Assert.Equal(UIBasicSprite.Flip.Horizontally, Scene.player.GetComponent<UISprite>().flip);
		Assert.Equal(1, SoundManager.Instance.jump.plays);
		Do("wait 0.5");
		Assert.Equal(-.25f, X);
		Assert.Equal(("Run", 15), (Anim.namePrefix, Anim.framesPerSecond));
		Do("tap 100", "wait 0.5");
		Assert.Equal(.25f, X);
		Assert.Equal(UIBasicSprite.Flip.Nothing, Scene.player.GetComponent<UISprite>().flip);
	}

	[Fact]
	public void TopQuarterClickAndInputInTheAirDoNothing ()
	{
		// A tap at 700 leaves the player in its lane, and so does the second space and the tap
		// sent while the player is in the air; the jump sound plays only once.
		Do("tap 700", "wait 0.5");
		Assert.Equal(.25f, X);
		Do("space", "space", "tap 100", "wait 0.5");
		Assert.Equal(-.25f, X);
		Assert.Equal(1, SoundManager.Instance.jump.plays);
	}

	[Fact]
	public void HitBunnyDiesFallsAndIsRemoved ()
	{
		// The anchor is captured here because Scene.player reads as destroyed by the end of the
		// test.
		var anchor = Scene.player.GetComponent<UIAnchor>();
		Do("hit", "wait 0.02");
		Assert.Equal(("Die", 10), (Anim.namePrefix, Anim.framesPerSecond));
		Assert.True(Game.playerDied);
		Assert.Equal(.5f, Game.gameSpeed);
		Do("wait 3");
		Assert.Equal((0f, -1f), (anchor.relativeOffset.x, anchor.relativeOffset.y));
		Assert.True(Game.showFinal);
		// Unity's overloaded == reports destroyed objects as null, so these tests use
		// Assert.True(x == null) rather than Assert.Null.
		Assert.True(Scene.player == null);
	}

	[Fact]
	public void PatternsSpawnOneObstacleEveryIntervalAfterEachCountdown ()
	{
		var times = new List<float>();
		// Runs 0.02-second frames up to 300 seconds of game time and records the time whenever the
		// obstacle count grows, which assumes at most one new obstacle per frame.
		while (Time.time < 300) {
			Do("wait 0.02");
			if (Obstacles().Length > times.Count) times.Add(Time.time);
		}
		Assert.InRange(times[0], 5f, 7.05f);
		float start = times[0];
		int run = 1;
		for (int i = 1; i < times.Count; i++) {
			// A gap over 3 seconds starts a new pattern, which must begin 5 seconds after the
			// previous pattern's first obstacle. For times 6.0, 6.5, 7.0, 11.0, the run reaches 3
			// and then resets at 11.0; within a pattern, obstacles come about 0.5 seconds apart
			// and at most 4 in a run.
			if (times[i] - times[i - 1] > 3) {
				Assert.InRange(times[i] - start, 4.97f, 5.03f);
				start = times[i];
				run = 1;
			} else {
				Assert.InRange(times[i] - times[i - 1], .48f, .53f);
				Assert.InRange(++run, 2, 4);
			}
		}
		foreach (var o in Obstacles())
			Assert.Equal(o.name.StartsWith("Left") ? -.25f : .25f, o.GetComponent<UIAnchor>().relativeOffset.x);
	}

	[Fact]
	public void NoPatternAfterDeathAndPowerModeEndsThePattern ()
	{
		Do("hit", "wait 8");
		Assert.Empty(Obstacles());
		Scene.Build();
		// obstacleEnded is private and is reached by reflection; it is reset to false before each
		// create call so that each assertion sees only that call's effect.
		var ended = typeof(ObstacleCreator).GetField("obstacleEnded", BindingFlags.NonPublic | BindingFlags.Instance);
		Game.powerMode = true;
		ended.SetValue(Scene.creator, false);
		Scene.creator.CreateLeft();
		Assert.True((bool)ended.GetValue(Scene.creator));
		ended.SetValue(Scene.creator, false);
		Scene.creator.CreateRight();
		Assert.True((bool)ended.GetValue(Scene.creator));
		Assert.Empty(Obstacles());
	}

	[Fact]
	public void BonusDropsInALaneAndAgainAfterTheInterval ()
	{
		Assert.Contains(Children("Bonus(").Single().GetComponent<UIAnchor>().relativeOffset.x, new[] { 0f, .25f, -.25f });
		// The first bonus exists right after the build, and the second appears between 0.9 and 1.1
		// seconds.
		Do("wait 0.9");
		Assert.Single(Children("Bonus("));
		Do("wait 0.2");
		Assert.Equal(2, Children("Bonus(").Length);
	}

	[Fact]
	public void PowerUpComesInTheCentreAndBonus2InPowerMode ()
	{
		Do("power 50", "wait 1.1");
		Assert.Equal(0f, Children("PowerUp").Single().GetComponent<UIAnchor>().relativeOffset.x);
		Game.powerMode = true;
		Do("wait 1");
		Assert.NotEmpty(Children("Bonus2"));
	}

	[Fact]
	public void PopupsRiseFromWhereTheyAppearButNotWhilePaused ()
	{
		// Each popup's tween rises 300 units from where it spawns: for example, 20 goes to 320 and
		// 0 goes to 300.
		Do("plus1 10 20", "plus3 -5 0");
		var one = Children("PlusOne").Single();
		Assert.Equal(new Vector3(10, 20, 0), one.transform.localPosition);
		Assert.Equal(new Vector3(10, 20, 0), one.GetComponent<TweenPosition>().from);
		Assert.Equal(new Vector3(10, 320, 0), one.GetComponent<TweenPosition>().to);
		Assert.Equal(new Vector3(-5, 300, 0), Children("PlusThree").Single().GetComponent<TweenPosition>().to);
		// While the game is paused, these commands add no popups.
		Do("pause", "plus1 0 0", "plus3 0 0");
		Assert.Single(Children("PlusOne"));
		Assert.Single(Children("PlusThree"));
	}

	[Fact]
	public void LevelStartAsksForAFullScreenAd ()
	{
		Assert.Equal(1, Chartboost.interstitialsAsked);
	}

	[Fact]
	public void TouchingThePowerUpStartsPowerMode ()
	{
		Do("power 50", "wait 1.1");
		// The speed is set to 3 just before the touch, so that tempGameSpeed shows the speed at
		// that moment rather than a default.
		Game.gameSpeed = 3;
		var powerUp = Children("PowerUp").Single();
		Do("touch PowerUp");
		Assert.True(Game.powerMode);
		Assert.Equal((3f, .5f, .2f), (Game.tempGameSpeed, Game.tempObstacleInterval, Game.bonusInterval));
		Assert.Equal(1, SoundManager.Instance.bonus.plays);
		Assert.True(powerUp == null);
	}

	[Fact]
	public void PowerUpIgnoresOtherColliders ()
	{
		Do("power 50", "wait 1.1");
		// A collider on a "Rock" object neither starts power mode nor consumes the power-up.
		Children("PowerUp").Single().SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
		Assert.False(Game.powerMode);
		Assert.Single(Children("PowerUp"));
	}

	[Fact]
	public void ShieldAndTintFollowPowerMode ()
	{
		Do("power 50", "wait 1.1", "touch PowerUp", "wait 1");
		Assert.True(Scene.shield.activeSelf);
		var tinted = Scene.texture.color;
		Assert.True(tinted.b < .5f);
		Do("wait 5");
		Assert.False(Scene.shield.activeSelf);
		Assert.True(Scene.texture.color.b > tinted.b);
	}

	[Fact]
	public void PowerModeEndsAfterThePowerTimeAndPutsTheValuesBack ()
	{
		Do("power 50", "wait 1.1");
		Assert.Equal(0, Game.powerScore);
		// Six paused seconds do not count toward the power time, so power mode still holds after
		// 4.9 unpaused seconds and ends within the next 0.2.
		Do("touch PowerUp", "pause", "wait 6", "resume", "wait 4.9");
		Assert.True(Game.powerMode);
		// Both values are set to 9 so that the assertion proves they are restored to 1 and .5
		// rather than left as they were.
		Game.gameSpeed = Game.obstacleInterval = 9;
		Do("wait 0.2");
		Assert.False(Game.powerMode);
		Assert.Equal((1f, .5f, 1f), (Game.gameSpeed, Game.obstacleInterval, Game.bonusInterval));
	}

	[Fact]
	public void LabelShowsTheScore ()
	{
		Do("score 42", "wait 0.02");
		Assert.Equal("42", Scene.label.text);
	}

	[Fact]
	public void PauseShowsThePauseScreenAndHoldsPlayUntilResume ()
	{
		// While paused, space does not jump, the animation stops and no obstacle appears in 8
		// seconds.
		Do("pause", "space", "wait 8");
		Assert.True(Scene.overlay.activeSelf && Scene.pauseScreen.activeSelf);
		Assert.False(Scene.finishScreen.activeSelf || Anim.enabled);
		Assert.Equal(.25f, X);
		Assert.Empty(Obstacles());
		Do("resume", "space", "wait 0.5");
		Assert.False(Scene.overlay.activeSelf);
		Assert.True(Anim.enabled);
		Assert.Equal(-.25f, X);
		// After resume, 4.8 unpaused seconds still bring no obstacle, which shows the paused time
		// did not advance the countdown.
		Do("wait 4.3");
		Assert.Empty(Obstacles());
	}

	[Fact]
	public void FinishScreenAsksForARatingAndYesMarksItRated ()
	{
		Do("hit", "wait 3");
		Assert.True(Scene.overlay.activeSelf && Scene.finishScreen.activeSelf);
		Assert.False(Scene.pauseScreen.activeSelf);
		// The alert's entries after its first are the two answers, in the order Yes and then No.
		Assert.Equal(new[] { "Yes", "No" }, NativeAlert.shown.Skip(1));
		Do("answer Yes");
		Assert.Equal(1, PlayerPrefs.GetInt("RatedGame"));
	}

	[Fact]
	public void NoLeavesItUnratedAndARatedGameIsNotAsked ()
	{
		Do("hit", "wait 3", "answer No");
		Assert.False(GameIDs.Instance.RatedGame);
		Scene.Build();
		GameIDs.Instance.RatedGame = true;
		Do("hit", "wait 3");
		Assert.True(Scene.finishScreen.activeSelf);
		Assert.Null(NativeAlert.shown);
	}

	[Fact]
	public void PausedFrameAfterTheBunnyIsGoneDoesNotThrow ()
	{
		// A frame run while paused after the player is destroyed must not make Handle return an
		// error.
		Do("hit", "wait 3", "pause", "wait 0.1");
		Assert.True(Scene.player == null);
	}

	[Fact]
	public void RenderQueueCopiesTheMaterialEachFrameAndDestroysTheOldCopy ()
	{
		// Each frame replaces the glow's shared material with a copy whose render queue is 3100
		// and destroys the previous copy; destroying the object also destroys the current copy.
		var first = Scene.glow.sharedMaterial;
		Do("wait 0.02");
		var second = Scene.glow.sharedMaterial;
		Assert.Equal(3100, second.renderQueue);
		Assert.NotSame(first, second);
		Assert.True(first == null);
		Object.Destroy(Scene.glow.gameObject);
		Assert.True(second == null);
	}

	[Fact]
	public void RenderQueueUsesTheParticleRendererElseNothing ()
	{
		var particles = new GameObject("Particles").AddComponent<ParticleSystem>();
		// On a particle system, the queue is set on its renderer's material; an object with no
		// renderer must not make the frame fail.
		particles.renderer = new GameObject("ParticleRenderer").AddComponent<Renderer>();
		particles.renderer.sharedMaterial = new Material("Spark");
		particles.gameObject.AddComponent<SetRenderQueue>().renderQueue = 4000;
		new GameObject("Bare").AddComponent<SetRenderQueue>();
		Do("wait 0.02");
		Assert.Equal(4000, particles.renderer.sharedMaterial.renderQueue);
	}
}
