/*
 * Holds the skin lists, builds the premium and veteran shop grids, and tracks which skin the
 * player wears. Start reads premium costs and fills one SkinGridItem per skin with 1-based IDs. It
 * then restores the selection saved in Items, where ID -1 means the default skin. ChangeMySkin,
 * CancelMySkin and BuySkin update Items, flip the old and new cards between use and cancel, and
 * refresh the skin button; GetRandomSkin serves AI worms.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Kafa is drawn on the head and Govde on every body part.
/// </summary>
[System.Serializable]
public class Skin
{
	public Sprite Kafa;
	public Sprite Govde;
}

public class SkinManager : MonoBehaviour
{
	public Skin defaultSkin;
	public Skin selectedSkin;
	public List<Skin> skins;
	public List<Skin> skinsVeteran;

	public GameObject skinGridPrefab;
	public List<SkinGridItem> premiumSkinItems;
	public RectTransform premiumSkinGrid;
	public List<SkinGridItem> veteranSkinItems;
	public RectTransform veteranSkinGrid;

	TextAsset costAsset;
	string[] costArray;
	public List<int> costs;

	public static SkinManager instance;

	public bool useSkinManager = true;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		//read costs from a file
		costAsset = Resources.Load ("primativeCoins") as TextAsset;
		// One integer per line, in premium grid order: costs[i] prices skin ID i + 1.
		costArray = costAsset.text.Split ('\n');
		for (int i = 0; i < costArray.Length; i++) {
			costs.Add (int.Parse (costArray [i]));
		}

		//initial value of grid content
		premiumSkinGrid.sizeDelta = new Vector2 (0, 732f);
		// Each card below widens its grid by 525 on top of this base.
		veteranSkinGrid.sizeDelta = new Vector2 (0, 732f);

		//add primative skins
		for (int i = 0; i < skins.Count; i++) {
			// Card i gets ID i + 1 and the label (i + 1) * 5, so the second card reads Level 10.
			GameObject newSkinGridItem = Instantiate (skinGridPrefab);
			newSkinGridItem.transform.SetParent (premiumSkinGrid.transform);  //prefab is added as a child of scroll view content
			newSkinGridItem.transform.localScale = Vector3.one;
			premiumSkinGrid.sizeDelta = premiumSkinGrid.sizeDelta + new Vector2 (525f, 0);
			newSkinGridItem.GetComponent<SkinGridItem> ().Fill (skins [i], SkinType.premium, i + 1, costs [i], ((i + 1) * 5).ToString ()); //indexes start from 1!
			premiumSkinItems.Add (newSkinGridItem.GetComponent<SkinGridItem> ());
		}

		//add veteran skins
		for (int i = 0; i < skinsVeteran.Count; i++) {
			GameObject newSkinGridItem = Instantiate (skinGridPrefab);
			newSkinGridItem.transform.SetParent (veteranSkinGrid.transform); 
			newSkinGridItem.transform.localScale = Vector3.one;
			veteranSkinGrid.sizeDelta = veteranSkinGrid.sizeDelta + new Vector2 (525f, 0);
			// Veteran cards carry a fixed cost of 10000.
			newSkinGridItem.GetComponent<SkinGridItem> ().Fill (skinsVeteran [i], SkinType.veteran, i + 1, 10000, ((i + 1) * 5).ToString ());
			veteranSkinItems.Add (newSkinGridItem.GetComponent<SkinGridItem> ());
		}

		// With the manager off, the player gets a random skin, and the saved choice and the skin
		// button are left alone.
		if (!useSkinManager) {
			selectedSkin = GetRandomSkin ();
			return;
		} else if (Items.lastSelectedSkinID == -1) {
			selectedSkin = defaultSkin;    
		} else {
			if (Items.lastSelectedSkinTypeIndex == (int)SkinType.premium) {
				// Saved IDs are 1-based, hence the - 1 when indexing the cards.
				selectedSkin = premiumSkinItems [Items.lastSelectedSkinID - 1].skin;
				premiumSkinItems [Items.lastSelectedSkinID - 1].SetAsCancel ();
			} else if (Items.lastSelectedSkinTypeIndex == (int)SkinType.veteran) {
				selectedSkin = veteranSkinItems [Items.lastSelectedSkinID - 1].skin;
				veteranSkinItems [Items.lastSelectedSkinID - 1].SetAsCancel ();
			}
		}

		GameManager.instance.guiManager.SetSkinButtonUI (selectedSkin);
	}

	/// <summary>
	/// Unlike card IDs, index is 0-based, and any non-premium type reads the veteran list.
	/// </summary>
	public Sprite GetGovde (int index, SkinType type)
	{
		if (type == SkinType.premium) {
			return skins [index].Govde;
		} else {
			return skinsVeteran [index].Govde;
		}
	}

	public Sprite GetKafa (int index, SkinType type)
	{
		if (type == SkinType.premium) {
			return skins [index].Kafa;
		} else {
			return skinsVeteran [index].Kafa;
		}
	}

	/// <summary>
	/// Pays and unlocks when coins suffice, then wears the skin. Otherwise it offers the coin panel
	/// if an incentivized ad is available, else the no-coin notice.
	/// </summary>
	public void BuySkin (SkinGridItem newSkinItem)
	{  //used in player only, should be callled in SkinGridItem
		if (Items.coinCountPlayerHas >= newSkinItem.cost) {
			Items.coinCountPlayerHas -= newSkinItem.cost;  // lost coins
			// Appends the ID then an underscore, so the entry matches Fill's "_ID_" check only
			// when the string already ends in an underscore.
			Items.unlockedPrimativeSkins += newSkinItem.skinId + "_";   //unlock the skin for global using

			ChangeMySkin (newSkinItem.skinId, (int)newSkinItem.type);   
			AnalyticLogManager.UnlockPremiumSkin (newSkinItem.skinId);
		} else if (adController.current.isIncentivizedAvailable ()) {
			GameManager.instance.guiManager.coinBuyPanel.SetActive (true);
		} else {
			GameManager.instance.guiManager.noCoin.SetActive (true);
		}
	}

	public void ChangeMySkin (int _skinID, int _typeId)
	{
		// Reverts the previously worn card to its use button before recording the new one.
		if (Items.lastSelectedSkinID != -1) {
			if (Items.lastSelectedSkinTypeIndex == (int)SkinType.premium) {
				premiumSkinItems [Items.lastSelectedSkinID - 1].SetAsUse ();
			} else if (Items.lastSelectedSkinTypeIndex == (int)SkinType.veteran) {
				veteranSkinItems [Items.lastSelectedSkinID - 1].SetAsUse ();
			}
		}

		Items.lastSelectedSkinID = _skinID;
		Items.lastSelectedSkinTypeIndex = _typeId;

		if (Items.lastSelectedSkinTypeIndex == (int)SkinType.premium) {
			selectedSkin = premiumSkinItems [Items.lastSelectedSkinID - 1].skin;
			premiumSkinItems [Items.lastSelectedSkinID - 1].SetAsCancel ();
		} else if (Items.lastSelectedSkinTypeIndex == (int)SkinType.veteran) {
			selectedSkin = veteranSkinItems [Items.lastSelectedSkinID - 1].skin;
			veteranSkinItems [Items.lastSelectedSkinID - 1].SetAsCancel ();
		}

		GameManager.instance.guiManager.SetSkinButtonUI (selectedSkin);
	}

	public void CancelMySkin ()
	{  //used in player only, should be callled in SkinGridItem
		if (Items.lastSelectedSkinID != -1) {
			if (Items.lastSelectedSkinTypeIndex == (int)SkinType.premium) {
				premiumSkinItems [Items.lastSelectedSkinID - 1].SetAsUse ();
			} else if (Items.lastSelectedSkinTypeIndex == (int)SkinType.veteran) {
				veteranSkinItems [Items.lastSelectedSkinID - 1].SetAsUse ();
			}
		}
		Items.lastSelectedSkinID = -1;
		selectedSkin = defaultSkin;
		GameManager.instance.guiManager.SetSkinButtonUI (selectedSkin);
	}

	/// <summary>
	/// Random.Range(0, 100) yields 0..99: 20% default, 40% a premium skin, 40% a veteran skin.
	/// </summary>
	public Skin GetRandomSkin ()
	{
		int rndPercentage = Random.Range (0, 100);
		if (rndPercentage < 20) {
			return defaultSkin;
		}
		if (rndPercentage < 60) {
			return skins [Random.Range (0, skins.Count)];
		}
		return skinsVeteran [Random.Range (0, skinsVeteran.Count)];
	}


}
