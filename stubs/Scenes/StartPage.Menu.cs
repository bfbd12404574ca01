// Stand-in for the engine's scene file of the start page (scene 0): the menu part. The page's InfoPanel (messages, prize,
// hit props, stars), the avatar with its multiplayer prize panel, the prize cycle with its prize enemies, the version
// check and its update buttons, the Play Games buttons, the loading screen with the Play button, the multiplayer panel
// (the NetworkManager object: PhotonView, PanelEnlarge and the leaderboards; its lobby is built in StartPage.Lobby.cs),
// and the extras (targets and bullets, debug console, links, tweet, screenshot, exit).
using UnityEngine;
using UnityEngine.UI;
using DebugStuff;
using static SceneBuild;

public static partial class StartPage
{
    // Placeholder values, kept in one place.
    const int PrizeInterval = 20;                         // prize countdown, in server-time units (hhmmss digits): 20 s
    static readonly float[] PrizeEnemyHealths = { 0.5f, 0.5f, 0.5f }; // one a prefab; a tap takes 0.1 (5 to 6 taps)
    const int PrizeGold = 100, PrizeXp = 250;             // InfoPanel.GivePrize 0 (gold) and 2 (avatar experience)
    const int MultiplayerPrizes = 4;                      // prize buttons: 9, 13, 32, 52 multiplayer stars
    const int Boards = 3;                                 // leaderboard panels: daily, weekly, all time
    const float StartBulletSpeed = 300, StartBulletGap = 300; // start-page bullets reach their targets in 1 s
    const string StoreLink = "https://play.google.com/store/apps/details?id=com.example.game";

    static partial void Menu(SceneBuild b)
    {
        var canvas = b.Root("Canvas");

        // Messages and effects of the start page: only the hit prop (5) and the stars are used here.
        var info = Obj("InfoPanel", canvas).AddComponent<InfoPanel>();
        info.infoTxt = Txt("InfoText", info.gameObject, "", false);
        string[] props = { "GoldProp", "XpProp", "GlueProp", "IceProp", "FireProp", "HitProp" };
        info.enemProps = new GameObject[props.Length];
        for (int i = 0; i < props.Length; i++)
        {
            info.enemProps[i] = b.Prefab(props[i]);
            info.enemProps[i].AddComponent<Image>().sprite = Blank;
            MenuSound(info.enemProps[i]);
        }
        info.starPrefab = b.Prefab("Star");
        info.starPrefab.AddComponent<Image>().sprite = Blank;
        info.goldPrize = PrizeGold;
        info.xpPrize = PrizeXp;

        var floater = b.Prefab("XpFloater");
        floater.AddComponent<Text>();
        floater.AddComponent<ResourceYielded>();

        // The avatar shows level and experience; pressing it opens the multiplayer prize panel.
        var avatarBtn = Btn("AvatarButton", canvas, null, null);
        var avatar = info.avatarButton = avatarBtn.gameObject.AddComponent<AvatarButton>();
        avatar.levelTxt = Txt("LevelText", avatarBtn.gameObject);
        avatar.xpTxt = Txt("XpText", avatarBtn.gameObject);

        var prizePanel = Obj("MultiplayerPrizePanel", canvas, null, false);
        var pe = prizePanel.AddComponent<PanelEnlarge>();
        var mpp = prizePanel.AddComponent<MultiplayerPrizePanel>();
        avatarBtn.onClick.AddPersistentListener(info, "OpenPanels", prizePanel);
        mpp.avatarBut = avatar;
        mpp.curStarsTxt = Txt("MultiplayerStarsText", prizePanel);
        mpp.butHolder = Obj("PrizeButtons", prizePanel).transform;
        mpp.floaterPrefab = floater;
        for (int i = 0; i < MultiplayerPrizes; i++)
        {
            var but = Btn("ClaimPrize" + i, mpp.butHolder.gameObject, mpp, "ClaimPrize", i).gameObject;
            Img("PrizeIcon" + i, but);                                            // child 0
            Txt("PrizeCost" + i, Img("LockImage" + i, Obj("PrizeLock" + i, but)).gameObject); // child 1: lock, its image, the cost
            Txt("PrizeXp" + i, but);                                              // child 2
        }
        Btn("ClosePrizePanel", prizePanel, mpp, "ClosePanel");

        // The version check and its two update buttons (to the store).
        var version = Obj("VersionCheck", canvas).AddComponent<VersionCheckMY>();
        version.curVersionTXT = Txt("CurrentVersionText", version.gameObject);
        version.latestVersionTXT = Txt("LatestVersionText", version.gameObject);
        version.timeText = Txt("ServerTimeText", version.gameObject);
        version.updateButton = new[] { MenuLink("UpdateButton", canvas, StoreLink), MenuLink("UpdateBanner", canvas, StoreLink) };

        // The prize cycle: a countdown, then a prize enemy that taps bring down.
        var prize = Obj("PrizeManager", canvas).AddComponent<StartMenuPrizeManager>();
        version.prizeMan = prize;
        prize.versionCheck = version;
        prize.avatarButton = avatar;
        prize.prizeInterval = PrizeInterval;
        prize.floaterPrefab = floater;
        prize.enemPlaceHolder = Img("PrizePlaceHolder", prize.gameObject).gameObject;
        prize.timerTxt = Txt("PrizeTimerText", prize.gameObject);
        prize.tapNowTxt = Txt("TapNowText", prize.gameObject, "Tap Now!");
        prize.enemHolder = Btn("PrizeEnemyArea", prize.gameObject, prize, "DamageEnemy").transform;
        prize.powerUps = new[] { Img("DoubleTapIcon", prize.gameObject).transform, Img("TowerChargeIcon", prize.gameObject).transform };
        prize.enemyPrefabs = new GameObject[PrizeEnemyHealths.Length];
        for (int i = 0; i < PrizeEnemyHealths.Length; i++)
        {
            var e = prize.enemyPrefabs[i] = b.Prefab("PrizeEnemy" + i);
            var en = e.AddComponent<Enemy>();
            en.health = PrizeEnemyHealths[i];
            MenuSound(e);                                                         // 0 hit
            MenuSound(e);                                                         // 1 death
            Img("EnemyShadow", e);                                                // child 0
            Img("EnemyImage", e).gameObject.AddComponent<Animator>();             // child 1 (myImage)
            var bar = Obj("HealthBar", e).AddComponent<Slider>().gameObject;
            Img("HealthBack", bar);
            Img("HealthFill", bar);
            Txt("EnemyHealthText", bar);                                          // the slider's child 2
        }

        // Play Games: sign-in retries and the service's own achievement and leaderboard screens.
        var games = Obj("PlayGames", canvas).AddComponent<ShowAchievements>();
        Btn("AchievementsButton", games.gameObject, games, "ShowAchievementsUI");
        Btn("LeaderboardsButton", games.gameObject, games, "ShowLeaderBoardUI");

        // Single player opens the game page behind the loading screen.
        var loading = Obj("LoadingPanel", canvas).AddComponent<LoadingPanel>();
        loading.loadingScreen = Obj("LoadingScreen", loading.gameObject, null, false);
        Txt("LoadingText", loading.loadingScreen, "Loading...");
        Btn("PlayButton", canvas, loading, "LoadLevel", 1);

        // The multiplayer panel: the NetworkManager with the leaderboards (the lobby is added in StartPage.Lobby.cs).
        // It starts closed; opening it connects (OnEnable) and loads the boards.
        var lobby = Obj("MultiplayerPanel", canvas, null, false);
        lobby.AddComponent<PhotonView>();
        lobby.AddComponent<PanelEnlarge>();
        var nm = lobby.AddComponent<NetworkManager>();
        var open = Btn("MultiplayerButton", canvas, info, "OpenPanels", lobby);
        open.onClick.AddPersistentListener(nm, "LoadAllScores");
        var boards = Obj("Leaderboards", lobby);
        nm.scoreHolder = new Transform[Boards];
        nm.boardNumText = new Text[Boards];
        nm.timeScopeTxt = new Text[Boards];
        nm.reloadButTxt = new Text[Boards];
        for (int i = 0; i < Boards; i++)
        {
            var board = Obj("Board" + i, boards);
            nm.boardNumText[i] = Txt("BoardName" + i, board);
            nm.timeScopeTxt[i] = Txt("TimeScope" + i, board);
            Btn("PrevBoard" + i, board, nm, "ChangeBoardMinus", i);
            Btn("NextBoard" + i, board, nm, "ChangeBoardPlus", i);
            nm.reloadButTxt[i] = Txt("ReloadText" + i, Btn("ReloadBoard" + i, board, nm, "CreateTopList", i).gameObject);
            nm.scoreHolder[i] = Obj("Scores" + i, board).transform;
        }
        var row = nm.scoreButPrefab = b.Prefab("ScoreRow");
        row.AddComponent<Image>().sprite = Blank;
        Txt("RowText", row);                                                      // child 0: "name\nscore"
        Txt("RowRank", Img("RowPicture", row).gameObject);                        // child 1: picture, its child 0 the rank
        nm.leaderButSprites = new[] { MenuSprite(), MenuSprite() };               // 0 another player, 1 a friend
        var score = b.Get<ScoreManagerMy>();
        Btn("PlayGamesAchievements", boards, score, "ShowAchieves");
        Btn("PlayGamesLeaderboards", boards, score, "ShowLeaderBoards");

        // Extras: two targets with a bullet flying at each (a tap removes a target first), the debug console,
        // links, tweet, screenshot and exit.
        for (int i = 0; i < 2; i++)
        {
            float x = 200 + 680 * i;
            var target = Btn("StartTarget" + i, canvas, null, null);
            target.transform.position = new Vector3(x, 1200, 0);
            target.onClick.AddPersistentListener(target.gameObject.AddComponent<TargetStartPage>(), "Destroy");
            var bullet = Img("StartBullet" + i, canvas).gameObject.AddComponent<BulletStartPage>();
            bullet.transform.position = new Vector3(x, 1200 - StartBulletGap, 0);
            bullet.speed = StartBulletSpeed;
            bullet.damage = 1;
            bullet.type = "StartPage";
            bullet.target = target.transform;
        }
        var console = Obj("DebugConsole", canvas, null, false);
        console.AddComponent<ConsoleToGUI>();
        Btn("DebugButton", canvas, info, "OpenPanels", console);
        Btn("CloseDebugConsole", console, info, "ClosePanels", console);
        MenuLink("RateButton", canvas, StoreLink);
        var tweet = Btn("TweetButton", canvas, null, null);
        tweet.onClick.AddPersistentListener(tweet.gameObject.AddComponent<TwitterButton>(), "Tweet");
        var shot = Btn("ScreenShotButton", canvas, null, null);
        shot.onClick.AddPersistentListener(shot.gameObject.AddComponent<ScreenShot>(), "TakeScreenShot");
        var quitting = Obj("Quitting", canvas, null, false);
        quitting.AddComponent<ExitGame>().exitGame = quitting;
        Btn("ExitButton", canvas, info, "OpenPanels", quitting);
    }

    static void MenuSound(GameObject go) => go.AddComponent<AudioSource>().clip = AudioClip.Create("x", 4410, 1, 44100, false);

    static Sprite MenuSprite() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

    /// <summary>A button that opens a web address (URLOpen).</summary>
    static GameObject MenuLink(string name, GameObject parent, string url)
    {
        var btn = Btn(name, parent, null, null);
        var link = btn.gameObject.AddComponent<URLOpen>();
        link.url = url;
        btn.onClick.AddPersistentListener(link, "GotToURL");
        return btn.gameObject;
    }
}
