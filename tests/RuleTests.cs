/*
 * Xunit tests that run the game through the Game and Scene helpers, call into the shared
 * singletons (GameManager, CollisionSystem, XpManager, SkinManager, poolManager, adController) and
 * assert on the state they leave behind. Every test first calls Game.Round, Game.Start or
 * Game.NewPrefs before it touches that shared state.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Counts Awake calls so a test can tell how many particle instances were brought up from a
	/// prefab. The count is static, so the test sets it to zero before use.
	/// </summary>
	class AwakeCounter : MonoBehaviour
	{
		public static int awakes;

		void Awake ()
		{
			awakes++;
		}
	}

	[Fact]
	public void Earn_GivesComputerWorms1Point5ThePlayerLessAsItGrowsAndGrow2xDoubles ()
	{
		Game.Round ();
		Player enemy = GameManager.instance.allPlayers [0];
		float length = enemy.length;
		enemy.Earn (2);
		// A computer worm gets 1.5 length per point, so Earn (2) adds 3.
		Assert.Equal (length + 3, enemy.length);

		Player player = Game.Player;
		player.Earn (1);
		// The player starts at 80 here, so one point at the default body size adds exactly 1.
		Assert.Equal (81f, player.length);
		player.bodySize = 1.5f;
		player.Earn (1);
		// With bodySize 1.5 one point adds only 0.7 (80 + 1 + 0.7 = 81.7).
		Assert.Equal (81.7f, player.length, 3);
		player.UseDoubleGrowBooster ();
		player.Earn (1);
		// The double grow booster doubles that step to 1.4 (81.7 + 1.4 = 83.1).
		Assert.Equal (83.1f, player.length, 3);
	}

	[Fact]
	public void Loose_CutsAtThePartDropsTwoFoodsAPartAndIgnoresAPartNotThere ()
	{
		Game.Round ();
		Player player = Game.Player;
		int pellets = Scene.Pellets ();
		// Cutting at part 5 leaves five parts and length 40, updates the score text and adds eight
		// pellets.
		player.Loose (5);
		Assert.Equal (5, player.bodyParts.Count);
		Assert.Equal (40f, player.length);
		Assert.Equal ("40", Game.Gui.scoreInGameTxt.text);
		Assert.Equal (pellets + 8, Scene.Pellets ());
		// Index 20 is past the end of the body, so nothing changes and the worm stays alive.
		player.Loose (20);
		Assert.Equal (5, player.bodyParts.Count);
		Assert.False (player.isDead);
	}

	[Fact]
	public void Eating_WidensWithTheMagnetAndPlaysTheParticleEveryOtherEat ()
	{
		Game.Round ();
		Player player = Game.Player;
		Vector2 head = player.head.Position;
		Game.ClearFood (head);
		var only = new List<Player> { player };
		// Food 1.5 units ahead of the head is out of reach without the magnet and eaten once it is
		// on.
		CollisionSystem.instance.AddEateableToMap (head + new Vector2 (1.5f, 0), EatableType.deadEatable);
		CollisionSystem.instance.PlayersToStaticCollision (only);
		Assert.Equal (0, XpManager.instance.EatableCount);
		player.UseMagnetBooster ();
		CollisionSystem.instance.PlayersToStaticCollision (only);
		Assert.Equal (1, XpManager.instance.EatableCount);

		// The prefab is inactive so that adding components to it does not run AwakeCounter.Awake
		// on the template itself.
		GameObject particle = new GameObject ("particle");
		particle.SetActive (false);
		particle.AddComponent<ParticleSystem> ();
		particle.AddComponent<AwakeCounter> ();
		ParticleManager.instance.particlePrefab = particle;
		AwakeCounter.awakes = 0;
		CollisionSystem.instance.AddEateableToMap (head, EatableType.deadEatable);
		CollisionSystem.instance.AddEateableToMap (head, EatableType.deadEatable);
		CollisionSystem.instance.PlayersToStaticCollision (only);
		Assert.Equal (3, XpManager.instance.EatableCount);
		// Two more meals bring the total to three, yet only one particle instance is brought up.
		Assert.Equal (1, AwakeCounter.awakes);
	}

	[Fact]
	public void ADeadWormLeavesNothingInTheCollisionGrid ()
	{
		Scene scene = Game.Start ();
		scene.Frames (60);
		Player enemy = GameManager.instance.allPlayers [0];
		Assert.Contains (CollisionSystem.instance.map, cell => cell.Any (c => c.playerID == enemy.playerID));
		// Before the cut the enemy's ID shows up in the map. After Loose (0) it must be gone from
		// every cell.
		enemy.Loose (0);
		Assert.DoesNotContain (CollisionSystem.instance.map, cell => cell.Any (c => c.playerID == enemy.playerID));
	}

	[Fact]
	public void ComputerWorm_TurnsAwayFromTheBorderItsRaysHit ()
	{
		Scene scene = Game.Start ();
		Player enemy = GameManager.instance.allPlayers [0];
		// The head sits near the right border and points right, into it.
		enemy.head.Position = new Vector3 (93, 50, 0);
		enemy._direction = enemy.tempDirection = Vector3.right;
		scene.Frames (60);
		Assert.False (enemy.isDead);
		Assert.True (enemy.direction.x < 0.5f);
	}

	[Fact]
	public void EatenPellets_EarnXpAtTheRateForTheTimeSurvived ()
	{
		Scene scene = Game.Start ();
		XpManager.instance.ResetValuesForStart ();
		// The expected value 2 * (12 + 3) is the rate for the time reached after 1230 frames.
		scene.Frames (1230);
		for (int i = 0; i < 30; i++)
			XpManager.instance.AddEatableMass ();
		XpManager.instance.CalculateXPtoAdd ();
		Assert.Equal (2 * (12 + 3), XpManager.instance.earnedXP);
	}

	[Fact]
	public void SeveralLevelsAtOnce_PayEachLevelAndUnlockAndPutOnTheVeteranSkin ()
	{
		Game.NewPrefs ();
		PlayerPrefs.SetInt ("currentXpLevel", 4);
		PlayerPrefs.SetInt ("currentInterXp", 170);
		Game.Start (keepPrefs: true);
		XpManager.instance.earnedXP = 400;
		// Level 4 with 170 carried over plus 400 earned ends at level 6 with 195. Coins rise from
		// 50 by (4 + 5) * 25 = 225.
		XpManager.instance.CalculateXPlevel (false);
		Assert.Equal (6, Items.currentXpLevel);
		Assert.Equal (195, Items.currentInterXp);
		Assert.Equal (50 + (4 + 5) * 25, Items.coinCountPlayerHas);
		Assert.Equal ("0_1_", Items.unlockedExperienceSkins);
		Assert.Same (SkinManager.instance.skinsVeteran [0], SkinManager.instance.selectedSkin);
		Assert.True (GameManager.instance.guiManager.earnedSkinImage.gameObject.activeSelf);

		// A second start with the same prefs checks that the skin items are rebuilt from the saved
		// unlock string.
		Game.Start (keepPrefs: true);
		Assert.True (SkinManager.instance.veteranSkinItems [0].cancelBtn.activeSelf);
		Assert.True (SkinManager.instance.veteranSkinItems [1].lockedBtn.activeSelf);
	}

	[Fact]
	public void BuyingASkinWithTooFewCoins_OpensTheCoinOfferOrWithoutVideoTheNoCoinPanel ()
	{
		Game.Start ();
		// Fifty coins are too few, so coins and unlocked skins stay as they were.
		SkinManager.instance.premiumSkinItems [1].Buy ();
		Assert.True (Game.Gui.coinBuyPanel.activeSelf);
		Assert.Equal (50, Items.coinCountPlayerHas);
		Assert.Equal ("_0_", Items.unlockedPrimativeSkins);

		Game.Start (noVideo: true);
		SkinManager.instance.premiumSkinItems [1].Buy ();
		Assert.False (Game.Gui.coinBuyPanel.activeSelf);
		Assert.True (Game.Gui.noCoin.activeSelf);
	}

	[Fact]
	public void ThePool_HandsBackWhatItTookBeforeMakingANewOne ()
	{
		Game.Start ();
		GameObject part = poolManager.instance.SpawnBodyPart (new Vector3 (5, 5, 0));
		poolManager.instance.AddBodyPartsToPool (part);
		Assert.False (part.activeSelf);
		// Spawning after a return hands back the same pooled object, active again and moved to the
		// new position.
		Assert.Same (part, poolManager.instance.SpawnBodyPart (new Vector3 (7, 8, 0)));
		Assert.True (part.activeSelf);
		Assert.Equal (new Vector3 (7, 8, 0), part.transform.position);
		Assert.NotSame (part, poolManager.instance.SpawnBodyPart (Vector3.zero));
	}

	[Fact]
	public void Interstitials_WaitForTheCooldownAndNeverShowWithNoAds ()
	{
		Game.Start ();
		adController ads = adController.current;
		// Game.Log captures the log output of the call. It stays empty until timeCheck is set, and
		// also while IsNoAds is true.
		Assert.Equal ("", Game.Log (ads.showAd));
		ads.timeCheck = true;
		Items.IsNoAds = true;
		Assert.Equal ("", Game.Log (ads.showAd));
		Items.IsNoAds = false;
		Assert.Contains ("interstitial", Game.Log (ads.showAd));
		// A shown interstitial starts the wait again, so an immediate second call logs nothing.
		Assert.Equal ("", Game.Log (ads.showAd));
	}
}
