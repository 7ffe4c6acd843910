/*
 * Drives the game's UI panels, popups and HUD: the main menu, the in-game HUD and the booster
 * buttons, the XP and level-up popups, and coin rewards. GameManager calls SetStartGameUI when a
 * round begins and SetEndGameUI when it ends. In between, the XP popups are shown by whoever holds
 * a reference to this object. Coin and booster counts live in the static Items class, so every
 * method here reads and writes that shared state rather than local fields. Some popups finish on a
 * delay through Invoke, which calls a private method by its string name.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GUiManager : MonoBehaviour
{
    [Header("Game Controllers")]
    public GameObject mainMenuPanel;
    public GameObject InGameMenuPanel;
    public GameObject videoButton;
    public GameObject loadingPanel;
    public GameObject coinInterface;
    public GameObject earndCoinPopUp, coinBuyPanel;
    public GameObject noCoin;

    [Header("InGame Controllers")]
    public Text scoreInGameTxt;
    public Text maxScoreInGameTxt;
    public Text higheScoreEndGameTxt;
    public Text coinCountTxt;

    [Header("Statistics Popup")]
    public GameObject statisticsPopUp;
    public Text eatenMass;
    public Text eatenEnemy;
    public Text survivalTime;
    public Text yourScore;

    [Header("DoubleXP Popup")]
    public GameObject doubleXpPopup;
    public GameObject earnedXpAnimGo;
    public Text earnedXPTxtOnDoublePopup;
    public Text yesDoubleXpTxt;
    public Text noDoubleXpTxt;

    [Header("Other XP Values")]
    public Text currentInterXpText;
    public Text nextXpLevelText;
    public Text currentXpLevelText;
    public Text earnedXpAnimText;
    public Image currentInterXpProgresImage;
    public GameObject xpLevelStarImage;
    public GameObject nextSkinGos;
    public GameObject closeBtnLevelReached;

    [Header("New XP skin reached Popup")]
    public GameObject popUpxpLevelReached;
    public Image earnedSkinImage;
    public Image newxtXpSkinImage;
    public Text reachedXpLevelText;
    public Text rewordForNewXpLevelText;
    public Text nextXPSkinText;
    public List<Image> newSkinProgresImages;
    public Color newSkinProgresActiveColor, newSkinProgresPassiveColor;

    [Header("Particles for coin")]
    public ParticleSystem coinParticleNewXpLevel;
    public ParticleSystem coinParticleEarndVideo;

    [Header("Skin Button")]
    public Image kuyrukUI;
    public Image govdeUI;
    public Image kafaUI;

    [Header("In Game Booster Buttons")]
    public Image ghostBoosterTimeImage;
    public Image growBoosterTimeImage;
    public Image magnetBoosterTimeImage;
    public GameObject ghostBuyBtn;
    public GameObject growBuyBtn;

    /// <summary>
    /// Puts the UI in its main-menu state: popups hidden and the loading panel shown, then closed
    /// three seconds later. Invoke finds CloseLoadingPanel by its name string, so renaming that
    /// method breaks the call without a compile error.
    /// </summary>
    void Start () {

        // Runs first, so the booster buy buttons match the stored booster counts before any panel
        // appears.
        SetBoostersBtn();

        earndCoinPopUp.SetActive(false);
        doubleXpPopup.SetActive(false);
        statisticsPopUp.SetActive(false);

        loadingPanel.SetActive(true);
        higheScoreEndGameTxt.text = Items.bestScore.ToString();
        mainMenuPanel.SetActive(true);

        // The coin interface is visible only when SkinManager.instance.useSkinManager is set.
        // SetEndGameUI applies the same rule when a round ends.
        coinInterface.SetActive(SkinManager.instance.useSkinManager);
        Items.coinCountPlayerHas = Items.coinCountPlayerHas;
        InGameMenuPanel.SetActive(false);

        Invoke("CloseLoadingPanel", 3f);

    }

    /// <summary>
    /// Called from GameManager.StartGame. Booster timer fills are zeroed and their parent objects
    /// hidden, so no timer from the last round shows at the start.
    /// </summary>
    public void SetStartGameUI()
    {
        magnetBoosterTimeImage.fillAmount = growBoosterTimeImage.fillAmount = ghostBoosterTimeImage.fillAmount = 0;
        magnetBoosterTimeImage.transform.parent.gameObject.SetActive(false);
        ghostBoosterTimeImage.transform.parent.gameObject.SetActive(false);
        growBoosterTimeImage.transform.parent.gameObject.SetActive(false);
        coinInterface.SetActive(false);
        mainMenuPanel.SetActive(false);
        InGameMenuPanel.SetActive(true);
    }



    /// <summary>
    /// Called from GameManager.GameOver after its three-second wait, so the menu returns only after
    /// the death has been shown.
    /// </summary>
    public void SetEndGameUI()
    {
        coinInterface.SetActive(SkinManager.instance.useSkinManager);
        mainMenuPanel.SetActive(true);
        InGameMenuPanel.SetActive(false);
    }




    /// <summary>
    /// The null check lets scenes that have no video button call this without error.
    /// </summary>
    public void SetVideoButton(bool isOpen)
    {
        if (videoButton != null)
        {
            videoButton.SetActive(isOpen);
        }
    }
    #region Button
    public void OpenFace()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");

    }

    void CloseLoadingPanel()
    {
        loadingPanel.SetActive(false);
    }

    #endregion

    #region XP
    /// <summary>
    /// Example: earnedXP 40 shows "+40 XP", "+80" on the double option and "+40" on the plain one.
    /// Closing the popup leaves these texts untouched.
    /// </summary>
    public void SetDoubleXpPopUp(bool open, int earnedXP = 0)
    {
        doubleXpPopup.SetActive(open);
        if (open)
        {
            earnedXPTxtOnDoublePopup.text = "+" + earnedXP.ToString() + " XP";
            yesDoubleXpTxt.text = "+" + (earnedXP * 2).ToString();
            noDoubleXpTxt.text = "+" + (earnedXP).ToString();
        }
    }

    /// <summary>
    /// Coroutine, so it must be run with StartCoroutine. The badge grows from zero over 0.4 s,
    /// waits 1 s, flies and shrinks to 0.6 over 1 s, and hides 1.5 s after the progress values
    /// print, about 3.7 s in all.
    /// </summary>
    public IEnumerator PlayEarnedXPAnim(string earnedXP)
    {
        earnedXpAnimGo.transform.localScale = Vector3.zero;
        earnedXpAnimGo.transform.localPosition = Vector3.zero;

        earnedXpAnimText.text = "+ " + earnedXP + " XP";
        earnedXpAnimGo.SetActive(true);
        iTween.ScaleTo(earnedXpAnimGo, Vector3.one, .4f);
        yield return new WaitForSeconds(1f);
        // The target is one unit below the parent of the next-level text, in world space.
        iTween.MoveTo(earnedXpAnimGo, nextXpLevelText.transform.parent.position + new Vector3(0, -1f, 0), 1f);
        iTween.ScaleTo(earnedXpAnimGo, new Vector3(.6f, .6f, .6f), 1f);
        yield return new WaitForSeconds(1.2f);
        // The XP progress values update only after the badge has landed, so the numbers change as
        // it arrives.
        XpManager.instance.PrintXpProgressValues();
        yield return new WaitForSeconds(1.5f);
        earnedXpAnimGo.SetActive(false);

    }

    /// <summary>
    /// Fills and opens the level-up popup. It adds the coin reward to Items.coinCountPlayerHas at
    /// once, shows which steps toward the next skin are done, and lets the popup be closed only
    /// after the coin burst one second later.
    /// </summary>
    public void ShowXpLevelReachedPopUp(int reachedXpLevel, bool withNewSkin, int increaseLevelCount = 1)
    {
        xpLevelStarImage.SetActive(!withNewSkin);    // if you didnt get new skin, show xp star image, otherwise show new skin image
        earnedSkinImage.gameObject.SetActive(withNewSkin);

        reachedXpLevelText.text = reachedXpLevel.ToString();

        print(reachedXpLevel + " " + increaseLevelCount);


        int totalCoin = 0;
        for (int i = 0; i < increaseLevelCount; i++)
        {
            // Each gained level pays 25 coins times the level before it. Example: reachedXpLevel 7
            // with increaseLevelCount 2 gives 5*25 + 6*25 = 275; a single level up to 4 gives 3*25
            // = 75.
            totalCoin += ((reachedXpLevel - increaseLevelCount + i) * 25);
        }

        rewordForNewXpLevelText.text = totalCoin.ToString();
        Items.coinCountPlayerHas += totalCoin;



        // Integer division means that reaching exactly a multiple of five already points to the
        // next one: level 7 shows 10, and level 10 shows 15.
        nextXPSkinText.text = (((reachedXpLevel / 5) + 1) * 5).ToString();      // next skin level = (reached skin level + 1) * 5
        int currentSkinProgress = (reachedXpLevel % 5);        // from 0 to 4
        // Needs at least five entries in newSkinProgresImages. Example: level 7 gives progress 2,
        // so the first two images take the active colour and the other three the passive one.
        for (int i = 0; i < 5; i++)
        {
            if (i < currentSkinProgress)
            {
                newSkinProgresImages[i].color = newSkinProgresActiveColor;
            }
            else
            {
                newSkinProgresImages[i].color = newSkinProgresPassiveColor;
            }

        }


        if (Items.currentXpLevel / 5 < SkinManager.instance.skinsVeteran.Count)
        {
            // Skin n in skinsVeteran belongs to levels 5n to 5n+4, so level 7 previews skin 1.
            newxtXpSkinImage.sprite = SkinManager.instance.skinsVeteran[(reachedXpLevel / 5)].Kafa;
        }
        if (withNewSkin)
        {

            // Level 10 shows skin 1 as the one just earned. withNewSkin needs reachedXpLevel of at
            // least 5, or the index is -1.
            earnedSkinImage.sprite = SkinManager.instance.skinsVeteran[(reachedXpLevel / 5) - 1].Kafa;
        }



        if (reachedXpLevel >= 100)
        {
            // Nothing in this class turns the next-skin objects back on once they are hidden.
            nextSkinGos.SetActive(false);

        }

        // The close button stays hidden until PlayCoinParticle runs one second later, so the popup
        // can't be dismissed before the coin burst.
        closeBtnLevelReached.SetActive(false);
        popUpxpLevelReached.SetActive(true);
        Invoke("PlayCoinParticle", 1f);

    }

    void PlayCoinParticle()
    {
        coinParticleNewXpLevel.Play();
        closeBtnLevelReached.SetActive(true);
    }
    #endregion

    #region SetSkinSystem
    public void SetSkinButtonUI(Skin skin)
    {
        kafaUI.sprite = skin.Kafa;
        govdeUI.sprite = skin.Govde;
        kuyrukUI.sprite = skin.Govde;
    }
    #endregion


    #region Button
    public void AfterEarnCoinWithVideo()
    {
        earndCoinPopUp.SetActive(true);
        coinParticleEarndVideo.Play();
        // A watched video pays a flat 25 coins.
        Items.coinCountPlayerHas += 25;
    }
    #endregion


    public void PlayEatAudio()
    {

    }


    public void UseDoubleGrowBooster()
    {
        // Does nothing unless a booster is held, a round is running, and the same booster isn't
        // already active. The count is only spent after the player has started the booster.
        if (Items.doubleGrowBoosterYouHave <= 0 || GameManager.instance.gameState != GameState.InGame || GameManager.instance.myPlayer.isUsingDoubleGrowBooster)
        {
            return;
        }

        GameManager.instance.myPlayer.UseDoubleGrowBooster();
        Items.doubleGrowBoosterYouHave--;

    }
    public void UseGhostBooster()
    {
        if (Items.ghostBoosterYouHave <= 0 || GameManager.instance.gameState != GameState.InGame || GameManager.instance.myPlayer.isUsingGhostBooster)
        {
            return;
        }

        GameManager.instance.myPlayer.UseGhostBooster();
        Items.ghostBoosterYouHave--;
    }
    #region Boosters
    /// <summary>
    /// A booster costs 50 coins. Without enough coins the coin purchase panel opens instead. After
    /// a purchase SetBoostersBtn runs, which can hide the buy button.
    /// </summary>
    public void BuyDoubleGrowBooster()
    {
        if (Items.coinCountPlayerHas >= 50)
        {
            Items.coinCountPlayerHas = Items.coinCountPlayerHas - 50;
            Items.doubleGrowBoosterYouHave++;

            AnalyticLogManager.GrowBoosterBuy();


            SetBoostersBtn();
        }
        else
        {

            coinBuyPanel.SetActive(true);

        }


    }

    public void BuyGhostBooster()
    {
        if (Items.coinCountPlayerHas >= 50)
        {
            Items.coinCountPlayerHas = Items.coinCountPlayerHas - 50;
            Items.ghostBoosterYouHave++;
            AnalyticLogManager.GhostBoosterBuy();
            SetBoostersBtn();
        }
        else
        {

            coinBuyPanel.SetActive(true);
        }
    }


    /// <summary>
    /// Holding three or more of a booster hides its buy button, which caps purchases at three.
    /// </summary>
    public void SetBoostersBtn()
    {
        if (Items.ghostBoosterYouHave >= 3)
        {
            ghostBuyBtn.SetActive(false);
        }
        else
        {
            ghostBuyBtn.SetActive(true);
        }

        if (Items.doubleGrowBoosterYouHave >= 3)
        {
            growBuyBtn.SetActive(false);
        }
        else
        {
            growBuyBtn.SetActive(true);
        }
    }

    #endregion
}
