/*
 * Runs a round of the game from one component that publishes itself in LinkOnObj on Awake. Start
 * loads the saved player data, clearing it first on a first start, and opens the menu. startGame
 * resets the player, spawns food, a mode-dependent share of the bot pool and the first quest
 * point, then switches to the game interface; recoverGame and backToMenu move between interfaces
 * after that. Update acts only in the game interface, advancing session time, ending Survive and
 * Scavenger rounds at their limits and counting down bot sleep and buff-rock reloads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class GameLogic : MonoBehaviour
{
    public static GameLogic LinkOnObj { get; private set; }

    public enum enumGameMode
    {
        FreeMode,
        Survive,
        Scavenger,
        Arena
    }

    /// <summary>
    /// Interface numbers, used both as indexes into objInterfaces and as the values of gameStatus.
    /// </summary>
    public const int INTERFACE_MENU = 0;
    public const int INTERFACE_GAME = 1;
    public const int INTERFACE_END_GAME = 2;

    public const int KIT_BODY_TYPE = 1;
    public const int KIT_BODY_VIEW = 2;
    public const int KIT_SUBSTR = 3;
    public const int KIT_CORE = 4;

    public const int IMPROVE_DAMAGE = 1;
    public const int IMPROVE_HEALTH = 2;
    public const int IMPROVE_SPEED = 3;

    [Header("Controllers")]
    public PlayerController plController;
    public ShopController shopController;
    public SkinController SkinController;
    public MenuMonsterController menuMonsterController;
    public InterfaceController InterfController;
    public SimpleJoystick joystick;
    public GameObject objMenuMonster;

    [Header("Interfaces")]
    public GameObject[] objInterfaces;	//панели по номеру интерфейса
    public Text txtReasonOfDeath;
    public Text txtPlayerNickName;
    public InputField txtPlayerNickNameField;

    [Header("Pools")]
    public GameObject[] objPoolEat;
    public GameObject[] objPoolMonsterEat;
    public GameObject[] objPoolEnemy;
    public Transform[] objPoolQuestPoints;
    public Sprite[] sprBuffRock;	//[0] - использован, [1] - готов

    [NonSerialized]
    public float[] buffRockReloadTime = new float[0];

    [HideInInspector]
    public enumGameMode GameMode;
    [HideInInspector]
    public float sessionTime;
    [HideInInspector]
    public float tempImmobilizeBot;
    [HideInInspector]
    public bool plInBlackHole;

    /// <summary>
    /// Starts at 0, the menu status, and changes only through setGameStatus.
    /// </summary>
    private int gameStatus;

    void Awake()
    {
        LinkOnObj = this;
    }

    void Start()
    {
        // Reads AdditObjController.LinkOnObj, so that controller must already be awake and its
        // pool built.
        buffRockReloadTime = new float[AdditObjController.LinkOnObj.trsPoolBuffRock.Length];

        // A missing FirstStart key reads as 0, so a fresh save clears the player data before
        // loading it.
        if (PlayerPrefs.GetInt("FirstStart") != 1)
        {
            plController.removePlayerData();
        }
        plController.loadPlayerData();

        showInterface(INTERFACE_MENU);
        setGameStatus(INTERFACE_MENU);
        MenuInterfaceController.Link.updateLevelProgress();
        plController.updateNickName();
    }

    void Update()
    {
        if (gameStatus != INTERFACE_GAME)
        {
            return;
        }

        // The time limits are checked in order, and each one ends the frame's work. A Survive win
        // adds 300 to the round's stored DNA, so with 120 gathered the message reads You get 420
        // DNA.
        sessionTime += Time.deltaTime;
        if (GameMode == enumGameMode.Survive && sessionTime >= All_Variables.durationSurviveMode)
        {
            plController.OnPlayerWin("You survived! You get " + (PlayerPrefs.GetInt("Data_GotDNAperRound") + 300) + " DNA");
            return;
        }
        if (GameMode == enumGameMode.Scavenger && sessionTime >= All_Variables.durationScavengerMode)
        {
            plController.OnPlayerDeath("Time is over!");
            return;
        }

        //сон ботов после квеста
        if (tempImmobilizeBot > 0)
        {
            // Clamped so the sleep timer never goes below zero.
            tempImmobilizeBot = Mathf.Max(0, tempImmobilizeBot - Time.deltaTime);
        }

        //перезарядка камней с баффами
        for (int i = 0; i < buffRockReloadTime.Length; i++)
        {
            // Only a positive timer counts down. The frame that takes it to zero or below respawns
            // the rock once, and the value left behind is no longer positive, so the rock is not
            // respawned again. With 0.05 s left and 1/30 s frames, the second frame does it.
            if (buffRockReloadTime[i] > 0)
            {
                buffRockReloadTime[i] -= Time.deltaTime;
                if (buffRockReloadTime[i] <= 0)
                {
                    AdditObjController.LinkOnObj.spawnBuffRock(i);
                }
            }
        }
    }

    //-------------------------------------ROUND----------------------
    public void startGame(int mode)
    {
        // The int maps in enum order, from 0 FreeMode to 3 Arena, and is not range-checked.
        GameMode = (enumGameMode)mode;
        sessionTime = 0;
        // Cleared so that this round's DNA, and the Survive reward built on it, count from zero.
        PlayerPrefs.DeleteKey("Data_GotDNAperRound");
        plController.resetAllBonus();
        plController.resetAbility();

        plController.playerTransform.position = Vector3.zero;
        restorePlayerBody();
        plController.questPointID = 0;
        // Max health is standartMaxHp times improHealthCoef to the power of the health level, so
        // level 0 gives standartMaxHp itself; health then starts full.
        plController.setPlayerMaxHealth(generateImproveMaxHealth(plController.pImprHealth));
        plController.setPlayerHealth(plController.getPlayerMaxHealth());

        foreach (GameObject objEat in objPoolEat)
        {
            spawnEat(objEat);
        }
        foreach (GameObject objMonsterEat in objPoolMonsterEat)
        {
            objMonsterEat.SetActive(false);
        }
        // The first GameMode_CountBot(GameMode) bots spawn, each told its pool index, and the rest
        // are switched off.
        for (int i = 0; i < objPoolEnemy.Length; i++)
        {
            if (i < All_Variables.GameMode_CountBot(GameMode))
                spawnEnemy(objPoolEnemy[i], i);
            else
                objPoolEnemy[i].SetActive(false);
        }

        AdditObjController.LinkOnObj.spawnObjects();
        // Every quest point is hidden, then point 0 is placed; spawnQuestPoint hides the quest
        // arrow for point 0.
        foreach (Transform trsPoint in objPoolQuestPoints)
        {
            trsPoint.gameObject.SetActive(false);
        }
        spawnQuestPoint(0);

        if (GameMode == enumGameMode.Scavenger)
        {
            PlayerPrefs.SetInt("Temp_NeedMoneyForWinScav", All_Variables.getNeedMoneyForWinScavengerMode(plController.getPlayerLevel()));
        }

        InterfController.updateHealthBar();
        InterfController.updateGameAccumDNA();
        showInterface(INTERFACE_GAME);
        setGameStatus(INTERFACE_GAME);
    }

    public void recoverGame()
    {
        //из черной дыры - на свободное место
        if (plInBlackHole)
        {
            // Redraws positions until no pooled obstacle lies within 2.5; bots and food are not
            // checked.
            do
            {
                plController.playerTransform.position = getRandomFieldPos(plController.playerTransform.position.z);
            } while (getHitToObject(plController.playerTransform, 2.5f) != null);
        }
        restorePlayerBody();
        plController.setPlayerHealth(plController.getPlayerMaxHealth());
        showInterface(INTERFACE_GAME);
        setGameStatus(INTERFACE_GAME);
    }

    public void backToMenu()
    {
        // Player data is saved and PlayerPrefs flushed on every return to the menu.
        showInterface(INTERFACE_MENU);
        setGameStatus(INTERFACE_MENU);
        shopController.OnShopMenuShow();
        plController.savePlayerData();
        PlayerPrefs.Save();
    }

    private void restorePlayerBody()
    {
        plController.bodyTransform.localPosition = Vector3.zero;
        plController.bodyTransform.localScale = Vector3.one;
        plController.rBody.simulated = true;
        plInBlackHole = false;
    }

    //-------------------------------------INTERFACE----------------------
    public void showInterface(int interfaceID)
    {
        // Only the panel at interfaceID is active; an out-of-range number hides them all.
        for (int i = 0; i < objInterfaces.Length; i++)
        {
            objInterfaces[i].SetActive(i == interfaceID);
        }
    }

    public int getGameStatus()
    {
        return gameStatus;
    }

    public void setGameStatus(int status)
    {
        gameStatus = status;
    }

    public enumGameMode getGameMode()
    {
        return GameMode;
    }

    //-------------------------------------SPAWN----------------------
    private Vector3 getRandomFieldPos(float z)
    {
        // Uniform over the field centred on the origin, keeping the caller's z.
        return new Vector3(UnityEngine.Random.Range(-(float)(All_Variables.widthWorldField / 2), (float)(All_Variables.widthWorldField / 2)),
            UnityEngine.Random.Range(-(float)(All_Variables.heightWorldField / 2), (float)(All_Variables.heightWorldField / 2)), z);
    }

    //Другой активный объект-препятствие в радиусе от данного
    public Transform getHitToObject(Transform trsObject, float radius)
    {
        AdditObjController addit = AdditObjController.LinkOnObj;
        // Checks black holes, lets, buff rocks and quest points in that order, skips the object
        // itself and inactive ones, and measures distance on x and y alone.
        foreach (Transform[] pool in new Transform[][] { addit.trsPoolBlackHoles, addit.trsPoolLets, addit.trsPoolBuffRock, objPoolQuestPoints })
        {
            foreach (Transform trs in pool)
            {
                if (trs != trsObject && trs.gameObject.activeSelf && Vector2.Distance(trs.position, trsObject.position) < radius)
                {
                    return trs;
                }
            }
        }
        return null;
    }

    public void spawnEat(GameObject objEat)
    {
        objEat.transform.localPosition = getRandomFieldPos(objEat.transform.localPosition.z);
        objEat.SetActive(true);
    }

    public void spawnMonsterEat(GameObject objBot, int reason)
    {
        Vector3 botPos = objBot.GetComponent<EnemyController>().bodyTransform.position;
        // Up to 3 inactive pieces are placed within 1 unit per axis of the bot's body; fewer
        // appear when the pool has fewer free.
        int count = 3;
        foreach (GameObject objMonsterEat in objPoolMonsterEat)
        {
            if (count <= 0)
                break;
            if (objMonsterEat.activeSelf)
                continue;
            objMonsterEat.transform.position = new Vector3(botPos.x + UnityEngine.Random.Range(-1f, 1f), botPos.y + UnityEngine.Random.Range(-1f, 1f), objMonsterEat.transform.position.z);
            objMonsterEat.SetActive(true);
            count--;
        }
    }

    public void spawnEnemy(GameObject objBot, int botCount)
    {
        EnemyController EC = objBot.GetComponent<EnemyController>();
        // Integer Random.Range excludes its upper bound, so the offset runs from -2 to 2: at
        // player level 2 the bot gets level 1 to 4 after the floor of 1.
        EC.botLevel = Mathf.Max(1, plController.getPlayerLevel() + UnityEngine.Random.Range(-2, 3));
        objBot.SetActive(true);
        // Redrawn until the bot is at least enemyDistanceSpawn from the player.
        do
        {
            objBot.transform.localPosition = getRandomFieldPos(objBot.transform.localPosition.z);
        } while (Vector2.Distance(objBot.transform.position, plController.playerTransform.position) < All_Variables.enemyDistanceSpawn);
        EC.bodyTransform.gameObject.SetActive(true);
        EC.onEnemySpawn(botCount);
    }

    public void spawnQuestPoint(int pointID)
    {
        Transform trsPoint = objPoolQuestPoints[pointID];
        trsPoint.gameObject.SetActive(true);
        // The point must land 2.5 clear of other obstacles and 5 from the player. getHitToObject
        // skips the point itself, even though its pool is one of those checked.
        do
        {
            trsPoint.localPosition = getRandomFieldPos(trsPoint.localPosition.z);
        } while (getHitToObject(trsPoint, 2.5f) != null || Vector2.Distance(trsPoint.position, plController.playerTransform.position) < 5f);
        plController.trsQuestArrow.gameObject.SetActive(pointID > 0);
    }

    //-------------------------------------IMPROVES----------------------
    public float generateImproveDamage(int lvl)
    {
        // Damage grows geometrically: standartDamage times improDamageCoef to the power of the
        // level.
        return All_Variables.standartDamage * Mathf.Pow(All_Variables.improDamageCoef, lvl);
    }

    public float generateImproveMaxHealth(int lvl)
    {
        return All_Variables.standartMaxHp * Mathf.Pow(All_Variables.improHealthCoef, lvl);
    }

    public int getNeedExpForLevel(int lvl)
    {
        // Experience needed grows with the square of the level: level 3 needs 90.
        return 10 * lvl * lvl;
    }

    public int getUnixTime()
    {
        // Whole seconds since the Unix epoch, in UTC.
        return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }
}
