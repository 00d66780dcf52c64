using System;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a new launch with an empty save, the scene from the start's own code, frames of the stand-in engine.
public abstract class GameTest
{
    protected GameLogic logic { get { return GameLogic.LinkOnObj; } }
    protected PlayerController pl { get { return GameLogic.LinkOnObj.plController; } }
    protected ShopController shop { get { return GameLogic.LinkOnObj.shopController; } }
    protected InterfaceController interf { get { return GameLogic.LinkOnObj.InterfController; } }

    /// <summary>
    /// Tests share static state (the game's links, PlayerPrefs, loggedEvents), which is why
    /// parallel runs are turned off.
    /// </summary>
    protected GameTest()
    {
        launch(null);
        // Launching logs events too; clearing after it leaves only a test's own events for
        // logged().
        FirebaseAnalytics.loggedEvents.Clear();
    }

    protected void launch(string saveFile)
    {
        PlayerPrefs.UseFile(saveFile);
        // A fixed seed places the field the same way on every launch, so tests that depend on
        // positions repeat.
        UnityEngine.Random.InitState(5);
        GameScene.Build();
        frame();
    }

    protected void frame() { Engine.Step(Program.FrameTime); }

    protected void wait(float seconds) { Program.Wait(seconds); }

    protected void start(GameLogic.enumGameMode mode) { logic.startGame((int)mode); }

    // The bots sleep (as after a quest), so that only what a test sets up happens.
    protected void calmBots() { logic.tempImmobilizeBot = 1000; frame(); }

    // Moves the monster onto the object; the next frame's contacts follow.
    protected void touch(Transform target, float offsetY = 0)
    {
        pl.playerTransform.position = target.position + new Vector3(0, offsetY, 0);
        frame();
    }

    protected EnemyController bot(int index) { return logic.objPoolEnemy[index].GetComponent<EnemyController>(); }

    /// <summary>
    /// The round's DNA is read from the save, where the game keeps it during a round.
    /// </summary>
    protected int got { get { return PlayerPrefs.GetInt("Data_GotDNAperRound"); } }

    protected bool logged(string start) { return FirebaseAnalytics.loggedEvents.Any(e => e.StartsWith(start)); }

    protected static string printed(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Console.Out is put back even when the action throws, so later output is not captured.
        try { action(); } finally { Console.SetOut(old); }
        return output.ToString();
    }

    protected Transform food(int index) { return logic.objPoolEat[index].transform; }
}
