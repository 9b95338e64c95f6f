// The host's part: the game's scene, built in code as the Unity scene holds it (no art: objects, components and wiring).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene for EngineHost.Load: the camera and manager objects, the hero with its
/// Boot and Pil2 attack children, four inactive level roots, and the Canvas with its panels, HUD
/// controls, dialogue and settings. Every button is wired to a script method. All of it is created
/// while the engine is building, so no Awake runs until Build returns, and public fields assigned
/// after AddComponent are already set when the scripts wake. Scripts find many of these objects by
/// name or path, such as "LevelManager" or "Canvas/HUDPanel/HP", so renaming or re-parenting one
/// breaks those lookups.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Filled by Game.Start before each build and copied into the newsletter's
	/// EmailSubscriber.serverUrl.
	/// </summary>
	public static string parseUrl;

	public static void Build(int index)
	{
		GameObject camera = Obj("Main Camera");
		// Tagged so that Camera.main, which HeroController moves along x every frame, finds this
		// camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraSizeController>();
		// RemoveAdsChecker finds this object by the name "Ads".
		Obj("Ads").AddComponent<AdsManager>();
		LevelManager levelManager = Obj("LevelManager").AddComponent<LevelManager>();
		GameObject game = Obj("GameManager");
		GameManager gameManager = game.AddComponent<GameManager>();
		PanelManager panels = game.AddComponent<PanelManager>();
		game.AddComponent<SoundManager>();

		// The hero is a solid 0.5 by 1 box at the origin, tagged Player, which is the tag Show and
		// EnemyWeaponController look for.
		GameObject hero = Box("Hero", null, 0, 0, 0.5f, 1, "Player", false);
		hero.AddComponent<Animator>();
		hero.AddComponent<Rigidbody2D>();
		HeroController heroController = hero.AddComponent<HeroController>();
		// Boot is an inactive trigger 0.4 ahead of the hero; AttackDown turns it on for 0.2 s.
		heroController.boot = Box("Boot", hero, 0.4f, 0, 0.5f, 0.4f, null, true, false);
		heroController.boot.AddComponent<BootController>();
		// Pil2 starts inactive 1 unit ahead; AttackMp turns it on when there is enough MP.
		heroController.pil2 = Box("Pil2", hero, 1, 0, 0.5f, 0.5f, null, true, false);
		heroController.pil2.AddComponent<Pil2Controller>();
		// Adds four inactive flames under Pil2, at local x 0, 0.3, 0.6 and 0.9.
		for (int i = 0; i < 4; i++)
			Obj("Flame" + i, heroController.pil2, i * 0.3f, 0, false);

		// Level n sits at index n − 1, the index LevelManager.Setup activates. All levels start
		// inactive, and Level4 holds only the filler.
		levelManager.levels = new List<GameObject> { Level(1, ""), Level(2, "hp"), Level(3, "weapon1"), Obj("Level4", null, 0, 0, false) };
		// Filler is active itself but sits under the inactive Level4, so HPMPFiller wakes only
		// once Level4 is shown.
		Obj("Filler", levelManager.levels[3]).AddComponent<HPMPFiller>();

		GameObject canvas = UI("Canvas", null);
		// Declared first because the SettingsButton lambda captures the variable; the settings
		// panel is assigned to it further down, before any click can run.
		GameObject settings = null;
		GameObject home = UI("HomePanel", canvas);
		HomeController homeController = home.AddComponent<HomeController>();
		homeController.startGameButton = Btn("StartGameButton", home, homeController.OnClickStartGameButton);
		homeController.continueButton = Btn("ContinueButton", home, homeController.OnClickContinueButton);
		Btn("SettingsButton", home, () => settings.SetActive(true));
		// Of the five panels PanelManager switches, only HomePanel starts active.
		GameObject story = UI("Story1Panel", canvas, false);

		GameObject hud = UI("HUDPanel", canvas, false);
		// HP and MP must stay directly under HUDPanel for the "Canvas/HUDPanel/HP" and
		// "Canvas/HUDPanel/MP" lookups, which succeed only while the HUD is active.
		HPManager hp = UI("HP", hud).AddComponent<HPManager>();
		// The bar is 200 wide; Show prints its sizeDelta.x.
		hp.hpProgress = Bar(hp.gameObject);
		MPManager mp = UI("MP", hud).AddComponent<MPManager>();
		mp.mpProgress = Bar(mp.gameObject);
		GameObject coin = UI("Coin", hud);
		coin.AddComponent<CoinManager>().coinText = coin.AddComponent<Text>();
		GameObject hpButton = UI("HPItemButton", hud);
		HPItemController hpItem = hpButton.AddComponent<HPItemController>();
		hpButton.AddComponent<Button>().onClick.AddListener(hpItem.OnClickHPItemButton);
		hpItem.hpQty = UI("HPQty", hpButton);
		hpItem.hpQtyText = hpItem.hpQty.AddComponent<Text>();
		GameObject mpButton = UI("MPItemButton", hud);
		MPItemController mpItem = mpButton.AddComponent<MPItemController>();
		mpButton.AddComponent<Button>().onClick.AddListener(mpItem.OnClickMPItemButton);
		// MPItemController hides this quantity child when its item count is 0.
		mpItem.mpQty = UI("MPQty", mpButton);
		mpItem.mpQtyText = mpItem.mpQty.AddComponent<Text>();
		GameObject controls = UI("Controls", hud);
		JoyStick1Controller joy = controls.AddComponent<JoyStick1Controller>();
		GameObject stick = UI("JoyStick", controls);
		stick.AddComponent<JoyStickController>();
		((RectTransform)stick.transform).anchoredPosition = new Vector2(200, 200);
		// Each hold control calls the first action on pointer down and the second on pointer up,
		// so "press Canvas/HUDPanel/Controls/Right" calls joy.RightDown.
		Hold("Right", controls, joy.RightDown, joy.RightUp);
		Hold("Left", controls, joy.LeftDown, joy.LeftUp);
		Hold("Up", controls, joy.UpDown, joy.UpUp);
		Hold("Down", controls, joy.DownDown, joy.DownUp);
		Hold("Jump", controls, joy.JumpDown, joy.JumpUp);
		// The attack controls get empty release actions, so a release does nothing.
		Hold("Attack", controls, joy.AttackDown, () => { });
		Hold("AttackMP", controls, joy.AttackMPDown, () => { });
		Btn("Pause", hud, gameManager.Pause);
		ComingSoonChecker checker = hud.AddComponent<ComingSoonChecker>();
		checker.joyStick = controls;
		checker.hpItemButton = hpButton;
		checker.mpItemButton = mpButton;

		GameObject pause = UI("PausePanel", canvas, false);
		// Resume also shows the HUD, whose ShowHUDPanel sets Time.timeScale back to 1 after the
		// pause panel set it to 0.
		Btn("Resume", pause, () => { gameManager.Resume(); panels.ShowHUDPanel(); });
		Btn("Home", pause, gameManager.Restart);
		GameObject over = UI("GameOverPanel", canvas, false);
		GameOverManager gameOver = over.AddComponent<GameOverManager>();
		// Two buttons are named Home; only their paths, Canvas/PausePanel/Home and
		// Canvas/GameOverPanel/Home, tell them apart.
		Btn("Home", over, gameOver.OnClickHomeButton);
		Btn("Replay", over, gameOver.OnClickReplayButton);

		// DialoguePanel starts active with all its parts hidden. It is not one of PanelManager's
		// five panels, so CloseAllPanel leaves it on and Show lists it among the panels.
		DialogueManager dialogue = UI("DialoguePanel", canvas).AddComponent<DialogueManager>();
		GameObject d = dialogue.gameObject;
		dialogue.bg = UI("Bg", d, false);
		dialogue.bottomBar = UI("BottomBar", d, false);
		Btn("OKButton", dialogue.bottomBar, dialogue.OnClickOkButton);
		dialogue.skipButton = Btn("SkipButton", dialogue.bg, dialogue.OnClickSkipButton);
		GameObject content = dialogue.dialogueContent = UI("DialogueContent", d, false);
		dialogue.heroCharacter = UI("HeroCharacter", content);
		dialogue.heroText = UI("HeroText", content).AddComponent<Text>();
		dialogue.dogCharacter = UI("DogCharacter", content);
		dialogue.dogText = UI("DogText", content).AddComponent<Text>();
		GameObject notify = dialogue.notifyContent = UI("NotifyContent", d, false);
		dialogue.notifyText = UI("NotifyText", notify).AddComponent<Text>();
		dialogue.hpImage = UI("HpImage", notify);
		dialogue.mpImage = UI("MpImage", notify);
		dialogue.coinImage = UI("CoinImage", notify);
		dialogue.weapon1Image = UI("Weapon1Image", notify);
		dialogue.weapon2Image = UI("Weapon2Image", notify);

		// Assigned here; the SettingsButton and CloseButton lambdas read this variable when
		// clicked.
		settings = UI("SettingsPanel", canvas, false);
		GameObject contentBg = UI("ContentBg", UI("Container", settings));
		GameObject removeAds = UI("RemoveAdsButton", contentBg);
		// This button gets no click listener; RemoveAdsChecker only sets whether it is
		// interactable.
		removeAds.AddComponent<Button>();
		removeAds.AddComponent<RemoveAdsChecker>();
		EmailSubscriber subscriber = UI("Newsletter", contentBg).AddComponent<EmailSubscriber>();
		subscriber.serverUrl = parseUrl;
		subscriber.emailInputField = UI("EmailInput", subscriber.gameObject).AddComponent<InputField>();
		// Btn returns the GameObject, so the Button component is fetched from it.
		subscriber.subscribeButton = Btn("SubscribeButton", subscriber.gameObject, subscriber.OnClickSubscribeButton).GetComponent<Button>();
		subscriber.alertImage = UI("Alert", subscriber.gameObject, false);
		subscriber.alertText = UI("AlertText", subscriber.alertImage).AddComponent<Text>();
		GameObject countDown = UI("CountDown", contentBg);
		countDown.AddComponent<Text>();
		countDown.AddComponent<CountDown>();
		Btn("CloseButton", contentBg, () => settings.SetActive(false));

		// PanelManager needs all five panels set, because every Show call deactivates each of
		// them.
		panels.homePanel = home;
		panels.story1Panel = story;
		panels.hudPanel = hud;
		panels.pausePanel = pause;
		panels.gameOverPanel = over;
	}

	// From left to right: a wall, an enemy between the wall and a limit, a cave, a ladder, a chest, a fire and the level's end.
	private static GameObject Level(int number, string chestName)
	{
		// Each level uses the same local positions under a root at the origin, and
		// LevelManager.Setup keeps only one active.
		GameObject level = Obj("Level" + number, null, 0, 0, false);
		Box("Wall", level, 1.5f, 0, 0.2f, 2, "Wall", false);
		// The enemy stands at x 4, between the wall at 1.5 and the limit at 8, and has 30 HP.
		GameObject enemy = Box("Enemy", level, 4, 0, 0.5f, 1, "Enemy", false);
		enemy.AddComponent<Animator>();
		enemy.AddComponent<AudioSource>();
		enemy.AddComponent<Rigidbody2D>();
		EnemyController enemyController = enemy.AddComponent<EnemyController>();
		enemyController.hp = 30;
		enemyController.attackDistance = 0.8f;
		enemyController.attackDelayTime = 10;
		enemyController.hpBack = Obj("HpBack", enemy, 0, 0.8f);
		Obj("Hp", enemyController.hpBack);
		// The weapon is an inactive trigger; EnemyWeaponController hides it again 0.3 s after each
		// enable.
		enemyController.enemyWeapon = Box("Weapon", enemy, 0.4f, 0, 0.8f, 1, null, true, false);
		enemyController.enemyWeapon.AddComponent<EnemyWeaponController>();
		// The effect hangs off the level, not the enemy, so the enemy's x flip does not mirror the
		// position EffController.Enable sets.
		enemyController.eff = Obj("Eff", level, 0, 0, false).AddComponent<EffController>();
		// PortalController reports enemies that enter the cave; the hero handles the Portal tag
		// itself to hide.
		Box("Cave", level, 6, 0, 0.6f, 1, "Portal", true).AddComponent<PortalController>();
		Box("Limit", level, 8, 0, 0.2f, 2, "FullLimit", true);
		// Centred at y 2.5 and 6 tall, the ladder spans y −0.5 to 5.5.
		Box("Ladder", level, 10, 2.5f, 0.5f, 6, "Ladder", true);
		GameObject chest = Box("Chest", level, 12, 0, 0.5f, 0.5f, "Chest", true);
		chest.AddComponent<Animator>();
		// Chest contents by level: empty for level 1, "hp" for level 2, "weapon1" for level 3.
		chest.AddComponent<ChestController>().chestName = chestName;
		FireController fire = Box("Fire", level, 15, 0, 0.4f, 0.6f, null, true).AddComponent<FireController>();
		fire.attackRate = 10;
		fire.range1X = 1;
		fire.range2X = -1;
		Box("End", level, 18, 0, 0.2f, 2, "Finish", true);
		// A 30-wide floor trigger centred at x 9, y −5, spanning x −6 to 24 below everything else.
		Box("UnderGround", level, 9, -5, 30, 1, "UnderGround", true);
		return level;
	}

	private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, params System.Type[] types)
	{
		var go = new GameObject(name, types);
		// The parent is set before localPosition, so x and y are relative to the parent.
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Listing RectTransform makes the transform a RectTransform, which Bar and the JoyStick
	/// position cast to.
	/// </summary>
	private static GameObject UI(string name, GameObject parent, bool active = true) => Obj(name, parent, 0, 0, active, typeof(RectTransform));

	private static GameObject Box(string name, GameObject parent, float x, float y, float width, float height, string tag, bool trigger, bool active = true)
	{
		GameObject go = Obj(name, parent, x, y, active);
		// A null tag keeps the default "Untagged".
		go.tag = tag ?? go.tag;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return go;
	}

	private static RectTransform Bar(GameObject parent)
	{
		var bar = (RectTransform)UI("Bar", parent).transform;
		bar.sizeDelta = new Vector2(200, 20);
		return bar;
	}

	private static GameObject Btn(string name, GameObject parent, System.Action onClick)
	{
		GameObject go = UI(name, parent);
		go.AddComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	private static void Hold(string name, GameObject parent, System.Action down, System.Action up)
	{
		EventTrigger control = UI(name, parent).AddComponent<EventTrigger>();
		control.onPointerDown.AddListener(down);
		control.onPointerUp.AddListener(up);
	}
}
