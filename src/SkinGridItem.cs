/*
 * One skin card in the shop grid. Fill shows the skin's sprites, cost and level label, then at
 * most one of the use, cancel, buy and locked buttons, and the button handlers forward to
 * SkinManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinGridItem : MonoBehaviour
{
	public Skin skin;
	public SkinType type;
	public int skinId;
	public Text coinTxt,levelTxt;
	public GameObject useBtn;
	public GameObject cancelBtn;
	public GameObject buyBtn;
	public GameObject lockedBtn;

	public int cost;
	public Image kafa, kuyruk, govde1, govde2, govde3, govde4;

	public void Fill (Skin _skin, SkinType _type, int id, int _cost, string levelNumber)
	{
		skin = _skin;
		type = _type;
		skinId = id;
		cost = _cost;
		coinTxt.text = cost.ToString ();
		levelTxt.text = "Level " + levelNumber;

		useBtn.SetActive (false);
		cancelBtn.SetActive (false);
		buyBtn.SetActive (false);
		lockedBtn.SetActive (false);

		kafa.sprite = skin.Kafa;
		govde1.sprite = govde2.sprite = govde3.sprite = govde4.sprite = kuyruk.sprite = skin.Govde;

		// Veteran skins unlock by XP level and premium ones are bought, so a card not yet unlocked
		// shows locked or buy respectively.
		if (type == SkinType.veteran) {
			// Unlocked IDs are matched as underscore-wrapped substrings, so skin 3 matches "_3_"
			// and not 13 or 31.
			if (Items.unlockedExperienceSkins.Contains ("_" + skinId.ToString () + "_")) {
				useBtn.SetActive (true);
			} else {
				lockedBtn.SetActive (true);
			}
		} else if (type == SkinType.premium) {
			if (Items.unlockedPrimativeSkins.Contains ("_" + skinId.ToString () + "_")) {
				useBtn.SetActive (true);
			} else {
				buyBtn.SetActive (true);
			}
		}

	}

	/// <summary>
	/// SetAsUse and SetAsCancel each leave only their own button visible.
	/// </summary>
	public void SetAsUse ()
	{
		useBtn.SetActive (true);
		cancelBtn.SetActive (false);
		buyBtn.SetActive (false);
		lockedBtn.SetActive (false);
	}

	public void SetAsCancel ()
	{
		useBtn.SetActive (false);
		cancelBtn.SetActive (true);
		buyBtn.SetActive (false);
		lockedBtn.SetActive (false);
	}

	public void Select ()
	{
		SkinManager.instance.ChangeMySkin (skinId, (int)type);
	}

	public void Cancel ()
	{
		SkinManager.instance.CancelMySkin ();
	}

	public void Buy ()
	{ 
		SkinManager.instance.BuySkin (this);
	}

}
