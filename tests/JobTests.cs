/*
 * Exercises the game one job per test through the scene that Game.Start builds. A test that needs
 * saved values first calls Game.NewPrefs, writes them, and then starts with keepPrefs so the start
 * does not replace that file. It then acts as a player would, through scene.Command strings (type,
 * click, drag, key) or direct calls on the managers, and advances time with scene.Frames. Finally
 * it asserts on the managers, the worms, the booster stocks in Items and the GUI texts. The fixed
 * random seed that Game.Start sets is what lets exact counts be asserted.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, through the scene as the start builds it.
/// </summary>
public class JobTests
{
	/// <summary>
	/// The menu shows the saved values once the loading panel is gone, 180 frames in. The saved
	/// open count of 4 must be 5 after the start.
	/// </summary>
	[Fact]
	public void Launch_FillsTheArenaBehindTheMenuAndPutsSavedStateBack ()
	{
		Game.NewPrefs ();
		PlayerPrefs.SetInt ("bestScore", 120);
		PlayerPrefs.SetInt ("coinCountPlayerHas", 75);
		PlayerPrefs.SetInt ("currentXpLevel", 3);
		PlayerPrefs.SetInt ("currentInterXp", 40);
		PlayerPrefs.SetInt ("lastSelectedSkin", 2);
		PlayerPrefs.SetInt ("gameOpenCount", 4);
		Scene scene = Game.Start (keepPrefs: true);

		// Before any round the arena holds 15 computer worms and 300 pellets behind the main menu;
		// starting a round adds the player as a sixteenth.
		Assert.Equal (15, GameManager.instance.allPlayers.Count);
		Assert.Equal (300, Scene.Pellets ());
		Assert.True (Game.Gui.mainMenuPanel.activeSelf && Game.Gui.loadingPanel.activeSelf);
		scene.Frames (180);
		Assert.False (Game.Gui.loadingPanel.activeSelf);
		Assert.Equal ("120", Game.Gui.higheScoreEndGameTxt.text);
		Assert.Equal ("75", Game.Gui.coinCountTxt.text);
		Assert.Equal ("3", Game.Gui.currentXpLevelText.text);
		Assert.Equal ("40", Game.Gui.currentInterXpText.text);
		// At level 3 the next-level target reads 150; the Xp test expects 125 at level 2.
		Assert.Equal ("150", Game.Gui.nextXpLevelText.text);
		// The saved skin 2 selects skins[1], so the saved number counts from one, like the
		// premium:1 command in the skin shop test.
		Assert.Same (SkinManager.instance.skins [1], SkinManager.instance.selectedSkin);
		Assert.True (SkinManager.instance.premiumSkinItems [1].cancelBtn.activeSelf);
		Assert.Equal (5, PlayerPrefs.GetInt ("gameOpenCount", 0));
	}

	/// <summary>
	/// Clicking StartGame with false starts a round. The level-12 save gives the player 11 body
	/// parts, and the typed name goes on the worm and its name text.
	/// </summary>
	[Fact]
	public void Play_StartsARoundWithTheLevelsLengthTheTypedNameAndTheSkin ()
	{
		Game.NewPrefs ();
		PlayerPrefs.SetInt ("currentXpLevel", 12);
		Scene scene = Game.Start (keepPrefs: true);
		scene.Command ("type Alice", Console.Out);
		scene.Command ("click GameManager StartGame false", Console.Out);

		Assert.Equal (GameState.InGame, GameManager.instance.gameState);
		Assert.Equal (16, GameManager.instance.allPlayers.Count);
		Assert.Equal ("Alice", Game.Player.name);
		Assert.Equal ("Alice", Game.Player.nameTxt.text);
		Assert.Equal (11, Game.Player.bodyParts.Count);
		Assert.Same (SkinManager.instance.selectedSkin.Kafa, Game.Player.head.Sprite.sprite);
		Assert.True (Game.Gui.InGameMenuPanel.activeSelf);
		Assert.False (Game.Gui.mainMenuPanel.activeSelf);
		Assert.Equal ("0", Game.Gui.scoreInGameTxt.text);

		// Q ends the round. After 200 frames, starting again with an empty name must give a name
		// taken from Resources/names.txt.
		scene.Command ("key Q", Console.Out);
		scene.Frames (200);
		scene.Command ("type ", Console.Out);
		scene.Command ("click GameManager StartGame false", Console.Out);
		string[] names = File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Resources", "names.txt"));
		Assert.Contains (Game.Player.name, names);
	}

	[Fact]
	public void Steer_TurnsTheWormGraduallyAndTheBodyFollowsTheHead ()
	{
		Scene scene = Game.Round ();
		// The ghost booster is used first; the booster test shows it keeps the worm alive at the
		// border.
		Game.Gui.UseGhostBooster ();
		// The target is the current heading turned 90 degrees about the z axis, and the drag
		// passes it scaled by 40.
		Vector3 target = Quaternion.AngleAxis (90, Vector3.forward) * Game.Player.direction;
		scene.Command ("drag " + target.x * 40 + " " + target.y * 40, Console.Out);

		// One frame turns the heading only part way, leaving it 60 to 89 degrees off the target;
		// 60 more frames bring it within one degree.
		scene.Frames (1);
		float angle = Vector3.Angle (Game.Player.direction, target);
		Assert.InRange (angle, 60f, 89f);
		scene.Frames (60);
		Assert.InRange (Vector3.Angle (Game.Player.direction, target), 0f, 1f);
		var parts = Game.Player.bodyParts;
		// Neighbouring body parts must stay 0.2 to 0.5 apart after the turn.
		for (int i = 1; i < parts.Count; i++)
			Assert.InRange ((parts [i].Position - parts [i - 1].Position).magnitude, 0.2f, 0.5f);
	}

	[Fact]
	public void Eat_GrowsTheWormAndThePelletComesBackElsewhere ()
	{
		Scene scene = Game.Round ();
		Vector2 head = Game.Player.head.Position;
		// The food near the head is cleared and one pellet is added in the head's own cell (index
		// y*100+x, as in ClearFood). The test takes it as the last entry of that cell.
		Game.ClearFood (head);
		CollisionSystem.instance.AddEateableToMap (head, EatableType.randomEatable);
		GameObject pellet = CollisionSystem.instance.map [(int)head.y * 100 + (int)head.x].Last ().go;

		scene.Frames (1);
		// One frame later the pellet is eaten: length, score and max score all read 81, and
		// XpManager counts one eaten item.
		Assert.Equal (81f, Game.Player.length);
		Assert.Equal (81, Game.Player.score);
		Assert.Equal (81, Game.Player.maxScore);
		Assert.Equal ("81", Game.Gui.maxScoreInGameTxt.text);
		Assert.Equal (1, XpManager.instance.EatableCount);
		// The same GameObject must now lie more than 3 units from the head and appear in exactly
		// one cell of the map, so the pellet is moved, not copied.
		Assert.True ((pellet.transform.position - (Vector3)head).magnitude > 3);
		Assert.Single (CollisionSystem.instance.map.SelectMany (cell => cell), c => c.go == pellet);
	}

	[Fact]
	public void Dash_ShedsATailPartEveryHalfSecondUntilFewerThanTen ()
	{
		// A rewarded round starts with 17 body parts. Steering toward the centre (50, 50) for 120
		// frames keeps the worm from the border before the dash.
		Scene scene = Game.Round (isRewarded: true);
		Game.Gui.UseGhostBooster ();
		Vector2 toCentre = new Vector2 (50, 50) - (Vector2)Game.Player.head.Position;
		scene.Command ("drag " + toCentre.normalized.x * 40 + " " + toCentre.normalized.y * 40, Console.Out);
		Assert.Equal (17, Game.Player.bodyParts.Count);
		scene.Frames (120);
		int pellets = Scene.Pellets ();

		// Two frames after H the worm dashes at speed 10 and has shed one part (17 to 16). The
		// pellet count rises, so the shed part becomes food.
		scene.Command ("key H", Console.Out);
		scene.Frames (2);
		Assert.True (Game.Player.isOnAttack);
		Assert.Equal (10f, Game.Player.speedScale);
		Assert.Equal (16, Game.Player.bodyParts.Count);
		Assert.True (Scene.Pellets () > pellets);
		// At the Time stub's 1/60 s a frame, 32 more frames is just over half a second, enough for
		// a second part to go (15).
		scene.Frames (32);
		Assert.Equal (15, Game.Player.bodyParts.Count);
		// After 200 more frames the dash has stopped at 9 parts, the first count below ten, and
		// speed is back to 1.
		scene.Frames (200);
		Assert.False (Game.Player.isOnAttack);
		Assert.Equal (1f, Game.Player.speedScale);
		Assert.Equal (9, Game.Player.bodyParts.Count);

		// At 9 parts a second H must not start a dash.
		scene.Command ("key H", Console.Out);
		scene.Frames (1);
		Assert.False (Game.Player.isOnAttack);
	}

	[Fact]
	public void MapBoosters_StartFor15SecondsAndComeBackAtAnotherSpot ()
	{
		Scene scene = Game.Round ();
		var boosters = BoosterManager.instance.activeBoosters;
		Booster ghost = boosters.Find (b => b.boosterType == BoosterType.ghost);
		// A booster is picked up by moving it onto the head. The ghost booster's first spot is
		// kept to check that it comes back elsewhere.
		Vector3 spot = ghost.Position;
		ghost.Position = Game.Player.head.Position;
		scene.Frames (1);
		Assert.True (Game.Player.isUsingGhostBooster);
		Assert.False (ghost.isLive);
		Assert.True (Game.Gui.ghostBoosterTimeImage.transform.parent.gameObject.activeSelf);
		// While ghosted, body part 1 is drawn at alpha 0.35. A head at x = 0.5 on the border must
		// not die, whereas the collision test has a worm without the booster die at x = 99.5.
		Assert.Equal (0.35f, Game.Player.bodyParts [1].Sprite.color.a);
		Game.Player.head.Position = new Vector3 (0.5f, 50, 0);
		scene.Frames (1);
		Assert.False (Game.Player.isDead);

		Booster grow = boosters.Find (b => b.boosterType == BoosterType.grow2x);
		grow.Position = Game.Player.head.Position;
		// The grow2x pickup and the M key fall in the same frame, and the test expects both the
		// double-grow and the magnet effects.
		scene.Command ("key M", Console.Out);
		scene.Frames (1);
		Assert.True (Game.Player.isUsingDoubleGrowBooster);
		Assert.True (Game.Player.isUsingMagnet);
		Assert.True (Game.Gui.magnetBoosterTimeImage.transform.parent.gameObject.activeSelf);

		// Counting from the pickup frame, the ghost booster is still gone 592 frames later and
		// back 612 frames later, more than 1 unit from its first spot.
		scene.Frames (590);
		Assert.False (ghost.isLive);
		scene.Frames (20);
		Assert.True (ghost.isLive);
		Assert.True ((ghost.Position - spot).magnitude > 1);
		// At 912 frames after pickup, beyond the 900 frames of 15 seconds at 1/60 s, the ghost
		// effect, its timer panel and the faded body are all gone.
		scene.Frames (300);
		Assert.False (Game.Player.isUsingGhostBooster);
		Assert.False (Game.Gui.ghostBoosterTimeImage.transform.parent.gameObject.activeSelf);
		Assert.Equal (1f, Game.Player.bodyParts [1].Sprite.color.a);
	}

	[Fact]
	public void StockBoosters_AreUsedFromStockOnlyInARoundAndNotWhileRunning ()
	{
		Game.NewPrefs ();
		// With no saved ghost stock, using that booster does nothing even in a round. The
		// double-grow stock, expected at 3 without a saved value, is not spent in the menu. It
		// drops to 2 on use in a round and is not spent again while that booster runs.
		PlayerPrefs.SetInt ("ghostBoosterYouHave", 0);
		Game.Start (keepPrefs: true);
		Game.Gui.UseDoubleGrowBooster ();
		Assert.Equal (3, Items.doubleGrowBoosterYouHave);

		GameManager.instance.StartGame (false);
		Game.Gui.UseGhostBooster ();
		Assert.False (Game.Player.isUsingGhostBooster);
		Game.Gui.UseDoubleGrowBooster ();
		Assert.True (Game.Player.isUsingDoubleGrowBooster);
		Assert.Equal (2, Items.doubleGrowBoosterYouHave);
		Game.Gui.UseDoubleGrowBooster ();
		Assert.Equal (2, Items.doubleGrowBoosterYouHave);
	}

	[Fact]
	public void BuyBoosters_Costs50CoinsOpensTheCoinPanelWithFewerAndHidesTheButtonAt3 ()
	{
		Game.NewPrefs ();
		PlayerPrefs.SetInt ("ghostBoosterYouHave", 1);
		PlayerPrefs.SetInt ("coinCountPlayerHas", 120);
		Game.Start (keepPrefs: true);
		Assert.True (Game.Gui.ghostBuyBtn.activeSelf);
		Assert.False (Game.Gui.growBuyBtn.activeSelf);

		// Two ghost buys at 50 coins each take 120 coins to 20 and the stock from 1 to 3, which
		// hides the buy button. The double-grow stock starts at 3 with its button hidden. Buying
		// it with 20 coins opens the coin panel and changes neither stock nor coins.
		Game.Gui.BuyGhostBooster ();
		Game.Gui.BuyGhostBooster ();
		Assert.Equal (3, Items.ghostBoosterYouHave);
		Assert.Equal ("20", Game.Gui.coinCountTxt.text);
		Assert.False (Game.Gui.ghostBuyBtn.activeSelf);
		Assert.False (Game.Gui.coinBuyPanel.activeSelf);
		Game.Gui.BuyDoubleGrowBooster ();
		Assert.True (Game.Gui.coinBuyPanel.activeSelf);
		Assert.Equal (3, Items.doubleGrowBoosterYouHave);
		Assert.Equal (20, Items.coinCountPlayerHas);
	}

	[Fact]
	public void ComputerWorms_EatDashAndOneThatDiesDropsItsBodyAndIsReplaced ()
	{
		Scene scene = Game.Start ();
		var worms = GameManager.instance.allPlayers;
		var lengths = worms.ToDictionary (w => w, w => w.length);
		bool dashed = false;
		// For 360 frames, six seconds at 1/60 s, the test records whether any worm dashes and
		// whether any worm present at the start grew.
		for (int i = 0; i < 360; i++) {
			scene.Frames (1);
			dashed |= worms.Any (w => w.isOnAttack);
		}
		Assert.True (dashed);
		Assert.Contains (worms, w => lengths.ContainsKey (w) && w.length > lengths [w]);

		Player dead = worms [3];
		int parts = dead.bodyParts.Count;
		int pellets = Scene.Pellets ();
		// Loose(0) turns the worm's body into pellets at once, two per body part. One frame later
		// the worm is gone from allPlayers, and a new worm with the same name text, a higher
		// playerID and 9 parts keeps the count at 15.
		dead.Loose (0);
		Assert.Equal (pellets + 2 * parts, Scene.Pellets ());
		scene.Frames (1);
		Assert.DoesNotContain (dead, worms);
		Assert.Equal (15, worms.Count);
		Player spawned = worms.Single (w => w.nameTxt == dead.nameTxt);
		Assert.True (spawned.playerID > dead.playerID);
		Assert.Equal (9, spawned.bodyParts.Count);
	}

	[Fact]
	public void Collisions_AHeadIntoABodyDiesTheBiggerHeadLivesAndTheBorderKills ()
	{
		Scene scene = Game.Round ();
		Game.Gui.UseGhostBooster ();
		scene.Frames (120);
		Player player = Game.Player;
		// The ghost flag is cleared by hand so that collisions count again. Each case checks one
		// enemy only.
		player.isUsingGhostBooster = false;
		var enemies = GameManager.instance.allPlayers.Where (w => !w.IsPlayer () && !w.isDead).ToList ();

		// A head placed on body part 3, facing along the body toward part 4, dies, and the kill is
		// counted for the player.
		enemies [0].head.Position = player.bodyParts [3].Position;
		enemies [0]._direction = (player.bodyParts [4].Position - player.bodyParts [3].Position).normalized;
		CollisionSystem.instance.CheckPlayerCollisions (enemies.GetRange (0, 1));
		Assert.True (enemies [0].isDead);
		Assert.Equal (1, XpManager.instance.KillCount);

		enemies [1].head.Position = new Vector3 (99.5f, 50, 0);
		CollisionSystem.instance.CheckPlayerCollisions (enemies.GetRange (1, 1));
		Assert.True (enemies [1].isDead);

		// With bodySize 2 and its head on the player's head, facing along the player's body, the
		// enemy survives and the player dies.
		enemies [2].bodySize = 2;
		enemies [2].head.Position = player.head.Position;
		enemies [2]._direction = (player.bodyParts [2].Position - player.head.Position).normalized;
		CollisionSystem.instance.CheckPlayerCollisions (enemies.GetRange (2, 1));
		Assert.True (player.isDead);
		Assert.False (enemies [2].isDead);
	}

	[Fact]
	public void GameOver_ShowsTheStatisticsKeepsTheBestScoreAndAnAdOnceItsCooldownAllows ()
	{
		Scene scene = Game.Start ();
		// 3000 frames pass in the menu before the first round. The game-over state, the hidden
		// in-game panel and the best score follow Q within one frame; the statistics, the menu and
		// an interstitial log line follow within 181 more frames.
		scene.Frames (3000);
		GameManager.instance.StartGame (false);
		Game.Gui.UseGhostBooster ();
		scene.Frames (120);
		scene.Command ("key Q", Console.Out);
		scene.Frames (1);
		Assert.True (Game.Player.isDead);
		Assert.Equal (GameState.GameOver, GameManager.instance.gameState);
		Assert.False (Game.Gui.InGameMenuPanel.activeSelf);
		int maxScore = Game.Player.maxScore;
		Assert.Equal (maxScore.ToString (), Game.Gui.yourScore.text);
		Assert.Equal (maxScore, Items.bestScore);

		string log = Game.Log (() => scene.Frames (181));
		Assert.True (Game.Gui.statisticsPopUp.activeSelf);
		Assert.True (Game.Gui.mainMenuPanel.activeSelf);
		Assert.Equal (XpManager.instance.EatableCount.ToString (), Game.Gui.eatenMass.text);
		Assert.Equal ("0", Game.Gui.eatenEnemy.text);
		Assert.Equal ("5 sec.", Game.Gui.survivalTime.text);
		Assert.Contains ("interstitial", log);

		// A second round, ended right after the first, must show the statistics again but log no
		// interstitial.
		GameManager.instance.StartGame (false);
		scene.Command ("key Q", Console.Out);
		log = Game.Log (() => scene.Frames (200));
		Assert.True (Game.Gui.statisticsPopUp.activeSelf);
		Assert.DoesNotContain ("interstitial", log);
	}

	[Fact]
	public void Leaderboard_ShowsTheTopFiveEverySecondWithThePlayerInRed ()
	{
		Scene scene = Game.Round ();
		Game.Gui.UseGhostBooster ();
		// At a score of 5000 the player heads the list inside a color tag. 61 frames is just over
		// one second at 1/60 s, enough for the list to refresh. The other lines end in scores
		// sorted from high to low, led by the best computer score.
		Game.Player.length = Game.Player.score = 5000;
		scene.Frames (61);
		string[] lines = GameManager.instance.leaderboard.leaderList.text.Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal (5, lines.Length);
		Assert.Equal ("<color=#DE4D4EFF>" + Game.Player.name + "</color>", lines [0]);
		int[] scores = lines.Skip (1).Select (l => int.Parse (l.Split (' ').Last ())).ToArray ();
		Assert.Equal (scores.OrderByDescending (x => x), scores);
		Assert.Equal (GameManager.instance.allPlayers.Where (w => !w.IsPlayer ()).Max (w => w.score), scores [0]);

		// Back at 80 and 0 the player drops out of the top five, so no color tag is left.
		Game.Player.length = 80;
		Game.Player.score = 0;
		scene.Frames (61);
		Assert.DoesNotContain ("color", GameManager.instance.leaderboard.leaderList.text);

		// A round has 16 worms; removing 13 leaves 3, so the list has 3 lines.
		GameManager.instance.allPlayers.RemoveRange (0, 13);
		scene.Frames (61);
		lines = GameManager.instance.leaderboard.leaderList.text.Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal (3, lines.Length);
	}

	[Fact]
	public void Xp_ComesFromTheRoundDoubledAndALevelUpCarriesOverAndPays ()
	{
		Game.NewPrefs ();
		// Starting at 95 XP, the round pays 2 * (7 + a tenth of the eaten count, rounded down),
		// which is at least 14. For example, 30 items eaten give 2 * (7 + 3) = 20.
		PlayerPrefs.SetInt ("currentInterXp", 95);
		Scene scene = Game.Start (keepPrefs: true);
		GameManager.instance.StartGame (false);
		Game.Gui.UseGhostBooster ();
		scene.Frames (600);
		scene.Command ("key Q", Console.Out);
		scene.Frames (182);
		int earned = XpManager.instance.earnedXP;
		Assert.Equal (2 * (7 + (int)(XpManager.instance.EatableCount * 0.1f)), earned);
		Assert.True (Game.Gui.doubleXpPopup.activeSelf);
		Assert.Equal ("+" + earned + " XP", Game.Gui.earnedXPTxtOnDoublePopup.text);

		// Clicking CalculateXPlevel with false closes the double-XP offer. The level-up leaves 95
		// + earned - 100, and its reward of 25 coins takes a fresh save's 50 to 75.
		scene.Command ("click XpManager CalculateXPlevel false", Console.Out);
		Assert.False (Game.Gui.doubleXpPopup.activeSelf);
		Assert.Equal (2, Items.currentXpLevel);
		Assert.Equal (95 + earned - 100, Items.currentInterXp);
		Assert.Equal (75, Items.coinCountPlayerHas);
		Assert.True (Game.Gui.popUpxpLevelReached.activeSelf);
		Assert.Equal ("25", Game.Gui.rewordForNewXpLevelText.text);
		Assert.Equal ("125", Game.Gui.nextXpLevelText.text);
	}

	[Fact]
	public void RewardedVideos_PayCoinsStartLongerDoubleTheXpAndWithoutOneTheCoinOfferCloses ()
	{
		Scene scene = Game.Start ();
		Assert.True (Game.Gui.videoButton.activeSelf);
		// A coin video pays 25 coins (50 to 75). A double-mass video starts a round with 17 parts.
		// After that round, a double-XP video leaves currentInterXp at twice the earned XP.
		scene.Command ("click adController ShowIncentivizedAdForCoin", Console.Out);
		Assert.Equal (75, Items.coinCountPlayerHas);
		Assert.True (Game.Gui.earndCoinPopUp.activeSelf);

		scene.Command ("click adController ShowIncentivizedAdForDoubleMass", Console.Out);
		Assert.Equal (GameState.InGame, GameManager.instance.gameState);
		Assert.Equal (17, Game.Player.bodyParts.Count);
		scene.Command ("key Q", Console.Out);
		scene.Frames (200);
		int earned = XpManager.instance.earnedXP;
		scene.Command ("click adController ShowIncentivizedAdForDoubleXP", Console.Out);
		Assert.Equal (2 * earned, Items.currentInterXp);

		// Without video, the coin offer closes and the coins stay at 50.
		scene = Game.Start (noVideo: true);
		Game.Gui.earndCoinPopUp.SetActive (true);
		scene.Command ("click adController ShowIncentivizedAdForCoin", Console.Out);
		Assert.False (Game.Gui.earndCoinPopUp.activeSelf);
		Assert.Equal (50, Items.coinCountPlayerHas);
	}

	[Fact]
	public void SkinShop_BuysUsesAndCancelsASkinAndKeepsTheChoice ()
	{
		Game.NewPrefs ();
		PlayerPrefs.SetInt ("coinCountPlayerHas", 150);
		Scene scene = Game.Start (keepPrefs: true);
		var shop = SkinManager.instance;
		SkinGridItem tile = shop.premiumSkinItems [0];
		Assert.Equal ("100", tile.coinTxt.text);
		Assert.Equal ("200", shop.premiumSkinItems [1].coinTxt.text);
		Assert.True (tile.buyBtn.activeSelf);
		Assert.True (shop.veteranSkinItems [0].lockedBtn.activeSelf);

		// premium:1 names premiumSkinItems[0]. Buying it for 100 of the 150 coins leaves 50 and
		// selects skins[0], whose head sprite the menu shows.
		scene.Command ("click premium:1 Buy", Console.Out);
		Assert.Equal (50, Items.coinCountPlayerHas);
		Assert.Same (shop.skins [0], shop.selectedSkin);
		Assert.Same (shop.skins [0].Kafa, Game.Gui.kafaUI.sprite);
		Assert.True (tile.cancelBtn.activeSelf);
		// Cancel returns to the default skin and shows the use button. Select picks skins[0]
		// again, and a restart that keeps the prefs must restore it.
		scene.Command ("click premium:1 Cancel", Console.Out);
		Assert.Same (shop.defaultSkin, shop.selectedSkin);
		Assert.True (tile.useBtn.activeSelf);
		scene.Command ("click premium:1 Select", Console.Out);

		Game.Start (keepPrefs: true);
		Assert.Same (SkinManager.instance.skins [0], SkinManager.instance.selectedSkin);
		Assert.True (SkinManager.instance.premiumSkinItems [0].cancelBtn.activeSelf);
	}

	[Fact]
	public void GameServices_SignInAtStartShowTheLeaderboardAndRaiseTheBestScore ()
	{
		Scene scene = null;
		Assert.Contains ("signed in", Game.Log (() => scene = Game.Start ()));
		Assert.Contains ("leaderboard", Game.Log (() => scene.Command ("click GameServicesController ShowLeaderboards", Console.Out)));
		// PostScoreToLeaderboard raises Items.bestScore only for a higher score: 50 leaves 100,
		// and 150 replaces it.
		Items.bestScore = 100;
		GameServicesController.PostScoreToLeaderboard (50);
		Assert.Equal (100, Items.bestScore);
		GameServicesController.PostScoreToLeaderboard (150);
		Assert.Equal (150, Items.bestScore);
	}

	[Fact]
	public void Facebook_OpensTheGamesPage ()
	{
		Scene scene = Game.Start ();
		// The page opening is checked through the OpenURL log line of the Application stub.
		string log = Game.Log (() => scene.Command ("click GUiManager OpenFace", Console.Out));
		Assert.Contains ("OpenURL https://www.facebook.com/ExampleGamePage/", log);
	}

	[Fact]
	public void Analytics_SendsEachCountedActionAsAnEvent ()
	{
		Scene scene = Game.Start ();
		// Buying a ghost booster, starting a round and using the booster must each log one
		// GameAnalytics event: a 50-coin resource sink, a progression start and a design use.
		string log = Game.Log (() => {
			scene.Command ("click GUiManager BuyGhostBooster", Console.Out);
			scene.Command ("click GameManager StartGame false", Console.Out);
			scene.Command ("click GUiManager UseGhostBooster", Console.Out);
		});
		Assert.Contains ("GameAnalytics resource Sink 50 coin Booster:Ghost", log);
		Assert.Contains ("GameAnalytics progression Start ClassicMode", log);
		Assert.Contains ("GameAnalytics design Booster:Ghost:Use", log);
	}
}
