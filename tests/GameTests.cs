/*
 * Plays the scene through text commands and checks the story dialogue, the hero's controls,
 * enemies, fire, chests, potions, level saving, pausing, game over with ads, the newsletter form
 * and the settings panel. Each test starts from the fresh game Play sets up. It acts by clicking,
 * pressing, waiting or moving objects with Place, then reads the text Game returns or components
 * found in the scene.
 */
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	[Fact]
	public void NewGameTellsTheStoryAndContinueStartsTheSavedLevel()
	{
		// Before any play, Home lists no Continue button; it appears once the level end at x 18
		// has been reached, as checked below.
		Assert.DoesNotContain("ContinueButton", Game.Show());
		Assert.Contains("HeroText: Oh!! I forgot my", Do("click Canvas/HomePanel/StartGameButton"));
		Do("click Canvas/DialoguePanel/Bg/SkipButton");
		// Moving the hero to x 18 reaches the level's end, and after a short wait the next story
		// line is on screen.
		Place("Hero", 18);
		Assert.Contains("DogText: Brother! Can you see that cave?", Do("wait 0.1"));
		string home = Do("click Canvas/DialoguePanel/Bg/SkipButton", "click Canvas/HUDPanel/Pause", "click Canvas/PausePanel/Home");
		Assert.Contains("Canvas/HomePanel/ContinueButton", home);
		// Continue skips the opening story and loads Level2. Start Game, tried after it, goes back
		// to the story and Level1.
		Assert.DoesNotContain("DogText", Do("click Canvas/HomePanel/ContinueButton"));
		Assert.NotNull(GameObject.Find("Level2"));
		Do("click Canvas/HUDPanel/Pause", "click Canvas/PausePanel/Home");
		Assert.Contains("HeroText: Oh!! I forgot my", Do("click Canvas/HomePanel/StartGameButton"));
		Assert.NotNull(GameObject.Find("Level1"));
	}

	[Fact]
	public void DialogueGoesLineByLineWithTimeStillUntilSkipped()
	{
		Do("click Canvas/HomePanel/StartGameButton", "click Canvas/DialoguePanel/BottomBar/OKButton");
		// Each OK shows one new line and only the current speaker's text, so HeroText is gone once
		// the dog speaks, and time stands at scale 0 meanwhile.
		Assert.Contains("HeroText: my fists..", Do("click Canvas/DialoguePanel/BottomBar/OKButton"));
		string seen = Do("click Canvas/DialoguePanel/BottomBar/OKButton");
		Assert.Contains("DogText: Brother, but keep in", seen);
		Assert.DoesNotContain("HeroText", seen);
		Assert.Equal(0, Time.timeScale);
		seen = Do("click Canvas/DialoguePanel/Bg/SkipButton");
		// Carriage returns are dropped so the prefix check holds with either line ending; after
		// Skip no dialogue text is left and time runs at scale 1 again.
		Assert.StartsWith("panels: HUDPanel, DialoguePanel\n", seen.Replace("\r", ""));
		Assert.DoesNotContain("DogText", seen);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ControlButtonsWalkClimbHideJumpAndAttack()
	{
		NewGame();
		// Half a second held Right moves the hero about one unit, so walking speed is near 2 per
		// second. Left for the same time brings it back to 0 and sets localScale.x to -1.
		Do("press " + Controls + "Right", "wait 0.5", "release " + Controls + "Right");
		Assert.InRange(Hero.transform.position.x, 1, 1.1f);
		Do("press " + Controls + "Left", "wait 0.5", "release " + Controls + "Left");
		Assert.InRange(Hero.transform.position.x, -0.1f, 0.1f);
		Assert.Equal(-1, Hero.transform.localScale.x);
		Do("press " + Controls + "Jump");
		Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y > 0);
		Do("press " + Controls + "Attack");
		Assert.True(GameObject.Find("Hero/Boot").activeSelf);
		// The magic attack takes 20 from the full 100 MP, leaving 80, and shows Pil2.
		Do("press " + Controls + "AttackMP");
		Assert.Equal(80, MP.MP);
		Assert.True(GameObject.Find("Hero/Pil2").activeSelf);
		// At x 10 holding Up climbs above y 1 within a second. At x 6 a fresh Up press, made after
		// a release and a wait, hides the hero, and Down ends hiding.
		Place("Hero", 10);
		Assert.Contains("Climb", Do("press " + Controls + "Up", "wait 1"));
		Assert.True(Hero.transform.position.y > 1);
		Place("Hero", 6);
		Assert.Contains("Hidden", Do("release " + Controls + "Up", "wait 0.1", "press " + Controls + "Up"));
		Assert.DoesNotContain("Hidden", Do("press " + Controls + "Down"));
	}

	[Fact]
	public void KickHurtsAndTheMagicAttackKillsForFiveMP()
	{
		NewGame();
		// With the enemy half a unit to the right, the kick shows its HP bar, spawns Eff and
		// pushes it past 3.55. The spell then kills it, so 100 − 20 + 5 leaves 85 MP.
		Place("Hero", 3);
		Place("Level1/Enemy", 3.5f);
		Do("press " + Controls + "Attack");
		Assert.True(GameObject.Find("Level1/Enemy/HpBack").activeSelf);
		Assert.NotNull(GameObject.Find("Level1/Eff"));
		Assert.True(GameObject.Find("Level1/Enemy").transform.position.x > 3.55f);
		Do("wait 0.5", "press " + Controls + "AttackMP", "wait 0.5");
		Assert.Null(GameObject.Find("Level1/Enemy"));
		Assert.Equal(85, MP.MP);
	}

	[Fact]
	public void EnemyComesPastTheCaveAndStrikesAVisibleHero()
	{
		NewGame();
		Place("Hero", 7);
		// Waits up to 60 seconds, in 120 steps of 0.5, for the first hit on a hero standing in
		// view at x 7. The enemy must be past x 6 by then, and two more seconds bring HP to 80 or
		// less.
		for (int i = 0; i < 120 && HP.HP == 100; i++)
			Do("wait 0.5");
		Assert.True(HP.HP < 100);
		Assert.True(GameObject.Find("Level1/Enemy").transform.position.x > 6);
		Do("wait 2");
		Assert.True(HP.HP <= 80);
	}

	[Fact]
	public void EnemyTurnsAtWallAndCaveAndMissesAHiddenHero()
	{
		NewGame();
		Place("Hero", 6);
		// While the hero hides at x 6, for 30 seconds the enemy stays between x 1.5 and 6.5 and HP
		// stays 100.
		Do("wait 0.1", "press " + Controls + "Up");
		for (int i = 0; i < 60; i++)
		{
			Do("wait 0.5");
			Assert.InRange(GameObject.Find("Level1/Enemy").transform.position.x, 1.5f, 6.5f);
		}
		Assert.Equal(100, HP.HP);
	}

	[Fact]
	public void EnemyHeldAtTheWallBySeeingTheHeroWaitsOnOneThought()
	{
		NewGame();
		// Waits until the enemy is at x 2 or less, then four seconds more. It must stay by the
		// wall, and EngineHost must have recorded a single NextMove invoke.
		for (int i = 0; i < 60 && GameObject.Find("Level1/Enemy").transform.position.x > 2; i++)
			Do("wait 0.5");
		Do("wait 4");
		Assert.InRange(GameObject.Find("Level1/Enemy").transform.position.x, 1.5f, 2);
		Assert.Single(EngineHost.invokes, i => i.method == "NextMove");
	}

	[Fact]
	public void EnemyFallingUndergroundDies()
	{
		NewGame();
		MP.MP = 50;
		// From 50 MP, an enemy dropped to y -5 is gone within half a second and gives the same 5
		// MP as a kill: 55.
		Place("Level1/Enemy", 9, -5);
		Do("wait 0.5");
		Assert.Null(GameObject.Find("Level1/Enemy"));
		Assert.Equal(55, MP.MP);
	}

	[Fact]
	public void FireHurtsTheHeroItTouches()
	{
		NewGame();
		Place("Hero", 15);
		// Bar width is twice HP; the potion test shows 70 HP as 140. So 180 means a loss of 10
		// from 100.
		Assert.Contains("HP bar: 180", Do("wait 0.1"));
	}

	[Fact]
	public void ChestGivesItsRewardWithANoticeOnce()
	{
		NewGame();
		int storyEnds = 0;
		// The check at the end requires this callback to have run exactly once, and not again when
		// the chest notice on the same panel is closed.
		DialogueManager.instance.ShowDialogue(1, () => storyEnds++);
		Do("click Canvas/DialoguePanel/Bg/SkipButton");
		int coins = Coins.Coin;
		int potions = Get<HPItemController>("Canvas/HUDPanel/HPItemButton").HPItem + Get<MPItemController>("Canvas/HUDPanel/MPItemButton").MPItem;
		Place("Hero", 12);
		Assert.Contains("NotifyText: ", Do("wait 0.1"));
		Assert.Equal(0, Time.timeScale);
		Do("click Canvas/DialoguePanel/BottomBar/OKButton");
		int gain = Coins.Coin - coins;
		int potionGain = Get<HPItemController>("Canvas/HUDPanel/HPItemButton").HPItem + Get<MPItemController>("Canvas/HUDPanel/MPItemButton").MPItem - potions;
		// The reward is either one potion of either kind or an even count of coins from 20 to 28;
		// the assert accepts any of these.
		Assert.True(potionGain == 1 && gain == 0 || potionGain == 0 && gain >= 20 && gain <= 28 && gain % 2 == 0);
		// Stepping away and back to x 12 brings no second notice, and time stays at scale 1.
		Place("Hero", 11);
		Do("wait 0.1");
		Place("Hero", 12);
		Assert.DoesNotContain("NotifyText", Do("wait 0.1"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, storyEnds);
	}

	[Fact]
	public void NamedChestGivesItsWeapon()
	{
		// Level number 3 is set before StartGame, so the chest at x 12 is the one whose notice
		// names Weapon 1.
		PlayerPrefs.SetInt("level_number", 3);
		GameManager.instance.StartGame();
		Do("click Canvas/DialoguePanel/Bg/SkipButton");
		Place("Hero", 12);
		Assert.Contains("Weapon 1", Do("wait 0.1"));
	}

	[Fact]
	public void PotionHealsFortyOnceAndBoughtCoinsStay()
	{
		NewGame();
		HP.HP = 30;
		// One potion takes 30 HP to 70, shown as 140. After that the quantity label is gone, and a
		// second click leaves HP at 70.
		Assert.Contains("HP bar: 140", Do("click Canvas/HUDPanel/HPItemButton"));
		Assert.DoesNotContain("HPQty", Do("click Canvas/HUDPanel/HPItemButton"));
		Assert.Equal(70, HP.HP);
		MP.MP = 30;
		Do("click Canvas/HUDPanel/MPItemButton");
		Assert.Equal(70, MP.MP);
		// The 50 coins saved as bought are still counted after Home and a new game, which shows
		// Coin: 70.
		Coins.SaveBoughtCoin(50);
		Do("click Canvas/HUDPanel/Pause", "click Canvas/PausePanel/Home");
		Assert.Contains("Coin: 70", NewGame());
	}

	[Fact]
	public void LevelEndSavesAndTheLastLevelIsComingSoon()
	{
		// The potion makes 10 HP into 50. The level end then saves level 2 along with 50 HP, 30
		// MP, 50 coins and no potion.
		NewGame();
		HP.HP = 10;
		MP.MP = 30;
		Coins.Coin = 50;
		Do("click Canvas/HUDPanel/HPItemButton");
		Place("Hero", 18);
		Do("wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("level_number"));
		Assert.Equal(new[] { 50, 30, 50, 0 }, new[] { HP.HP, MP.MP, Coins.Coin, Get<HPItemController>("Canvas/HUDPanel/HPItemButton").HPItem });
		HP.HP = 5;
		Place("Hero", 18);
		Do("wait 0.1");
		// At the next level end, 5 HP is raised to 20, the same minimum RuleTests sees at load.
		Assert.Equal(20, HP.HP);
		Place("Hero", 18);
		Assert.Contains("DogText: You have fought bravely", Do("wait 0.1"));
		// A third level end plays the closing story. After Skip the controls and the potion button
		// are gone, and HP and MP are back at 100.
		string seen = Do("click Canvas/DialoguePanel/Bg/SkipButton");
		Assert.DoesNotContain(Controls, seen);
		Assert.DoesNotContain("HPItemButton", seen);
		Assert.Equal(new[] { 100, 100 }, new[] { HP.HP, MP.MP });
	}

	[Fact]
	public void PauseStopsTheGameAndResumeGoesOn()
	{
		NewGame();
		// Right stays held through the pause. The hero and the fire keep their x for a second, and
		// after Resume that held Right moves the hero over one unit.
		Do("press " + Controls + "Right");
		Assert.StartsWith("panels: PausePanel", Do("click Canvas/HUDPanel/Pause"));
		float x = Hero.transform.position.x, fire = GameObject.Find("Level1/Fire").transform.position.x;
		Do("wait 1");
		Assert.Equal(new[] { x, fire }, new[] { Hero.transform.position.x, GameObject.Find("Level1/Fire").transform.position.x });
		Assert.StartsWith("panels: HUDPanel", Do("click Canvas/PausePanel/Resume", "wait 1"));
		Assert.True(Hero.transform.position.x > x + 1);
	}

	[Fact]
	public void GameOverOffersHomeAndReplayWithAnAdEverySecondTime()
	{
		NewGame();
		// Counts ads shown so far. The first game over adds none; the second, after Replay has
		// restored 100 HP, adds one.
		int ads = UnityEngine.Advertisements.Advertisement.shownCount;
		HP.HP = 10;
		Place("Hero", 15);
		Assert.StartsWith("panels: GameOverPanel", Do("wait 1"));
		Assert.Equal(ads, UnityEngine.Advertisements.Advertisement.shownCount);
		Assert.StartsWith("panels: HUDPanel", Do("click Canvas/GameOverPanel/Replay"));
		Assert.Equal(100, HP.HP);
		HP.HP = 10;
		Place("Hero", 15);
		Do("wait 1");
		Assert.Equal(ads + 1, UnityEngine.Advertisements.Advertisement.shownCount);
		Assert.StartsWith("panels: HomePanel", Do("click Canvas/GameOverPanel/Home"));
	}

	[Fact]
	public void RemovedAdsDisableTheButtonAndStopTheAds()
	{
		// After RemoveAds, two game overs in a row show no ad, and the button is still off
		// afterwards.
		Do("click Canvas/HomePanel/SettingsButton");
		Get<AdsManager>("Ads").RemoveAds();
		Assert.Contains("RemoveAdsButton(off)", Game.Show());
		int ads = UnityEngine.Advertisements.Advertisement.shownCount;
		for (int i = 0; i < 2; i++)
		{
			Do("click Canvas/SettingsPanel/Container/ContentBg/CloseButton");
			NewGame();
			HP.HP = 10;
			Place("Hero", 15);
			Do("wait 1", "click Canvas/GameOverPanel/Home", "click Canvas/HomePanel/SettingsButton");
		}
		Assert.Equal(ads, UnityEngine.Advertisements.Advertisement.shownCount);
		Assert.Contains("RemoveAdsButton(off)", Game.Show());
	}

	[Fact]
	public void NewsletterRefusesStoresThanksAndKnowsItsSubscribers()
	{
		const string form = "Canvas/SettingsPanel/Container/ContentBg/Newsletter/";
		// Tries a wrong format, a first subscription and a repeat of the same email. Then the form
		// points at a port from FreePort with no server started, which it reports as no Internet
		// connection.
		Do("click Canvas/HomePanel/SettingsButton", "type " + form + "EmailInput not-an-email");
		Assert.Contains("AlertText: Wrong email!", Do("click " + form + "SubscribeButton"));
		const string email = "player@example.com";
		Assert.Contains("AlertText: Thank you!", Do("type " + form + "EmailInput " + email, "click " + form + "SubscribeButton"));
		Assert.Contains("AlertText: This email is already subscribed!", Do("type " + form + "EmailInput " + email, "click " + form + "SubscribeButton"));
		Get<EmailSubscriber>(form.TrimEnd('/')).serverUrl = "http://127.0.0.1:" + Game.FreePort();
		Assert.Contains("AlertText: There is no Internet connection", Do("click " + form + "SubscribeButton"));
	}

	[Fact]
	public void CountDownAndCameraSize()
	{
		// Days left of a seven-day span counted from the fixed start in the code by the local
		// clock; the number turns negative once the span is over.
		int days = 7 - (System.DateTime.Now - new System.DateTime(2017, 3, 3)).Days;
		Assert.Contains("CountDown: Remaining: " + days + " days", Do("click Canvas/HomePanel/SettingsButton"));
		// The expected value is 5 × 600/1024 × 1080/1920 ≈ 1.64795, compared to four decimal
		// places.
		Assert.Equal(5f / 1024 * 600 / 1920 * 1080, Camera.main.orthographicSize, 4);
	}
}
