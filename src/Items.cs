/*
 * Static settings and progress stored in PlayerPrefs under fixed keys, along with the in-memory
 * player ID counter. Getters return the listed defaults until a value is written. These include 50
 * coins, 3 of each booster, XP level 1 and a last skin of -1.
 */
using UnityEngine;

public class Items
{
	/// <summary>
	/// Not persisted. Each EnemyControl pre-increments it to take a unique ID for the current run.
	/// </summary>
	public static int IDs=1;
	public static int bestScore
	{
		get{
			return PlayerPrefs.GetInt ("bestScore", 0);
		}
		// Unlike most setters here, this one does not call PlayerPrefs.Save, so the value is
		// written only when PlayerPrefs is next saved.
		set{ 
			PlayerPrefs.SetInt ("bestScore", value);
		}
	}

	public static bool IsNoAds {
		get{
			// Stored as 0 or 1, and any nonzero value reads as true.
			if(PlayerPrefs.GetInt("isnoads",0)==0)
				return false;
			else
				return true;
		}
		set{
			PlayerPrefs.SetInt("isnoads",value?(1):0);
			PlayerPrefs.Save();
			
		}
	}
	public static int currentInterXp
	{
		get{
			return PlayerPrefs.GetInt ("currentInterXp", 0);
		}
		set{ 
			PlayerPrefs.SetInt ("currentInterXp", value);
			PlayerPrefs.Save ();
		}
	}
	
	public static int currentXpLevel
	{
		get{
			return PlayerPrefs.GetInt ("currentXpLevel", 1);
		}
		set{ 
			PlayerPrefs.SetInt ("currentXpLevel", value);
			PlayerPrefs.Save ();
		}
	}
	
	public static string unlockedExperienceSkins
	{
		get{
			return PlayerPrefs.GetString ("unlockedExperienceSkins", "0_");
		}
		set{
			
			PlayerPrefs.SetString ("unlockedExperienceSkins", value);
			PlayerPrefs.Save ();
		}
	}
	public static int lastSelectedSkinID
	{
		get{
			return PlayerPrefs.GetInt ("lastSelectedSkin", -1);
		}
		set{ 
			PlayerPrefs.SetInt ("lastSelectedSkin", value);
			PlayerPrefs.Save ();
		}
	}
	
	public static int lastSelectedSkinTypeIndex
	{
		get{
			return PlayerPrefs.GetInt ("lastSelectedSkinTypeIndex", 0);
		}
		set{ 
			PlayerPrefs.SetInt ("lastSelectedSkinTypeIndex", value);
			PlayerPrefs.Save ();
		}
	}
	public static int coinCountPlayerHas
	{
		get{
			return PlayerPrefs.GetInt ("coinCountPlayerHas", 50);
		}
		set{ 
			PlayerPrefs.SetInt("coinCountPlayerHas", value);

			PlayerPrefs.Save ();
			// Also refreshes the on-screen coin text, so setting it needs GameManager and its GUI
			// manager to exist.
			GameManager.instance.guiManager.coinCountTxt.text = value.ToString();
		}
	}
	
	public static string unlockedPrimativeSkins
	{
		get{
			return PlayerPrefs.GetString ("unlockedPrimativeSkins", "_0_");
		}
		set{

			PlayerPrefs.SetString ("unlockedPrimativeSkins", value);
			PlayerPrefs.Save ();
		}
	}
	
	public static int ghostBoosterYouHave
	{
		get{
			return PlayerPrefs.GetInt ("ghostBoosterYouHave", 3);
		}
		set{ 
			
			PlayerPrefs.SetInt("ghostBoosterYouHave", value);
			PlayerPrefs.Save ();
		}
	}
	
	public static int doubleGrowBoosterYouHave
	{
		get{
			return PlayerPrefs.GetInt ("doubleGrowBoosterYouHave", 3);
		}
		set{ 
			
			PlayerPrefs.SetInt("doubleGrowBoosterYouHave", value);
			PlayerPrefs.Save ();
		}
	}

}
