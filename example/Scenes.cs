// The host's part: builds the scenes that Unity would load, from the game's own classes, with the
// fields that each scene's inspector would set and the wiring of its buttons. UI positions are
// screen pixels from the bottom left; 3D blocks are one unit wide.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using MelteRio;

/// <summary>What a button, switch or input field is wired to, as the scene holds it.</summary>
public class Click : MonoBehaviour {
	/// <summary>
	/// Host sends method to this object: a switch sends its new state, a field sends typed text,
	/// and anything else sends number.
	/// </summary>
	public MonoBehaviour target;
	public string method;
	public int number;
}

public static class Scenes {
	/// <summary>
	/// The scene Host loads when no scene name is given.
	/// </summary>
	public const string Main = "Main";

	/// <summary>Block ids 1 to 35, as the builder's palette numbers them.</summary>
	static readonly string[] blockNames = { "Block", "Slope", "Slope", "Slope", "Slope", "StartBlock", "StartBlock", "StartBlock", "StartBlock",
		"Finish", "Finish", "Finish", "Finish", "BlastPoint", "JumpPad", "JumpPad", "JumpPad", "JumpPad", "JumpSlope", "JumpSlope", "JumpSlope", "JumpSlope",
		"GravityBlock", "CrackedBlock", "Spike", "Spike", "Spike", "Spike", "LevelName", "StartTutorial", "TouchTutorial", "JumpTutorial", "FinishTutorial",
		"TiltTutorial", "GravityTutorial" };
	/// <summary>
	/// One rotation per block id, at the same index as in blockNames: id 4 is index 3, a Slope at
	/// 180. The level loader and the builder both get this table.
	/// </summary>
	static readonly int[] rotations = { 0, 0, 90, 180, 270, 0, 90, 180, 270, 0, 90, 180, 270, 0, 0, 90, 180, 270, 0, 90, 180, 270, 0, 0, 0, 90, 180, 270, 0, 0, 0, 0, 0, 0, 0 };
	/// <summary>
	/// Become named empty clips in the sound manager's pool, in this order.
	/// </summary>
	static readonly string[] sounds = { "blast", "coin", "burst", "bump", "jump", "gravity", "click", "select", "deselect", "finish", "timer",
		"whoosh_in", "whoosh_out", "pad", "popup_1", "start", "crack", "popup_2", "congratulations", "empty_click", "button_5" };
	/// <summary>
	/// Pink serves as the selected colour and as the first shop colour; grey serves for disabled
	/// and light parts.
	/// </summary>
	static readonly Color pink = new Color(1, 0, 0.434f), grey = new Color(0.8f, 0.8f, 0.8f);
	/// <summary>
	/// Set at the start of main, before any text is made; text gives it to every label, and
	/// ReplaceText is told to swap it out.
	/// </summary>
	static Font arial;

	public static void Register() {
		// "Empty Level" builds the same scene as the main one.
		Engine.scenes[Main] = main;
		Engine.scenes["Empty Level"] = main;
		Engine.scenes["Level Builder"] = builder;
	}

	static GameObject obj(string name, GameObject parent, params Type[] types) {
		GameObject g = new GameObject(name, types);
		// worldPositionStays is false, so positions set later are relative to the parent; a null
		// parent leaves a root object.
		g.transform.SetParent(parent?.transform, false);
		return g;
	}

	static GameObject ui(string name, GameObject parent, float x, float y, params Type[] types) {
		// RectTransform always comes first, so rect() and Host's cast in visible can rely on every
		// UI object having one.
		GameObject g = obj(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
		// The position is local, in pixels from the parent's origin; for a root it is measured
		// from the screen's bottom left.
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static T ui<T>(string name, GameObject parent, float x, float y, params Type[] types) where T : Component {
		// T's component is added before any extra types and is the one returned.
		return ui(name, parent, x, y, new[] { typeof(T) }.Concat(types).ToArray()).GetComponent<T>();
	}

	static RectTransform rect(GameObject g) => (RectTransform)g.transform;
	/// <summary>
	/// Only the name is set; show prints it in angle brackets.
	/// </summary>
	static Sprite sprite(string name) => new Sprite { name = name };

	static Text text(string name, GameObject parent, float x, float y, string s) {
		Text t = ui<Text>(name, parent, x, y);
		t.text = s;
		t.font = arial;
		// Size 30, so spread in Host counts one space for every 15 pixels of extra gap.
		t.fontSize = 30;
		return t;
	}

	static Image image(string name, GameObject parent, float x, float y, string spriteName = null) {
		Image i = ui<Image>(name, parent, x, y);
		i.sprite = spriteName == null ? null : sprite(spriteName);
		return i;
	}

	static void wire(GameObject g, MonoBehaviour target, string method, int number = 0) {
		// An existing Click is reused, so wiring again replaces the target and method rather than
		// adding a second one.
		Click c = g.GetComponent<Click>() ?? g.AddComponent<Click>();
		c.target = target;
		c.method = method;
		c.number = number;
	}

	static GameObject button(string name, GameObject parent, float x, float y, string label, MonoBehaviour target, string method, int number = 0) {
		// Host's click matches this object's name, not the label, so "click PlayNav" presses the
		// nav button whose label reads "play".
		GameObject g = ui(name, parent, x, y, typeof(Button));
		wire(g, target, method, number);
		if (label != null) {
			// The label is a child named after the button with "Text" added, at the button's own
			// position.
			text(name + "Text", g, 0, 0, label);
		}
		return g;
	}

	/// <summary>A switch whose handler, on the same object, has the fields every game switch has.</summary>
	static dynamic toggle(Type handler, string name, GameObject parent, float y, string label) {
		GameObject g = ui(name, parent, 0, y, typeof(Toggle), typeof(Image), handler);
		dynamic t = g.GetComponent(handler);
		t.toggle_on = sprite("on");
		t.toggle_off = sprite("off");
		t.toggleImage = g.GetComponent<Image>();
		// Every switch starts showing its off sprite.
		t.toggleImage.sprite = t.toggle_off;
		t.toggle = g.GetComponent<Toggle>();
		wire(g, (MonoBehaviour)t, "Toggle");
		// The label goes on the parent, 250 pixels to the left, not inside the switch.
		text(name + "Text", parent, -250, y, label);
		return t;
	}

	static UIFader fader(string name, GameObject parent, bool startFaded) {
		UIFader f = ui<UIFader>(name, parent, 640, 360, typeof(Image));
		f.FadeImage = f.GetComponent<Image>();
		// 1280 by 720 centred at (640, 360) covers the whole screen, which lets Host's show treat
		// an opaque fader as a cover.
		rect(f.gameObject).sizeDelta = new Vector2(1280, 720);
		f.FadeColor = Color.black;
		f.ResetColor = Color.clear;
		f.StartFaded = startFaded;
		f.IgnoreTimeScale = true;
		return f;
	}

	static Image[] stars(GameObject parent, float x, float y) {
		// Three stars 40 pixels apart from x, named Star1 to Star3.
		return Enumerable.Range(0, 3).Select(i => image("Star" + (i + 1), parent, x + 40 * i, y, "star")).ToArray();
	}

	static StageList.Stage stage(string name, int requiredStars, params string[] levels) {
		// Each level is a text asset loaded from Resources under "Levels/".
		return new StageList.Stage { StageName = name, RequiredStars = requiredStars, Levels = levels.Select(l => (TextAsset)Resources.Load("Levels/" + l, typeof(TextAsset))).ToArray() };
	}

	static Transform prefab(GameObject g) {
		Engine.MakePrefab(g);
		return g.transform;
	}

	static TextMesh textMesh(GameObject g, string s, float alpha) {
		TextMesh m = g.GetComponent<TextMesh>();
		m.text = s;
		// White with the given alpha; at 0 the mesh stays out of show until something raises its
		// alpha.
		m.color = new Color(1, 1, 1, alpha);
		return m;
	}

	/// <summary>The level's block templates, in the order of the block ids.</summary>
	static Transform[] levelBlocks() {
		GameObject p = obj("Player", null, typeof(Rigidbody), typeof(Renderer), typeof(Collider), typeof(Player));
		p.tag = "Player";
		// The player's renderer is disabled.
		p.GetComponent<Renderer>().enabled = false;
		Player player = p.GetComponent<Player>();
		player.jumpForce = 8;
		player.maxJumpAngle = 45;
		player.maxWallJumpAngle = 100;
		player.followParticles = obj("Trail", p, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		player.burstParticles = obj("Burst", p, typeof(ParticleSystem));
		prefab(p);

		// A null script is filtered out, leaving a bare box collider and renderer.
		Func<string, Type, GameObject> solid = (name, script) => obj(name, null, new[] { typeof(BoxCollider), typeof(Renderer), script }.Where(t => t != null).ToArray());
		StartBlock start = solid("StartBlock", typeof(StartBlock)).GetComponent<StartBlock>();
		start.player = p.transform;
		start.particleSystem = obj("Sparks", start.gameObject, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		FinishTrigger finish = obj("Finish", null, typeof(BoxCollider), typeof(FinishTrigger)).GetComponent<FinishTrigger>();
		finish.GetComponent<BoxCollider>().isTrigger = true;
		// Made as a root and then moved under the finish, keeping its local offset because
		// SetParent is told not to keep world position.
		finish.diamond = solid("FinishDiamond", null);
		finish.diamond.transform.SetParent(finish.transform, false);
		CheckPointBlock blast = solid("BlastPoint", typeof(CheckPointBlock)).GetComponent<CheckPointBlock>();
		blast.diamond = obj("Diamond", blast.gameObject, typeof(Renderer));
		blast.particles = obj("Particles", blast.gameObject, typeof(ParticleSystem));
		GravityBlock gravity = solid("GravityBlock", typeof(GravityBlock)).GetComponent<GravityBlock>();
		gravity.diamond = obj("Diamond", gravity.gameObject, typeof(Renderer));
		gravity.particles = obj("Particles", gravity.gameObject, typeof(ParticleSystem));
		// The pad's own axes are turned back upright under the loader's -90 degrees.
		Func<string, GameObject> pad = name => {
			GameObject root = obj(name, null, typeof(Renderer));
			JumpBlock jump = obj("Pad", root, typeof(BoxCollider), typeof(JumpBlock)).GetComponent<JumpBlock>();
			jump.GetComponent<BoxCollider>().isTrigger = true;
			jump.transform.localRotation = Quaternion.Euler(90, 0, 0);
			jump.jumpPad = obj("PadTop", jump.gameObject, typeof(Renderer));
			return root;
		};
		GameObject cracked = obj("CrackedBlock", null, typeof(CrackedBlockReset));
		CrackedBlock crack = obj("Cracked", cracked, typeof(BoxCollider), typeof(CrackedBlock)).GetComponent<CrackedBlock>();
		crack.center = obj("Center", crack.gameObject, typeof(Renderer));
		crack.blockHolder = obj("Pieces", crack.gameObject);
		// Eight pieces at the corners of a half-unit cube, the bits of i picking each axis: i = 5
		// gives (0.5, -0.5, 0.5) / 2, that is (0.25, -0.25, 0.25).
		for (int i = 0; i < 8; i++) {
			obj("Piece", crack.blockHolder, typeof(Rigidbody), typeof(Renderer)).transform.localPosition = new Vector3(i % 2 - 0.5f, i / 2 % 2 - 0.5f, i / 4 - 0.5f) / 2;
		}
		GameObject levelName = obj("LevelName", null, typeof(TextMesh), typeof(LevelNameTutorial));
		// The level name starts visible at alpha 1, as do the tilt and gravity texts; the other
		// tutorials start at 0.
		levelName.GetComponent<LevelNameTutorial>().textMesh = textMesh(levelName, "", 1);
		GameObject tap = obj("StartTutorial", null, typeof(TextMesh), typeof(StartTutorial));
		tap.GetComponent<StartTutorial>().tap = textMesh(tap, "Tap to start", 0);
		GameObject touch = obj("TouchTutorial", null, typeof(TextMesh), typeof(TouchTutorial));
		touch.GetComponent<TouchTutorial>().textMesh = textMesh(touch, "Touch the screen to jump", 0);
		touch.GetComponent<TouchTutorial>().arrow = obj("Arrow", touch, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		GameObject wall = obj("JumpTutorial", null, typeof(TextMesh), typeof(JumpTutorial));
		wall.GetComponent<JumpTutorial>().textMesh = textMesh(wall, "Jump again from a wall", 0);
		GameObject goal = obj("FinishTutorial", null, typeof(TextMesh), typeof(FinishTutorial));
		goal.GetComponent<FinishTutorial>().textMesh = textMesh(goal, "Blast points open the finish", 0);
		goal.GetComponent<FinishTutorial>().arrow = obj("Arrow", goal, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		// No script handles these two texts; they are found again by name below because no
		// reference to them is kept.
		textMesh(obj("TiltTutorial", null, typeof(TextMesh)), "Tilt the phone to roll", 1);
		textMesh(obj("GravityTutorial", null, typeof(TextMesh)), "Gravity blocks turn the world over", 1);

		// One object per distinct name in blockNames; the lookup below takes the first object with
		// each name and throws if one is missing.
		GameObject[] kinds = { solid("Block", null), solid("Slope", null), start.gameObject, finish.gameObject, blast.gameObject, pad("JumpPad"), pad("JumpSlope"),
			gravity.gameObject, cracked, solid("Spike", typeof(Spike)), levelName, tap, touch, wall, goal, GameObject.Find("TiltTutorial"), GameObject.Find("GravityTutorial") };
		foreach (GameObject kind in kinds) {
			// The player is marked as a template above and is reached through the start block, not
			// through the block ids.
			prefab(kind);
		}
		return blockNames.Select(n => kinds.First(k => k.name == n).transform).ToArray();
	}

	static void main() {
		// Made before any text, since text() gives this font to every label.
		arial = new Font { name = "Arial" };
		GameObject sound = obj("SoundManager", null, typeof(AudioSource), typeof(SoundManager));
		SoundManager soundManager = sound.GetComponent<SoundManager>();
		soundManager.uiAudio = obj("UIAudio", sound, typeof(AudioSource)).GetComponent<AudioSource>();
		AudioSource music = obj("Music", sound, typeof(AudioSource)).GetComponent<AudioSource>();
		music.clip = new AudioClip { name = "theme" };
		soundManager.music = music;
		soundManager.mixer = new AudioMixerGroup();
		soundManager.SoundPool = sounds.Select(n => new AudioClip { name = n }).ToArray();

		ColorManager colors = obj("ColorManager", null, typeof(ColorManager)).GetComponent<ColorManager>();
		colors.gameMaterial = new Material { name = "Game" };
		colors.uiMaterial = new Material { name = "UI" };
		colors.uiTextMaterial = new Material { name = "UIText" };
		colors.tutorialMaterial = new Material { name = "Tutorial" };
		colors.tutorialTextMaterial = new Material { name = "TutorialText" };
		colors.gameColors = new[] {
			new ColorManager.GameColor { name = "Pink", color = pink, icon = sprite("pink"), isFree = true, AndroidProductID = "color_pink" },
			new ColorManager.GameColor { name = "Blue", color = new Color(0, 0.379f, 1), icon = sprite("blue"), price = "", AndroidProductID = "color_blue" } };

		StageList stages = obj("StageList", null, typeof(StageList)).GetComponent<StageList>();
		// Each stage gets a star requirement and three levels.
		stages.List = new[] { stage("Roll", 0, "1-1", "1-2", "1-3"), stage("Flip", 6, "2-1", "2-2", "2-3") };

		GravityManager gravity = obj("Gravity", null, typeof(GravityManager)).GetComponent<GravityManager>();
		gravity.gravityMultiplier = 20;
		CameraScript camera = obj("Main Camera", null, typeof(Camera), typeof(CameraScript)).GetComponent<CameraScript>();
		// The tag lets Camera.main find it, which show uses.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.gravityPole = gravity.gameObject;
		camera.cameraDistance = 10;
		camera.overviewDistance = 20;
		camera.finishDistance = 6;

		LevelLoader loader = obj("LevelLoader", null, typeof(LevelLoader)).GetComponent<LevelLoader>();
		loader.directionalLight = obj("Light", null);
		loader.levelBounds = obj("LevelBounds", null, typeof(BoxCollider), typeof(LevelBounds));
		loader.levelBounds.GetComponent<BoxCollider>().isTrigger = true;
		loader.RandomBgHolder = obj("Background", null);
		loader.staticHolder = obj("Static", null);
		loader.dynamicHolder = obj("Dynamic", null);
		loader.recycleHolder = obj("Recycle", null);
		// The templates and the rotation table share the same indexing by block id.
		loader.objects = levelBlocks();
		loader.objectRotations = rotations;

		UIManager uiManager = obj("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
		GameObject canvas = obj("Canvas", null, typeof(ReplaceText));
		colors.uiRenderer = canvas;
		canvas.GetComponent<ReplaceText>().fontToReplace = arial;
		canvas.GetComponent<ReplaceText>().newFont = new Font { name = "Rounded" };


		MainMenu mainMenu = ui<MainMenu>("MainMenu", canvas, 0, 0);
		mainMenu.uiManager = uiManager;
		// Each page is 2000 wide, and the three pages sit at x 0, 2000 and 4000.
		HorizontalScrollSnap pages = ui<HorizontalScrollSnap>("Pages", mainMenu.gameObject, 0, 0);
		pages.screensContainer = rect(pages.gameObject);
		pages.pageWidth = 2000;
		mainMenu.scrollMenus = pages;
		string[] navs = { "Play", "Shop", "Options" };
		mainMenu.LightNavTexts = new GameObject[3];
		mainMenu.BoldNavTexts = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Nav buttons sit at x 320, 640 and 960; each sends its index to GotoMenu: Play 0,
			// Shop 1, Options 2.
			GameObject nav = button(navs[i] + "Nav", mainMenu.gameObject, 320 + 320 * i, 40, null, pages, "GotoMenu", i);
			nav.AddComponent<ButtonNode>();
			mainMenu.LightNavTexts[i] = text(navs[i] + "Light", nav, 0, 0, navs[i].ToLower()).gameObject;
			Text bold = text(navs[i] + "Bold", nav, 0, 0, navs[i].ToUpper());
			// The bold text starts disabled, so show prints the lowercase label until a page is
			// chosen.
			bold.enabled = false;
			mainMenu.BoldNavTexts[i] = bold.gameObject;
		}
		AchievementMenu achievement = ui<AchievementMenu>("Achievement", mainMenu.gameObject, 0, 0);
		achievement.achievement = text("Banner", achievement.gameObject, 640, 120, "New stage unlocked!").transform;
		mainMenu.achievementMenu = achievement;

		PlayMenu play = ui<PlayMenu>("PlayPage", pages.gameObject, 0, 0);
		play.uiManager = uiManager;
		play.StageList = stages;
		play.MenuContainer = rect(play.gameObject);
		play.StageScroll = ui<ScrollRect>("StageScroll", play.gameObject, 300, 600);
		play.StageContainer = rect(ui("StageContainer", play.StageScroll.gameObject, 0, 0));
		play.StageBtnSpawn = rect(ui("StageBtnSpawn", play.gameObject, 0, 0));
		play.StageBtnOffset = 100;
		play.StageNrColor = Color.white;
		play.StageNrSelectedColor = pink;
		// The stage button template has no parent and is wired to itself; copies made from it
		// carry that wiring.
		StageButton stageButton = ui<StageButton>("StageButton", null, 0, 0, typeof(Button));
		wire(stageButton.gameObject, stageButton, "ButtonClicked");
		stageButton.StageNumberText = text("StageNumber", stageButton.gameObject, -150, 0, "");
		stageButton.NameText = text("StageName", stageButton.gameObject, 0, 0, "");
		stageButton.medalText = text("Medal", stageButton.gameObject, 150, 0, "");
		stageButton.StarImage = image("LockedStar", stageButton.gameObject, 150, 0, "lock");
		stageButton.unlockedStarImage = image("UnlockedStar", stageButton.gameObject, 210, 0, "star");
		stageButton.normalColor = Color.white;
		stageButton.disabledColor = grey;
		// The cast holds because ui always adds a RectTransform.
		play.StageBtnPrefab = (RectTransform)prefab(stageButton.gameObject);
		LevelSelector selector = ui<LevelSelector>("LevelSelector", play.gameObject, 900, 500);
		selector.LevelButtons = new LevelButton[3];
		for (int i = 0; i < 3; i++) {
			// Level buttons stack 80 pixels apart going down, and each sends its index to
			// LevelButtonClicked.
			LevelButton level = ui<LevelButton>("Level" + (i + 1), selector.gameObject, 0, -80 * i, typeof(Button));
			wire(level.gameObject, play, "LevelButtonClicked", i);
			text("Level" + (i + 1) + "Text", level.gameObject, -100, 0, "Level " + (i + 1));
			level.lockImage = image("Lock", level.gameObject, 60, 0, "lock");
			level.stars = stars(level.gameObject, 40, 0);
			selector.LevelButtons[i] = level;
		}
		play.LevelSelector = selector;

		ShopMenu shop = ui<ShopMenu>("ShopPage", pages.gameObject, 2000, 0);
		shop.uiManager = uiManager;
		shop.ShopButtonColor = Color.white;
		shop.ShopButtonSelectedColor = pink;
		shop.Buttons = new[] { button("ColorsTab", shop.gameObject, 200, 600, "Colors", shop, "ShopButtonClicked").GetComponentInChildren<Text>() };
		shop.ShopContainer = rect(ui("ShopContainer", shop.gameObject, 700, 0));
		ColorShop colorShop = ui<ColorShop>("ColorShopScreen", shop.ShopContainer.gameObject, 0, 0);
		colorShop.container = rect(ui("ShopContent", colorShop.gameObject, 0, 600));
		colorShop.ShopButtonOffset = 120;
		ColorShopButton colorButton = ui<ColorShopButton>("ColorButton", null, 0, 0, typeof(Button));
		wire(colorButton.gameObject, colorButton, "ButtonPressed");
		colorButton.image = image("Background", colorButton.gameObject, 0, 0);
		colorButton.icon = image("Icon", colorButton.gameObject, -300, 0);
		colorButton.name = text("ColorName", colorButton.gameObject, -200, 0, "");
		colorButton.status = text("Status", colorButton.gameObject, 0, 0, "");
		colorButton.price = text("Price", colorButton.gameObject, 200, 0, "");
		// The colour button template is built like the stage button: no parent, wired to itself.
		colorShop.colorShopButtonPrefab = prefab(colorButton.gameObject);
		shop.ShopScreens = new[] { rect(colorShop.gameObject) };
		shop.colorShop = colorShop;

		OptionsMenu options = ui<OptionsMenu>("OptionsPage", pages.gameObject, 4000, 0);
		options.uiManager = uiManager;
		options.StageNrColor = Color.white;
		options.StageNrSelectedColor = pink;
		string[] tabs = { "Settings", "Online", "More" };
		// The option tabs stack 100 pixels apart going down, and each sends its index.
		options.Buttons = tabs.Select((t, i) => button(t + "Tab", options.gameObject, 200, 600 - 100 * i, t, options, "StageButtonClicked", i).GetComponentInChildren<Text>()).ToArray();
		options.OptionsContainer = rect(ui("OptionsContainer", options.gameObject, 700, 0));
		GameObject[] screens = tabs.Select(t => ui(t + "Screen", options.OptionsContainer.gameObject, 0, 0)).ToArray();
		options.OptionScreens = screens.Select(rect).ToArray();
		// Only the settings screen starts active; show and Host's walk skip the others until they
		// are switched on.
		screens[1].SetActive(false);
		screens[2].SetActive(false);
		toggle(typeof(ToggleMusic), "MusicToggle", screens[0], 600, "Mute music").music = music;
		toggle(typeof(ToggleSFX), "SoundToggle", screens[0], 500, "Mute sounds");
		toggle(typeof(ToggleCamera), "CameraToggle", screens[0], 400, "Invert camera");
		OnlineOptions online = ui<OnlineOptions>("OnlineOptions", screens[1], 0, 0);
		online.uiManager = uiManager;
		online.enabledText = text("OnlineEnabled", screens[1], 0, 600, "");
		online.disabledScreen = image("OnlineDisabled", screens[1], 150, 600, "disabled");
		online.nameField = text("OnlineName", screens[1], 0, 500, "");
		button("OnlineSetup", screens[1], 0, 400, "Change", online, "ButtonPressed");
		options.OnlineOptions = online;
		toggle(typeof(ToggleReset), "ResetToggle", screens[2], 600, "Reset");
		// The button is built with no wiring and rewired once its handler is on it; wire reuses
		// the same Click.
		ResetButton reset = button("ClearSaves", screens[2], 0, 500, "Clear saves", null, null).AddComponent<ResetButton>();
		reset.uiManager = uiManager;
		wire(reset.gameObject, reset, "ButtonPressed");
		MailButton mail = button("Mail", screens[2], 0, 400, "Mail us", null, null).AddComponent<MailButton>();
		wire(mail.gameObject, mail, "ButtonPressed");
		mainMenu.playMenu = play;
		mainMenu.shopMenu = shop;
		mainMenu.optionsMenu = options;
		mainMenu.Fader = fader("MainFader", mainMenu.gameObject, false);

		GameMenu game = ui<GameMenu>("GameMenu", canvas, 0, 0);
		game.uiManager = uiManager;
		LevelMenu levelMenu = ui<LevelMenu>("LevelMenu", game.gameObject, 0, 0);
		levelMenu.StageText = text("StageLabel", levelMenu.gameObject, 120, 680, "");
		levelMenu.StageMessage = text("StageMessage", levelMenu.gameObject, 120, 640, "");
		play.LevelMenu = levelMenu;
		game.levelMenu = levelMenu;
		Timer timer = ui<Timer>("Timer", game.gameObject, 0, 0);
		timer.UIText = text("Time", timer.gameObject, 640, 680, "");
		// The timer's text gets a spacing of 50.
		timer.UIText.gameObject.AddComponent<MonoSpacing>().spacing = 50;
		timer.StarHolder = rect(ui("Stars", timer.gameObject, 820, 680));
		timer.Stars = stars(timer.StarHolder.gameObject, 0, 0);
		button("Pause", game.gameObject, 1200, 680, "II", game, "PauseButtonPressed");
		game.pausePanel = ui("PausePanel", game.gameObject, 640, 360);
		text("PausedText", game.pausePanel, 0, 150, "Paused");
		button("Resume", game.pausePanel, 0, 60, "Resume", game, "ResumeButtonPressed");
		button("StartLevel", game.pausePanel, 0, -60, "Start level", levelMenu, "StartButtonPressed");
		game.finishPanel = ui("FinishPanel", game.gameObject, 640, 360);
		text("FinishedText", game.finishPanel, 0, 200, "Level complete!");
		game.finishStars = stars(game.finishPanel, -40, 140);
		game.blastPointsText = text("BlastPoints", game.finishPanel, -100, 80, "");
		game.timeText = text("TimeLeft", game.finishPanel, 100, 80, "");
		game.nextButton = button("Next", game.finishPanel, 0, 60, "Next", game, "NextButtonPressed");
		game.gameOverPanel = ui("GameOverPanel", game.gameObject, 640, 360);
		game.gameOverText = text("GameOverText", game.gameOverPanel, 0, 150, "");
		foreach (GameObject panel in new[] { game.pausePanel, game.finishPanel, game.gameOverPanel }) {
			// The three panels each get buttons named Restart and Exit, so "click Restart N"
			// counts among those on screen and interactable.
			button("Restart", panel, 0, 0, "Restart", game, "RestartButtonPressed");
			button("Exit", panel, 0, -120, "Exit", game, "ExitButtonPressed");
		}
		HighScoreButton scores = ui<HighScoreButton>("HighScoreButton", game.gameObject, 1100, 560, typeof(Button));
		wire(scores.gameObject, scores, "ButtonPressed");
		text("HighScoreButtonText", scores.gameObject, 0, 0, "Scores");
		scores.Popout = ui("Popout", scores.gameObject, 0, 140).transform;
		scores.PopoutText = text("PopoutText", scores.Popout.gameObject, 0, 0, "");
		scores.PopoutImage = image("Loading", scores.Popout.gameObject, -120, 0, "loading");
		scores.loadingImg = scores.PopoutImage.transform;
		scores.uiManager = uiManager;
		game.highScoreButton = scores;
		game.Fader = fader("GameFader", game.gameObject, false);

		PopupMenu popups = ui<PopupMenu>("PopupMenu", canvas, 0, 0);
		popups.uiManager = uiManager;
		popups.Holder = ui("Holder", popups.gameObject, 0, 0).transform;
		GameObject holder = popups.Holder.gameObject;
		HighScorePopup namePopup = ui<HighScorePopup>("HighScorePopup", holder, 640, 360);
		namePopup.UIManager = uiManager;
		namePopup.toggle_on = sprite("on");
		namePopup.toggle_off = sprite("off");
		text("OnlineTitle", namePopup.gameObject, 0, 200, "Post your scores online?");
		// Built by hand, not with toggle(), because its handler is the popup; it starts showing
		// the on sprite.
		GameObject onlineToggle = ui("OnlineToggle", namePopup.gameObject, 0, 120, typeof(Toggle), typeof(Image));
		wire(onlineToggle, namePopup, "Toggle");
		namePopup.toggleButton = onlineToggle.GetComponent<Toggle>();
		namePopup.toggleImage = onlineToggle.GetComponent<Image>();
		namePopup.toggleImage.sprite = namePopup.toggle_on;
		namePopup.cover = image("Cover", namePopup.gameObject, 0, 40, "cover");
		namePopup.cover.enabled = false;
		GameObject nameField = ui("NameField", namePopup.gameObject, 0, 40, typeof(InputField));
		// Host's type command sends the typed name to textInput once this field has been clicked.
		wire(nameField, namePopup, "textInput");
		namePopup.inputField = nameField.GetComponent<InputField>();
		namePopup.inputError = text("InputError", namePopup.gameObject, 0, -20, "Please enter a name");
		// Disabled texts are left out of show until the popup turns the error on.
		namePopup.inputError.enabled = false;
		button("PopupBack", namePopup.gameObject, -120, -120, "Back", namePopup, "BackButtonPressed");
		button("PopupNext", namePopup.gameObject, 120, -120, "Next", namePopup, "NextButtonPressed");
		popups.highScorePopup = namePopup;
		ClearSavePopup clear = ui<ClearSavePopup>("ClearSavePopup", holder, 640, 360);
		clear.UIManager = uiManager;
		text("ClearSaveText", clear.gameObject, 0, 100, "Clear all progress?");
		button("Yes", clear.gameObject, -100, 0, "Yes", clear, "YesButtonClicked");
		button("No", clear.gameObject, 100, 0, "No", clear, "NoButtonClicked");
		popups.clearSavePopup = clear;
		HighScoreList list = ui<HighScoreList>("HighScoreList", holder, 640, 360);
		list.UIManager = uiManager;
		list.StageAndLevel = text("StageAndLevel", list.gameObject, 0, 300, "");
		list.Content = rect(ui("Content", list.gameObject, 0, 0));
		HighScoreBar bar = ui<HighScoreBar>("ScoreBar", list.Content.gameObject, 0, 0, typeof(Image));
		bar.rank = text("Rank", bar.gameObject, -450, 0, "");
		bar.badge = image("Badge", bar.gameObject, -400, 0);
		bar.name = text("Name", bar.gameObject, -250, 0, "");
		bar.time = text("Time", bar.gameObject, 50, 0, "");
		bar.blastPoints = text("BlastPoints", bar.gameObject, 200, 0, "");
		bar.stars = stars(bar.gameObject, 300, 0);
		list.ScoreBar = bar.gameObject;
		list.playerArrow = rect(image("PlayerArrow", list.Content.gameObject, 0, 0, "you").gameObject);
		list.crown = rect(image("Crown", list.Content.gameObject, 0, 0, "crown").gameObject);
		list.LightGrey = grey;
		list.Colored = pink;
		button("ListBack", list.gameObject, 0, -320, "Back", list, "BackButtonPressed");
		popups.scoreListPopup = list;
		scores.HighScoreList = list;
		popups.quitGamePopup = ui("QuitGamePopup", holder, 640, 360).transform;
		text("QuitText", popups.quitGamePopup.gameObject, 0, 100, "Quit the game?");
		button("Quit", popups.quitGamePopup.gameObject, -100, 0, "Quit", mainMenu, "ExitGameBtn");
		button("QuitNo", popups.quitGamePopup.gameObject, 100, 0, "No", popups, "BackButtonPressed");
		popups.Fader = fader("PopupFader", popups.gameObject, false);

		SplashScreen splash = ui<SplashScreen>("Splash", canvas, 0, 0);
		// A full-screen image with no sprite, so show prints no entry for it.
		Image background = image("SplashBackground", splash.gameObject, 640, 360);
		rect(background.gameObject).sizeDelta = new Vector2(1280, 720);
		Text title = text("Title", splash.gameObject, 640, 450, "TILT");
		title.fontSize = 60;
		title.gameObject.AddComponent<TextFixer>();
		// With a vertex effect on the title, spread turns its letter gaps into spaces, one per 30
		// pixels at size 60.
		title.gameObject.AddComponent<LetterSpacing>().spacing = 50;
		button("Tap", splash.gameObject, 640, 300, "Tap to start", splash, "ButtonPressed");
		splash.splashFader = fader("SplashFader", splash.gameObject, false);
		// Only the black fader starts faded.
		splash.blackSplashFader = fader("BlackFader", splash.gameObject, true);
		splash.uiManager = uiManager;

		uiManager.MainMenu = mainMenu;
		uiManager.GameMenu = game;
		uiManager.SplashScreen = splash;
		uiManager.PopupMenu = popups;
		// ReplaceText runs in edit mode: Unity swapped the fonts in the scene as it was edited, and
		// saved them, before any menu was closed or copied.
		canvas.SendMessage("Start");
	}

	static void builder() {
		BuildHolder holder = obj("BuildHolder", null, typeof(BuildHolder)).GetComponent<BuildHolder>();
		// Host's show finds the holder by this tag.
		holder.tag = "Builder/BuildHolder";
		holder.standardLevelLength = 12;
		holder.standardLevelHeight = 8;
		holder.clickCatcher = prefab(obj("GridCell", null, typeof(BoxCollider), typeof(Renderer)));
		holder.bgLines = obj("BgLines", null);
		// Named BlockPreview so that show can find it and print the selected block.
		holder.blockCamera = obj("BlockPreview", null);
		// Named by id, so the host can show the grid; the preview blocks have no colliders.
		holder.objects = blockNames.Select((n, i) => prefab(obj((i + 1) + ":" + n + (blockNames.Count(b => b == n) > 1 ? rotations[i].ToString() : ""), null, typeof(Renderer)))).ToArray();
		holder.objectRotations = rotations;
		GameObject camera = obj("Main Camera", null, typeof(Camera), typeof(BuildCamera));
		// Tagged so that Camera.main finds the builder's camera.
		camera.tag = "MainCamera";
	}
}
