/*
 * Drives the player's creature in a Unity scene. Each frame it moves the body from joystick axes,
 * pulls it into a black hole, runs the temporary ability, quest arrow and buff timers, and counts
 * down the Scavenger auto-recover wait. Trigger contacts feed eating, black-hole capture and quest
 * progress, which add health and DNA through the health and money setters. Health changes pass
 * through setPlayerHealth, which ends the round via OnPlayerDeath; OnPlayerWin and OnPlayerDeath
 * both move the game status off INTERFACE_GAME, which stops movement and eating. Money,
 * experience, kit choices, buff flags and per-round DNA are kept in PlayerPrefs, where other
 * scripts and later sessions read them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Buff ids, used both as giveBuff arguments and as the suffix of the "Data_Bonus_" PlayerPrefs
    /// flag. Id 1 pays DNA at once; the others set a timed flag.
    /// </summary>
    public static int BUFF_BONUS_DNA    = 1;
    public static int BUFF_MUL_DNA      = 2;
    public static int BUFF_INC_DAMAGE   = 3;
    public static int BUFF_INC_SPEED    = 4;
    public static int BUFF_GODMODE      = 5;

    [Header("Skin")]
    public SpriteRenderer sprBody;
    /// <summary>
    /// Renderers for the kit parts; the skin controller is handed this whole GameObject in
    /// updatePlayerSkin.
    /// </summary>
    public SpriteRenderer[] sprSubstr;
    public SpriteRenderer[] sprCores;

    [Header("Physics")]
    public Rigidbody2D rBody;
    public Transform bodyTransform;
    public Transform playerTransform;

    [Header("Player params")]
    private float pHealth;
    private float pMaxHealth;
    [Range(0, 999)]
    public int pImprDamage;
    [Range(0, 999)]
    public int pImprHealth;
    [Range(0, 999)]
    public int pImprSpeed;
    [Space(20f)]
    public int plLevel;

    [Header("Other")]
    public Image objTmpSpeedAvailable;
    public ParticleSystem objParticleWater;
    public Transform trsQuestArrow;
    public GameObject objQuestText;

    [Header("Buffs & other")]
    public GameObject objAnimCoin;
    public SpriteRenderer imgAnimCoin;
    public Sprite[] sprAnimCoin;

    /// <summary>
    /// Remaining run time of the temporary ability; while positive and TempAbilType is 1,
    /// setPlayerHealth ignores every change.
    /// </summary>
    private float TempAbilTimer;
    /// <summary>
    /// Seconds until the ability button is usable again. Zero means ready; a negative value is a
    /// one-frame signal that Update turns into "ready" and then sets to 0.
    /// </summary>
    private float TempAbilCoolDown;
    [HideInInspector]
    public float TempAbilType;
    [HideInInspector]
    public float TempAbilCoef = 1;
    /// <summary>
    /// Reference to an EnemyController; nothing in this class reads or writes it.
    /// </summary>
    public EnemyController botThatPursuit;

    /// <summary>
    /// Overall scale applied to the speed formula in Update, alongside frame time.
    /// </summary>
    public float multiply = 0.012f;
    [HideInInspector]
    public int questPointID;
    /// <summary>
    /// Seconds left before Scavenger auto-recover. int.MaxValue is the idle value, so the countdown
    /// never finishes unless OnPlayerDeath sets a real time.
    /// </summary>
    public float autoRecoverTimer = int.MaxValue;
    /// <summary>
    /// Wait before a new quest chain spawns. Zero is idle, positive counts down, and dropping below
    /// zero spawns point 0.
    /// </summary>
    private float delayQuestRepeat;

    /// <summary>
    /// Selected kit pieces, all 1-based. updatePlayerSkin subtracts 1 from the body type to index
    /// sprite arrays.
    /// </summary>
    [Range(1, 3)] public int pKitBodyType = 1;
    [Range(1, 6)] public int pKitBodyView = 1;
    [Range(1, 6)] public int pKitSubstr = 1;
    [Range(1, 10)] public int pKitCore = 1;

    /// <summary>
    /// Two core transforms; setStartCorePos records their local positions into the matching slots
    /// of vecCoresStartPos.
    /// </summary>
    public Transform[] trsCores = new Transform[2];
    private Vector3[] vecCoresStartPos = new Vector3[2];

    /// <summary>
    /// Ownership flags indexed by body type and then item. loadPlayerData treats the first entry of
    /// each row as owned by default.
    /// </summary>
    public bool[] pBoughtBodyType = new bool[3];
    public bool[,] pBoughtBodyView = new bool[3, 6];
    public bool[,] pBoughtSubstr = new bool[3, 6];
    public bool[,] pBoughtCore = new bool[3, 10];

    [NonSerialized]
    public float[] dataBuffTimer = new float[All_Variables.BUFFS_COUNT];

    // PLAYER
    [HideInInspector]
    public float oldAngleRoatate = 90;
    /// <summary>
    /// Money and special money are private. Their setters also write PlayerPrefs and refresh the
    /// shop, so change them only through setPlayerMoney and setPlayerSpecMoney.
    /// </summary>
    int pMoney{ get; set; }
    int pSpecMoney{ get; set; }

    void Start()
    {
        // The maximum is set before the health value. setPlayerHealth clamps to the maximum, so
        // with max still 0 the call for 100 would be refused.
        this.setPlayerMaxHealth(100);
        this.setPlayerHealth(100);
        // The ability starts ready, shown as a full cooldown indicator.
        this.objTmpSpeedAvailable.fillAmount = 1;
        this.objQuestText.SetActive(false);
    }

    void Update()
    {
        // --------------------------------------TIMER SCAVENGER MODE---------------------------------
        if ((GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Scavenger) && (GameLogic.LinkOnObj.getGameStatus() == GameLogic.INTERFACE_END_GAME) && (All_Variables.durationScavengerMode - GameLogic.LinkOnObj.sessionTime) >= 0)
        {
            // Runs only while the end screen is up in Scavenger mode with session time left. A
            // Scavenger death keeps the session clock running during the recover wait.
            GameLogic.LinkOnObj.sessionTime += Time.deltaTime;
            if (this.autoRecoverTimer > 0)
            {
                this.autoRecoverTimer -= Time.deltaTime;
                // The cast truncates toward zero, so 4.7 seconds left displays as 4.
                GameLogic.LinkOnObj.InterfController.txtDiedScavenger.text = "You will recover in " + (int)this.autoRecoverTimer + " sec";
            }
            else
            {
                GameLogic.LinkOnObj.InterfController.objDiedScavenger.SetActive(false);
                // Resetting to int.MaxValue after recoverGame parks the countdown until the next
                // Scavenger death.
                GameLogic.LinkOnObj.recoverGame();
                this.autoRecoverTimer = int.MaxValue;
            }
        }

        // ---------------------------------MOVE MODE--------------------------
        if (GameLogic.LinkOnObj.getGameStatus() != GameLogic.INTERFACE_GAME)
        {
            // Nothing below runs outside active play, including buff timers, ability timers and
            // quest delays; they pause while a menu or end screen is shown.
            return;
        }
        this.updatePlayerBuffTimer();
        if (GameLogic.LinkOnObj.plInBlackHole)
        {
            // Black-hole capture pulls the body toward its parent's local origin by a fixed 0.055
            // units per frame, not scaled by frame time. At the same time it shrinks the scale by
            // 0.5 per second and spins it at 80 degrees per second.
            Vector3 tmpCurrPos = this.bodyTransform.localPosition;
            Vector2 tmpVecDIR2 = (Vector2.zero - new Vector2(tmpCurrPos.x, tmpCurrPos.y)).normalized;
            Vector2 tmpVecPos2 = new Vector2(tmpCurrPos.x, tmpCurrPos.y) + tmpVecDIR2 * 0.055f;
            Vector3 tmpCurrScale = this.bodyTransform.localScale;
            this.bodyTransform.localPosition = new Vector3(tmpVecPos2.x, tmpVecPos2.y, -0.1f);
            this.bodyTransform.localScale = new Vector3(tmpCurrScale.x - Time.deltaTime * 0.5f, tmpCurrScale.y - Time.deltaTime * 0.5f, -0.1f);
            this.bodyTransform.Rotate(new Vector3(0, 0, -Time.deltaTime * 80));
            // Death comes from shrinking, not from reaching the centre. Starting from scale 1, it
            // takes about 1.9 seconds to fall below 0.05.
            if (tmpCurrScale.x < 0.05)
            {
                GameLogic.LinkOnObj.plController.OnPlayerDeath("Black hole has killed you!");
            }
        }
        else
        {
            Vector3 tmpVecPos = this.bodyTransform.position;
            // Only ability type 0 changes speed. The speed buff then multiplies by another 1.5, so
            // both together give 2.25 times normal speed.
            float tmpMultipSpeed = GameLogic.LinkOnObj.plController.TempAbilType == 0 ? GameLogic.LinkOnObj.plController.TempAbilCoef : 1;
            if (PlayerPrefs.GetInt("Data_Bonus_" + PlayerController.BUFF_INC_SPEED) == 1)
            {
                tmpMultipSpeed *= 1.5f;
            }
            // The new position is the current position plus the stick vector, times speed (base
            // plus upgrade level times its coefficient), times multiply, times frame time, times
            // the ability/buff multiplier. Stick magnitude therefore scales speed directly.
            Vector2 tmpVecMove = new Vector2(tmpVecPos.x, tmpVecPos.y) + new Vector2(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical")) * (All_Variables.standartSpeed + this.pImprSpeed * All_Variables.improSpeedCoef) * multiply * Time.deltaTime * tmpMultipSpeed;
            float tmpAngleTo;
            // With no stick input the creature keeps its last heading and its animation is
            // switched off.
            if ((CnInputManager.GetAxis("Vertical") == 0) && (CnInputManager.GetAxis("Horizontal") == 0))
            {
                tmpAngleTo = oldAngleRoatate;
                AnimController.LinkOnObj.plAnimatorActive(false);
            }
            else
            {
                // Atan2 gives the stick direction with 0 pointing right. Pushing straight up, (0,
                // 1), gives 90 degrees.
                tmpAngleTo = Mathf.Atan2(CnInputManager.GetAxis("Vertical"), CnInputManager.GetAxis("Horizontal")) * Mathf.Rad2Deg;
                oldAngleRoatate = tmpAngleTo;
                AnimController.LinkOnObj.plAnimatorActive(true);
            }
            this.rBody.MovePosition(tmpVecMove);
            // The 90-degree offset makes the sprite's up side face the movement. Up input gives 90
            // - 90 = 0 rotation, and right input gives -90.
            this.bodyTransform.eulerAngles = new Vector3(0, 0, tmpAngleTo- 90);

            //-----------TEMP------
            if (this.TempAbilCoef > 1)
            {
                if (this.TempAbilTimer > 0)
                {
                    this.TempAbilTimer -= Time.deltaTime;
                }
                else
                {
                    // Ending the ability restores normal speed and stops the invulnerability check
                    // in setPlayerHealth.
                    this.TempAbilCoef = 1;
                    this.TempAbilType = 0;
                }
            }

            //--------------DELAY-----------------
            if (this.delayQuestRepeat > 0)
            {
                this.delayQuestRepeat -= Time.deltaTime;
            }
            else if (this.delayQuestRepeat < 0)
            {
                // Fires once when the delay counts past zero, starting a new quest chain at point
                // 0. Setting it back to exactly 0 stops it from repeating.
                GameLogic.LinkOnObj.spawnQuestPoint(0);
                this.delayQuestRepeat = 0;
            }

            //------------TMP ABILITY--------------------
            if (this.TempAbilCoolDown > 0)
            {
                this.TempAbilCoolDown -= Time.deltaTime;
                // Fill shows cooldown progress. With a 10-second cooldown and 4 seconds left, it
                // is 1 - 0.4 = 0.6.
                this.objTmpSpeedAvailable.fillAmount = 1 - (this.TempAbilCoolDown / All_Variables.temporalSpeedCoolDown);
            }
            else if (this.TempAbilCoolDown < 0)
            {
                // The negative branch runs once, when the countdown overshoots or when
                // resetAbility forces -0.1. It re-enables the ability button.
                this.objTmpSpeedAvailable.fillAmount = 1;
                this.TempAbilCoolDown = 0;
                GameLogic.LinkOnObj.InterfController.btnTempAbil.interactable = true;
            }

            //--------------------ARROW QUEST POINT--------------------------
            if (this.questPointID > 0)
            {
                // The arrow points from the player toward the pooled quest point for the current
                // step. normalizeAngle keeps the Z angle between 0 and 360.
                Vector3 tmpDist = (GameLogic.LinkOnObj.objPoolQuestPoints[this.questPointID].position - tmpVecPos).normalized;
                float tmpangleRotate = this.normalizeAngle(Mathf.Atan2(tmpDist.y, tmpDist.x) * Mathf.Rad2Deg);
                trsQuestArrow.eulerAngles = new Vector3(0, 0, tmpangleRotate);
            }
        }

    }
    /// <summary>
    /// A single trigger can match only one tag, so at most one of the branches below runs per
    /// contact.
    /// </summary>
    void OnTriggerEnter2D(Collider2D trigger)
    {
        //EAT FOOD
        if ((trigger.gameObject.tag == "Food") || (trigger.gameObject.tag == "FoodMonster"))
        {
            this.eatFood(trigger.gameObject);
        }

        // BLACK HOLE
        if (trigger.gameObject.tag == "BlackHole")
        {
            // Only sets the flag. Update then takes over movement until the shrink kills the
            // player.
            GameLogic.LinkOnObj.plInBlackHole = true;
        }

        // QUEST POINT
        if (trigger.gameObject.tag == "QuestPoint")
        {
            // SOUND
            SoundManager.LinkOnObj.playQuestCompleted();

            // Each point reached advances the chain. Reaching step 5 completes it, and the step
            // resets to 0, which hides the arrow logic in Update.
            this.questPointID += 1;
            if (this.questPointID >= 5)
            {
                // On completion the bots are held for one more than the configured count, and a
                // new chain is scheduled through delayQuestRepeat instead of spawning at once.
                GameLogic.LinkOnObj.tempImmobilizeBot = All_Variables.questImmobBot + 1;
                // Delay for next quest point
                this.delayQuestRepeat = All_Variables.questDelay;
                // Quest DNA is added both to money and to the per-level accumulator that
                // addPlayerExp reports on level-up.
                PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.rewardForQuest);
                this.addPlayerMoney(All_Variables.rewardForQuest);
                this.addPlayerSpecMoney(1);
                this.visualAddSpecMoney(true);
                this.trsQuestArrow.gameObject.SetActive(false);
                this.objQuestText.SetActive(true);
                this.questPointID = 0;
            }
            else
            {
                // Mid-chain, the next point is spawned at the new step index and a smaller reward
                // is paid.
                GameLogic.LinkOnObj.spawnQuestPoint(this.questPointID);
                this.addPlayerMoney(All_Variables.varAddMoneyForQuest);
                PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.varAddMoneyForQuest);
            }
            // The reached point is deactivated in every case, so the same contact cannot count
            // twice.
            trigger.gameObject.SetActive(false);
        }
  
    }

    //-------------------------------------PLAYER STATUS----------------------
    public void setStartCorePos() {
        // Call after the core transforms are placed. The loop length comes from vecCoresStartPos,
        // so trsCores needs at least as many entries.
        for (int i=0; i<this.vecCoresStartPos.Length; i++) {
            this.vecCoresStartPos[i] = this.trsCores[i].localPosition;
        }
    }
    public void OnPlayerWin(string winReason) {
        GameLogic.LinkOnObj.txtReasonOfDeath.text = winReason;
        // Payout uses the DNA collected this round. Scavenger doubles it (120 becomes 240); other
        // modes add 300 (120 becomes 420). Nothing is paid and no analytics event is sent for a
        // round total of 0 or less.
        if (PlayerPrefs.GetInt("Data_GotDNAperRound") > 0)
        {
            if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Scavenger) {
                this.addPlayerMoney(PlayerPrefs.GetInt("Data_GotDNAperRound") * 2);
                GameLogic.LinkOnObj.InterfController.showEndRoundGotDNA(PlayerPrefs.GetInt("Data_GotDNAperRound") * 2);
            } else {
                this.addPlayerMoney(PlayerPrefs.GetInt("Data_GotDNAperRound") + 300);
                GameLogic.LinkOnObj.InterfController.showEndRoundGotDNA(PlayerPrefs.GetInt("Data_GotDNAperRound") + 300);
            }
            AnalyticsController.Link.gameMode(GameLogic.LinkOnObj.getGameMode(), "victory");
        }
        // Clears the round total so the next round starts counting from zero.
        PlayerPrefs.DeleteKey("Data_GotDNAperRound");
        AnimController.LinkOnObj.plAnimatorActive(false);
        this.TempAbilCoolDown = 0;
        this.oldAngleRoatate = 90;
        GameLogic.LinkOnObj.showInterface(GameLogic.INTERFACE_END_GAME);
        // Leaving INTERFACE_GAME stops movement, timers and eating in Update and eatFood.
        GameLogic.LinkOnObj.setGameStatus(GameLogic.INTERFACE_END_GAME);
        // The rating counter goes up by one per finished round, but not past 7. A stored 999 is
        // never changed.
        if ((PlayerPrefs.GetInt("Data_RateShowCount") != 7) && (PlayerPrefs.GetInt("Data_RateShowCount") != 999))
        {
            PlayerPrefs.SetInt("Data_RateShowCount", PlayerPrefs.GetInt("Data_RateShowCount") + 1);
        }
        // Passing null releases the on-screen joystick so its axes do not stay held into the next
        // round.
        GameLogic.LinkOnObj.joystick.OnPointerUp(null);
        GameLogic.LinkOnObj.InterfController.objRecoverButton.SetActive(false);
        GameLogic.LinkOnObj.InterfController.objDoubleDNAButton.SetActive(false);
        GameLogic.LinkOnObj.InterfController.objScavSaveDNAButton.SetActive(false);
    }
    public void OnPlayerDeath(string deathReason) {
        if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Scavenger)
        {
            // A Scavenger death with enough session time left for the full recover wait does not
            // end the round. Physics is paused, the status is set to END_GAME (which the countdown
            // in Update needs), and the method returns before the end screen.
            if ((GameLogic.LinkOnObj.sessionTime + All_Variables.scavengerAutoRecoverTime) < All_Variables.durationScavengerMode)
            {
                this.autoRecoverTimer = All_Variables.scavengerAutoRecoverTime;
                GameLogic.LinkOnObj.InterfController.objDiedScavenger.SetActive(true);
                this.rBody.simulated = false;
                GameLogic.LinkOnObj.setGameStatus(GameLogic.INTERFACE_END_GAME);
                AnimController.LinkOnObj.plAnimatorActive(false);
                this.oldAngleRoatate = 90;
                return;
            }
        }

        if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Survive)
        {
            // Survive and Scavenger deaths show a zero-DNA message; other modes show the reason
            // passed in.
            GameLogic.LinkOnObj.txtReasonOfDeath.text = "You lost! You get 0 DNA for this round";
        }
        else if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Scavenger)
        {
            GameLogic.LinkOnObj.txtReasonOfDeath.text = "You lost! You get 0 DNA for this round";
        }
        else
        {
            GameLogic.LinkOnObj.txtReasonOfDeath.text = deathReason;
        }
        GameLogic.LinkOnObj.showInterface(GameLogic.INTERFACE_END_GAME);
        GameLogic.LinkOnObj.setGameStatus(GameLogic.INTERFACE_END_GAME);
        AnimController.LinkOnObj.plAnimatorActive(false);
        this.TempAbilCoolDown = 0;
        this.oldAngleRoatate = 90;
        if ((PlayerPrefs.GetInt("Data_RateShowCount") != 7) && (PlayerPrefs.GetInt("Data_RateShowCount") != 999))
        {
            PlayerPrefs.SetInt("Data_RateShowCount", PlayerPrefs.GetInt("Data_RateShowCount") + 1);
        }
        // Reward-ad buttons are only offered outside the editor, and only when the ad manager
        // exists and reports a rewarded ad as loading. Each button is hidden first, so at most one
        // is shown.
        if (!Application.isEditor)
        {
            GameLogic.LinkOnObj.InterfController.objRecoverButton.SetActive(false);
            GameLogic.LinkOnObj.InterfController.objDoubleDNAButton.SetActive(false);
            GameLogic.LinkOnObj.InterfController.objScavSaveDNAButton.SetActive(false);
            if ((AdsManager.Instance != null) && (AdsManager.Instance.isRewardedAdsLoading()))
            {
                // Recover takes priority. It is offered if a quest chain is in progress in any
                // mode, or in Survive with more than one second of session time left. Otherwise
                // Scavenger gets the save-DNA button and Arena gets the double-DNA button.
                if ((this.questPointID > 0) || ((GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Survive) && ((GameLogic.LinkOnObj.sessionTime + 1f) < All_Variables.durationSurviveMode)))
                {
                    GameLogic.LinkOnObj.InterfController.objRecoverButton.SetActive(true);
                    // Each offered button gets a 10-second timer, counted down elsewhere.
                    GameLogic.LinkOnObj.InterfController.timerToHideRecoverBut = 10;
                }
                //---------------------SCAVEGER SAVE DNA-----------------
                else if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Scavenger)
                {
                    GameLogic.LinkOnObj.InterfController.objScavSaveDNAButton.SetActive(true);
                    GameLogic.LinkOnObj.InterfController.timerToHideScavSaveBut = 10;
                }
                //-------------------------------------------------------
                //--------DOUBLE DNA-------------
                else if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Arena)
                {
                    GameLogic.LinkOnObj.InterfController.objDoubleDNAButton.SetActive(true);
                    GameLogic.LinkOnObj.InterfController.timerToHideDoubleDNABut = 10;
                }
            }
            
        }
        
        GameLogic.LinkOnObj.joystick.OnPointerUp(null);
    }
    private void eatFood(GameObject gObject)
    {
        // Food touched outside active play is left untouched and gives nothing.
        if (GameLogic.LinkOnObj.getGameStatus() != GameLogic.INTERFACE_GAME)
        {
            return;
        }

        // Monster food is deactivated and heals a random 15 to 34, since the integer Random.Range
        // excludes its maximum. Ordinary food is handed to spawnEat and heals a fixed amount.
        if (gObject.tag == "FoodMonster")
        {
            gObject.SetActive(false);
            this.setPlayerHealth(this.pHealth + UnityEngine.Random.Range(15, 35));
            // The DNA-multiplier buff doubles every reward in this branch. Only Arena adds to
            // spendable money at once; all modes add to the round total and the level accumulator.
            // Scavenger uses its own monster value for those.
            if (PlayerPrefs.GetInt("Data_Bonus_" + PlayerController.BUFF_MUL_DNA) == 1)
            {
                if (GameLogic.LinkOnObj.getGameMode() == GameLogic.enumGameMode.Arena) {
                    this.addPlayerMoney(All_Variables.varAddMoneyForMonster * 2);
                }
                if (GameLogic.LinkOnObj.getGameMode() == GameLogic.enumGameMode.Scavenger) {
                    PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + All_Variables.varAddMoneyForMonsterScavenger * 2);
                    PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.varAddMoneyForMonsterScavenger * 2);
                } else {
                    PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + All_Variables.varAddMoneyForMonster * 2);
                    PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.varAddMoneyForMonster * 2);
                }
            }
            else
            {
                if (GameLogic.LinkOnObj.getGameMode() == GameLogic.enumGameMode.Arena) {
                    this.addPlayerMoney(All_Variables.varAddMoneyForMonster);
                }
                if (GameLogic.LinkOnObj.getGameMode() == GameLogic.enumGameMode.Scavenger) {
                    PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + All_Variables.varAddMoneyForMonsterScavenger);
                    PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.varAddMoneyForMonsterScavenger);
                } else {
                    PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + All_Variables.varAddMoneyForMonster);
                    PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.varAddMoneyForMonster);
                }
            }
        }
        else 
        {
            GameLogic.LinkOnObj.spawnEat(gObject);
            this.setPlayerHealth(this.pHealth + All_Variables.varAddHealthForEat);
            // Ordinary food uses the same reward value in every mode; only the immediate money
            // grant depends on Arena.
            if (PlayerPrefs.GetInt("Data_Bonus_" + PlayerController.BUFF_MUL_DNA) == 1)
            {
                if (GameLogic.LinkOnObj.getGameMode() == GameLogic.enumGameMode.Arena) {
                    this.addPlayerMoney(All_Variables.varAddMoneyForEat * 2);
                }
                PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + All_Variables.varAddMoneyForEat * 2);
                PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.varAddMoneyForEat * 2);
            }
            else
            {
                if (GameLogic.LinkOnObj.getGameMode() == GameLogic.enumGameMode.Arena) {
                    this.addPlayerMoney(All_Variables.varAddMoneyForEat);
                }
                PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + All_Variables.varAddMoneyForEat);
                PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.varAddMoneyForEat);
            }
        }
        // Status is checked again so the DNA display and Scavenger win check only run if the round
        // is still active after healing.
        if (GameLogic.LinkOnObj.getGameStatus() == GameLogic.INTERFACE_GAME)
        {
            GameLogic.LinkOnObj.InterfController.updateGameAccumDNA();
            // Scavenger is won as soon as the round total reaches the target from
            // actualNeedMoneyForWinScavengerMode. The message quotes the doubled amount that
            // OnPlayerWin pays.
            if ((GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Scavenger) && (PlayerPrefs.GetInt("Data_GotDNAperRound") >= this.actualNeedMoneyForWinScavengerMode()))
            {
                this.OnPlayerWin("You win! You get " + PlayerPrefs.GetInt("Data_GotDNAperRound") * 2 + " DNA");
            }
        }
        SoundManager.LinkOnObj.playEatSound();
    }
    public void useTempAbil()
    {
        // Does nothing while the cooldown runs. The button is also made non-interactable below
        // until Update clears it.
        if (this.TempAbilCoolDown > 0)
        {
            return;
        }
        this.TempAbilTimer = All_Variables.temporalSpeedTime;
        this.TempAbilCoolDown = All_Variables.temporalSpeedCoolDown;
        this.TempAbilCoef = 1.5f;
        // Body type 1 gives ability type 0 (speed) and body type 2 gives type 1 (health lock). The
        // coefficient is 1.5 for every type, but Update only applies it to speed for type 0.
        this.TempAbilType = this.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1;
        GameLogic.LinkOnObj.InterfController.btnTempAbil.interactable = false;
        this.objTmpSpeedAvailable.fillAmount = 0;
    }
    public void resetAbility() {
        // Slightly negative values make the next Update end any running ability and take the
        // cooldown's "ready" branch, restoring the button and full indicator.
        this.TempAbilTimer = -0.1f;
        this.TempAbilCoolDown = -0.1f;
    }
    private float normalizeAngle(float angle)
    {
        // Maps one turn of Atan2 output into 0 to 360. For example, -90 becomes 270.
        return angle < 0 ? angle + 360 : angle;
    }
    //-------------------------------HEALTH------------------------------
    public float getPlayerHealth()
    {
        return this.pHealth;
    }
    public void setPlayerHealth(float newHealth)
    {
        // Heals are ignored once health is at or above max. Damage still applies. With max 100:
        // health 100 and new value 120 is ignored; health 90 and new value 120 clamps to 100.
        if ((newHealth > this.getPlayerHealth()) && (this.getPlayerHealth() >= this.getPlayerMaxHealth()))
        {
            return;
        }
        // God mode and the type 1 ability both block every change, heals as well as damage.
        if (PlayerPrefs.GetInt("Data_Bonus_" + PlayerController.BUFF_GODMODE) == 1)
        {
            return;
        }
        if ((this.TempAbilType == 1) && (this.TempAbilTimer > 0))
        {
            return;
        }
        if (newHealth < this.getPlayerMaxHealth())
        {
            this.pHealth = newHealth;
        }
        else
        {
            this.pHealth = this.getPlayerMaxHealth();
        }
        GameLogic.LinkOnObj.InterfController.updateHealthBar();
        // Reaching zero or below triggers death. In Scavenger that may start auto-recover instead
        // of ending the round.
        if (this.pHealth <= 0)
        {
            //-----------LOOSE GAME---------------
            this.OnPlayerDeath("Enemies have got you!");
        }
    }
    public float getPlayerMaxHealth()
    {
        return this.pMaxHealth;
    }
    public void setPlayerMaxHealth(float maxHp)
    {
        // Does not clamp the current health, so lowering the maximum leaves a higher health value
        // until the next change.
        this.pMaxHealth = maxHp;
    }

    //------------------------MONEY PLAYER-------------------------
    public int getPlayerMoney()
    {
        return this.pMoney;
    }
    public void setPlayerMoney(int addMoney)
    {
        // Each change is written straight to PlayerPrefs and the shop display is refreshed, so
        // savePlayerData does not need to store money.
        this.pMoney = addMoney;
        PlayerPrefs.SetInt("Data_Money", this.getPlayerMoney());
        GameLogic.LinkOnObj.shopController.updateInterfaceElement();
    }
    public void addPlayerMoney(int addMoney) {
        // Negative amounts subtract; there is no lower bound.
        this.setPlayerMoney(this.getPlayerMoney() + addMoney);
    }
    public int getPlayerSpecMoney()
    {
        return this.pSpecMoney;
    }
    public void setPlayerSpecMoney(int addMoney)
    {
        this.pSpecMoney = addMoney;
        PlayerPrefs.SetInt("Data_SpecMoney", this.getPlayerSpecMoney());
        GameLogic.LinkOnObj.shopController.updateInterfaceElement();
    }
    public void addPlayerSpecMoney(int addMoney)
    {
        // Same write-through rule as money, using the "Data_SpecMoney" key.
        this.setPlayerSpecMoney(this.getPlayerSpecMoney() + addMoney);
    }
    public int getPlayerExp()
    {
        // Experience lives only in PlayerPrefs; a missing key reads as 0.
        return PlayerPrefs.GetInt("Data_Exp", 0);
    }
    public Boolean addPlayerExp(int exp)
    {
        // The level before and after the change is compared. Gaining several levels at once still
        // grants one special coin and one analytics event.
        int oldLevel = this.getPlayerLevel();
        PlayerPrefs.SetInt("Data_Exp", this.getPlayerExp() + exp);
        MenuInterfaceController.Link.updateLevelProgress();
        if (this.getPlayerLevel() > oldLevel)
        {
            this.addPlayerSpecMoney(1);
            int accumulateDNA = PlayerPrefs.GetInt("Data_AccumDNAforLevel");
            AnalyticsController.Link.levelUP(oldLevel + 1, this.getPlayerMoney(), this.getPlayerSpecMoney(), accumulateDNA);
            // The DNA accumulated toward this level is reported and then cleared, so counting
            // starts over for the next level.
            PlayerPrefs.DeleteKey("Data_AccumDNAforLevel");
            SoundManager.LinkOnObj.playLevelUP();
            return true;
        }
        return false;
    }
    public int getPlayerLevel()
    {
        int lvl = 0;
        // Counts how many thresholds the experience has passed, starting at level 0. With
        // thresholds 0, 100 and 250 and experience 150, the loop passes 0 and 100 and stops at
        // 250, returning 2.
        while (this.getPlayerExp() >= GameLogic.LinkOnObj.getNeedExpForLevel(lvl))
        {
            ++lvl;
        }
        this.plLevel = lvl;
        return lvl;
    }
    //---------------------------SAVE DATA--------------------------
    public void removePlayerData()
    {
        // Wipes every PlayerPrefs key, then writes starting values: sound on, no upgrades, only
        // the first item of each kit owned, zero money, and the first-start flag.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Settings_Sound", 1);
        
        PlayerPrefs.SetInt("Impro_Damage", 0);
        PlayerPrefs.SetInt("Impro_Health", 0);
        PlayerPrefs.SetInt("Impro_Speed", 0);

        PlayerPrefs.SetInt("Kit_Damage", 1);
        PlayerPrefs.SetInt("Kit_Body", 1);
        PlayerPrefs.SetInt("Kit_Speed", 1);
        //-------------
        PlayerPrefs.SetInt("Kit_BoughtDamage1", 1);
        PlayerPrefs.SetInt("Kit_BoughtDamage2", 0);
        PlayerPrefs.SetInt("Kit_BoughtDamage3", 0);

        //-------------
        PlayerPrefs.SetInt("Kit_BoughtBody1", 1);
        PlayerPrefs.SetInt("Kit_BoughtBody2", 0);
        PlayerPrefs.SetInt("Kit_BoughtBody3", 0);

        //-------------
        PlayerPrefs.SetInt("Kit_BoughtSpeed1", 1);
        PlayerPrefs.SetInt("Kit_BoughtSpeed2", 0);
        PlayerPrefs.SetInt("Kit_BoughtSpeed3", 0);

        PlayerPrefs.SetInt("Data_Money", 0);
        PlayerPrefs.SetInt("Data_SpecMoney", 0);
        PlayerPrefs.SetInt("FirstStart", 1);
    }
    public void loadPlayerData()
    {
        // Missing upgrade keys read as 0, and missing kit keys default to 1, the first item.
        this.pImprDamage = PlayerPrefs.GetInt("Impro_Damage");
        this.pImprHealth = PlayerPrefs.GetInt("Impro_Health");
        this.pImprSpeed = PlayerPrefs.GetInt("Impro_Speed");

        this.pKitBodyType = PlayerPrefs.GetInt("Kit_Body_Type", 1);
        this.pKitBodyView = PlayerPrefs.GetInt("Kit_Body_View", 1);
        this.pKitSubstr = PlayerPrefs.GetInt("Kit_Substr", 1);
        this.pKitCore = PlayerPrefs.GetInt("Kit_Core", 1);
        int tmp = 0;
        // Three body types. For each one, the first item defaults to owned and the rest to not
        // owned when no key exists.
        for (int x=0; x<3; x++)
        {
            if (x == 0)
            {
                tmp = 1;
            }
            else
            {
                tmp = 0;
            }
            this.pBoughtBodyType[x] = (PlayerPrefs.GetInt("Kit_BoughtBodyType" + (x + 1), tmp) == 1) ? true : false;
            // The inner loop runs to 10, the widest row (cores). Each array is bounds-checked by
            // its own second dimension, so shorter rows stop at 6.
            for (int y=0; y<10;y++) {
                if (y == 0)
                {
                    tmp = 1;
                }
                else
                {
                    tmp = 0;
                }
                if (y < this.pBoughtBodyView.GetLength(1))
                {
                    // Keys use 1-based indexes. Body type 2, item 3 reads "Kit_BoughtBodyView2_3".
                    this.pBoughtBodyView[x, y] = (PlayerPrefs.GetInt("Kit_BoughtBodyView" + (x + 1) + "_" + (y + 1), tmp) == 1) ? true : false;
                }
                if (y < this.pBoughtSubstr.GetLength(1))
                {
                    this.pBoughtSubstr[x, y] = (PlayerPrefs.GetInt("Kit_BoughtSubstr" + (x + 1) + "_" + (y + 1), tmp) == 1) ? true : false;
                }
                if (y < this.pBoughtCore.GetLength(1))
                {
                    this.pBoughtCore[x, y] = (PlayerPrefs.GetInt("Kit_BoughtCore" + (x + 1) + "_" + (y + 1), tmp) == 1) ? true : false;
                }
            }
        }

        // Going through the setters also writes the values back and refreshes the shop.
        this.setPlayerMoney(PlayerPrefs.GetInt("Data_Money"));
        this.setPlayerSpecMoney(PlayerPrefs.GetInt("Data_SpecMoney"));
    }
    public void savePlayerData()
    {
        // Mirrors loadPlayerData key for key, so both must change together. Money is not saved
        // here because its setters already persist it.
        PlayerPrefs.SetInt("Impro_Damage", this.getPlayerImprove(GameLogic.IMPROVE_DAMAGE));
        PlayerPrefs.SetInt("Impro_Health", this.getPlayerImprove(GameLogic.IMPROVE_HEALTH));
        PlayerPrefs.SetInt("Impro_Speed", this.getPlayerImprove(GameLogic.IMPROVE_SPEED));

        PlayerPrefs.SetInt("Kit_Body_Type", this.getPlayerKit(GameLogic.KIT_BODY_TYPE));
        PlayerPrefs.SetInt("Kit_Body_View", this.getPlayerKit(GameLogic.KIT_BODY_VIEW));
        PlayerPrefs.SetInt("Kit_Substr", this.getPlayerKit(GameLogic.KIT_SUBSTR));
        PlayerPrefs.SetInt("Kit_Core", this.getPlayerKit(GameLogic.KIT_CORE));
        for (int x=0; x<3; x++)
        {
            PlayerPrefs.SetInt("Kit_BoughtBodyType" + (x+1), this.pBoughtBodyType[x] ? 1:0);
            for (int y=0; y<10; y++)
            {
                if (y < this.pBoughtBodyView.GetLength(1))
                {
                    PlayerPrefs.SetInt("Kit_BoughtBodyView" + (x + 1) + "_" + (y + 1), this.pBoughtBodyView[x, y] ? 1 : 0);
                }
                if (y < this.pBoughtSubstr.GetLength(1))
                {
                    PlayerPrefs.SetInt("Kit_BoughtSubstr" + (x + 1) + "_" + (y + 1), this.pBoughtSubstr[x, y] ? 1 : 0);
                }
                if (y < this.pBoughtCore.GetLength(1))
                {
                    PlayerPrefs.SetInt("Kit_BoughtCore" + (x + 1) + "_" + (y + 1), this.pBoughtCore[x, y] ? 1 : 0);
                }
            }
        }
    }
    //-------------------IMPROVES-----------------
    public void updateNickName()
    {
        // An empty or missing name shows "Player" on the label, while the edit field gets the
        // stored value, blank if none.
        if (PlayerPrefs.GetString("Data_Name").Length > 0)
        {
            GameLogic.LinkOnObj.txtPlayerNickName.text = PlayerPrefs.GetString("Data_Name");
        }
        else
        {
            GameLogic.LinkOnObj.txtPlayerNickName.text = "Player";
        }
        GameLogic.LinkOnObj.txtPlayerNickNameField.text = PlayerPrefs.GetString("Data_Name");
    }
    public void updatePlayerSkin()
    {
        // Kit numbers are 1-based, so body type 1 uses sprite index 0. The menu icon uses the last
        // form for that body type from CountFormForMonster.
        MenuInterfaceController.Link.imgMonsterIconHead.sprite = MenuInterfaceController.Link.sprMonsterHead[this.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1];
        MenuInterfaceController.Link.imgMonsterIconBody.sprite = GameLogic.LinkOnObj.SkinController.sprBody[this.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1].sprElement[All_Variables.CountFormForMonster[this.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1] - 1];
        MenuInterfaceController.Link.imgMonsterIconLegs.sprite = GameLogic.LinkOnObj.SkinController.sprSubstrB[this.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1].sprElement[All_Variables.CountFormForMonster[this.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1] - 1];
        // The same kit is applied to both the in-game creature and the menu preview.
        GameLogic.LinkOnObj.SkinController.changeSkin(this.gameObject, this.getPlayerKit(GameLogic.KIT_BODY_TYPE), this.getPlayerKit(GameLogic.KIT_BODY_VIEW), this.getPlayerKit(GameLogic.KIT_SUBSTR), this.getPlayerKit(GameLogic.KIT_CORE));
        GameLogic.LinkOnObj.SkinController.changeSkin(GameLogic.LinkOnObj.objMenuMonster, this.getPlayerKit(GameLogic.KIT_BODY_TYPE), this.getPlayerKit(GameLogic.KIT_BODY_VIEW), this.getPlayerKit(GameLogic.KIT_SUBSTR), this.getPlayerKit(GameLogic.KIT_CORE));
    }
    public void setPlayerImprove(int imType, int imLvl)
    {
        // Negative levels are rejected; unknown upgrade types are ignored.
        if (imLvl < 0)
        {
            return;
        }
        if (imType == GameLogic.IMPROVE_DAMAGE) 
        {
            this.pImprDamage = imLvl;
        }
        else if (imType == GameLogic.IMPROVE_HEALTH)
        {
            this.pImprHealth = imLvl;
        }
        else if (imType == GameLogic.IMPROVE_SPEED)
        {
            this.pImprSpeed = imLvl;
        }
    }
    public int getPlayerImprove(int imType)
    {
        if (imType == GameLogic.IMPROVE_DAMAGE)
        {
            return this.pImprDamage;
        }
        else if (imType == GameLogic.IMPROVE_HEALTH)
        {
            return this.pImprHealth;
        }
        else if (imType == GameLogic.IMPROVE_SPEED)
        {
            return this.pImprSpeed;
        }
        // -1 signals an unknown upgrade type.
        return -1;
    }
    public int getPlayerKit(int kitType)
    {
        if (kitType == GameLogic.KIT_BODY_TYPE)
        {
            return this.pKitBodyType;
        }
        else if (kitType == GameLogic.KIT_BODY_VIEW)
        {
            return this.pKitBodyView;
        }
        else if (kitType == GameLogic.KIT_SUBSTR)
        {
            return this.pKitSubstr;
        }
        else if (kitType == GameLogic.KIT_CORE)
        {
            return this.pKitCore;
        }
        // -1 signals an unknown kit type. Callers that subtract 1 and index arrays would get -2.
        return -1;
    }
    public void visualAddSpecMoney(Boolean status) {
        if (status)
        {
            // The coin effect is placed at the player's world position, using sprite index 1 for
            // special money.
            this.objAnimCoin.transform.localPosition = new Vector3(this.playerTransform.position.x, this.playerTransform.position.y, 0.1f);
            this.imgAnimCoin.sprite = this.sprAnimCoin[1];
            // Turning the object off and on again re-enables it even if it was already active, so
            // a repeated reward restarts the effect.
            this.objAnimCoin.SetActive(false);
            this.objAnimCoin.SetActive(true);
        }
        else {
            this.objAnimCoin.SetActive(false);
        }
    }
    public void visualAddMoney(Boolean status)
    {
        if (status)
        {
            this.objAnimCoin.transform.localPosition = new Vector3(this.playerTransform.position.x, this.playerTransform.position.y, 0.1f);
            // Same effect as visualAddSpecMoney, using sprite index 0 for regular money.
            this.imgAnimCoin.sprite = this.sprAnimCoin[0];
            this.objAnimCoin.SetActive(false);
            this.objAnimCoin.SetActive(true);
        }
        else
        {
            this.objAnimCoin.SetActive(false);
        }
    }
    public void giveBuff(int buffID)
    {
        // Only ids 1 to 6 are accepted.
        if ((buffID < 1) || (buffID > 6))
        {
            return;
        }
        if (buffID == 1)
        {
            // The bonus-DNA buff pays at once into money and the level accumulator; it never sets
            // a flag or timer.
            this.addPlayerMoney(All_Variables.buffBonusDNA);
            PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + All_Variables.buffBonusDNA);
            this.visualAddMoney(true);
        }
        else
        {
            // Timed buffs set their PlayerPrefs flag, which movement, eating and health read.
            // Their timer is set at index id - 1, restarting the full duration if the buff is
            // taken again.
            PlayerPrefs.SetInt("Data_Bonus_" + buffID, 1);
            this.dataBuffTimer[buffID - 1] = All_Variables.buffBonusTime;
            GameLogic.LinkOnObj.InterfController.showBuffPanel(buffID);
            SoundManager.LinkOnObj.playTakeBuff();
        }
    }
    public void updatePlayerBuffTimer()
    {
        // Runs each active-play frame from Update. Only flagged buffs count down, and the panel
        // shows the remaining fraction of the full duration.
        for (int x=1; x<=All_Variables.BUFFS_COUNT;x++)
        {
            if (PlayerPrefs.GetInt("Data_Bonus_" + x) == 1)
            {
                if (this.dataBuffTimer[x - 1] > 0)
                {
                    this.dataBuffTimer[x - 1] -= Time.deltaTime;
                    GameLogic.LinkOnObj.InterfController.setBuffDuration(x, this.dataBuffTimer[x - 1] / All_Variables.buffBonusTime);
                }
                else
                {
                    // When time runs out the flag is deleted, which switches off the buff's effect
                    // elsewhere in this class, and its panel is hidden.
                    this.dataBuffTimer[x - 1] = 0;
                    PlayerPrefs.DeleteKey("Data_Bonus_" + x);
                    GameLogic.LinkOnObj.InterfController.hideBuffPanel(x);
                }
            }
        }
    }
    public void resetAllBonus() {
        for (int x=1; x<=All_Variables.BUFFS_COUNT;x++)
        {
            // Clears every buff flag and timer at once without touching the buff panels.
            PlayerPrefs.DeleteKey("Data_Bonus_" + x);
            this.dataBuffTimer[x - 1] = 0;
        }
    }
    public int actualNeedMoneyForWinScavengerMode() {
        // The stored Scavenger target is floored at the level-1 value, so a missing key (read as
        // 0) or a lower stored number falls back to that minimum.
        int tmp = PlayerPrefs.GetInt("Temp_NeedMoneyForWinScav");
        if (tmp < All_Variables.getNeedMoneyForWinScavengerMode(1)) {
            tmp =All_Variables.getNeedMoneyForWinScavengerMode(1);
        }
        return tmp;
    }
}
