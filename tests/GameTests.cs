/*
 * These xUnit tests drive the game only through Example's text commands and the static engine,
 * then check the lines captured from standard output and the values in the PlayerPrefs file. The
 * constructor gives each test an empty preference file, zero round points and a fresh output
 * buffer. Each test then calls Example.Start, whose first frame clears every object left by the
 * previous test. Count matches whole output lines, and Names and Get see active objects only.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	const string MoreGames = "URL opened " + AdNetworkID_Android.MORE_APPS_URL;
	const string RateUs = "URL opened " + AdNetworkID_Android.Rate_US_URL;
	/// <summary>
	/// A new buffer per test, so counts start at zero. Lines from every start within one test add
	/// up.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// With the file gone, GetInt returns 0 for every key.
		File.Delete(PlayerPrefs.path);
		AS_Bullet.oldPoints = 0;
		Console.SetOut(output);
		// Script exceptions go through Debug.Log to standard error and are dropped here.
		Console.SetError(TextWriter.Null);
	}

	static void Run(params string[] commands) { foreach (var c in commands) Example.Command(c); }
	/// <summary>
	/// TrimEnd drops a trailing "\r", so the count is the same with either line ending.
	/// </summary>
	int Count(string line) { return output.ToString().Split('\n').Count(l => l.TrimEnd() == line); }
	/// <summary>
	/// Find returns null for a missing or inactive object, and GetComponent then throws.
	/// </summary>
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static string Text(string name) { return Get<TextMesh>(name).text; }
	static string[] Names() { return GameObject.FindObjectsOfType(typeof(GameObject)).Select(o => o.name).ToArray(); }

	/// <summary>
	/// The seconds are counted from the click, so the level loads inside the wait.
	/// </summary>
	static void Play(float seconds)
	{
		Example.Start();
		Run("click playButton", "wait " + seconds);
	}

	[Fact]
	public void PlayKeepsTheLoadingDialogAsksAdsAndLoadsTheLevel()
	{
		Example.Start();
		Run("click playButton");
		// Names lists active objects only, so the menu, buttons and splash must be inactive after
		// the click.
		Assert.Equal(new[] { "loadingDialog" }, Names());
		Assert.Equal(1, Count("ads interstitial Loading"));
		Assert.Equal(1, Count("ads banners destroyed"));
		// Six frames, enough for the frame that runs the pending level load.
		Run("wait 0.1");
		Assert.Equal(1, Count("level loaded level_6"));
		Assert.NotNull(GameObject.Find("GameManeger"));
	}

	[Theory]
	[InlineData("moreButton", MoreGames)]
	[InlineData("rateUsButton", RateUs)]
	[InlineData("gameCenterButton", "sign-in started")]
	public void MenuButtonsMakeTheirCall(string button, string line)
	{
		Example.Start();
		Run("click " + button);
		Assert.Equal(1, Count(line));
	}

	[Fact]
	public void FirstStartResetsProgressAndShowsOneInterstitialButALaterStartDoesNot()
	{
		// Set before Start, so the menu sees a player with saved progress.
		PlayerPrefs.SetInt("total_score", 40);
		PlayerPrefs.SetInt("LevelTwo", 1);
		Example.Start();
		Run("wait 2");
		Assert.Equal(0, PlayerPrefs.GetInt("total_score"));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelTwo"));
		Assert.Equal(1, Count("alternate ad interstitial MainMenu"));
		Assert.Equal(1, Count("Chartboost interstitial shown"));

		PlayerPrefs.SetInt("total_score", 40);
		Example.Start();
		Run("wait 2");
		Assert.Equal(40, PlayerPrefs.GetInt("total_score"));
		// Output accumulates over both starts, so a second interstitial would make these counts 2.
		Assert.Equal(1, Count("alternate ad interstitial MainMenu"));
		Assert.Equal(1, Count("Chartboost interstitial shown"));
	}

	[Fact]
	public void AdSettingsCallbacksInitTheAds()
	{
		Example.Start();
		var menu = Get<MainMenu>("MainMenu");
		menu.NetworkCallSuccess("settings");
		menu.NetworkCallFailure("offline");
		Assert.Equal(1, Count("ads init settings"));
		Assert.Equal(1, Count("ads init null"));
	}

	[Fact]
	public void QuitTellsTheAds()
	{
		Example.Start();
		Run("quit");
		Assert.Equal(1, Count("ads told of quit"));
	}

	[Theory]
	[InlineData("")]
	[InlineData("--android")]
	public void PressShrinksTheButtonAndOnlyAReleaseOnItClicks(string option)
	{
		Example.Start(option);
		var button = Get<DialogButton>("moreButton");
		var render = Get<SpriteRenderer>("moreButton");
		Run("down moreButton", "wait 1");
		Assert.Same(button.texture2, render.sprite);
		// Compared to 3 decimal places after 60 frames of the press.
		Assert.Equal(0.9f, button.transform.localScale.y, 3);
		Assert.Equal(0, Count(MoreGames));
		Run("up moreButton", "wait 1");
		Assert.Same(button.texture1, render.sprite);
		Assert.Equal(1f, button.transform.localScale.y, 3);
		Assert.Equal(1, Count(MoreGames));
		Assert.Equal(1, Count("sound click pitch 1"));

		// Pressing one button and releasing over another must not click either, so the earlier
		// count of 1 stays.
		Run("down moreButton", "up rateUsButton");
		Assert.Equal(1, Count(MoreGames));
		Assert.Equal(0, Count(RateUs));
		Assert.Equal(1, Count("sound click pitch 1"));
	}

	[Fact]
	public void InactiveButtonIgnoresInputAndDisabledOneClicksWithoutThePressLook()
	{
		Example.Start();
		var button = Get<DialogButton>("moreButton");
		var render = Get<SpriteRenderer>("moreButton");
		button.SetActive(false);
		Run("click moreButton");
		Assert.Equal(0, Count(MoreGames));

		button.SetActive(true);
		button.SetDisable(true);
		Run("down moreButton", "wait 1");
		Assert.Same(button.texture1, render.sprite);
		Assert.Equal(1f, button.transform.localScale.y);
		Run("up moreButton");
		Assert.Equal(1, Count(MoreGames));

		button.Selected();
		Assert.Same(button.texture2, render.sprite);
		button.Normal();
		Assert.Same(button.texture1, render.sprite);
	}

	[Fact]
	public void ButtonsScaleAndMoveWithTheScreen()
	{
		// The expected 4/3 equals the 1920:1080 aspect ratio over the 1024:768 one. The expected x
		// of -4 is the built -3 times 4/3.
		Example.Start("--screen", "1920x1080");
		var button = Get<DialogButton>("moreButton");
		var shape = button.transform;
		Assert.Equal(-4f, shape.position.x, 3);
		Assert.Equal(4f / 3, shape.localScale.x, 3);
		Assert.Equal(4f / 3, shape.localScale.y, 3);

		shape.localScale = new Vector3(1, 1, 1);
		button.maintainAspectRation = false;
		// With the aspect not kept and only the first flag set, the expected result is that x
		// scales and y stays at 1.
		button.makeMultiresolution(true, false);
		Assert.Equal(4f / 3, shape.localScale.x, 3);
		Assert.Equal(1f, shape.localScale.y);
		Assert.Equal(-4f, shape.position.x, 3);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void RoundCountsDownFromAMinuteAndShowsThePoints(int levelNo)
	{
		AS_Bullet.oldPoints = 9;
		Example.Start();
		var build = Engine.scenes["level_6"];
		// Wraps the level builder to set levelNo after the objects exist. The next test's
		// Example.Start puts Level6 back.
		Engine.scenes["level_6"] = () => { build(); Get<GameManeger>("GameManeger").levelNo = levelNo; };
		Run("click playButton", "wait 3");
		Assert.NotNull(GameObject.Find("timerDialog"));
		// 180 frames after the click, a count from one minute reads 57 seconds.
		Assert.Equal("0:57", Text("gameTimer"));
		Assert.Equal("0", Text("textofPoints"));
		Assert.Equal(1f, Time.timeScale);
		// Points changed mid-round must show within the next 6 frames.
		AS_Bullet.oldPoints = 7;
		Run("wait 0.1");
		Assert.Equal("7", Text("textofPoints"));
	}

	[Theory]
	[InlineData("gORetryBtn", "level loaded level_6")]
	[InlineData("gOHomeBtn", "level loaded Splash")]
	public void GameOverAfterAMinuteAndAHalfSavesTheScoresAndLeaves(string button, string level)
	{
		Play(1);
		var gunCam = Get<GameManeger>("GameManeger").gunCam;
		AS_Bullet.oldPoints = 12;
		// 61.4 seconds after the click there is no game over yet, but there is after 2 more
		// seconds.
		Run("wait 60.4");
		Assert.Null(GameObject.Find("gameOver"));
		Run("wait 2");
		Assert.Null(GameObject.Find("timerDialog"));
		Assert.Null(GameObject.Find("scoreDialog"));
		Assert.Equal("12", Text("gameOverYourScoreText"));
		Assert.Equal("12", Text("gameOverBestScoreText"));
		Assert.Equal(12, PlayerPrefs.GetInt("best_score"));
		Assert.Equal(12, PlayerPrefs.GetInt("total_score"));
		Assert.Equal(0f, Time.timeScale);
		// The stub's bool conversion is false for a destroyed object, so this checks that the gun
		// camera was destroyed.
		Assert.False(gunCam);
		Assert.Equal(1, Count("sound deadSound pitch 1"));
		Assert.Equal(1, Count("video ad shown"));

		// Counted before the click, because Splash already loaded once when the test started.
		int loads = Count(level);
		Run("click " + button);
		Assert.Equal(new[] { "loadingDialog" }, Names());
		Run("wait 0.1");
		Assert.Equal(loads + 1, Count(level));
	}

	[Fact]
	public void GameOverKeepsAHigherBestScoreAndAddsToTheTotal()
	{
		PlayerPrefs.SetInt("best_score", 50);
		Play(1);
		PlayerPrefs.SetInt("total_score", 30);
		AS_Bullet.oldPoints = 12;
		Run("wait 61");
		Assert.Equal("12", Text("gameOverYourScoreText"));
		Assert.Equal("50", Text("gameOverBestScoreText"));
		Assert.Equal(50, PlayerPrefs.GetInt("best_score"));
		// The saved total of 30 plus the round's 12 points.
		Assert.Equal(42, PlayerPrefs.GetInt("total_score"));
	}

	[Fact]
	public void LevelCompleteUnlocksTheNextLevelAndGoesOn()
	{
		Play(1);
		// Calls the method at once, outside a frame, so the asserts below need no wait.
		GameObject.Find("GameManeger").SendMessage("boolCompleteLevel");
		Assert.Equal(1, PlayerPrefs.GetInt("LevelTwo"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, Count("sound levelCompSound pitch 1"));
		Run("click nLnextLevelBtn", "wait 0.1");
		// The output prints the name as requested, in lower case here. The scene lookup ignores
		// case.
		Assert.Equal(1, Count("level loaded splash"));
	}

	[Fact]
	public void SpawnerCopiesOneObjectEvery10FramesAndMovesTheCopiesAlongThePath()
	{
		Play(0.2f);
		// After 12 frames only one copy exists.
		Assert.Single(Names(), n => n.EndsWith("(Clone)"));
		Run("wait 1");
		// After 60 more frames there are three copies, one for each prefab.
		Assert.Equal(3, Names().Count(n => n.EndsWith("(Clone)")));
		var spawner = Get<GameLogic>("GameLogic");
		Assert.True(spawner.percentageList[0] > spawner.percentageList[2] && spawner.percentageList[2] > 0);
		// Compared as text with two decimals, so float noise does not fail the test.
		Assert.Equal(iTween.PointOnPath(spawner.selectedPath, spawner.percentageList[0]).ToString(), GameObject.Find("enemy0(Clone)").transform.position.ToString());
		Assert.NotEqual(0f, GameObject.Find("enemy0(Clone)").transform.rotation.eulerAngles.y);
	}

	[Fact]
	public void CameraTurnsEveryFrameAndTogglesItsSideEvery3Seconds()
	{
		Play(0.1f);
		var rotation = Get<CameraRotation>("CameraRotation");
		// A private field, read by reflection.
		var side = typeof(CameraRotation).GetField("isRightSideCamera", BindingFlags.NonPublic | BindingFlags.Instance);
		float before = rotation.transform.rotation.eulerAngles.x;
		Run("wait 0.02");
		Assert.NotEqual(before, rotation.transform.rotation.eulerAngles.x);
		Assert.True((bool)side.GetValue(rotation));
		Run("wait 3");
		Assert.False((bool)side.GetValue(rotation));
	}

	[Fact]
	public void HitSoundPlaysOnceAndItsPitchFollowsTimeButNotBelowAHalf()
	{
		Play(0.1f);
		// Exactly one hit sound since the level started.
		Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("sound hit"));
		var source = Get<AudioSource>("AS_SoundOnHit");
		Time.timeScale = 0.2f;
		Run("wait 0.1");
		// A time scale of 0.2 gives a pitch of 0.5 at the floor, while 0.8 gives 0.8.
		Assert.Equal(0.5f, source.pitch);
		Time.timeScale = 0.8f;
		Run("wait 0.1");
		Assert.Equal(0.8f, source.pitch);
	}
}
