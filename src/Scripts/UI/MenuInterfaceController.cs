/*
 * Updates the main menu's level display and saves the nickname; other scripts reach it through the
 * static Link set in Awake. The level bar fills by the player's progress between the previous
 * level's experience threshold and the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInterfaceController : MonoBehaviour
{
    public static MenuInterfaceController Link { get; private set; }

    public GameObject subMenuPurchase;

    [Header("Monster icon")]
    public Image imgMonsterIconHead;
    public Image imgMonsterIconBody;
    public Image imgMonsterIconLegs;
    public Sprite[] sprMonsterHead;

    [Header("Level")]
    public Text txtLevel;
    public Image imgLevelProgress;

    void Awake()
    {
        Link = this;
    }

    public void updateLevelProgress()
    {
        int lvl = GameLogic.LinkOnObj.plController.getPlayerLevel();
        int expFrom = GameLogic.LinkOnObj.getNeedExpForLevel(lvl - 1);
        int expTo = GameLogic.LinkOnObj.getNeedExpForLevel(lvl);
        txtLevel.text = "Level " + lvl;
        // With thresholds of 100 and 250 and 175 experience, the bar fills (175 - 100) / 150 =
        // 0.5.
        imgLevelProgress.fillAmount = (float)(GameLogic.LinkOnObj.plController.getPlayerExp() - expFrom) / (expTo - expFrom);
    }

    //конец редактирования поля ника
    public void saveNickName(string nickName)
    {
        PlayerPrefs.SetString("Data_Name", nickName);
        GameLogic.LinkOnObj.plController.updateNickName();
    }
}
