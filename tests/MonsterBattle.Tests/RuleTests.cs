/*
 * Tests of game rules, each starting a round through the GameTest helpers and then checking the
 * player, bots, shop, ads and interface. The fight helper places one bot and the monster against
 * each other so damage can be read as health lost. Other tests push state directly, such as
 * PlayerPrefs experience, session time, buffs or video callbacks, then assert on the numbers and
 * texts the game shows. Several tests call start more than once, which begins a fresh round in
 * another mode.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : GameTest
{
    // A bot at (10, 10) facing botAngle, the monster touching it from below facing playerAngle, until the first blow.
    void fight(float botAngle, float playerAngle, out float playerLost, out float botLost, Action afterStart = null)
    {
        start(GameLogic.enumGameMode.FreeMode);
        // The hook runs after start so whatever it sets up applies to the round being fought.
        if (afterStart != null) afterStart();
        // Deactivating the food pool keeps eating out of the measured health losses.
        foreach (GameObject obj in logic.objPoolEat) obj.SetActive(false);
        EnemyController enemy = bot(0);
        // A disabled Unity component gets no Update calls, so the bot's own logic cannot move it
        // from the placed position.
        enemy.enabled = false;
        enemy.setEnemyMaxHealth(1000);
        // Health 500 of 1000 lets the bot take a blow without dying, and makes its loss simply 500
        // minus what remains.
        enemy.setEnemyHealth(500);
        enemy.transform.position = new Vector3(10, 10, 0);
        enemy.bodyTransform.eulerAngles = new Vector3(0, 0, botAngle);
        // The monster sits 1.2 units straight below the bot, close enough to touch it.
        pl.playerTransform.position = new Vector3(10, 8.8f, 0);
        // The stored angle is 90 more than the facing used here, so a playerAngle of 0 is written
        // as 90.
        pl.oldAngleRoatate = playerAngle + 90;
        wait(0.7f);
        // The player is measured against 100, so this assumes a fresh round starts at full health
        // of 100.
        playerLost = 100 - pl.getPlayerHealth();
        botLost = 500 - enemy.getEnemyHealth();
    }

    [Theory]
    [InlineData(180, 0, 15, 15)]
    [InlineData(180, 180, 15, 0)]
    [InlineData(0, 0, 0, 15)]
    public void DamageGoesByTheAngleOfTheMeeting(float botAngle, float playerAngle, float expectPlayerLost, float expectBotLost)
    {
        float playerLost, botLost;
        fight(botAngle, playerAngle, out playerLost, out botLost);
        Assert.Equal(expectPlayerLost, playerLost, 2);
        Assert.Equal(expectBotLost, botLost, 2);
    }

    [Fact]
    public void DamageGrowsWithTheImprovementAndTheDamageBuff()
    {
        pl.setPlayerImprove(GameLogic.IMPROVE_DAMAGE, 10);
        float playerLost, botLost;
        fight(0, 0, out playerLost, out botLost, () => pl.giveBuff(PlayerController.BUFF_INC_DAMAGE));
        // Ten damage improvements at 5% each, doubled by the buff: 2 × 15 × 1.05^10 ≈ 48.87.
        Assert.Equal(2 * 15 * Math.Pow(1.05, 10), botLost, 2);
    }

    [Fact]
    public void SleepingBotsDoNoHarm()
    {
        // Set before fight, so it is in place when the round starts; the 180/180 meeting that
        // normally costs the player 15 now costs nothing.
        logic.tempImmobilizeBot = 10;
        float playerLost, botLost;
        fight(180, 180, out playerLost, out botLost);
        Assert.Equal(0, playerLost);
        Assert.Equal(15, botLost, 2);
    }

    [Fact]
    public void ExperienceForABotGoesByItsLevelAndOnlyThePlayerEarnsIt()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        bot(0).botLevel = 3;
        // A level 3 bot killed with 1 as the second argument gives the player 7 experience, still
        // level 1.
        bot(0).setEnemyHealth(-1, 1);
        Assert.Equal(7, pl.getPlayerExp());
        Assert.Equal(1, pl.getPlayerLevel());

        // 360 experience reads as level 7; a level 2 bot then adds just 2.
        PlayerPrefs.SetInt("Data_Exp", 360);
        Assert.Equal(7, pl.getPlayerLevel());
        bot(1).botLevel = 2;
        bot(1).setEnemyHealth(-1, 1);
        Assert.Equal(362, pl.getPlayerExp());

        bot(2).botLevel = 9;
        // With -1 as the second argument the bot dies but no experience is credited.
        bot(2).setEnemyHealth(-1, -1);
        Assert.False(bot(2).isAlive);
        Assert.Equal(362, pl.getPlayerExp());
    }

    [Fact]
    public void BotsChaseWeakerAndFleeStrongerByLevel()
    {
        start(GameLogic.enumGameMode.FreeMode);
        EnemyController a = bot(0), b = bot(1);
        a.botLevel = 1;
        b.botLevel = 4;
        // Equal levels give 0; a stronger other bot gives 2, and whoBotIsStronger gives 2 when the
        // second is stronger, 1 when the first is.
        Assert.Equal(0, a.playerOrBotStronger(a));
        Assert.Equal(2, a.playerOrBotStronger(b));
        Assert.Equal(2, a.whoBotIsStronger(a, b));
        Assert.Equal(1, b.whoBotIsStronger(b, a));
        PlayerPrefs.SetInt("Data_Exp", 360);
        // The result is discarded; the call is made before the comparison that follows depends on
        // the player's level under the new experience.
        pl.getPlayerLevel();
        Assert.Equal(1, b.playerOrBotStronger(b));
    }

    [Fact]
    public void TheScavengerNeedsMoreDNAAtHigherLevels()
    {
        start(GameLogic.enumGameMode.Scavenger);
        // At 0 experience the target is 205 DNA, shown as collected/target; with 40 experience it
        // rises to 215.
        Assert.Equal(205, pl.actualNeedMoneyForWinScavengerMode());
        Assert.Equal("0/205", interf.txtGameAccumDNA.text);
        PlayerPrefs.SetInt("Data_Exp", 40);
        start(GameLogic.enumGameMode.Scavenger);
        Assert.Equal(215, pl.actualNeedMoneyForWinScavengerMode());
    }

    [Fact]
    public void ShopCostsGrowWithTheFormAndTheKit()
    {
        pl.pBoughtBodyType[2] = true;
        shop.changeBodyTab(2);
        shop.switchKitUp(GameLogic.KIT_CORE);
        shop.switchKitUp(GameLogic.KIT_CORE);
        pl.addPlayerMoney(100000);
        shop.changeKit(GameLogic.KIT_CORE);
        // Form 3 after two kit steps costs three kit prices plus 500.
        Assert.Equal("" + (3 * All_Variables.shopKitCost + 500), shop.subConfirmCost.text);
        shop.confirmMenuCancel();
        shop.changeBodyTab(1);
        Assert.Equal("" + All_Variables.shopFormTypeCost, shop.subConfirmCost.text);
        // Cancelling the confirmation leaves the kit counter at 3 from the two steps up.
        Assert.Equal(3, pl.pKitBodyType);
    }

    [Fact]
    public void WatchedVideosPayLessWithinTheHour()
    {
        string[] offers = new string[3];
        for (int i = 0; i < 3; i++)
        {
            shop.changeBodyTab(2);
            offers[i] = ShopInterfaceController.Link.txtButWatchVideo.text;
            shop.confirmMenuAccept();
            // A frame passes between offers so each accepted video is processed before the next
            // offer is read.
            frame();
        }
        Assert.Contains(">1000</color>", offers[0]);
        Assert.Contains(">500</color>", offers[1]);
        Assert.Contains(">150</color>", offers[2]);
        // Successive offers pay 1000, 500 and 150, totalling 1650.
        Assert.Equal(1650, pl.getPlayerMoney());
    }

    [Fact]
    public void DisabledAdsStayOffForTheirPeriodAcrossLaunches()
    {
        // A unique temporary save path keeps runs apart; it is deleted in finally even when an
        // assertion fails.
        string path = Path.Combine(Path.GetTempPath(), "monster-" + Guid.NewGuid() + ".save");
        try
        {
            // Returns what ten speed upgrades print, funded by 10 special money, so the output can
            // be searched for an interstitial.
            Func<string> tenPurchases = () => printed(() =>
            {
                pl.addPlayerSpecMoney(10);
                for (int i = 0; i < 10; i++)
                {
                    shop.buyImpro(GameLogic.IMPROVE_SPEED);
                    shop.confirmMenuAccept();
                }
            });
            launch(path);
            AdsManager.Instance.DisableAds(AdsManager.AdType.ALL, AdsManager.PeriodType.Day);
            // A day-long disable must survive a relaunch from the same save: no banner, no
            // interstitial.
            string banner = printed(() => launch(path));
            Assert.DoesNotContain("banner", banner);
            Assert.DoesNotContain("interstitial", tenPurchases());

            AdsManager.Instance.EnabledAds(AdsManager.AdType.Interstitial);
            Assert.Contains("interstitial", tenPurchases());

            // A session-long disable ends at the next launch, so both ads return.
            AdsManager.Instance.DisableAds(AdsManager.AdType.ALL, AdsManager.PeriodType.Session);
            Assert.Contains("banner", printed(() => launch(path)));
            Assert.Contains("interstitial", tenPurchases());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void GodModeHoldsHealthUntilItsBuffRunsOut()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        pl.giveBuff(PlayerController.BUFF_GODMODE);
        // Buff panels are indexed by buff id minus one.
        Assert.True(interf.objBuffPanels[PlayerController.BUFF_GODMODE - 1].activeSelf);
        pl.setPlayerHealth(10);
        // Under god mode setting health to 10 leaves it at 100; after the buff time it sticks.
        Assert.Equal(100, pl.getPlayerHealth());
        wait(All_Variables.buffBonusTime + 0.1f);
        Assert.False(interf.objBuffPanels[PlayerController.BUFF_GODMODE - 1].activeSelf);
        pl.setPlayerHealth(10);
        Assert.Equal(10, pl.getPlayerHealth());
    }

    [Theory]
    [InlineData(1, 15, 15)]
    [InlineData(2, 0, 15)]
    [InlineData(3, 15, 22.5f)]
    public void TheTemporaryAbilityGoesByTheForm(int form, float expectPlayerLost, float expectBotLost)
    {
        // Forms are numbered from 1 here while the bought array and tabs count from 0.
        pl.pBoughtBodyType[form - 1] = true;
        shop.changeBodyTab(form - 1);
        float playerLost, botLost;
        fight(180, 0, out playerLost, out botLost, pl.useTempAbil);
        Assert.Equal(expectPlayerLost, playerLost, 2);
        Assert.Equal(expectBotLost, botLost, 2);
    }

    [Fact]
    public void DeathEndsTheRoundByMode()
    {
        start(GameLogic.enumGameMode.FreeMode);
        pl.OnPlayerDeath("Enemies have got you!");
        Assert.Equal("Enemies have got you!", logic.txtReasonOfDeath.text);
        start(GameLogic.enumGameMode.Survive);
        pl.OnPlayerDeath("Enemies have got you!");
        // Free mode shows the given reason, while Survive replaces it and pays no DNA.
        Assert.Equal("You lost! You get 0 DNA for this round", logic.txtReasonOfDeath.text);
        Assert.Equal(0, pl.getPlayerMoney());
    }

    [Fact]
    public void AScavengerRecoversOnItsOwnUntilTooLateThenTimeRunsOut()
    {
        start(GameLogic.enumGameMode.Scavenger);
        calmBots();
        pl.OnPlayerDeath("Enemies have got you!");
        Assert.True(interf.objDiedScavenger.activeSelf);
        Assert.True(logic.objInterfaces[GameLogic.INTERFACE_GAME].activeSelf);
        // The death panel shows over the running game, then after the auto-recover time the round
        // simply resumes.
        wait(All_Variables.scavengerAutoRecoverTime + 0.2f);
        Assert.False(interf.objDiedScavenger.activeSelf);
        Assert.Equal(GameLogic.INTERFACE_GAME, logic.getGameStatus());

        // Waiting out the rest of the mode's duration ends the round as a loss.
        wait(All_Variables.durationScavengerMode - logic.sessionTime + 0.1f);
        Assert.Equal(GameLogic.INTERFACE_END_GAME, logic.getGameStatus());
        Assert.Equal("You lost! You get 0 DNA for this round", logic.txtReasonOfDeath.text);
    }

    [Fact]
    public void RecoveredFromABlackHoleTheMonsterPlaysOn()
    {
        start(GameLogic.enumGameMode.Survive);
        calmBots();
        touch(AdditObjController.LinkOnObj.trsPoolBlackHoles[0], 1.5f);
        wait(2.5f);
        Assert.True(interf.objRecoverButton.activeSelf);
        interf.watchVideoRecover();
        wait(4);
        Assert.Equal(GameLogic.INTERFACE_GAME, logic.getGameStatus());
        // After the black hole and a recovery video, the round goes on at full health.
        Assert.Equal(pl.getPlayerMaxHealth(), pl.getPlayerHealth());
    }

    [Fact]
    public void EndScreenOffersPayTheRoundsDNAOnce()
    {
        start(GameLogic.enumGameMode.Arena);
        calmBots();
        touch(food(0));
        pl.setPlayerHealth(0);
        interf.watchVideoDoubleDNA();
        frame();
        // One food gave 3 DNA; the double-DNA video pays 6, then hides its button.
        Assert.Equal(6, pl.getPlayerMoney());
        Assert.False(interf.objDoubleDNAButton.activeSelf);

        start(GameLogic.enumGameMode.Scavenger);
        calmBots();
        touch(food(0));
        // Pushing session time to 2 seconds before the end puts the round where the save-DNA offer
        // appears.
        logic.sessionTime = All_Variables.durationScavengerMode - 2;
        pl.setPlayerHealth(0);
        Assert.True(interf.objScavSaveDNAButton.activeSelf);
        interf.watchVideoSaveScavDNA();
        frame();
        // The saved 3 DNA add to the earlier 6, making 9.
        Assert.Equal(9, pl.getPlayerMoney());
        Assert.Equal("+3 DNA", interf.txtEndRoundGotDNA.text);
    }
}
