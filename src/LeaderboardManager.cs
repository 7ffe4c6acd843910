/*
 * Keeps a fixed pool of PlayerInfo entries and refills it from GameManager's players once a second
 * during a round. It sorts them by score and writes the top five into one text block, the player's
 * own entry highlighted. PlayerInfo's comparison sorts in descending order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class PlayerInfo : System.IComparable<PlayerInfo>
{
    public string username;
    public int score;
    public bool isPlayer;

    public PlayerInfo() { }

    public PlayerInfo(string username, int score, bool isPlayer)
    {
        this.username = username;
        this.score = score;
        this.isPlayer = isPlayer;
    }

    /// <summary>
    /// The order is reversed so higher scores sort first. Example: scores 5 and 9 sort as 9, then
    /// 5.
    /// </summary>
    public int CompareTo(PlayerInfo other)
    {
        return other.score.CompareTo(score);
    }

}


public class LeaderboardManager : MonoBehaviour
{
    public Text leaderList;
    List<PlayerInfo> playerList;
    StringBuilder sb;
    public int playerRank;

    float updateTime = 1;

    // Use this for initialization
    void Start()
    {
        playerList = new List<PlayerInfo>();
        // There is one slot per AI plus the player. MyUpdate indexes this list by player, so
        // allPlayers must not grow beyond enemyCount + 1.
        for (int i = 0; i < GameManager.enemyCount + 1; i++)
        {
            playerList.Add(new PlayerInfo());
        }

        sb = new StringBuilder();
        playerRank = GameManager.enemyCount + 1;
    }

    // Update is called once per frame
    public void MyUpdate()
    {
        // Nothing runs outside a round or with only one player left.
        if (GameManager.instance.gameState != GameState.InGame || GameManager.instance.allPlayers.Count <= 1) { return; }
        updateTime = updateTime - Time.deltaTime;
        if (updateTime <= 0)
        {
            // The timer resets to one second, so the text is rebuilt at most once per second.
            updateTime = 1;
            List<Player> allPlayer = GameManager.instance.allPlayers;
            sb.Remove(0, sb.Length);
            for (int i = 0; i < allPlayer.Count; i++)
            {
                playerList[i].username = allPlayer[i].name;
                playerList[i].score = allPlayer[i].score;
                if (allPlayer[i].IsPlayer())
                {
                    playerList[i].isPlayer = true;
                }
                else
                {
                    playerList[i].isPlayer = false;
                }
            }
            // Entries past allPlayer.Count are left from an earlier refresh, so they are neither
            // sorted nor shown.
            playerList.Sort(0, allPlayer.Count, null);
            // playerRank only changes when the player makes the top five, and keeps its last
            // value otherwise.
            for (int i = 0; i < 5 && i < allPlayer.Count; i++)
            {
                if (playerList[i].isPlayer)
                {
                    // The player's own entry shows the name in colour with no score.
                    sb.AppendLine("<color=#DE4D4EFF>" + playerList[i].username + "</color>");
                    playerRank = i + 1;
                }
                else
                {
                    sb.AppendLine(playerList[i].username + " " + playerList[i].score);
                }
            }
            leaderList.text = sb.ToString();
        }
    }
}
