using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job, driven by typed commands from the start.</summary>
public class Jobs : Game {
	[Fact]
	public void SplashTapOpensOnlinePopupOnFirstRunElseMainMenuAndBackKeyQuits() {
		Start();
		Run("click Tap", "wait 2.1");
		Hidden("0.5");
		Run("wait 1");
		Assert.Contains("Post your scores online?", Screen());
		Saved(("OnlineSetup", 1));
		Start();
		Run("click Tap", "wait 3");
		string menu = Screen();
		Assert.Contains("[PlayNav]", menu);
		Assert.DoesNotContain("Post your scores online?", menu);
		Start();
		Run("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OnlineSetupChecksTheNameSavesItUpperCasedAndOptionsShowIt() {
		Start();
		Run("click Tap", "wait 3", "click PopupBack", "wait 3", "click OptionsNav", "click OnlineTab", "wait 1");
		string page = Screen();
		Assert.Contains("Settings  disabled", page);
		Assert.Contains("Not Set", page);
		Run("click OnlineSetup", "wait 3", "click PopupNext", "wait 0.1");
		Assert.Contains("Please enter a name", Screen());
		Assert.Null(Pref("OnlineSetup"));
		Run("click NameField", "type ann", "click PopupNext", "wait 3");
		Assert.Equal("ANN", Pref("PlayerName"));
		Assert.Equal("1", Pref("OnlineEnabled"));
		Run("click OptionsNav", "click OnlineTab", "wait 1");
		page = Screen();
		Assert.Contains("Settings  enabled", page);
		Assert.Contains("Online  ANN", page);
		Run("click OnlineSetup", "wait 3");
		page = Screen();
		Assert.Contains("[OnlineToggle: on]", page);
		Assert.Contains("[NameField: ANN]", page);
	}

	[Fact]
	public void MainMenuNavBoldsItsPageAndBackKeyAsksToQuit() {
		ToMenu();
		Assert.Contains("[PlayNav]  PLAY  [ShopNav]  shop  [OptionsNav]  options", Screen());
		Run("click ShopNav");
		string shop = Screen();
		Assert.Contains("[PlayNav]  play  [ShopNav]  SHOP  [OptionsNav]  options", shop);
		Assert.Contains("[ColorsTab]", shop);
		Run("key Escape", "wait 3");
		Assert.Contains("Quit the game?", Screen());
		Assert.False(Engine.quit);
		Run("click Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void StagesShowStarsOrLockAndLevelsUnlockOneByOne() {
		ToMenu();
		string menu = Screen();
		Assert.Contains("Stage1  [StageButton]  Roll  0/30", menu);
		Assert.Contains("Locked  [StageButton, locked]     0/6", menu);
		Assert.Contains("[Level2, locked]", menu);
		Run("click Level1", "wait 2", "press", "hit BlastPoint", "hit Finish", "wait 1", "click Exit", "wait 3");
		menu = Screen();
		Assert.Contains("Roll  2/30", menu);
		Assert.Contains("2/6", menu);
		Assert.Contains("[Level2]", menu);
		Assert.Contains("[Level3, locked]", menu);
		Run("click StageButton", "wait 1");
		Assert.DoesNotContain("[Level1]", Screen());
		Run("click StageButton", "wait 1");
		Assert.Contains("[Level1]", Screen());
	}

	[Fact]
	public void LevelButtonLoadsTheLevelAndStartLevelReloadsTheOneOnScreen() {
		ToMenu();
		Run("click Level1", "wait 2");
		Assert.Equal("1-1", GameManager.Instance.currentLevelName);
		string game = Screen();
		Assert.Contains("LevelName: \"1-1\"", game);
		Assert.Contains("Player at (1.0, -1.0, 0.0)", game);
		Assert.Contains("Stage1-1  3 0 . 0 0 0", game);
		Run("press", "click Pause");
		Assert.DoesNotContain("Exception", Run("click StartLevel", "wait 1"));
		Assert.False(GameManager.Instance.currentLevel.started);
		Run("press", "hit BlastPoint", "hit Finish", "wait 1", "click Next", "wait 2");
		Assert.Contains("Stage1-2  3 0 . 0 0 0", Screen());
		Run("press", "click Pause", "click StartLevel", "wait 1");
		Assert.Equal("1-2", GameManager.Instance.currentLevelName);
	}

	[Fact]
	public void PlayStartsOnTouchTiltsGravityJumpsCountsBlastPointsAndBeeps() {
		ToMenu();
		Run("click Level1", "wait 2");
		Assert.Contains("StartTutorial: \"Tap to start\" (alpha 1.00)", Screen());
		Assert.Contains("sound start", Run("press", "release", "wait 1"));
		string game = Screen();
		Assert.DoesNotContain("Tap to start", game);
		Assert.Contains("TouchTutorial: \"Touch the screen to jump\"", game);
		Run("tilt 1", "wait 0.5");
		Assert.Contains("gravity (15.3, -12.9, 0.0)", Screen());
		Assert.Contains("sound jump (volume 0.3", Run("hit Block 4", "press", "release"));
		Assert.Contains("sound coin", Run("hit BlastPoint"));
		Assert.Contains("<star>  [Pause]", Screen());
		Assert.DoesNotContain("sound timer", Run("wait 20"));
		Assert.Contains("sound timer", Run("wait 5"));
		Run("hit Finish", "wait 1");
		Assert.Contains("Level complete!", Screen());
	}

	[Fact]
	public void FinishShowsTheResultAndTheGameScreenRestartsPausesGoesNextAndExits() {
		ToMenu();
		Run("click Level1", "wait 2", "press", "hit BlastPoint", "hit BlastPoint 2", "hit Finish", "wait 1");
		string done = Screen();
		Assert.Contains("Level complete!", done);
		Assert.Contains("\n<star>  <star>  <star>\n", done);
		Assert.Contains("2/2  29.", done);
		Assert.Equal("3", Pref("Stars_0_0"));
		Run("click Restart", "wait 2", "press", "key Escape");
		Assert.DoesNotContain("Level complete!", Screen());
		Assert.Contains("Paused", Screen());
		Run("key Escape");
		Assert.DoesNotContain("Paused", Screen());
		Run("hit BlastPoint", "hit Finish", "wait 1", "click Next", "wait 2");
		Assert.Equal("1-2", GameManager.Instance.currentLevelName);
		Assert.Contains("3 0 . 0 0 0", Screen());
		Run("press", "click Pause", "click Exit", "wait 3");
		Assert.Contains("[PlayNav]", Screen());
	}

	[Fact]
	public void ScoreBoardPostsTheFinishAndListsItRanked() {
		StartServer();
		PlayerPrefs.SetString("PlayerName", "ANN");
		ToMenu(("OnlineEnabled", 1));
		Run("click Level1", "wait 2", "press", "hit BlastPoint", "hit BlastPoint 2", "hit Finish");
		Assert.Contains("posting", Screen());
		Run("wait 0.5");
		Assert.Contains("New Highscore!", Screen());
		Run("click HighScoreButton", "wait 3");
		string list = Screen();
		Assert.Contains("Stage 1-1", list);
		Assert.Contains("1  <pink>  ANN  29.", list);
		Assert.Contains("<you>", list);
		Run("click ListBack", "wait 3");
		Assert.Contains("Level complete!", Screen());
	}

	[Fact]
	public void NewStageBannerSlidesInOnceAndHides() {
		Saved(("OnlineSetup", 1), ("Stars_0_0", 3), ("Stars_0_1", 3));
		Start();
		Run("click Tap", "wait 1.2");
		Hidden("0.5");
		Run("wait 0.5");
		Assert.Contains("New stage unlocked!", Screen());
		Run("wait 3");
		Assert.DoesNotContain("New stage unlocked!", Screen());
		Run("click Level1", "wait 2", "press", "click Pause", "click Exit", "wait 2");
		Assert.DoesNotContain("New stage unlocked!", Screen());
	}

	[Fact]
	public void OptionsSaveMusicSoundCameraAndClearSaves() {
		ToMenu(("Stars_0_0", 3));
		Run("click OptionsNav", "click SettingsTab", "wait 1");
		Assert.Contains("music theme paused", Run("click MusicToggle"));
		Assert.Equal("1", Pref("MusicMuted"));
		Assert.Contains("music theme playing", Run("click MusicToggle"));
		Assert.Equal("0", Pref("MusicMuted"));
		Run("click SoundToggle", "click CameraToggle");
		Assert.Equal("1", Pref("SoundMuted"));
		Assert.Equal("1", Pref("InvertedCamera"));
		Assert.DoesNotContain("sound ", Run("click MoreTab", "wait 1"));
		Assert.Contains("[ResetToggle: off]", Screen());
		Run("click ResetToggle");
		Assert.Contains("<on>  [ResetToggle: on]", Screen());
		Assert.Contains("OpenURL: mailto:", Run("click Mail"));
		Run("click ClearSaves", "wait 3", "click No", "wait 3");
		Assert.Equal("3", Pref("Stars_0_0"));
		Run("click OptionsNav", "click MoreTab", "wait 1", "click ClearSaves", "wait 3", "click Yes", "wait 3");
		Assert.Null(Pref("Stars_0_0"));
		Run("click Level1", "wait 2", "tilt 1", "wait 2");
		Assert.InRange(Camera.main.transform.rotation.eulerAngles.z, 345, 355);
	}

	[Fact]
	public void ColourShopShowsEachColourAndABoughtOneBecomesTheGameColour() {
		ToMenu();
		Reign.InAppPurchaseManager.MainInAppAPI.TestMarkPurchased("color_blue");
		Run("click ShopNav", "click ColorsTab", "wait 1");
		string shop = Screen();
		Assert.Contains("Pink  [ColorButton]  Active", shop);
		Assert.Contains("Blue  [ColorButton]  Purchased", shop);
		Run("click ColorButton 2", "wait 1");
		shop = Screen();
		Assert.Contains("Pink  [ColorButton]  Free", shop);
		Assert.Contains("Blue  [ColorButton]  Active", shop);
		Assert.Equal("1", Pref("CurrentColor"));
		Color game = GameManager.Instance.colorManager.gameMaterial.color;
		Assert.True(game.r < 0.01f && game.b > 0.99f);
	}

	[Fact]
	public void BuilderPaintsSavesAndTestsTheLevelThenReturnsWithIt() {
		Start("Level Builder");
		Run("click 0 3", "mouse 370 150", "click 0 5", "mouse 430 150", "mouse 490 150", "mouse 490 150 right");
		string grid = Screen();
		Assert.Contains("selected: 14:BlastPoint", grid);
		Assert.Contains("  .  6 14  .  .", grid);
		Assert.Contains("Please save your level", Run("click 0 4", "mouse 490 150", "click Test Level"));
		Run("click New Level", "type Mine", "click Save");
		Assert.True(File.Exists(Path.Combine(levels, "Mine.txt")));
		Run("click Test Level", "wait 2");
		Assert.Equal("Empty Level", Engine.loadedScene);
		Assert.Contains("5 0 . 0 0 0", Screen());
		Run("press", "hit BlastPoint", "hit Finish", "wait 1");
		Assert.Contains("Level complete!", Screen());
		Run("click Exit", "wait 1");
		Assert.Equal("Level Builder", Engine.loadedScene);
		Assert.Null(typeof(ColorManager).GetField("onColorUpdated", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
		Assert.Contains("  .  6 14 10  .", Screen());
		Run("mouse 45 529");
		Assert.Contains("selected: 6:StartBlock", Screen());
		Run("axis Horizontal 1", "wait 0.0833", "axis Horizontal 0", "mouse 240 150", "mouse 360 150");
		Assert.Contains("  .  6  6 10  .", Screen());
	}

	[Fact]
	public void TextEffectsSpreadLettersAndFontsAreReplacedKeepingSizes() {
		Saved(("OnlineSetup", 1));
		Start();
		Assert.Contains("T I L T", Screen());
		Text title = GameObject.Find("Title").GetComponent<Text>();
		Assert.Equal("Rounded", title.font.name);
		Assert.Equal(60, title.fontSize);
		Run("click Tap", "wait 3", "click Level1", "wait 2");
		Assert.Contains("3 0 . 0 0 0", Screen());
		Assert.Equal("Rounded", GameObject.Find("StageLabel").GetComponent<Text>().font.name);
	}

	[Fact]
	public void TimeScaleEasesDownAndBackAndSoundPitchFollowsIt() {
		ToMenu();
		Run("click Level1", "wait 2", "press", "key Escape", "wait 1");
		Assert.True(Time.timeScale < 0.05f);
		Assert.Matches(@"sound bump \(volume 0\.08, pitch 0\.0\d*\)", Run("hit Block 4"));
		Run("key Escape", "wait 2");
		Assert.True(Time.timeScale > 0.99f);
		Assert.Contains("sound bump (volume 0.08, pitch 2)", Run("hit Block 4"));
		Run("hit BlastPoint", "hit Finish", "wait 2");
		Assert.True(Time.timeScale < 0.2f);
		Run("click Restart", "wait 2", "press", "leave LevelBounds", "wait 3");
		Assert.True(Time.timeScale < 0.1f);
		Run("click Restart", "wait 2");
		Assert.True(Time.timeScale > 0.99f);
	}
}
