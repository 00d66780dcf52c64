/*
 * Sends gameplay events to Firebase Analytics through a static instance set in Awake.
 */
using UnityEngine;
using Firebase.Analytics;

public class AnalyticsController : MonoBehaviour
{
    public static AnalyticsController Link { get; private set; }

	// Use this for initialization
	void Awake ()
    {
        Link = this;
	}

    /// <summary>
    /// Button click analytics.
    /// </summary>
    public void buttonClick(string buttonName)
    {
        // Logs a "Button" event whose "Click" parameter carries the button name.
        FirebaseAnalytics.LogEvent("Button", "Click", buttonName);
    }

    /// <summary>
    /// LVL UP analytics
    /// </summary>
    public void levelUP(int level, int countDNA, int countSpec, int accumDNA)
    {
        // Level, current counts and accumulated DNA go out as one level-up event, with the level
        // under Firebase's standard parameter name.
        Parameter[] LevelUpParameters = {
            new Parameter(FirebaseAnalytics.ParameterLevel, level),
            new Parameter("CountDNA", countDNA),
            new Parameter("CountSpec", countSpec),
            new Parameter("AccumDNA", accumDNA)
        };

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelUp,
            LevelUpParameters
            );
    }

    public void gameMode(GameLogic.enumGameMode gMode, string status)
    {
        // The mode is sent as its enum name, paired with the caller's free-form status text.
        FirebaseAnalytics.LogEvent(
            "GameMode",
            new Parameter("PlayInGameMode", gMode.ToString()),
            new Parameter("Status", status));
    }
	
}
