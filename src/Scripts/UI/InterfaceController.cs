/*
 * Drives the in-round HUD and the end-of-round panel: the player and enemy health bars, the DNA
 * counter, the buff panels with their duration fills, and three reward-video offer buttons. Other
 * scripts push values in through the update and show methods. The only state this class runs
 * itself is three public countdowns. Update lowers each one every frame and hides its button when
 * it reaches zero. Both DNA video offers pay through payRoundDNA, which reads the round's DNA from
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterfaceController : MonoBehaviour
{
    [Header("Game")]
    public Image imgHealthBar;
    public Text txtHealth;
    public Text txtGameAccumDNA;
    public Button btnTempAbil;
    public GameObject[] objBuffPanels;	//по номеру баффа - 1
    public Image[] imgBuffDuration;

    [Header("End game")]
    public Text txtEndRoundGotDNA;
    public Text txtDiedScavenger;
    public GameObject objDiedScavenger;
    public GameObject objRecoverButton;
    public GameObject objDoubleDNAButton;
    public GameObject objScavSaveDNAButton;

    [HideInInspector]
    public float timerToHideRecoverBut;
    [HideInInspector]
    public float timerToHideScavSaveBut;
    [HideInInspector]
    public float timerToHideDoubleDNABut;

    void Update()
    {
        timerToHideRecoverBut = hideButtonByTimer(objRecoverButton, timerToHideRecoverBut);
        timerToHideScavSaveBut = hideButtonByTimer(objScavSaveDNAButton, timerToHideScavSaveBut);
        timerToHideDoubleDNABut = hideButtonByTimer(objDoubleDNAButton, timerToHideDoubleDNABut);
    }

    /// <summary>
    /// A timer at or below zero returns 0 and leaves the button as it is, so an unstarted timer
    /// does nothing. A positive timer counts down and hides the button on the frame it crosses
    /// zero. For example, 0.05 with a deltaTime of 0.1 becomes -0.05 and the button is hidden; on
    /// the next frame the timer returns 0.
    /// </summary>
    private float hideButtonByTimer(GameObject objButton, float timer)
    {
        if (timer <= 0)
        {
            return 0;
        }
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            objButton.SetActive(false);
        }
        return timer;
    }

    //-------------------------------------HEALTH----------------------
    public void updateHealthBar()
    {
        PlayerController pl = GameLogic.LinkOnObj.plController;
        // The guard avoids dividing by a zero maximum. Clamp01 keeps overheal inside the bar, so
        // 150 of 100 shows full. The text truncates, so 99.7 health shows as 99.
        imgHealthBar.fillAmount = pl.getPlayerMaxHealth() > 0 ? Mathf.Clamp01(pl.getPlayerHealth() / pl.getPlayerMaxHealth()) : 0;
        txtHealth.text = (int)pl.getPlayerHealth() + "/" + (int)pl.getPlayerMaxHealth();
    }

    public void updateHealthBar(EnemyController EC)
    {
        float share = EC.getEnemyMaxHealth() > 0 ? Mathf.Clamp01(EC.getEnemyHealth() / EC.getEnemyMaxHealth()) : 0;
        // The enemy bar shrinks by scaling its transform's x, not by an Image fill.
        EC.trsHealthBar.localScale = new Vector3(share, 1, 1);
        EC.txtBarName.text = "LVL " + EC.getEnemyLevel();
    }

    //-------------------------------------DNA----------------------
    public void updateGameAccumDNA()
    {
        int gotDNA = PlayerPrefs.GetInt("Data_GotDNAperRound");
        if (GameLogic.LinkOnObj.getGameMode() == GameLogic.enumGameMode.Scavenger)
        {
            // Scavenger mode shows progress as collected over needed, for example 40/100.
            txtGameAccumDNA.text = gotDNA + "/" + GameLogic.LinkOnObj.plController.actualNeedMoneyForWinScavengerMode();
        }
        else
        {
            txtGameAccumDNA.text = "" + gotDNA;
        }
    }

    public void showEndRoundGotDNA(int gotDNA)
    {
        txtEndRoundGotDNA.text = "+" + gotDNA + " DNA";
    }

    //-------------------------------------BUFFS----------------------
    public void showBuffPanel(int buffID)
    {
        // IDs start at 1, so buff 1 uses slot 0. An ID of 0 or above the array size throws
        // IndexOutOfRangeException.
        objBuffPanels[buffID - 1].SetActive(true);
        imgBuffDuration[buffID - 1].fillAmount = 1;
    }

    public void setBuffDuration(int buffID, float share)
    {
        imgBuffDuration[buffID - 1].fillAmount = share;
    }

    public void hideBuffPanel(int buffID)
    {
        objBuffPanels[buffID - 1].SetActive(false);
    }

    //-------------------------------------OFFERS FOR VIDEO----------------------
    public void watchVideoRecover()
    {
        // The offer is hidden before the video is requested, so it cannot be pressed again while
        // the video is pending.
        objRecoverButton.SetActive(false);
        AdsManager.Instance.ShowRewardedVideo(GameLogic.LinkOnObj.recoverGame);
    }

    public void watchVideoDoubleDNA()
    {
        objDoubleDNAButton.SetActive(false);
        AdsManager.Instance.ShowRewardedVideo(payRoundDNA);
    }

    public void watchVideoSaveScavDNA()
    {
        objScavSaveDNAButton.SetActive(false);
        AdsManager.Instance.ShowRewardedVideo(payRoundDNA);
    }

    /// <summary>
    /// Both DNA offers add the round's saved DNA once more and show that same amount as the
    /// end-of-round gain.
    /// </summary>
    private void payRoundDNA()
    {
        int gotDNA = PlayerPrefs.GetInt("Data_GotDNAperRound");
        GameLogic.LinkOnObj.plController.addPlayerMoney(gotDNA);
        showEndRoundGotDNA(gotDNA);
    }
}
