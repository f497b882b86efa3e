// The game's build list, made in code as the scene files would make it: 0 Splash, 1 Loading,
// 2 Game. The screen is 1080x1920 pixels; the camera shows 10 world units of height.
using System;
using System.Linq;
using Garletra.Admob;
using Garletra.Facebook;
using Garletra.Splash;
using Garletra.UI;
using Garletra.Utils;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using static Build;

public static class GameScenes
{
    public static void Register()
    {
        // Add order is the build index: 0 Splash, 1 Loading, 2 Game.
        SceneManager.BuildList.Clear();
        SceneManager.BuildList.Add(Splash);
        SceneManager.BuildList.Add(() => Make("loading", null, Vector3.zero, typeof(LoadingController)));
        SceneManager.BuildList.Add(Game);
        // The project's layer collision matrix: the enemies (layer 9) pass the walls (layer 8).
        Physics2D.IgnoreLayerCollision(8, 9);
    }

    private static void Splash()
    {
        GameObject splash = Make("splash video", null, Vector3.zero, typeof(VideoPlayer), typeof(SplashController));
        Set(splash.GetComponent<SplashController>(), "m_CanSkip", true);
    }

    private static T Get<T>(GameObject go) { return go.GetComponent<T>(); }

    private static void Game()
    {
        // The MainCamera tag must be set before Camera.main is read for the joystick further down.
        // At z -10 the camera sits in front of the field at z 0.
        Make("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
        var sound = Get<SoundController>(Make("sound", null, Vector3.zero, typeof(SoundController)));
        sound.musics = new MusicDict();
        sound.soundFXs = new SoundFXDict();
        sound.enemiesSounds = new EnemiesDict();
        // Clips are looked up by name, one per enum value: a value X needs an asset named "X
        // music". The same rule applies to " sound" and " loop" below.
        foreach (Music m in Enum.GetValues(typeof(Music))) sound.musics[m] = Asset<AudioClip>(m + " music");
        foreach (SoundFX s in Enum.GetValues(typeof(SoundFX))) sound.soundFXs[s] = Asset<AudioClip>(s + " sound");
        foreach (EnemiesSound e in Enum.GetValues(typeof(EnemiesSound))) sound.enemiesSounds[e] = Asset<AudioClip>(e + " loop");
        Make("save", null, Vector3.zero, typeof(SaveController));
        // The ads initialiser and the rewarded video share one object, and Get<T>(ads) below
        // relies on that.
        GameObject ads = Make("ads", null, Vector3.zero, typeof(AdmobInitializer), typeof(AdmobRewardedVideo));
        Make("facebook", null, Vector3.zero, typeof(FacebookInitializer));
        Set(Get<AdmobInitializer>(ads), "m_AppID", Platform("app-id"));
        Set(Get<AdmobRewardedVideo>(ads), "m_AdUnitId", Platform("rewarded-id"));

        // The field: the player, the pets, the walls, the egg-drop zones, the enemies and eggs.
        GameObject playerObject = Make("player", null, new Vector3(0, -1), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Player));
        playerObject.tag = "Player";
        Get<BoxCollider2D>(playerObject).size = new Vector2(0.6f, 0.6f);
        Get<Player>(playerObject).charactersAnimations = Assets<SkeletonDataAsset>(typeof(CharacterEnemyShop.Characters));
        Make("player skeleton", playerObject.transform, new Vector3(0, -1), typeof(SkeletonAnimation));
        // The cooldown prefab is made before the dog because the dog keeps a reference to it.
        GameObject cooldownPrefab = Engine.Prefab(Make("cooldown label", null, Vector3.zero));
        Make("cooldown", cooldownPrefab.transform, Vector3.zero, typeof(Text));
        // Pet returns the same object. Offsets place the dog left of the player, the fairy right
        // and the twitter above.
        GameObject dog = Pet(Make("dog", null, new Vector3(-1, -1), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Dog)), new Vector2(-1, 0));
        // The dog's 2.5x2.5 trigger is much larger than the player's 0.6 box.
        Get<BoxCollider2D>(dog).isTrigger = true;
        Get<BoxCollider2D>(dog).size = new Vector2(2.5f, 2.5f);
        Get<Dog>(dog).cooldownLabelPrefab = cooldownPrefab;
        Make("cooldown holder", dog.transform, new Vector3(-1, -0.4f));
        Pet(Make("fairy", null, new Vector3(1, -1), typeof(Rigidbody2D), typeof(Fairy)), new Vector2(1, 0));
        Pet(Make("twitter", null, new Vector3(0, 0), typeof(Rigidbody2D), typeof(Twitter)), new Vector2(0, 1));
        // With the camera showing 10 units of height, the inner edges lie just past it: y 5.25 -
        // 0.25 = 5.0 and x 3.1 - 0.25 = 2.85. Layer 8 is the wall layer that Register makes
        // enemies ignore.
        foreach (var (x, y, w, h) in new[] { (-3.1f, 0f, 0.5f, 11f), (3.1f, 0f, 0.5f, 11f), (0f, 5.25f, 7f, 0.5f), (0f, -5.25f, 7f, 0.5f) })
            Box("wall", "Limit", new Vector3(x, y), w, h, false).layer = 8;
        // At 5.6 wide, a drop zone fits inside the 5.7 units between the side walls.
        Box("egg drop zone", "eggdrop", new Vector3(0, 2), 5.6f, 0.4f, true);
        Box("egg drop zone", "eggdrop", new Vector3(0, -3), 5.6f, 0.4f, true);
        var spawn = Get<SpawnController>(Make("spawn", null, Vector3.zero, typeof(SpawnController)));
        // Big enemies get a 1x1 box, small ones 0.6x0.6. Both are layer 9 and tagged Enemy.
        spawn.bigEnemyPrefab = EnemyPrefab("big enemy", Enemy.Size.Big, 1f);
        spawn.smallEnemyPrefab = EnemyPrefab("small enemy", Enemy.Size.Small, 0.6f);
        // One egg prefab per Enemy name, in the enum's name order. Each is a 0.5 trigger tagged
        // Coin.
        spawn.eggs = Enum.GetNames(typeof(CharacterEnemyShop.Enemy)).Select(n =>
        {
            GameObject egg = Engine.Prefab(Box(n + " egg", "Coin", Vector3.zero, 0.5f, 0.5f, true));
            egg.AddComponent<Coin>();
            egg.AddComponent<SkeletonAnimation>();
            return egg;
        }).ToArray();
        Animator(Make("cloud", null, new Vector3(0, 4), typeof(RandomAnimationFrame)), Clip("Cloud Float", 2));

        // The tutorial's three places, sign and escape hint.
        GameObject canvas = Ui("canvas", null, 540, 960, 1080, 1920);
        Transform ui = canvas.transform;
        var tutorial = Get<TutorialController>(Make("tutorial", null, Vector3.zero, typeof(TutorialController)));
        // The three tutorial places are 0.8 triggers tagged Tutorial.
        tutorial.place1 = Box("place 1", "Tutorial", new Vector3(-1.5f, 2.5f), 0.8f, 0.8f, true).transform;
        tutorial.place2 = Box("place 2", "Tutorial", new Vector3(1.5f, 0.5f), 0.8f, 0.8f, true).transform;
        tutorial.place3 = Box("place 3", "Tutorial", new Vector3(-1f, -3.5f), 0.8f, 0.8f, true).transform;
        tutorial.sign = Make("sign", null, Vector3.zero, typeof(SkeletonAnimation)).transform;
        tutorial.escape = Label("escape hint", ui, 540, 1500, "Escape from the enemies!").gameObject;

        // The HUD, the joystick and the title.
        GameObject logo = Ui("logo", ui, 540, 960, 1080, 1920);
        Label("title", logo.transform, 540, 1650, "Game Logo");
        var hud = Get<HUDController>(Make("hud controller", ui, Vector3.zero, typeof(HUDController)));
        // The HUD starts inactive. Its labels and timer are still made under it.
        hud.hudObject = Ui("hud", ui, 540, 1800, 1080, 200);
        hud.hudObject.SetActive(false);
        hud.hand = Ui("hand", ui, 540, 700, 400, 100);
        Label("tap to play", hud.hand.transform, 540, 700, "Tap to play");
        // Seconds at x 480 and hundredths at x 600 sit either side of the screen centre.
        hud.secondLabel = Label("seconds", hud.hudObject.transform, 480, 1850);
        hud.milisecondLabel = Label("hundredths", hud.hudObject.transform, 600, 1850);
        hud.highScoreLabel = Label("high score", hud.hudObject.transform, 200, 1850);
        hud.coinsLabel = Label("coins", hud.hudObject.transform, 900, 1850);
        GameObject timer = Ui("timer", hud.hudObject.transform, 540, 1700, 200, 100, typeof(AnimatorEvents));
        hud.m_TimerAnimator = Animator(timer, Clip("HUD Timer Idle", 1), Clip("HUD Timer Show", 1));
        GameObject joystickObject = Ui("joystick", ui, 540, 400, 240, 240, typeof(Joystick));
        var joystick = Get<Joystick>(joystickObject);
        joystick.joystickBase = Ui("joystick base", joystickObject.transform, 540, 400, 240, 240, typeof(Image)).GetComponent<Image>();
        joystick.joystickButton = Ui("joystick knob", joystickObject.transform, 540, 400, 100, 100, typeof(Image)).GetComponent<Image>();
        // Neither joystick image takes raycasts.
        joystick.joystickBase.raycastTarget = joystick.joystickButton.raycastTarget = false;
        // Camera.main relies on the tag set on the first line of Game.
        joystick.uiCamera = Camera.main;
        // A full-screen image that starts inactive; the game controller holds it as
        // lockInteraction.
        GameObject inputLock = Ui("input lock", ui, 540, 960, 1080, 1920, typeof(Image));
        inputLock.SetActive(false);
        var game = Get<GameController>(Make("game", null, Vector3.zero, typeof(GameController)));
        game.joystick = joystickObject;
        game.lockInteraction = inputLock;
        game.m_TimerAnimatorEvent = timer.GetComponent<AnimatorEvents>();

        // The game-over screen and its bars, the menu, the shops, the prize screen, the popup.
        hud.gameOver = GameOverScreen(ui, out Button openPrize);
        GameObject menuObject = Make("menu", ui, Vector3.zero, typeof(MenuController));
        GameObject menu = Ui("menu screen", ui, 540, 600, 1080, 800);
        Get<MenuController>(menuObject).menuScreen = menu;
        var shop = Get<ShopController>(Make("shop", ui, Vector3.zero, typeof(ShopController)));
        Button("play again", menu.transform, 540, 700, game.PlayAgain);
        Button("characters", menu.transform, 300, 550, shop.OpenCharacterShop);
        Button("caddie", menu.transform, 780, 550, shop.OpenCaddieShop);
        Button("sound", menu.transform, 300, 400, sound.ToggleSound);
        var web = Get<WebController>(Make("web", menu.transform, Vector3.zero, typeof(WebController)));
        web.splash = Ui("web splash", menu.transform, 540, 960, 1080, 1920);
        Button("app store", menu.transform, 300, 250, web.OpenIOS);
        Button("google play", menu.transform, 780, 250, web.OpenAndroid);
        Label("version", menu.transform, 900, 100).gameObject.AddComponent<VersionControl>();
        Button("shop", hud.hand.transform, 540, 300, shop.OpenCharacterShop);
        Shop(shop, ui, logo, game);
        // The prize screen's Show is wired to the game-over prize button here.
        openPrize.onClick.AddListener(PrizeScreen(ui, game).GetComponent<Prize>().Show);
        PopupPanel(ui);
    }

    private static GameObject Pet(GameObject pet, Vector2 offset)
    {
        var p = pet.GetComponent<Pet>();
        p.vel = 2;
        p.playerHolderOffset = offset;
        return pet;
    }

    private static GameObject Box(string name, string tag, Vector3 position, float width, float height, bool trigger)
    {
        GameObject go = Make(name, null, position, typeof(BoxCollider2D));
        go.tag = tag;
        var box = go.GetComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    private static GameObject EnemyPrefab(string name, Enemy.Size size, float box)
    {
        GameObject go = Engine.Prefab(Make(name, null, Vector3.zero, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Enemy)));
        go.tag = "Enemy";
        go.layer = 9;
        go.GetComponent<BoxCollider2D>().size = new Vector2(box, box);
        var enemy = go.GetComponent<Enemy>();
        enemy.size = size;
        enemy.enemiesAnimations = Assets<SkeletonDataAsset>(typeof(CharacterEnemyShop.Enemy));
        enemy.dropPosition = Make("drop", go.transform, new Vector3(0, -0.3f)).transform;
        var skeleton = Make("enemy skeleton", go.transform, Vector3.zero, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
        skeleton.loop = true;
        skeleton.AnimationName = "walk";
        return go;
    }

    private static GameObject Bar(string name, Transform parent, Type type, float y)
    {
        GameObject bar = Ui(name, parent, 540, y, 900, 150, type);
        // The Show clip lasts 0.5 and fires DisableAnimator at 0.45, just before it ends.
        Animator(bar, Clip("Bar Idle", 1), Clip("Bar Show", 0.5f, (0.45f, "DisableAnimator")));
        return bar;
    }

    private static GameObject GameOverScreen(Transform ui, out Button openPrize)
    {
        GameObject screen = Ui("game over", ui, 540, 1200, 1080, 800, typeof(GameOver));
        var gameOver = screen.GetComponent<GameOver>();
        gameOver.grid = Ui("grid", screen.transform, 540, 1200, 1000, 700).transform;
        Transform bars = Ui("bars", screen.transform, 540, 1200, 1000, 700).transform;
        // The bars container starts inactive, so all four bars are hidden at first.
        bars.gameObject.SetActive(false);
        gameOver.hintBar = Bar("hint", bars, typeof(GameOverBar), 1500).transform;
        Label("hint text", gameOver.hintBar, 540, 1500, "Hold and drag to move with the joystick");

        var video = Bar("video", bars, typeof(VideoBar), 1350).GetComponent<VideoBar>();
        gameOver.videoBar = video.transform;
        // Watching the video grants 15.
        video.reward = 15;
        video.earn = Ui("earn", video.transform, 540, 1350, 900, 150);
        Button("watch video", video.earn.transform, 540, 1350, video.ShowAd);
        video.received = Ui("received", video.transform, 540, 1350, 900, 150);
        // Only the earn part shows at first; received starts hidden.
        video.received.SetActive(false);
        video.receivedLabel = Label("received text", video.received.transform, 540, 1350);

        var gift = Bar("gift", bars, typeof(FreeGiftBar), 1200).GetComponent<FreeGiftBar>();
        gameOver.freeGiftBar = gift.transform;
        var giftController = gift.gameObject.AddComponent<FreeGiftController>();
        gift.ready = Ui("gift ready", gift.transform, 540, 1200, 900, 150);
        Button("claim gift", gift.ready.transform, 540, 1200, giftController.Claim);
        gift.notReady = Ui("gift not ready", gift.transform, 540, 1200, 900, 150);
        gift.timeToGo = Label("gift time", gift.notReady.transform, 540, 1200);

        var prizeBar = Bar("prize", bars, typeof(PrizeBar), 1050).GetComponent<PrizeBar>();
        gameOver.prizeBar = prizeBar.transform;
        prizeBar.ready = Ui("prize ready", prizeBar.transform, 540, 1050, 900, 150);
        // The prize starts as not ready: the ready part is hidden and the coins-to-go part shows.
        prizeBar.ready.SetActive(false);
        openPrize = Button("open prize", prizeBar.ready.transform, 540, 1050);
        prizeBar.notReady = Ui("prize not ready", prizeBar.transform, 540, 1050, 900, 150);
        prizeBar.coinsToGo = Label("coins to go", prizeBar.notReady.transform, 540, 1050);
        return screen;
    }

    private static GameObject PrizeScreen(Transform ui, GameController game)
    {
        GameObject screen = Ui("prize screen", ui, 540, 960, 1080, 1920, typeof(Image), typeof(Prize));
        var prize = screen.GetComponent<Prize>();
        prize.sorcerer = Ui("sorcerer", screen.transform, 540, 1500, 400, 400, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
        prize.balao = Label("balloon", screen.transform, 540, 1800, "Let's see what you get!").gameObject;
        prize.collectButton = Button("collect", screen.transform, 540, 400, prize.Collect).gameObject;
        GameObject cardObject = Ui("card", screen.transform, 540, 1000, 500, 700, typeof(CardAnimationEvent));
        // In the 2-second reveal, the new character is saved at 0.5, the intro plays at 1 and the
        // play button shows at 1.9.
        Animator(cardObject, Clip("Card Reveal", 2, (0.5f, "SaveNewCharacter"), (1f, "PlayIntroAnimation"), (1.9f, "ShowPlayButton")));
        var card = cardObject.GetComponent<CardAnimationEvent>();
        prize.card = cardObject;
        card.label = Label("card name", cardObject.transform, 540, 700);
        card.skeletonAnimation = Ui("card figure", cardObject.transform, 540, 1000, 400, 400, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
        card.skeletonAnimation.raycastTarget = prize.sorcerer.raycastTarget = false;
        card.newLabel = Label("new", cardObject.transform, 540, 1300, "NEW!").gameObject;
        card.newLabel.SetActive(false);
        card.info = Label("card info", cardObject.transform, 540, 600).gameObject;
        // Skip(1) drops the first name of each enum, matching the item in List that is always
        // unlocked. With 5 characters and 4 enemies this gives 4 + 3 = 7 assets, characters first.
        card.charactersAnimations = Enum.GetNames(typeof(CharacterEnemyShop.Characters)).Skip(1)
            .Concat(Enum.GetNames(typeof(CharacterEnemyShop.Enemy)).Skip(1)).Select(Asset<SkeletonDataAsset>).ToArray();
        // The play and back buttons are shared by the prize and the card.
        prize.playButton = card.playButton = Button("play prize", screen.transform, 300, 250, prize.Select, game.PlayAgain).gameObject;
        prize.backButton = card.backButton = Button("prize back", screen.transform, 780, 250, prize.Hide).gameObject;
        card.m_CBPopup = Ui("creepy buster popup", screen.transform, 540, 960, 800, 600, typeof(Image));
        Label("creepy buster text", card.m_CBPopup.transform, 540, 1100, "Creepy Buster has a game of his own!");
        Button("creepy buster page", card.m_CBPopup.transform, 540, 960, card.OpenCreepyBusterPage);
        Button("creepy buster ok", card.m_CBPopup.transform, 540, 800, card.HideCreepyBusterPopup, card.ForceShowPlayButton);
        card.m_CBPopup.SetActive(false);
        // The prize screen starts hidden and opens through Prize.Show.
        screen.SetActive(false);
        return screen;
    }

    private static void Shop(ShopController shop, Transform ui, GameObject logo, GameController game)
    {
        shop.gameLogo = logo;
        shop.shopMenu = Ui("shop menu", ui, 540, 960, 1080, 1920, typeof(Image));
        Transform menu = shop.shopMenu.transform;
        Label("caddie title", menu, 540, 1850, "Caddie shop");
        float y = 1750;
        foreach (CaddieItemShop.Upgrade upgrade in Enum.GetValues(typeof(CaddieItemShop.Upgrade)))
        {
            var item = Ui(upgrade + " upgrade", menu, 540, y, 900, 100, typeof(CaddieItemShop)).GetComponent<CaddieItemShop>();
            item.upgrade = upgrade;
            item.rentTime = CaddieItemShop.RentTime.Week;
            // The price rises 25 per enum value: value 0 costs 50, value 2 costs 100.
            item.price = 50 + 25 * (int)upgrade;
            Label(upgrade + " name", item.transform, 300, y, upgrade.ToString());
            Label("price", Button("button", item.transform, 800, y, item.Purchase).transform, 800, y);
            // Rows are 100 tall and spaced 120 apart, leaving a 20-pixel gap, starting at y 1750.
            y -= 120;
        }
        Button("close", menu, 540, 150, shop.Close);

        shop.characterShop = Ui("character shop", menu, 540, 960, 1080, 1920, typeof(Image));
        Transform characters = shop.characterShop.transform;
        // Both lists' store components are gathered so that the one restore button covers
        // characters and enemies.
        var iaps = List<CharacterItemShop, CharacterEnemyShop.Characters>("characters", characters, 1200, (item, t) => item.type = t,
            CharacterEnemyShop.Characters.Farmer, CharacterEnemyShop.Characters.Leprechaun, "Doubles the egg drop rate",
            CharacterEnemyShop.Characters.Demon, CharacterEnemyShop.Characters.FireElemental)
            .Concat(List<EnemyItemShop, CharacterEnemyShop.Enemy>("enemies", characters, 800, (item, t) => item.type = t,
            CharacterEnemyShop.Enemy.Chicken, CharacterEnemyShop.Enemy.CreepyBuster, "Play Creepy Buster, the game!",
            CharacterEnemyShop.Enemy.Gargoyle)).ToArray();
        // Back both closes the shop and applies the character choice.
        Button("back", characters, 300, 500, shop.Close, game.ChangeCharacter).gameObject.AddComponent<LockBackButton>();
        // Restore is called on every locked item's store component.
        Button("restore", characters, 780, 500, iaps.Select(i => (UnityEngine.Events.UnityAction)i.Restore).ToArray());
    }

    // A CenterOnChild list with an item for every value; Random and the default unlocked, the
    // rest locked and sold in the store; one with an info text, some hidden.
    private static IAPNonconsumable[] List<TItem, TType>(string name, Transform parent, float y, Action<TItem, TType> setType,
        TType unlocked, TType info, string infoText, params TType[] hidden) where TItem : ItemShop
    {
        GameObject list = Ui(name, parent, 540, y, 1080, 350, typeof(Image), typeof(ScrollRect), typeof(CenterOnChild));
        Set(list.GetComponent<CenterOnChild>(), "m_CenterPosition", Ui(name + " centre", parent, 540, y, 10, 10).transform);
        TType[] types = Enum.GetValues(typeof(TType)).Cast<TType>().ToArray();
        // The content is 300 pixels per item, e.g. 5 values give 1500. Items are centred at 240 +
        // 300 * i.
        GameObject content = Ui(name + " content", list.transform, 240, y, 300 * types.Length, 350);
        list.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
        var iaps = new System.Collections.Generic.List<IAPNonconsumable>();
        for (int i = 0; i < types.Length; i++)
        {
            TType type = types[i];
            GameObject go = Ui(type.ToString(), content.transform, 240 + 300 * i, y, 280, 340, typeof(Image), typeof(TItem));
            var item = go.GetComponent<TItem>();
            setType(item, type);
            item.bg = go.GetComponent<Image>();
            item.bg_normal = Asset<Sprite>("bg normal");
            item.bg_selected = Asset<Sprite>("bg selected");
            item.bg_locked = Asset<Sprite>("bg locked");
            // The first enum value is always unlocked, as is the given unlocked value.
            item.isUnlocked = i == 0 || type.Equals(unlocked);
            item.isHidden = hidden.Contains(type);
            // Only locked items are purchasable and get a store component.
            item.isPurchasable = !item.isUnlocked;
            // Only the info value gets a text; all others get null.
            item.infoText = type.Equals(info) ? infoText : null;
            var figure = Ui(type + " figure", go.transform, 240 + 300 * i, y + 50, 200, 200, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
            figure.skeletonDataAsset = Asset<SkeletonDataAsset>(type.ToString());
            figure.raycastTarget = false;
            item.skeletonGraphics = new[] { figure };
            item.characterName = Label(type + " name", go.transform, 240 + 300 * i, y - 80);
            Button buy = Button(type + " buy", go.transform, 180 + 300 * i, y - 140);
            Label(type + " price", buy.transform, 180 + 300 * i, y - 140);
            Set(item, "m_BuyButton", buy.gameObject);
            if (!item.isUnlocked)
            {
                var iap = go.AddComponent<IAPNonconsumable>();
                // The product id is the lowercased enum name, e.g. FireElemental gives
                // "fireelemental".
                Set(iap, "m_ProductID", type.ToString().ToLower());
                iaps.Add(iap);
                buy.onClick.AddListener(iap.Purchase);
            }
            // The info button sits 140 pixels right of the buy button (x 320 against 180).
            Set(item, "m_InfoButton", Button(type + " info", go.transform, 320 + 300 * i, y - 140, item.ShowInfo).gameObject);
        }
        return iaps.ToArray();
    }

    private static void PopupPanel(Transform ui)
    {
        GameObject popup = Make("popup", ui, Vector3.zero, typeof(Popup));
        GameObject panel = Ui("popup panel", ui, 540, 960, 900, 900, typeof(Image));
        Set(popup.GetComponent<Popup>(), "m_Panel", panel);
        Set(popup.GetComponent<Popup>(), "m_Text", Label("popup text", panel.transform, 540, 1200));
        Set(popup.GetComponent<Popup>(), "m_OKButton", Button("popup ok", panel.transform, 540, 600, popup.GetComponent<Popup>().Hide).gameObject);
        Set(popup.GetComponent<Popup>(), "m_LinkButton", Button("popup link", panel.transform, 540, 750, popup.GetComponent<Popup>().OpenLink).gameObject);
        // Two figures, at x 300 and x 780.
        Set(popup.GetComponent<Popup>(), "m_Figures", new[] { 300, 780 }.Select(x =>
            Ui("popup figure", panel.transform, x, 1000, 300, 300, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>()).ToArray());
    }
}
