/*
 * Holds game-wide tuning values as constants and mutable statics, plus per-mode lookups for bot
 * and black hole counts and the money target for winning Scavenger mode. Other scripts read these
 * fields directly, so changing one alters spawning, economy or timing wherever it is used.
 */
using UnityEngine;

public class All_Variables : MonoBehaviour {

	public const int BUFFS_COUNT=5;
	public const string PREFS_BONUS="Data_Bonus_";


	/// <summary>
	/// The field spans this many units; spawners halve it by integer division to get a range
	/// centred on the origin.
	/// </summary>
	public static int heightWorldField=50;  
	public static int widthWorldField=50;

	public static int varAddHealthForEat = 5;
	public static int varAddMoneyForEat = 3;
	public static int varAddMoneyForMonster = 50;
    public static int varAddMoneyForMonsterScavenger = 20;
    public static int varAddMoneyForQuest = 50;

	public static int enemyDistanceSpawn=7;
	public static int enemyDistanceAttack=6;
	public static float enemyDistanceCoef=0.08f;
	public static float enemyDistancePursuitCoef=0.15f;
	public static int enemyDistanceEat=8;
	public static int standartMaxHp=100;
	public static int standartSpeed=7;
	public static int standartDamage=15;

	public static float improSpeedCoef=0.3f;
	public static float improHealthCoef=1.05f;
	public static float improDamageCoef=1.05f;



	public static int temporalSpeedCoolDown=40;
	public static int temporalSpeedTime=5;

	public static int shopKitCost=1000;
	public static int shopImproCost=5;
	public static int shopFormTypeCost=5000;
	public static int shopImproCostGrowth=2;

	public static int[] CountFormForMonster={4,4,4};

	public static int startValueMoney=0;
    
	public static int durationSurviveMode=60;
    public static int durationScavengerMode=60;

    public static int scavengerAutoRecoverTime = 5;

    public static int maxRewardForAds=1000;
    public static int maxRewardSpecForAds=10;
    public static int rewardForQuest=200;

    public static int questDelay = 120;
    public static int questImmobBot = 30;

    public static int adsRewardLimitTime=60;

    public static int exchLVLToDNA = 1000;
    public static int exchDNAToLVL = 1500;

    public static float botDelayRandSound = 10f;

    /// <summary>
    /// Seconds a buff rock stays spent; EatController copies it into GameLogic's per-rock timer,
    /// where 0 means ready.
    /// </summary>
    public static float buffRockReloadTime = 30f;

    public static int buffBonusDNA = 50;
    public static int buffBonusTime = 20;

    public static int AppleIDMark=0;


    /// <summary>
    /// Survive returns 20 bots; every other mode, including any not listed, returns 15.
    /// </summary>
    public static int GameMode_CountBot(GameLogic.enumGameMode gMode){
        if (gMode == GameLogic.enumGameMode.FreeMode)
            return 15;
        else if (gMode == GameLogic.enumGameMode.Survive)
            return 20;
        else if (gMode == GameLogic.enumGameMode.Scavenger)
            return 15;
        else
            return 15;
    }

    /// <summary>
    /// Caps how many black holes spawnObjects activates: 4 in Survive, 2 otherwise.
    /// </summary>
    public static int GameMode_CountWorms(GameLogic.enumGameMode gMode){
        if (gMode == GameLogic.enumGameMode.FreeMode)
            return 2;
        else if (gMode == GameLogic.enumGameMode.Survive)
            return 4;
        else if (gMode == GameLogic.enumGameMode.Scavenger)
            return 2;
        else
            return 2;
    }

    public static int getNeedMoneyForWinScavengerMode(int playerLevel) {
        // Linear target: level 10 needs 5*10+200 = 250.
        return 5 * playerLevel + 200;
    }


}
