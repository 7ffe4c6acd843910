/*
 * Counts how many times the game has been opened, stored in PlayerPrefs, and signs the user in to
 * the social platform at start. The leaderboard UI opens only once sign-in has succeeded.
 * PostScoreToLeaderboard raises the stored best score when the new score is higher.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;


public class GameServicesController : MonoBehaviour
{

    bool isIOSAuthenticated = false;

    private int openCount = 0;

    private string leaderBoardNameIOS = "com.lanbenex.insatiaio.highscore";

    void Start()
    {
        openCount = PlayerPrefs.GetInt("gameOpenCount", 0);
        openCount++;
        PlayerPrefs.SetInt("gameOpenCount", openCount);
        // The result arrives later through the callback, so isIOSAuthenticated stays false until
        // then.
        Social.localUser.Authenticate(ProcessIOSAuthentication);
    }

    private void ProcessIOSAuthentication(bool a_success)
    {
        if (a_success == true)
        {
            isIOSAuthenticated = true;
        }
        else
        {
            isIOSAuthenticated = false;
        }
    }

    public void ShowLeaderboards()
    {
        if (isIOSAuthenticated)
        {
            GameCenterPlatform.ShowLeaderboardUI(leaderBoardNameIOS, TimeScope.AllTime);
        }
    }



    public static void PostScoreToLeaderboard(int score)
    {

        if (score > Items.bestScore)
        {
            Items.bestScore = score;
        }
    }
}
