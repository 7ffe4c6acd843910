/*
 * Counts kills and eaten mass during a round, converts them with survival time into XP at game
 * over, and advances the stored XP level. Start loads per-level thresholds from the XPlimits text
 * resource. ResetValuesForStart clears the counters, and CalculateXPtoAdd shows stats and offers
 * the earned XP. CalculateXPlevel banks it, carrying surplus across levels and unlocking a veteran
 * skin every five levels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class XpManager : MonoBehaviour
{
	//XP reward properties
	int _killCount;
	int _eatableCount;
	int _ejectedEatableCount;
	public int earnedXP;
	float gameStartTime;

	int lastEarnedXpOfGameover;

	TextAsset xpLimitsAsset;
	string[] xpLimitsArray;
	public List<int> xpLevelLimits;

	//XP reward SEGMENT END

	public static XpManager instance;


	void Start ()
	{
		instance = this;

		// One integer per line: xpLevelLimits[n] is the XP needed to leave level n.
		xpLimitsAsset = Resources.Load ("XPlimits") as TextAsset;
		xpLimitsArray = xpLimitsAsset.text.Split ('\n');
		for (int i = 0; i < xpLimitsArray.Length; i++) {
			xpLevelLimits.Add (int.Parse (xpLimitsArray [i]));
		}

		PrintXpProgressValues ();
	}

	//XP REWARD SEGMENT START

	public int KillCount {
		get { return _killCount; }
		private set { _killCount = value; }
	}

	public int EatableCount {
		get { return _eatableCount; }
		private set { _eatableCount = value; }
	}

	public int EjectedCount {
		get { return _ejectedEatableCount; }
		private set { _ejectedEatableCount = value; }
	}

	public void ResetValuesForStart ()
	{
		_killCount = 0;
		_eatableCount = 0;
		_ejectedEatableCount = 0;
		gameStartTime = Time.time;
		earnedXP = 0;
	}

	public void AddKill ()
	{
		_killCount++;
	}

	public void AddEatableMass ()
	{
		_eatableCount++;
	}

	public void AddEjectedEatableMass ()
	{
		_ejectedEatableCount++;
	}

	public void CalculateXPtoAdd ()
	{
		float survivalTime = Time.time - gameStartTime;
		GameManager.instance.guiManager.statisticsPopUp.SetActive (true);
		GameManager.instance.guiManager.eatenMass.text = (_eatableCount + _ejectedEatableCount).ToString ();
		GameManager.instance.guiManager.eatenEnemy.text = KillCount.ToString ();
		GameManager.instance.guiManager.survivalTime.text = ((int)survivalTime).ToString () + " sec.";


		AnalyticLogManager.ClassicSurviveTime ((int)survivalTime);
		AnalyticLogManager.ClassicKillCount (KillCount);

		if (!SkinManager.instance.useSkinManager) {
			return;
		}
		// No XP is awarded once the level already covers every veteran skin, at one per five
		// levels.
		if (Items.currentXpLevel / 5 >= SkinManager.instance.skinsVeteran.Count) {
			return;
		}
		// E.g. 45 s survived, 100 eatables and 2 kills give 27 + 15 + 10 = 52, doubled to 104
		// before the popup; ejected mass is shown but not scored.
		earnedXP += (int)(survivalTime * 0.6f);
		// Each eaten eatable counts at a rate that grows with the time survived.
		earnedXP += (int)(_eatableCount * (survivalTime < 10 ? 0 : survivalTime < 30 ? 0.1f : survivalTime < 60 ? 0.15f : 0.2f));
		earnedXP += _killCount * 5;

		earnedXP *= 2;
		GameManager.instance.guiManager.SetDoubleXpPopUp (true, earnedXP);

	}

	/// <summary>
	/// Surplus over the current level's limit carries into the next. At level 2 with limits 100,
	/// 150 and then any above 10, 260 XP becomes level 4 with 10 left. A total exactly equal to the
	/// limit does not level up.
	/// </summary>
	public void CalculateXPlevel (bool isDouble = false)
	{
		GameManager.instance.guiManager.SetDoubleXpPopUp (false, 0);

		if (isDouble) {
			earnedXP *= 2;
		}

		Items.currentInterXp += earnedXP;

		if (Items.currentInterXp > xpLevelLimits [Items.currentXpLevel]) {
			int currentInter = Items.currentInterXp;
			int addedLevel = 0;
			while (currentInter > xpLevelLimits [addedLevel + Items.currentXpLevel]) {
				currentInter -= xpLevelLimits [addedLevel + Items.currentXpLevel];
				addedLevel++;
			}

			Items.currentInterXp = currentInter;
			Items.currentXpLevel += addedLevel;

			if (addedLevel > 0) {
				AnalyticLogManager.UserLevels (Items.currentXpLevel);
			}
			CheckNewExperienceSkins (addedLevel);
			PrintXpProgressValues ();
		} else {
			StartCoroutine (GameManager.instance.guiManager.PlayEarnedXPAnim (earnedXP.ToString ()));
		}
	}

	void CheckNewExperienceSkins (int increaseLevelCount)
	{
		// Unlocks every missing veteran ID from 1 to level / 5, e.g. level 12 gives 1 and 2. It
		// then shows the popup and switches to skin ID level / 5.
		if (!Items.unlockedExperienceSkins.Contains ((Items.currentXpLevel / 5).ToString ())) {
			for (int i = 1; i < Items.currentXpLevel / 5 + 1; i++) {
				if (!Items.unlockedExperienceSkins.Contains ("_" + i.ToString () + "_")) {
					Items.unlockedExperienceSkins += i.ToString () + "_";
					AnalyticLogManager.UnlockVeteranSkin (i);
				}
			}

			GameManager.instance.guiManager.ShowXpLevelReachedPopUp (Items.currentXpLevel, true, increaseLevelCount);   //newly unlocked skin pops up
			SkinManager.instance.ChangeMySkin (Items.currentXpLevel / 5, 1);  //directly use it

		} else {
			GameManager.instance.guiManager.ShowXpLevelReachedPopUp (Items.currentXpLevel, false, increaseLevelCount);
		}
	}

	public void PrintXpProgressValues ()
	{
		GameManager.instance.guiManager.currentInterXpText.text = Items.currentInterXp.ToString ();
		GameManager.instance.guiManager.nextXpLevelText.text = xpLevelLimits [Items.currentXpLevel].ToString ();
		GameManager.instance.guiManager.currentXpLevelText.text = Items.currentXpLevel.ToString ();
		// The bar fills with the progress within the current level divided by that level's limit.
		GameManager.instance.guiManager.currentInterXpProgresImage.fillAmount = (float)Items.currentInterXp / xpLevelLimits [Items.currentXpLevel];
	}

}
