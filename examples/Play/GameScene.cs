// The scene that Unity would load, built in code: the game's objects with their inspector values, blank
// placeholder art and sounds. The tests build their scenes with it too.
using System;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public static class GameScene
{
    /// <summary>
    /// Pool sizes: buildPools creates exactly this many objects of each kind, and
    /// GameLogic.startGame switches on only the first All_Variables.GameMode_CountBot(mode) of the
    /// BotCount bots, turning the rest off.
    /// </summary>
    public const int BotCount = 20, FoodCount = 60, MonsterFoodCount = 30, QuestPointCount = 5;
    public const int BlackHoleCount = 4, LetCount = 4, BuffRockCount = 5, KillPartCount = 4;

    /// <summary>
    /// Set by each Build before any helper that parents to it runs; panel, buildPlayer and
    /// buildMenuMonster put their objects under whichever canvas the latest Build made.
    /// </summary>
    static Transform canvas;

    // A new process: forgets the old scene and the singletons that outlive scenes, then builds and wakes the new one.
    public static GameObject Build()
    {
        Engine.Reset();
        AdsManager.Instance = null;
        GameObject scene = new GameObject("Scene");
        // Built inactive so that no controller wakes on half-wired fields. GameLogic.Start, for
        // one, sizes its reload timers from AdditObjController's buff-rock pool, which only exists
        // after buildPools. Activating at the end wakes everything with every reference already
        // set.
        scene.SetActive(false);
        // Made first, because panel and the other canvas helpers read the static canvas field.
        canvas = make("Canvas", scene.transform).transform;

        GameObject controllers = make("Controllers", scene.transform);
        GameLogic logic = controllers.AddComponent<GameLogic>();
        AdditObjController addit = controllers.AddComponent<AdditObjController>();
        AnimController anim = controllers.AddComponent<AnimController>();
        SkinController skin = controllers.AddComponent<SkinController>();
        SoundManager sound = controllers.AddComponent<SoundManager>();
        controllers.AddComponent<AnalyticsController>();
        AdsManager ads = controllers.AddComponent<AdsManager>();
        ShopController shop = controllers.AddComponent<ShopController>();
        InterfaceController interf = controllers.AddComponent<InterfaceController>();
        MenuInterfaceController menu = controllers.AddComponent<MenuInterfaceController>();
        ShopInterfaceController shopInterf = controllers.AddComponent<ShopInterfaceController>();

        ads.AdMobBannerIdANDROID = "admob-banner";
        ads.AdMobInterstitialIdANDROID = "admob-interstitial";
        ads.AdMobRewardedIdANDROID = "admob-rewarded";
        ads.UnityAdsIdANDROID = "unity-ads";

        buildSkins(skin);
        buildSounds(sound, controllers);

        // The array order is the interface number: GameLogic.showInterface(0) shows Menu, 1 shows
        // Game and 2 shows EndGame, matching INTERFACE_MENU, INTERFACE_GAME and
        // INTERFACE_END_GAME.
        GameObject panelMenu = panel("Menu"), panelGame = panel("Game"), panelEnd = panel("EndGame");
        logic.objInterfaces = new[] { panelMenu, panelGame, panelEnd };
        logic.joystick = make("Joystick", canvas).AddComponent<SimpleJoystick>();
        // The same call the release command makes, so the stick starts in its released state.
        logic.joystick.OnPointerUp(null);
        // Index 0 is the spent look and index 1 the ready one, the order GameLogic.sprBuffRock is
        // read in.
        logic.sprBuffRock = new[] { blank("BuffRockSpent"), blank("BuffRockReady") };
        buildMenu(logic, shop, menu, shopInterf, panelMenu.transform);
        buildGameInterface(logic, shop, interf, panelGame.transform);
        buildEndInterface(logic, interf, panelEnd.transform);

        // Runs after buildGameInterface because the player's temporary-speed image is added onto
        // the TempAbility button made there.
        logic.plController = buildPlayer(scene.transform, anim, interf);
        logic.shopController = shop;
        logic.SkinController = skin;
        logic.InterfController = interf;
        logic.objMenuMonster = buildMenuMonster(scene.transform, logic);

        // Pools come last; the bots, food and quest points they make stay inactive until
        // GameLogic.startGame spawns them.
        buildPools(scene.transform, logic, addit);

        // Activating the root wakes every component below it at once, while the panels stay hidden
        // until GameLogic shows one.
        scene.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Objects made without a tag keep Unity's default Untagged tag, which Program.Screen leaves
    /// out of its list of nearby objects.
    /// </summary>
    static GameObject make(string name, Transform parent, string tag = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        if (tag != null) obj.tag = tag;
        return obj;
    }

    /// <summary>
    /// Tagged Panel so that Program.describe prints it as a heading. It starts hidden because
    /// GameLogic.showInterface turns on exactly one panel at a time.
    /// </summary>
    static GameObject panel(string name)
    {
        GameObject obj = make(name, canvas, "Panel");
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Unlike panel, a sub-panel starts active; callers hide it themselves where needed, as with
    /// the buff panels.
    /// </summary>
    static GameObject subPanel(string name, Transform parent) { return make(name, parent, "Panel"); }

    static Text text(string name, Transform parent) { return make(name, parent).AddComponent<Text>(); }

    static Image image(string name, Transform parent) { return make(name, parent).AddComponent<Image>(); }

    static Button button(string name, Transform parent) { return make(name, parent).AddComponent<Button>(); }

    /// <summary>
    /// Tagged Icon so that Program.describe prints its name in parentheses while it is active,
    /// which is how lock markers show on screen.
    /// </summary>
    static GameObject icon(string name, Transform parent) { return make(name, parent, "Icon"); }

    static Sprite blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Numbering starts at 1: blanks("Tab", 3) gives Tab1, Tab2 and Tab3.
    /// </summary>
    static Sprite[] blanks(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = blank(name + (i + 1));
        return sprites;
    }

    /// <summary>
    /// Half a second long: 22050 samples on one channel at 44100 Hz, not streamed.
    /// </summary>
    static AudioClip clip(string name) { return AudioClip.Create(name, 22050, 1, 44100, false); }

    /// <summary>
    /// A trigger collider only reports overlaps, while a non-trigger one also blocks; the bodies,
    /// the lets' inner circles and the walls are the blocking ones.
    /// </summary>
    static CircleCollider2D circle(GameObject obj, float radius, bool trigger)
    {
        CircleCollider2D collider = obj.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>
    /// Builds three forms. Each gets as many body, top-substrate and bottom-substrate sprites as
    /// All_Variables.CountFormForMonster lists for it; if that entry is 2 for the second form, its
    /// bodies are Body2_1 and Body2_2.
    /// </summary>
    static void buildSkins(SkinController skin)
    {
        skin.sprBody = new structForms[3];
        skin.sprSubstrT = new structForms[3];
        skin.sprSubstrB = new structForms[3];
        for (int form = 0; form < 3; form++)
        {
            // Only the body entry carries the form's name.
            skin.sprBody[form] = new structForms { sprElement = blanks("Body" + (form + 1) + "_", All_Variables.CountFormForMonster[form]), name = "Form" + (form + 1) };
            skin.sprSubstrT[form] = new structForms { sprElement = blanks("SubstrT" + (form + 1) + "_", All_Variables.CountFormForMonster[form]) };
            skin.sprSubstrB[form] = new structForms { sprElement = blanks("SubstrB" + (form + 1) + "_", All_Variables.CountFormForMonster[form]) };
        }
        skin.sprForm1Core = cores(1);
        skin.sprForm2Core = cores(2);
        skin.sprForm3Core = cores(3);
    }

    /// <summary>
    /// Four cores per form, and those at odd indexes are dual: for form 1 these are Core1_2 and
    /// Core1_4.
    /// </summary>
    static structCoreSprites[] cores(int form)
    {
        structCoreSprites[] result = new structCoreSprites[4];
        for (int i = 0; i < result.Length; i++)
            result[i] = new structCoreSprites { sprCore = blank("Core" + form + "_" + (i + 1)), isDual = i % 2 == 1 };
        return result;
    }

    static void buildSounds(SoundManager sound, GameObject controllers)
    {
        // The sound source lives on the controllers object; Program.Screen reads its isPlaying
        // flag and clip name to report the sound that is playing.
        sound.sourceSound = controllers.AddComponent<AudioSource>();
        sound.audioRandMonster = new[] { clip("monster1"), clip("monster2"), clip("monster3") };
        sound.audioMonsterExplode = clip("explode");
        sound.audioMonsterAttack = clip("attack");
        sound.audioQuestCompleted = clip("quest");
        sound.audioEat = clip("eat");
        sound.audioLevelUP = clip("levelup");
        sound.audioTakeBuff = clip("buff");
        sound.audioButtonClick = clip("click");
        sound.audioShopBuy = clip("buy");
    }

    static void buildMenu(GameLogic logic, ShopController shop, MenuInterfaceController menu, ShopInterfaceController shopInterf, Transform parent)
    {
        logic.txtPlayerNickName = text("NickName", parent);
        logic.txtPlayerNickNameField = make("NickNameField", parent).AddComponent<InputField>();
        menu.txtLevel = text("Level", parent);
        menu.imgLevelProgress = image("LevelProgress", parent);
        menu.imgMonsterIconHead = image("IconHead", parent);
        menu.imgMonsterIconBody = image("IconBody", parent);
        menu.imgMonsterIconLegs = image("IconLegs", parent);
        menu.sprMonsterHead = blanks("Head", 3);
        menu.subMenuPurchase = subPanel("Purchase", parent);

        shop.txtPlayerLevel = text("PlayerLevel", parent);
        // Two money texts: the menu's DNA text and a null slot that buildGameInterface later fills
        // with the in-game wallet, so the menu must be built first.
        shop.txtPlayerMoney = new[] { text("DNA", parent), null };
        shop.txtPlayerSpecMoney = new[] { text("LVL", parent) };
        shop.txtImproDamage = text("ImproDamage", parent);
        shop.txtImproHealth = text("ImproHealth", parent);
        shop.txtImproSpeed = text("ImproSpeed", parent);
        shop.imgButDamage = image("ButDamage", parent);
        shop.imgButHealth = image("ButHealth", parent);
        shop.imgButSpeed = image("ButSpeed", parent);
        shop.sprButActivePlus = blank("PlusActive");
        shop.sprButInActivePlus = blank("PlusInActive");
        shop.imgTabSpr = image("FormTab", parent);
        shop.sprTab = blanks("Tab", 3);
        // Four slots, but the loop below fills only indexes 1 to 3, named KitItem2 to KitItem4 and
        // KitLocked2 to KitLocked4; slot 0 stays null.
        shop.imgKitItem = new Image[4];
        shop.objKitLock = new GameObject[4];
        for (int kit = 1; kit < 4; kit++)
        {
            shop.imgKitItem[kit] = image("KitItem" + (kit + 1), parent);
            shop.objKitLock[kit] = icon("KitLocked" + (kit + 1), parent);
        }
        // One lock icon per form, matching the three forms built in buildSkins.
        shop.objFormLock = new[] { icon("FormLocked1", parent), icon("FormLocked2", parent), icon("FormLocked3", parent) };

        GameObject confirm = subPanel("ConfirmBuy", parent);
        shop.subConfirmMenuBuy = confirm;
        shop.subConfirmHeader = text("Header", confirm.transform);
        shop.subConfirmText = text("Question", confirm.transform);
        shop.subConfirmCost = text("Cost", confirm.transform);
        shop.subConfirmImage = image("CostCoin", confirm.transform);
        // Coin sprites in DNA then LVL order; sprExchCostsIcon below keeps the opposite order.
        shop.subConfirmCoins = new[] { blank("CoinDNA"), blank("CoinLVL") };

        GameObject noMoney = subPanel("NoMoney", parent);
        shop.subMenuNoMoney = noMoney;
        shop.txtNoMoneyNeed = text("Need", noMoney.transform);
        shop.imgNoMoneyImg = image("NeedCoin", noMoney.transform);
        // These two texts belong to ShopInterfaceController but sit inside the no-money panel.
        shopInterf.txtButWatchVideo = text("WatchVideo", noMoney.transform);
        shopInterf.txtButPurchase = text("Purchase", noMoney.transform);

        GameObject exchange = subPanel("Exchange", parent);
        shop.subMenuExchange = exchange;
        shop.objExchLeftInActive = icon("DNAToLVLOff", exchange.transform);
        shop.objExchRightInActive = icon("LVLToDNAOff", exchange.transform);
        shop.txtExchLVLToDNACount = text("LVLToDNA", exchange.transform);
        shop.txtExchDNAToLVLCount = text("DNAToLVL", exchange.transform);
        shop.txtExchCosts = text("Costs", exchange.transform);
        shop.imgExchCostsIcon = image("CostsCoin", exchange.transform);
        shop.sprExchCostsIcon = new[] { blank("CoinLVL"), blank("CoinDNA") };
    }

    static void buildGameInterface(GameLogic logic, ShopController shop, InterfaceController interf, Transform parent)
    {
        interf.imgHealthBar = image("HealthBar", parent);
        interf.txtHealth = text("Health", parent);
        interf.txtGameAccumDNA = text("RoundDNA", parent);
        // Fills the slot that buildMenu left null, placing this money text under the game panel.
        shop.txtPlayerMoney[1] = text("Wallet", parent);
        interf.btnTempAbil = button("TempAbility", parent);
        interf.objBuffPanels = new GameObject[5];
        interf.imgBuffDuration = new Image[5];
        // One hidden panel per buff, in this index order. Each has a Left image whose fill, when
        // below 1, Program.describe prints as a percentage, such as Left 25% for a fill of 0.25.
        string[] buffs = { "BonusDNA", "DNAx2", "Damagex2", "Speedx1.5", "GodMode" };
        for (int i = 0; i < buffs.Length; i++)
        {
            interf.objBuffPanels[i] = subPanel("Buff" + buffs[i], parent);
            interf.objBuffPanels[i].SetActive(false);
            interf.imgBuffDuration[i] = image("Left", interf.objBuffPanels[i].transform);
        }
        // Hidden until needed; Program.describe skips an inactive object together with everything
        // under it.
        interf.objDiedScavenger = subPanel("DiedScavenger", parent);
        interf.objDiedScavenger.SetActive(false);
        interf.txtDiedScavenger = text("Recovering", interf.objDiedScavenger.transform);
    }

    static void buildEndInterface(GameLogic logic, InterfaceController interf, Transform parent)
    {
        logic.txtReasonOfDeath = text("Reason", parent);
        interf.txtEndRoundGotDNA = text("GotDNA", parent);
        interf.objRecoverButton = button("RecoverForVideo", parent).gameObject;
        interf.objDoubleDNAButton = button("DoubleDNAForVideo", parent).gameObject;
        interf.objScavSaveDNAButton = button("SaveDNAForVideo", parent).gameObject;
        // Stored nowhere. Tap commands call methods by component and name rather than through
        // button objects, so this one only shows up in the screen listing.
        button("BackToMenu", parent);
    }

    // The monster's body: its substrates (top pair, middle pair, bottom pair) and two cores.
    static void buildBody(GameObject body, out SpriteRenderer sprBody, out SpriteRenderer[] sprSubstr, out SpriteRenderer[] sprCores)
    {
        sprBody = body.AddComponent<SpriteRenderer>();
        sprSubstr = new SpriteRenderer[6];
        for (int i = 0; i < 6; i++)
        {
            sprSubstr[i] = make("Substr" + (i + 1), body.transform).AddComponent<SpriteRenderer>();
            // Places three pairs. x alternates between -0.2 and 0.2, and the integer i / 2 drops
            // each pair by 0.3, so Substr4 (i = 3) sits at (0.2, 0, -0.2) and the bottom pair at y
            // = -0.3.
            sprSubstr[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.2f : 0.2f, 0.3f - 0.3f * (i / 2), -0.2f);
        }
        sprCores = new[] { make("Core1", body.transform).AddComponent<SpriteRenderer>(), make("Core2", body.transform).AddComponent<SpriteRenderer>() };
    }

    static PlayerController buildPlayer(Transform parent, AnimController anim, InterfaceController interf)
    {
        // The root is tagged Player and moves. Its child body is tagged PlayerBody and carries the
        // collider; it is the point Program measures distances from and the one it leaves out of
        // its nearby list.
        GameObject root = make("Player", parent, "Player");
        PlayerController pl = root.AddComponent<PlayerController>();
        pl.multiply = 0.6f;
        pl.playerTransform = root.transform;
        pl.rBody = root.AddComponent<Rigidbody2D>();
        GameObject body = make("PlayerBody", root.transform, "PlayerBody");
        pl.bodyTransform = body.transform;
        buildBody(body, out pl.sprBody, out pl.sprSubstr, out pl.sprCores);
        // Taken from the core renderers, so buildBody must have filled sprCores first.
        pl.trsCores = new[] { pl.sprCores[0].transform, pl.sprCores[1].transform };
        circle(body, 0.6f, false);
        anim.playerAnimator = body.AddComponent<Animator>();
        anim.shockPlayerAnimator = make("Shock", root.transform).AddComponent<Animator>();
        pl.objParticleWater = make("Water", root.transform).AddComponent<ParticleSystem>();
        pl.trsQuestArrow = make("QuestArrow", root.transform).transform;

        // Placed under the canvas and tagged Panel, so while active it prints as a heading with
        // its quest text beneath it.
        pl.objQuestText = make("QuestText", canvas, "Panel");
        text("QuestCompleted", pl.objQuestText.transform).text = "Quest completed! +" + All_Variables.rewardForQuest + " DNA, +1 LVL, bots sleep";
        pl.objQuestText.AddComponent<QuestTextController>();
        pl.objQuestText.AddComponent<Animator>().AddClip(null, new AnimationEvent { time = 2.5f, functionName = "deactivate" });

        // A world sprite under the scene root rather than an element of the canvas.
        pl.objAnimCoin = make("CoinAnimation", parent);
        pl.imgAnimCoin = pl.objAnimCoin.AddComponent<SpriteRenderer>();
        pl.sprAnimCoin = new[] { blank("CoinDNA"), blank("CoinLVL") };

        // An Image on the TempAbility button's own object; when its fill is below 1, the screen
        // listing shows it as a percentage next to that button.
        pl.objTmpSpeedAvailable = interf.btnTempAbil.gameObject.AddComponent<Image>();
        return pl;
    }

    /// <summary>
    /// The menu monster keeps its body one level down, under Body, and its UI view under the
    /// canvas; GameLogic gets both the controller and the root object.
    /// </summary>
    static GameObject buildMenuMonster(Transform parent, GameLogic logic)
    {
        GameObject root = make("MenuMonster", parent, "MenuMonster");
        MenuMonsterController monster = root.AddComponent<MenuMonsterController>();
        buildBody(make("Body", root.transform), out monster.sprBody, out monster.sprSubstr, out monster.sprCores);
        monster.objUIMonster = make("MenuMonsterView", canvas);
        logic.menuMonsterController = monster;
        return root;
    }

    /// <summary>
    /// Bots start inactive and are only placed and shown by GameLogic.spawnEnemy.
    /// </summary>
    static EnemyController buildBot(int index, Transform parent)
    {
        GameObject root = make("Bot" + (index + 1), parent, "Enemy");
        root.SetActive(false);
        EnemyController bot = root.AddComponent<EnemyController>();
        bot.thisController = bot;
        bot.multiply = 0.5f;
        bot.rBody = root.AddComponent<Rigidbody2D>();
        bot.audioSound = root.AddComponent<AudioSource>();
        root.AddComponent<Animator>().AddClip("explosion",
            new AnimationEvent { time = 0.5f, functionName = "hideBody" },
            new AnimationEvent { time = 1.5f, functionName = "spawnBot" });
        GameObject body = make("EnemyBody", root.transform, "EnemyBody");
        bot.bodyTransform = body.transform;
        buildBody(body, out bot.sprBody, out bot.sprSubstr, out bot.sprCores);
        bot.sprShock = make("Shock", body.transform).AddComponent<SpriteRenderer>();
        circle(body, 0.6f, false);
        // Created with a RectTransform from the start, because the field holds a RectTransform and
        // the as cast would otherwise give null.
        bot.trsHealthBar = new GameObject("HealthBar", typeof(RectTransform)).transform as RectTransform;
        bot.trsHealthBar.SetParent(root.transform);
        bot.txtBarName = text("BarName", root.transform);
        bot.prtlSleep = make("Sleep", root.transform);
        bot.objExplosion = make("Explosion", root.transform);
        return bot;
    }

    /// <summary>
    /// Lays the objects out evenly on a circle of radius 15 around the parent. With count 4 they
    /// start at (15, 0), (0, 15), (-15, 0) and (0, -15), all at z 0.1. A radius of 0 adds no
    /// collider.
    /// </summary>
    static Transform[] pool(string name, string tag, int count, Transform parent, float radius, bool trigger, bool active)
    {
        Transform[] result = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            GameObject obj = make(name + (i + 1), parent, tag);
            obj.SetActive(active);
            obj.AddComponent<SpriteRenderer>();
            if (radius > 0) circle(obj, radius, trigger);
            double angle = 2 * Math.PI * i / count;
            obj.transform.localPosition = new Vector3((float)Math.Cos(angle) * 15, (float)Math.Sin(angle) * 15, 0.1f);
            result[i] = obj.transform;
        }
        return result;
    }

    static void buildPools(Transform parent, GameLogic logic, AdditObjController addit)
    {
        logic.objPoolEnemy = new GameObject[BotCount];
        for (int i = 0; i < BotCount; i++) logic.objPoolEnemy[i] = buildBot(i, parent).gameObject;

        // Food, monster food and quest points start inactive; GameLogic.startGame and its spawn
        // helpers place and activate them.
        Transform[] food = pool("Food", "Food", FoodCount, parent, 0.3f, true, false);
        logic.objPoolEat = new GameObject[FoodCount];
        for (int i = 0; i < FoodCount; i++)
        {
            food[i].gameObject.AddComponent<EatController>();
            logic.objPoolEat[i] = food[i].gameObject;
        }
        Transform[] monsterFood = pool("MonsterFood", "FoodMonster", MonsterFoodCount, parent, 0.4f, true, false);
        logic.objPoolMonsterEat = Array.ConvertAll(monsterFood, trs => trs.gameObject);
        logic.objPoolQuestPoints = pool("QuestPoint", "QuestPoint", QuestPointCount, parent, 0.7f, true, false);

        addit.trsPoolBlackHoles = pool("BlackHole", "BlackHole", BlackHoleCount, parent, 1f, true, false);
        foreach (Transform hole in addit.trsPoolBlackHoles) hole.gameObject.AddComponent<RotateAround>();

        // Lets are solid at radius 1 and also get a second, trigger circle of radius 4 below, so
        // one object both blocks and reports overlaps farther out.
        addit.trsPoolLets = pool("Let", "Let", LetCount, parent, 1f, false, true);
        foreach (Transform let in addit.trsPoolLets)
        {
            circle(let.gameObject, 4f, true);
            let.gameObject.AddComponent<LetLogic>().trsEyes = make("Eyes", let).transform;
        }

        // Buff rocks start active. objectID is the rock's pool index, the same index that
        // GameLogic.buffRockReloadTime is kept by and hands back to spawnBuffRock.
        addit.trsPoolBuffRock = pool("BuffRock", "BuffRock", BuffRockCount, parent, 0.8f, true, true);
        for (int i = 0; i < BuffRockCount; i++)
        {
            addit.trsPoolBuffRock[i].gameObject.AddComponent<EatController>();
            addit.trsPoolBuffRock[i].gameObject.AddComponent<ObjectLogic>().objectID = i;
            make("Glow", addit.trsPoolBuffRock[i]);
        }

        // Kill parts get no collider, so Program.Screen, which lists only objects with a collider,
        // never shows them.
        addit.trsPoolKillParts = pool("KillPart", "KillPart", KillPartCount, parent, 0, false, true);

        // The field's walls: a very large solid circle just outside each edge, with no body, is a straight enough wall.
        const float wallRadius = 1000;
        // With a field W wide, the right wall's centre sits at W / 2 + 1000, and its edge, 1000
        // back, lands exactly at x = W / 2; the other sides work the same way. The centres lie
        // more than 1000 units from the field, far beyond the 8-unit reach of Program.Screen's
        // nearby list.
        float halfWidth = All_Variables.widthWorldField / 2f, halfHeight = All_Variables.heightWorldField / 2f;
        Vector3[] wallCentres = { new Vector3(halfWidth + wallRadius, 0, 0), new Vector3(-halfWidth - wallRadius, 0, 0),
            new Vector3(0, halfHeight + wallRadius, 0), new Vector3(0, -halfHeight - wallRadius, 0) };
        foreach (Vector3 centre in wallCentres)
        {
            GameObject wall = make("LevelBorder", parent, "LevelBorder");
            wall.transform.localPosition = centre;
            circle(wall, wallRadius, false);
        }
    }
}
