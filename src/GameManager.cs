/*
 * Runs the match. A GameManager singleton spawns the AI snakes and the player and advances
 * everything once per frame in Update. Each frame moves the player, then the AI, syncs heads and
 * name labels, and resolves player, static and booster collisions through CollisionSystem. After
 * that it respawns dead enemies and ends the round when the player dies. GameObj is the base piece
 * that keeps position, scale and heading and copies them onto a Unity Transform. GameOver shows
 * the score, grants XP, then returns to the menu and shows an ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Cached position, scale and heading for one visible piece. The Position and Scale setters copy
/// the value to Transform only when one is attached, so values set before that are stored but not
/// shown.
/// </summary>
public class GameObj
{
    private Vector3 _position;
    private float _scale;
    private float _forwardAngle;

    public Transform Transform;
    public SpriteRenderer Sprite;

    public int partIndex;
    public bool isLive;

    public GameObj()
    {
        _position = Vector3.zero;
        isLive = true;
    }

    public Vector3 Position
    {
        get { return _position; }
        set
        {
            _position = value;
            if (Transform != null)
            {
                Transform.position = _position;
            }
        }
    }

    public float Scale
    {
        get { return _scale; }
        set
        {
            _scale = value;
            if (Transform != null)
            {
                Transform.localScale = Vector3.one * _scale;
            }
        }
    }

    public float ForwardAngle
    {
        get { return _forwardAngle; }
        set
        {
            _forwardAngle = value;
        }
    }

    /// <summary>
    /// Turns the piece toward pos2 from pos1, limited to a set rate. An angle of 0 means facing
    /// straight up, because Atan2 measures from +x and 90 is subtracted. isPlayer is not read here.
    /// </summary>
    public void SetForwardAgle(Vector3 pos1, Vector3 pos2, bool isPlayer)
    {
        Vector2 dir = pos2 - pos1;
        dir.Normalize();
        dir *= 50;
        var angle = Mathf.Atan2(dir.normalized.y, dir.normalized.x) * Mathf.Rad2Deg - 90;

        if (ForwardAngle != mod(angle, 360))
        {
            var deltaAngle = Mathf.DeltaAngle(ForwardAngle, angle);
            // The turn is capped at 750 degrees per second. At 60 fps that is 12.5 degrees a
            // frame, so a 90-degree turn takes about eight frames.
            var angleToAdd = Mathf.Min(Mathf.Abs(deltaAngle), 750 * Time.deltaTime) * Mathf.Sign(deltaAngle);
            ForwardAngle += angleToAdd;
            ForwardAngle = mod(ForwardAngle, 360);

            Transform.localEulerAngles = new Vector3(0, 0, _forwardAngle);
        }
    }

    protected float mod(float a, float b)
    {
        // Floored modulo keeps angles in [0, b) even for negative input. Example: mod(-30, 360) =
        // -30 - 360*(-1) = 330.
        return a - b * Mathf.Floor(a / b);
    }

}


[System.Serializable]
public class GameManager : MonoBehaviour
{
    public Camera myCamera;
    public Transform nameCanvas;
    public GameObject nameTxtPrefab;
    public static GameManager instance;


    public GameState gameState;
    public Transform playerTransform;
    public List<Player> allPlayers;
    public List<GameObj> allDeadParts;
    public Player myPlayer;
    public GameObject aiPrefab;
    public nameScript names;
    public LeaderboardManager leaderboard;
    public GUiManager guiManager;
    /// <summary>
    /// Number of AI snakes alive at once. LeaderboardManager also uses it to size its list.
    /// </summary>
    public static int enemyCount = 15;

    void Awake()
    {
        Application.targetFrameRate = 60;
        // The singleton is set in Awake, so other scripts can use GameManager.instance from their
        // own Start.
        instance = this;
        gameState = GameState.MainMenu;
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        allDeadParts = new List<GameObj>();
        allPlayers = new List<Player>();

        for (int i = 0; i < enemyCount; i++)
        {
            SpawnAI();
        }
        // The camera starts at the centre of the 10..90 spawn square, which shows enemies behind
        // the menu.
        myCamera.transform.position = new Vector3(50, 50, myCamera.transform.position.z);
    }

    /// <summary>
    /// Builds the player's head from the same prefab as the AI, names it and sizes it, switches to
    /// InGame, and hands the UI its in-game layout.
    /// </summary>
    public void StartGame(bool isRewarded)
    {
        XpManager.instance.ResetValuesForStart();
        myCamera.orthographicSize = 9.0f;
        myPlayer = new PlayerControl();
        Vector2 startingPoint = GetUniquePosition();
        var clone = Instantiate(aiPrefab, startingPoint, Quaternion.identity);
        var head = new BodyPart();
        head.Sprite = clone.GetComponent<SpriteRenderer>();
        head.Transform = clone.transform;
        head.Position = clone.transform.position;
        myPlayer.head = head;
        myPlayer.score = 0;
        myPlayer.maxScore = 0;
        names.setPlayerName();

        var nameClone = Instantiate(nameTxtPrefab, startingPoint, Quaternion.identity);
        myPlayer.nameTxt = nameClone.GetComponent<Text>();
        myPlayer.nameTxt.transform.SetParent(nameCanvas);
        myPlayer.nameTxt.transform.localScale = Vector3.one;
        myPlayer.name = names.getPlayerName();
        myPlayer.nameTxt.text = (myPlayer.name);

        myPlayer.MyStart();
        // The starting size grows by 10 for every five XP levels, and a rewarded start adds 80.
        // Example: level 12 gives 80 + 2*10 = 100, or 180 when rewarded.
        int bodySize = (80) + Items.currentXpLevel / 5 * 10;
        myPlayer.MyStart(startingPoint, isRewarded ? (bodySize + 80) : bodySize);
        gameState = GameState.InGame;
        allPlayers.Add(myPlayer);
        guiManager.SetStartGameUI();
        // The joystick direction is static and persists between rounds, so it is seeded from the
        // new player's heading.
        MoveJoystick.direction = myPlayer.direction;


        AnalyticLogManager.ClassicModeStartCount();

        if(isRewarded)
        {
            AnalyticLogManager.ClassicModeRewardedStartCount();
        }

    }
    public Player GetPlayerWithID(int id)
    {
        for (int i = 0; i < allPlayers.Count; i++)
        {
            if (allPlayers[i].playerID == id)
            {
                return allPlayers[i];
            }

        }
        return null;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            instance.allPlayers[0].Loose(1, false);
        }

        // The player updates only in a live round, but the AI loop below runs in every state, so
        // enemies keep moving behind the menu.
        if (gameState == GameState.InGame && !myPlayer.isDead)
        {
            myPlayer.CommonUpdate();
            myPlayer.MyUpdate();
            CameraUpdate();
        }
        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player player = allPlayers[i];

            if (!player.IsPlayer() && !player.isDead)
            {
                player.CommonUpdate();
                player.MyUpdate();

            }

        }
        // Heads and labels sync before collisions are checked. Deaths caused this frame are then
        // handled in the loop below in the same frame.
        SetPlayers();
        CollisionSystem.instance.CheckPlayerCollisions(allPlayers);
        CollisionSystem.instance.PlayersToStaticCollision(allPlayers);
        CollisionSystem.instance.PlayersToBoosterCollision(allPlayers, BoosterManager.instance.activeBoosters);
        BoosterManager.instance.MyUpdate();



        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player player = allPlayers[i];
            if (player.isDead)
            {
                if (player.IsPlayer())
                {
                    // The player is removed by reference and the index stepped back. The coroutine
                    // sets GameOver before its first yield, so it isn't started twice.
                    allPlayers.Remove(myPlayer);
                    i--;
                    StartCoroutine("GameOver");
                }
                else
                {
                    // ReStartEnemy removes the enemy and SpawnAI appends a new one, so the list
                    // size stays fixed and this loop reaches the new enemy too, which isn't dead;
                    // i is stepped back because Remove shifted the later players one place down.
                    ReStartEnemy(player);
                    i--;


                }

            }
        }
        if (gameState == GameState.InGame)
        {
            // The leaderboard refreshes only during a round.
            leaderboard.MyUpdate();
        }
    }


    private void CameraUpdate()
    {
        myCamera.transform.position = myPlayer.head.Position + new Vector3(0, 0, -10);

    }


    /// <summary>
    /// Makes one AI snake. A fresh spawn gets a new name label and a random size from 80 to 299. A
    /// respawn reuses the label passed in and starts at size 80.
    /// </summary>
    void SpawnAI(Text txt = null)
    {
        Player enemy = new EnemyControl();
        Vector2 startingPoint = GetUniquePosition();
        var clone = Instantiate(aiPrefab, startingPoint, Quaternion.identity);
        var head = new BodyPart();
        head.Sprite = clone.GetComponent<SpriteRenderer>();
        head.Transform = clone.transform;
        head.Position = clone.transform.position;
        enemy.head = head;
        enemy.name = names.getRandomName(false);

        if (txt == null)
        {
            var nameClone = Instantiate(nameTxtPrefab, startingPoint, Quaternion.identity);
            enemy.nameTxt = nameClone.GetComponent<Text>();
            enemy.nameTxt.transform.SetParent(nameCanvas);
            enemy.nameTxt.transform.localScale = Vector3.one;
        }
        else
        {
            enemy.nameTxt = txt;
        }

        enemy.nameTxt.text = (enemy.name);
        enemy.MyStart();
        enemy.MyStart(startingPoint, txt == null ? (Random.Range(80, 300)) : (80));
        // The debugger id matches playerID, the key that GetPlayerWithID searches by.
        clone.GetComponent<EnemyDebugger>().id = enemy.playerID;
        allPlayers.Add(enemy);
    }

    /// <summary>
    /// The label is cleared and handed to the replacement snake, so labels are reused rather than
    /// created on each death.
    /// </summary>
    void ReStartEnemy(Player deadEnemy)
    {
        allPlayers.Remove(deadEnemy);
        deadEnemy.nameTxt.text = (string.Empty);
        SpawnAI(deadEnemy.nameTxt);
    }

    /// <summary>
    /// Ends the round. It records the score and a new best at once, waits three seconds, then
    /// grants XP, restores the menu and shows an ad.
    /// </summary>
    IEnumerator GameOver()
    {
        gameState = GameState.GameOver;

        myPlayer.nameTxt.text = (string.Empty);
        guiManager.yourScore.text = "" + myPlayer.maxScore;
        AnalyticLogManager.ClassicScore(myPlayer.maxScore);

        if (Items.bestScore < myPlayer.maxScore)
        {
            guiManager.higheScoreEndGameTxt.text = myPlayer.maxScore.ToString();
            Items.bestScore = myPlayer.maxScore;
        }

        guiManager.InGameMenuPanel.SetActive(false);

        yield return new WaitForSeconds(3f);
        XpManager.instance.CalculateXPtoAdd();

        guiManager.SetEndGameUI();
        adController.current.showAd();

    }

    /// <summary>
    /// Tries up to 2500 random points in the 10..90 square. It returns the first one at least 6
    /// units from every player.
    /// </summary>
    public Vector2 GetUniquePosition()
    {

        for (int trys = 0; trys < 50 * 50; trys++)
        {
            bool isOk = true;
            Vector2 startPos;
            startPos.x = Random.Range(10f, 90f);
            startPos.y = Random.Range(10f, 90f);


            for (int i = allPlayers.Count - 1; i >= 0; i--)
            {
                // A squared distance below 36 means closer than 6 units, which avoids a square
                // root.
                if ((allPlayers[i].Position - startPos).sqrMagnitude < 36)
                {
                    isOk = false;
                    break;

                }

            }

            if (isOk)
            {
                return startPos;
            }
        }
        // When all tries fail, this falls back to a random whole-number point from 10 to 89 with
        // no distance check.
        return new Vector2(Random.Range(10, 90), Random.Range(10, 90));
    }

    void SetPlayers()
    {
        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player player = allPlayers[i];
            player.head.Transform.localEulerAngles = new Vector3(0, 0, player.ForwardAngle);
            // The label sits half the body size plus 0.5 above the head. Example: bodySize 100
            // puts it 50.5 units up.
            player.nameTxt.transform.position = player.head.Position + new Vector3(0, (player.bodySize / 2f) + 0.5f, 0);
        }
    }



}
