/*
 * Plays the game's short sound effects through one shared AudioSource, which other scripts reach
 * through the static LinkOnObj that Awake sets. Each public play method hands its
 * inspector-assigned clip to playSound. playSound always puts that clip on the source, so each
 * call replaces the previous clip. It starts playback only when the sound setting saved in
 * PlayerPrefs is on.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager LinkOnObj { get; private set; }

    public AudioSource sourceSound;

    [Header("Monsters")]
    public AudioClip[] audioRandMonster;
    public AudioClip audioMonsterExplode;
    public AudioClip audioMonsterAttack;

    [Header("Game")]
    public AudioClip audioQuestCompleted;
    public AudioClip audioEat;
    public AudioClip audioLevelUP;
    public AudioClip audioTakeBuff;

    [Header("Shop")]
    public AudioClip audioButtonClick;
    public AudioClip audioShopBuy;

    void Awake()
    {
        LinkOnObj = this;
    }

    public void playQuestCompleted() { playSound(audioQuestCompleted); }

    public void playEatSound() { playSound(audioEat); }

    public void playLevelUP() { playSound(audioLevelUP); }

    public void playTakeBuff() { playSound(audioTakeBuff); }

    public void playButtonClick() { playSound(audioButtonClick); }

    public void playShopBuy() { playSound(audioShopBuy); }

    public void playMonsterAttack() { playSound(audioMonsterAttack); }

    //клип ставим всегда (его длину читают боты), играем только со включенным звуком
    private void playSound(AudioClip clip)
    {
        sourceSound.clip = clip;
        // GetInt returns 0 for a key that was never saved, so sound stays silent until a value of
        // exactly 1 has been stored.
        if (PlayerPrefs.GetInt("Settings_Sound") == 1)
        {
            sourceSound.Play();
        }
    }
}
