using UnityEngine;

/// <summary>
/// Singleton-style ad handler; interstitials wait for a cooldown timer, rewarded videos run a
/// one-shot reward callback.
/// </summary>
public class adController : MonoBehaviour
{

    [HideInInspector]
    public static adController current;



    /// <summary>
    /// Delays are in seconds, passed straight to Invoke; interstitials stay blocked for the first
    /// 50 seconds after Start.
    /// </summary>
    int startGameDelayTime = 50;
    int gameStartCounter = 0;
    int ad2adDelayTime = 115;
    int afterIncentivizedDelay = 115;

    /// <summary>
    /// Reward for the current rewarded video; it is run once and cleared, so a later completion
    /// without a new request grants nothing.
    /// </summary>
    System.Action adSuccess;
    int afterIncentivizedDelayForIncentivized= 115;

    [HideInInspector]
    public bool timeCheck = false;

    [HideInInspector]
    public bool timeCheckForIncentivized = true;

    [HideInInspector]
    public bool showAds = true;
    void Awake()
    {
        // Set in Awake so other scripts' Start methods can reach current before this Start runs.
        current = this;
    }

    void Start()
    {
        //add your app key
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

        //if you want to use incentivizedad add listener

        timeCheckStart(startGameDelayTime);


        // The listener compares raw state strings; any other state leaves the video button
        // unchanged.
        Heyzap.HZIncentivizedAd.AdDisplayListener IncentivizedAdListener = delegate (string adState, string adTag) 
                {
                    if (adState.Equals("incentivized_result_complete"))
                    {
                        //the used watched the whole video or engaged with the ad, give the reward
                        onIncentivizedAdSuccess();
                        // Runs after the reward, so the button turns back on even if
                        // onIncentivizedAdSuccess just turned it off.
                        GameManager.instance.guiManager.SetVideoButton(true);
                    }
                    if (adState.Equals("incentivized_result_incomplete"))
                    {
                        //the used did not finish the video and should not be rewarded
                        GameManager.instance.guiManager.SetVideoButton(true);
                    }
                    if (adState.Equals("available"))
                    {
                        //an ad is now available
                        GameManager.instance.guiManager.SetVideoButton(true);
                    }
                };
        timeCheckForIncentivized = true;
        Heyzap.HZIncentivizedAd.SetDisplayListener(IncentivizedAdListener);

        //fetch a incentivizedAd
        fetchIncentivizedAd();
    }


    public void onGameStart()
    {
		
    }

    public void timeCheckStart(int delayTime)
    {
        // Blocks interstitials right away; CancelInvoke drops any pending activation so only the
        // newest delay counts.
        timeCheck = false;
        CancelInvoke("timeCheckActivate");
        Invoke("timeCheckActivate", delayTime);
    }
    public void timeCheckStartForIncentivized(int delayTime)
    {
        timeCheckForIncentivized = true;
    }
    void timeCheckActivate()
    {
        timeCheck = true;
    }
    void timeCheckActivateForIncentivized()
    {
        timeCheckForIncentivized = true;
    }

    //when you are calling the ad , always check the timer
    //check the time is constant always when you are calling ad

    public void showAd()
    {
        // Both the cooldown and the no-ads purchase must allow it; otherwise the call does
        // nothing.
        if (timeCheck && !Items.IsNoAds)
        {
            Heyzap.HZInterstitialAd.Show();
            // Restarts the cooldown, so the next interstitial is at least 115 seconds away.
            timeCheckStart(ad2adDelayTime);
        }
    }

    //fetches the incentivized ad
    public void fetchIncentivizedAd()
    {
        // Fetches only when nothing is loaded, so repeated calls do not start extra requests.
        if (!Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.Fetch();
        }
    }

    public bool isIncentivizedAvailable()
    {
        return Heyzap.HZIncentivizedAd.IsAvailable();
    }
    //shows the incentivized video
    public void ShowIncentivizedAd()
    {
		// Counts every request, including ones where no video is available.
		AnalyticLogManager.VideoRequestTotal ();
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            // Disabled while the video plays; the display listener turns it back on when a result
            // arrives.
            GameManager.instance.guiManager.SetVideoButton(false);
            Heyzap.HZIncentivizedAd.Show();
        }

    }

    public void onIncentivizedAdSuccess()
    {
        // A finished rewarded video also holds off interstitials for 115 seconds.
        timeCheckStart(afterIncentivizedDelay);
        afterIncentivizedDelayForIncentivized *= 2;
        if (adSuccess != null)
        {
        adSuccess();
        // Cleared after running so the same reward cannot be granted twice.
        adSuccess = null;
		}

        if(isIncentivizedAvailable())
        {
            GameManager.instance.guiManager.SetVideoButton(true);
        }
        else
        {
             GameManager.instance.guiManager.SetVideoButton(false);
        }
    }


    //CALL THIS FUNCTION TO SHOW AD FOR DOUBLE MASS
    //CALL THIS FUNCTION TO SHOW AD FOR DOUBLE MASS

    public void ShowIncentivizedAdForDoubleMass()
    {
       
        // Set before showing so it is in place when the completion callback fires; it replaces any
        // reward not yet granted.
        adSuccess = ()=>
        {
			GameManager.instance.StartGame (true);
			AnalyticLogManager.VideoForDoubleMassStart();
        };
        ShowIncentivizedAd();
       
    }


    //CALL THIS FUNCTION TO SHOW AD FOR DOUBLE XP
    //CALL THIS FUNCTION TO SHOW AD FOR DOUBLE XP

    public void ShowIncentivizedAdForDoubleXP()
    {
       
        adSuccess = ()=>
        {
            XpManager.instance.CalculateXPlevel(true);
			AnalyticLogManager.VideoForXPbooster();
        };
        ShowIncentivizedAd();
    }


    public void ShowIncentivizedAdForCoin()
    {
        // With no video loaded, the coin popup is closed and no reward is queued.
        if(!isIncentivizedAvailable())
        {
            GameManager.instance.guiManager.earndCoinPopUp.SetActive(false);
            return;
        }
        adSuccess = ()=>
            {
                GameManager.instance.guiManager.AfterEarnCoinWithVideo();
				AnalyticLogManager.VideoForCoin();
            };

        ShowIncentivizedAd();

    }

    public void TestHeyzap()
    {
        Debug.Log("test heyzap");
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }

}
