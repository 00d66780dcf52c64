using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One short test for each job of the game (../shared/JOBS.md).
public class JobTests : GameTest
{
    [Fact]
    public void Job01_FirstLaunchResetsTheSaveAndASecondLaunchKeepsIt()
    {
        // A unique temp file lets the save outlive the first launch inside one test; the finally
        // deletes it even when an assertion fails.
        string path = Path.Combine(Path.GetTempPath(), "monster-" + Guid.NewGuid() + ".save");
        try
        {
            // No file exists yet, so UseFile starts from empty memory and the menu must show its
            // defaults: level 1, 0 money and the nickname "Player".
            launch(path);
            Assert.Equal(1, PlayerPrefs.GetInt("FirstStart"));
            Assert.True(logic.objInterfaces[GameLogic.INTERFACE_MENU].activeSelf);
            Assert.Equal(GameLogic.INTERFACE_MENU, logic.getGameStatus());
            Assert.Equal("Level 1", MenuInterfaceController.Link.txtLevel.text);
            Assert.Equal("0", shop.txtPlayerMoney[0].text);
            Assert.Equal("Player", logic.txtPlayerNickName.text);

            // Buys one speed improvement with one LVL point and returns to the menu; the second
            // launch clears memory and rereads the file, so pImprSpeed 1 and 0 LVL can only come
            // from the saved data.
            pl.addPlayerSpecMoney(1);
            shop.buyImpro(GameLogic.IMPROVE_SPEED);
            shop.confirmMenuAccept();
            logic.backToMenu();
            launch(path);
            Assert.Equal(1, pl.pImprSpeed);
            Assert.Equal(0, pl.getPlayerSpecMoney());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Theory]
    [InlineData(GameLogic.enumGameMode.FreeMode)]
    [InlineData(GameLogic.enumGameMode.Survive)]
    [InlineData(GameLogic.enumGameMode.Scavenger)]
    [InlineData(GameLogic.enumGameMode.Arena)]
    public void Job02_ARoundSpawnsTheField(GameLogic.enumGameMode mode)
    {
        // Health starts at 20 so that the final 100 shows that starting the round restores it.
        pl.setPlayerHealth(20);
        start(mode);
        AdditObjController addit = AdditObjController.LinkOnObj;
        Assert.True(logic.objInterfaces[GameLogic.INTERFACE_GAME].activeSelf);
        Assert.False(logic.objInterfaces[GameLogic.INTERFACE_MENU].activeSelf);
        Assert.Equal(All_Variables.GameMode_CountBot(mode), logic.objPoolEnemy.Count(o => o.activeSelf));
        Assert.Equal(All_Variables.GameMode_CountWorms(mode), addit.trsPoolBlackHoles.Count(t => t.gameObject.activeSelf));
        // Every let must lie at least 5 units from the player's start.
        Assert.All(addit.trsPoolLets, t => Assert.True(Vector3.Distance(t.position, pl.playerTransform.position) >= 5));
        // Sprite 1 is the loaded look of a buff rock; Job08 shows a touch switches it to sprite 0.
        Assert.All(addit.trsPoolBuffRock, t => Assert.Same(logic.sprBuffRock[1], t.GetComponent<SpriteRenderer>().sprite));
        Assert.All(logic.objPoolEat, o => Assert.True(o.activeSelf));
        Assert.True(logic.objPoolQuestPoints[0].gameObject.activeSelf);
        Assert.Equal(100, pl.getPlayerHealth());
    }

    [Fact]
    public void Job03_TheJoystickMovesAndTurnsTheMonster()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        Vector3 from = pl.playerTransform.position;
        // Sets Horizontal to 1 and Vertical to 0 in CnInputManager, which the player's movement
        // reads.
        logic.joystick.Push(1, 0);
        wait(1);
        Assert.True(pl.playerTransform.position.x > from.x + 3);
        // Facing right reads as a body rotation of 270 degrees, compared at one decimal place.
        Assert.Equal(270, pl.bodyTransform.eulerAngles.z, 1);
        Assert.True(AnimController.LinkOnObj.playerAnimator.enabled);

        // OnPointerUp clears every axis, so GetAxis returns 0; after one frame the position must
        // hold still for 0.5 s and the walk animator must be off.
        logic.joystick.OnPointerUp(null);
        frame();
        Vector3 stopped = pl.playerTransform.position;
        wait(0.5f);
        Assert.Equal(stopped, pl.playerTransform.position);
        Assert.False(AnimController.LinkOnObj.playerAnimator.enabled);

        logic.joystick.Push(1, 0);
        wait(8);
        // Eight seconds of pushing must end against the field edge: x lands between 24 and half
        // the world width, never past it.
        Assert.InRange(pl.playerTransform.position.x, 24, All_Variables.widthWorldField / 2);
    }

    [Fact]
    public void Job04_EatingHealsAndGivesDNA()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        // From 50 health, one food must give 55 health and 3 round DNA (Data_GotDNAperRound), and
        // the DNA counter must show "3".
        pl.setPlayerHealth(50);
        Vector3 was = food(0).position;
        touch(food(0));
        Assert.Equal(55, pl.getPlayerHealth());
        Assert.Equal(3, got);
        Assert.Equal("3", interf.txtGameAccumDNA.text);
        // Eaten food stays active and moves elsewhere, so the pool never runs dry.
        Assert.True(food(0).gameObject.activeSelf);
        Assert.NotEqual(was, food(0).position);

        pl.giveBuff(PlayerController.BUFF_MUL_DNA);
        touch(food(1));
        // With the DNA multiplier buff the next food adds 6 instead of 3: 3 + 6 = 9.
        Assert.Equal(9, got);

        logic.spawnMonsterEat(logic.objPoolEnemy[0], 1);
        // Bot 0 is sent far off so it cannot eat its own dropped food before the player does.
        bot(0).transform.position = new Vector3(30, 30, 0);
        GameObject monsterFood = logic.objPoolMonsterEat.First(o => o.activeSelf);
        float health = pl.getPlayerHealth();
        touch(monsterFood.transform);
        // Touching may reach more than one piece in that frame, so eaten is three minus the pieces
        // still active; each piece must add 100 DNA, for example 2 eaten gives 9 + 200 = 209.
        int eaten = 3 - logic.objPoolMonsterEat.Count(o => o.activeSelf);
        Assert.False(monsterFood.activeSelf);
        Assert.True(pl.getPlayerHealth() >= health + 15);
        Assert.Equal(9 + 100 * eaten, got);
    }

    [Fact]
    public void Job05_AKilledBotExplodesDropsFoodGivesExperienceAndRespawns()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        EnemyController enemy = bot(0);
        // A level 5 bot with 10 health faces angle 0 while the player waits 1.2 units below it,
        // close enough to kill it within 0.6 s.
        enemy.botLevel = 5;
        enemy.setEnemyHealth(10);
        enemy.transform.position = new Vector3(10, 10, 0);
        enemy.bodyTransform.eulerAngles = Vector3.zero;
        pl.playerTransform.position = new Vector3(10, 8.8f, 0);
        wait(0.6f);
        Assert.False(enemy.isAlive);
        Assert.True(enemy.objExplosion.activeSelf);
        // The kill either leaves monster food on the field or the player has already eaten some
        // (at least 50 DNA).
        Assert.True(logic.objPoolMonsterEat.Any(o => o.activeSelf) || got >= 50);
        // The expected result of this kill: 14 experience, level 2 and one LVL point.
        Assert.Equal(14, pl.getPlayerExp());
        Assert.Equal(2, pl.getPlayerLevel());
        Assert.Equal(1, pl.getPlayerSpecMoney());

        // The body hides 0.5 s after death, and one second later the bot is alive again with
        // health above 0.
        wait(0.5f);
        Assert.False(enemy.bodyTransform.gameObject.activeSelf);
        wait(1);
        Assert.True(enemy.isAlive);
        Assert.True(enemy.bodyTransform.gameObject.activeSelf);
        Assert.True(enemy.getEnemyHealth() > 0);
    }

    [Fact]
    public void Job06_BotsGoForFood()
    {
        // The bots are not calmed here, because they must act.
        start(GameLogic.enumGameMode.FreeMode);
        EnemyController enemy = bot(0);
        // Food 1.5 units beside bot 0 must be eaten, and so moved, within 3 s.
        food(0).position = enemy.bodyTransform.position + new Vector3(1.5f, 0, 0);
        Vector3 was = food(0).position;
        wait(3);
        Assert.NotEqual(was, food(0).position);
        Assert.NotEqual(Vector3.zero, enemy.direction);

        // A stronger bot that came near and went away leaves the pursuer's claim on the player.
        foreach (GameObject obj in logic.objPoolEnemy) obj.GetComponent<EnemyController>().enabled = false;
        // Every bot is disabled first, so only the two re-enabled below act; the pursuit claim
        // starts empty.
        pl.botThatPursuit = null;
        EnemyController chaser = bot(1), other = bot(2);
        chaser.enabled = true;
        other.botLevel = chaser.botLevel + 1;
        chaser.transform.position = new Vector3(-10, 0, 0);
        // The player is 2 units from the chaser, so after 0.6 s the chaser must hold the claim.
        pl.playerTransform.position = new Vector3(-10, 2, 0);
        wait(0.6f);
        Assert.Same(chaser, pl.botThatPursuit);
        other.enabled = true;
        // The stronger bot comes 2 units from the player, then is sent far away to (12, 0); the
        // claim must still belong to the chaser.
        other.transform.position = pl.playerTransform.position + new Vector3(0, 2, 0);
        wait(0.6f);
        other.transform.position = new Vector3(12, 0, 0);
        wait(0.6f);
        Assert.Same(chaser, pl.botThatPursuit);
    }

    [Fact]
    public void Job07_ABlackHoleSwallowsTheMonster()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        touch(AdditObjController.LinkOnObj.trsPoolBlackHoles[0]);
        Assert.True(logic.plInBlackHole);
        // Within 2.5 s the body must shrink below 0.1 scale and the round must end with the
        // black-hole reason.
        wait(2.5f);
        Assert.True(pl.bodyTransform.localScale.x < 0.1f);
        Assert.Equal(GameLogic.INTERFACE_END_GAME, logic.getGameStatus());
        Assert.Equal("Black hole has killed you!", logic.txtReasonOfDeath.text);
    }

    [Fact]
    public void Job08_ABuffRockGivesABuffAndReloads()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        Transform rock = AdditObjController.LinkOnObj.trsPoolBuffRock[0];
        int money = pl.getPlayerMoney();
        touch(rock);
        // A touched rock turns to sprite 0 and hides its first child.
        Assert.Same(logic.sprBuffRock[0], rock.GetComponent<SpriteRenderer>().sprite);
        Assert.False(rock.GetChild(0).gameObject.activeSelf);
        // Range(2, 4) checks the Data_Bonus_2 to Data_Bonus_5 flags; FirstOrDefault returns 0 when
        // none is set, which here means the rock paid DNA instead of a buff.
        int buff = Enumerable.Range(2, 4).FirstOrDefault(b => PlayerPrefs.GetInt("Data_Bonus_" + b) == 1);
        if (buff == 0)
        {
            Assert.Equal(money + All_Variables.buffBonusDNA, pl.getPlayerMoney());
        }
        else
        {
            // Buff b has its panel at index b - 1.
            Assert.True(interf.objBuffPanels[buff - 1].activeSelf);
            wait(10);
            // Half the bar remains after 10 s, and the panel must be gone by 20.5 s.
            Assert.Equal(0.5f, interf.imgBuffDuration[buff - 1].fillAmount, 1);
            wait(10.5f);
            Assert.False(interf.objBuffPanels[buff - 1].activeSelf);
        }
        // 30 s more must reload the rock to sprite 1.
        wait(30);
        Assert.Same(logic.sprBuffRock[1], rock.GetComponent<SpriteRenderer>().sprite);

        Transform other = AdditObjController.LinkOnObj.trsPoolBuffRock[1];
        money = pl.getPlayerMoney();
        // A bot touching the second rock empties it, but the player's money must not change.
        bot(0).transform.position = other.position;
        frame();
        Assert.Same(logic.sprBuffRock[0], other.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(money, pl.getPlayerMoney());
    }

    [Fact]
    public void Job09_AQuestOfFivePointsPaysAndPutsTheBotsToSleep()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        int money = pl.getPlayerMoney();
        for (int i = 0; i < 5; i++)
        {
            Transform point = logic.objPoolQuestPoints[i];
            Assert.True(point.gameObject.activeSelf);
            touch(point);
            Assert.False(point.gameObject.activeSelf);
            // The fifth point has no next point for the arrow.
            if (i == 4) break;
            Assert.True(pl.trsQuestArrow.gameObject.activeSelf);
            frame();
            Vector3 way = logic.objPoolQuestPoints[i + 1].position - pl.bodyTransform.position;
            // The arrow must point at the next quest point: atan2 gives -180..180 degrees and
            // Repeat maps it onto 0..360 like eulerAngles, so a point straight below, -90, becomes
            // 270.
            Assert.Equal(Mathf.Repeat(Mathf.Atan2(way.y, way.x) * Mathf.Rad2Deg, 360), pl.trsQuestArrow.eulerAngles.z, 0);
        }
        // Each of the first four points pays varAddMoneyForQuest and the fifth pays rewardForQuest
        // plus one LVL point.
        Assert.Equal(money + 4 * All_Variables.varAddMoneyForQuest + All_Variables.rewardForQuest, pl.getPlayerMoney());
        Assert.Equal(1, pl.getPlayerSpecMoney());
        Assert.False(pl.trsQuestArrow.gameObject.activeSelf);
        Assert.True(pl.objQuestText.activeSelf);
        // Finishing the quest replaces calmBots' 1000 with questImmobBot + 1, compared at whole
        // numbers.
        Assert.Equal(All_Variables.questImmobBot + 1, logic.tempImmobilizeBot, 0);

        // The quest text hides after 3 s while the bots sleep; 30 s later they are awake.
        wait(3);
        Assert.False(pl.objQuestText.activeSelf);
        Assert.True(bot(0).prtlSleep.activeSelf);
        wait(30);
        Assert.False(bot(0).prtlSleep.activeSelf);
        // The bots are calmed again so nothing else happens while the quest is awaited.
        calmBots();
        // In total 3 + 30 + (questDelay - 32) seconds pass after the quest, by which time the
        // first point must be back.
        wait(All_Variables.questDelay - 32);
        Assert.True(logic.objPoolQuestPoints[0].gameObject.activeSelf);
    }

    [Fact]
    public void Job10_TheTemporaryAbilitySpeedsUpThenRefills()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        logic.joystick.Push(0, 1);
        wait(1);
        // plain is one second's climb, taking the start y as 0; the boosted second must cover 1.5
        // times that, within one decimal place.
        float plain = pl.playerTransform.position.y;
        pl.useTempAbil();
        // The ability button stays disabled until the cooldown has passed, then it is enabled
        // again and its fill is back to 1.
        Assert.False(interf.btnTempAbil.interactable);
        wait(1);
        Assert.Equal(1.5f * plain, pl.playerTransform.position.y - plain, 1);
        logic.joystick.OnPointerUp(null);
        wait(All_Variables.temporalSpeedCoolDown);
        Assert.True(interf.btnTempAbil.interactable);
        Assert.Equal(1, pl.objTmpSpeedAvailable.fillAmount);
    }

    [Fact]
    public void Job11_SurvivingSixtySecondsWinsTheRoundsDNAAndThreeHundred()
    {
        start(GameLogic.enumGameMode.Survive);
        calmBots();
        // One food gives 3 DNA, so surviving the round must leave at least 3 + 300 = 303 money,
        // and the end text must show that money.
        touch(food(0));
        wait(All_Variables.durationSurviveMode);
        Assert.Equal(GameLogic.INTERFACE_END_GAME, logic.getGameStatus());
        Assert.True(pl.getPlayerMoney() >= 303);
        Assert.Equal("+" + pl.getPlayerMoney() + " DNA", interf.txtEndRoundGotDNA.text);
    }

    [Fact]
    public void Job12_ScavengerWinsAtTheDNANeededAndPaysItTwice()
    {
        start(GameLogic.enumGameMode.Scavenger);
        calmBots();
        // 203 round DNA plus 3 from the food gives 206, which must win at once and pay double: 2 *
        // 206 = 412.
        PlayerPrefs.SetInt("Data_GotDNAperRound", 203);
        touch(food(0));
        Assert.Equal(GameLogic.INTERFACE_END_GAME, logic.getGameStatus());
        Assert.Equal(2 * 206, pl.getPlayerMoney());
        Assert.Equal("You win! You get 412 DNA", logic.txtReasonOfDeath.text);
    }

    [Fact]
    public void Job13_ArenaPaysAsEatenAndOffersDoubleDNA()
    {
        start(GameLogic.enumGameMode.Arena);
        calmBots();
        touch(food(0));
        // Arena pays eaten DNA straight into money, so dying leaves it at 3 and offers the
        // double-DNA button.
        Assert.Equal(3, pl.getPlayerMoney());
        pl.setPlayerHealth(0);
        Assert.Equal(GameLogic.INTERFACE_END_GAME, logic.getGameStatus());
        Assert.Equal(3, pl.getPlayerMoney());
        Assert.True(interf.objDoubleDNAButton.activeSelf);
    }

    [Fact]
    public void Job14_RecoverThroughARewardedVideoAndOffersHideAfterTenSeconds()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        touch(logic.objPoolQuestPoints[0]);
        pl.setPlayerHealth(0);
        Assert.True(interf.objRecoverButton.activeSelf);
        // The ad stubs report a watched video at once, so one frame later the round is back on
        // with full health.
        interf.watchVideoRecover();
        frame();
        Assert.Equal(GameLogic.INTERFACE_GAME, logic.getGameStatus());
        Assert.Equal(pl.getPlayerMaxHealth(), pl.getPlayerHealth());

        // A second death shows the recover button again, and it must hide after 10.1 s.
        pl.setPlayerHealth(0);
        Assert.True(interf.objRecoverButton.activeSelf);
        wait(10.1f);
        Assert.False(interf.objRecoverButton.activeSelf);
    }

    [Fact]
    public void Job15_BackToTheMenuSavesTheData()
    {
        string path = Path.Combine(Path.GetTempPath(), "monster-" + Guid.NewGuid() + ".save");
        try
        {
            launch(path);
            start(GameLogic.enumGameMode.FreeMode);
            calmBots();
            touch(logic.objPoolQuestPoints[0]);
            // Dying after one quest point leaves 50 DNA; backToMenu must save it, and the file
            // uses PlayerPrefs.Save's tab-separated lines of type, key and value.
            pl.setPlayerHealth(0);
            logic.backToMenu();
            Assert.Equal(GameLogic.INTERFACE_MENU, logic.getGameStatus());
            Assert.True(logic.objInterfaces[GameLogic.INTERFACE_MENU].activeSelf);
            Assert.Equal("50", shop.txtPlayerMoney[0].text);
            Assert.Contains("Data_Money\t50", File.ReadAllText(path));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void Job16_AnImprovementCostsOneLVLAfterConfirming()
    {
        pl.addPlayerSpecMoney(1);
        shop.buyImpro(GameLogic.IMPROVE_HEALTH);
        // A purchase first opens the confirm menu; only confirming spends the LVL point.
        Assert.True(shop.subConfirmMenuBuy.activeSelf);
        shop.confirmMenuAccept();
        Assert.Equal(1, pl.pImprHealth);
        Assert.Equal(0, pl.getPlayerSpecMoney());
        Assert.Equal("2", shop.txtImproHealth.text);

        // With 0 LVL left, the same purchase opens the no-money menu instead and buys nothing.
        shop.buyImpro(GameLogic.IMPROVE_HEALTH);
        Assert.False(shop.subConfirmMenuBuy.activeSelf);
        Assert.True(shop.subMenuNoMoney.activeSelf);
        Assert.Equal(1, pl.pImprHealth);
    }

    [Fact]
    public void Job17_ALockedKitIsBoughtWithDNAAndDressesTheMonster()
    {
        pl.addPlayerMoney(2000);
        // Kit 2 of the body view starts locked (objKitLock[1]); choosing it asks for confirmation
        // and costs 1000 of the 2000 DNA.
        shop.switchKitUp(GameLogic.KIT_BODY_VIEW);
        Assert.True(shop.objKitLock[1].activeSelf);
        shop.changeKit(GameLogic.KIT_BODY_VIEW);
        Assert.True(shop.subConfirmMenuBuy.activeSelf);
        shop.confirmMenuAccept();
        // Indices are zero-based, so [0, 1] is form 1, kit 2, and the sprites are named "Body1_2".
        Assert.True(pl.pBoughtBodyView[0, 1]);
        Assert.Equal(1000, pl.getPlayerMoney());
        Assert.Equal(2, pl.pKitBodyView);
        Assert.False(shop.objKitLock[1].activeSelf);
        Assert.Equal("Body1_2", pl.sprBody.sprite.name);
        Assert.Equal("Body1_2", logic.menuMonsterController.sprBody.sprite.name);

        // Up then down returns the substrate to kit 1.
        shop.switchKitUp(GameLogic.KIT_SUBSTR);
        shop.switchKitDown(GameLogic.KIT_SUBSTR);
        Assert.Equal("SubstrT1_1", pl.sprSubstr[0].sprite.name);
    }

    [Fact]
    public void Job18_ANewFormIsBoughtThenChosenWithItsFirstKits()
    {
        // Money equals the form price exactly, so the purchase must leave 0 and select form 2 with
        // its kit 1.
        pl.addPlayerMoney(All_Variables.shopFormTypeCost);
        shop.changeBodyTab(1);
        Assert.True(shop.subConfirmMenuBuy.activeSelf);
        shop.confirmMenuAccept();
        Assert.True(pl.pBoughtBodyType[1]);
        Assert.Equal(0, pl.getPlayerMoney());
        Assert.Equal(2, pl.pKitBodyType);
        Assert.Equal(1, pl.pKitBodyView);
        Assert.Equal("Body2_1", pl.sprBody.sprite.name);
        Assert.False(shop.objFormLock[1].activeSelf);
    }

    [Fact]
    public void Job19_WithoutMoneyAWatchedVideoPays()
    {
        // With 0 DNA the form costs 5000, so the no-money menu offers a video worth 1000 DNA;
        // accepting it pays after one frame.
        shop.changeBodyTab(1);
        Assert.True(shop.subMenuNoMoney.activeSelf);
        Assert.Equal("5000", shop.txtNoMoneyNeed.text);
        Assert.Contains(">1000</color> DNA", ShopInterfaceController.Link.txtButWatchVideo.text);
        Assert.Contains("5000+", ShopInterfaceController.Link.txtButPurchase.text);
        shop.confirmMenuAccept();
        frame();
        Assert.Equal(1000, pl.getPlayerMoney());
        Assert.False(shop.subMenuNoMoney.activeSelf);

        // For an improvement the video pays 1 LVL; printed captures the console to prove the AdMob
        // rewarded video was shown.
        shop.buyImpro(GameLogic.IMPROVE_DAMAGE);
        Assert.Contains(">1</color> LVL", ShopInterfaceController.Link.txtButWatchVideo.text);
        Assert.Contains("[AdMob] rewarded video watched", printed(shop.confirmMenuAccept));
        frame();
        Assert.Equal(1, pl.getPlayerSpecMoney());

        pl.setPlayerSpecMoney(0);
        shop.buyImpro(GameLogic.IMPROVE_DAMAGE);
        // A further offer reads "not available", and accepting it pays nothing.
        Assert.Contains("not available", ShopInterfaceController.Link.txtButWatchVideo.text);
        shop.confirmMenuAccept();
        frame();
        Assert.Equal(0, pl.getPlayerSpecMoney());
    }

    [Fact]
    public void Job20_ExchangeLVLAndDNA()
    {
        shop.openExchangeMenu();
        shop.exchangeDNAToLVL(1);
        shop.exchangeDNAToLVL(1);
        shop.exchangeDNAToLVL(0);
        // After the three calls the cost reads 1500, the same price a single call gives below,
        // where 1500 DNA buys exactly one LVL.
        Assert.Equal("It costs: 1500", shop.txtExchCosts.text);
        shop.exchangeMenuAccept();
        // Accepting without enough DNA opens the no-money menu, which is then cancelled.
        Assert.True(shop.subMenuNoMoney.activeSelf);
        shop.confirmMenuCancel();

        pl.addPlayerMoney(1500);
        shop.openExchangeMenu();
        shop.exchangeDNAToLVL(1);
        shop.exchangeMenuAccept();
        Assert.Equal(0, pl.getPlayerMoney());
        Assert.Equal(1, pl.getPlayerSpecMoney());
        Assert.False(shop.subMenuExchange.activeSelf);

        shop.openExchangeMenu();
        // The reverse trade costs 1 LVL and pays 1000 DNA.
        shop.exchangeLVLToDNA(1);
        Assert.Equal("It costs: 1", shop.txtExchCosts.text);
        shop.exchangeMenuAccept();
        Assert.Equal(1000, pl.getPlayerMoney());
        Assert.Equal(0, pl.getPlayerSpecMoney());

        shop.openExchangeMenu();
        shop.exchangeLVLToDNA(1);
        // Cancelling closes the menu without trading.
        shop.exchangeMenuCancel();
        Assert.False(shop.subMenuExchange.activeSelf);
        Assert.Equal(1000, pl.getPlayerMoney());
    }

    [Fact]
    public void Job21_TheNicknameIsSavedAndShown()
    {
        MenuInterfaceController.Link.saveNickName("Grim");
        Assert.Equal("Grim", logic.txtPlayerNickName.text);
        Assert.Equal("Grim", PlayerPrefs.GetString("Data_Name"));
        // An empty nickname shows "Player".
        MenuInterfaceController.Link.saveNickName("");
        Assert.Equal("Player", logic.txtPlayerNickName.text);
    }

    [Fact]
    public void Job22_EveryTenthPurchaseShowsAnInterstitialFromTheNextNetwork()
    {
        pl.addPlayerSpecMoney(30);
        string log = printed(() =>
        {
            // Thirty confirmed improvements; the "ninth" marker proves no interstitial shows
            // before the tenth, and a wait of 2.1 s follows each tenth.
            for (int i = 1; i <= 30; i++)
            {
                shop.buyImpro(GameLogic.IMPROVE_DAMAGE);
                shop.confirmMenuAccept();
                if (i == 9) Console.WriteLine("ninth");
                if (i % 10 == 0) wait(2.1f);
            }
        });
        int ninth = log.IndexOf("ninth"), appLovin = log.IndexOf("[AppLovin] interstitial"),
            unity = log.IndexOf("[Unity Ads] video"), adMob = log.IndexOf("[AdMob] interstitial");
        // The interstitials must rotate AppLovin, then Unity Ads, then AdMob, in that order; the
        // log is the failure message.
        Assert.True(ninth < appLovin && appLovin < unity && unity < adMob, log);
    }

    [Fact]
    public void Job23_AnalyticsLogsLevelUpVictoryExchangeAndWatchedVideo()
    {
        // 10 experience from level 1 must log level_up with level 2, in the stub's
        // name(parameters) format.
        pl.addPlayerExp(10);
        Assert.True(logged("level_up(level=2"));
        shop.openExchangeMenu();
        Assert.True(logged("Button(Click=Open Exchange Menu)"));
        shop.changeBodyTab(1);
        // With no money the form's no-money menu plays the video, logged as a DNA ad watched.
        shop.confirmMenuAccept();
        frame();
        Assert.True(logged("Button(Click=[DNA] Watched ADS)"));
        start(GameLogic.enumGameMode.Scavenger);
        calmBots();
        // Setting round DNA to exactly the amount needed makes the next food win Scavenger.
        PlayerPrefs.SetInt("Data_GotDNAperRound", pl.actualNeedMoneyForWinScavengerMode());
        touch(food(0));
        Assert.True(logged("GameMode(PlayInGameMode=Scavenger, Status=victory)"));
    }

    [Fact]
    public void Job24_SkinsDressThePlayerTheMenuMonsterAndTheBots()
    {
        // The default skins are form 1, kit 1 on the player and the menu monster.
        Assert.Equal("Body1_1", pl.sprBody.sprite.name);
        Assert.Equal("Body1_1", logic.menuMonsterController.sprBody.sprite.name);
        Assert.Equal("Head1", MenuInterfaceController.Link.imgMonsterIconHead.sprite.name);
        start(GameLogic.enumGameMode.Survive);
        foreach (GameObject obj in logic.objPoolEnemy)
        {
            EnemyController enemy = obj.GetComponent<EnemyController>();
            // Each bot wears the SkinController sprite for its 1-based form and view.
            Assert.Same(logic.SkinController.sprBody[enemy.enemyKitBodyType - 1].sprElement[enemy.enemyKitView - 1], enemy.sprBody.sprite);
        }
    }

    [Fact]
    public void Job25_LetsWatchTheMonsterAndBlackHolesSpin()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        Transform let = AdditObjController.LinkOnObj.trsPoolLets[0];
        // The player stands 2.5 units right of the let; after two frames the eyes must read 145
        // degrees.
        pl.playerTransform.position = let.position + new Vector3(2.5f, 0, 0);
        frame();
        frame();
        Assert.Equal(145, let.GetComponent<LetLogic>().trsEyes.eulerAngles.z, 0);

        Transform hole = AdditObjController.LinkOnObj.trsPoolBlackHoles[0];
        float angle = hole.eulerAngles.z;
        wait(1);
        // A black hole turns -50 degrees a second, wrapped to 0..360: from 20 it ends at 330.
        Assert.Equal(Mathf.Repeat(angle - 50, 360), hole.eulerAngles.z, 0);
    }

    [Fact]
    public void Job26_SoundsPlayOnlyWhileSoundIsOn()
    {
        start(GameLogic.enumGameMode.FreeMode);
        calmBots();
        AudioSource source = SoundManager.LinkOnObj.sourceSound;
        // Eating plays the "eat" clip.
        touch(food(0));
        Assert.True(source.isPlaying);
        Assert.Equal("eat", source.clip.name);

        // With sound off, the quest clip is set but does not play.
        PlayerPrefs.SetInt("Settings_Sound", 0);
        wait(1);
        touch(logic.objPoolQuestPoints[0]);
        Assert.Equal("quest", source.clip.name);
        Assert.False(source.isPlaying);

        PlayerPrefs.SetInt("Settings_Sound", 1);
        // Sound back on and bots awake: within two bot sound delays some bot must hold one of the
        // random monster clips.
        logic.tempImmobilizeBot = 0;
        wait(2 * All_Variables.botDelayRandSound);
        Assert.Contains(logic.objPoolEnemy, o => SoundManager.LinkOnObj.audioRandMonster.Contains(o.GetComponent<EnemyController>().audioSound.clip));
    }

    [Fact]
    public void Job27_KillPartsAreShownOrHidden()
    {
        AdditObjController addit = AdditObjController.LinkOnObj;
        addit.changeKillerPartStatus(0, false);
        Assert.False(addit.trsPoolKillParts[0].gameObject.activeSelf);
        addit.changeKillerPartStatus(0, true);
        Assert.True(addit.trsPoolKillParts[0].gameObject.activeSelf);
        // Index KillPartCount is one past the last part and must change none of them.
        addit.changeKillerPartStatus(GameScene.KillPartCount, false);
        Assert.All(addit.trsPoolKillParts, t => Assert.True(t.gameObject.activeSelf));
    }
}
