// Stand-in for the engine's scene file of the game page (scene 1), minigames part: the UFM raider and its ore minigame,
// the stone bonus game, the prize wheel, and the small UI behaviours (toggles, drop-down menu, blinking, dots, decorations).
using UnityEngine;
using UnityEngine.UI;
using static SceneBuild;

public static partial class GamePage
{
    // Placeholder values of the minigames, kept in one place.
    static readonly Vector3 RaiderStart = new Vector3(0, 800, 0);
    static readonly Vector3[] RaiderTargets = { new Vector3(-150, 400, 0), new Vector3(0, 400, 0), new Vector3(150, 400, 0) };
    static readonly Vector3[] RaiderAways = { new Vector3(-600, 700, 0), new Vector3(0, 800, 0), new Vector3(600, 700, 0) };
    const float RaiderSpeed = 400, RaiderTimerMin = 1, RaiderTimerMax = 2;  // units/s; seconds between visits
    const int RaiderHealth = 100, RaiderDamage = 25;                      // 4 taps defeat it (100 + extrahealth after)
    const float RaiderWobbleAngle = 10, RaiderWobblePeriod = 0.05f;
    const float WaveResizeSpeed = 0.5f, WaveMaxSize = 2;              // the wave lasts 4 of the 5 s the raider stays
    const int OreCount = 5, OreYield = 10;                                // gold coins per ore
    const float StoneHealth = 150, StoneTapDamage = 50;                   // 3 taps break a stone
    const int StoneNumber = 1;                                            // not 7 or 10 (StoneBonusGame's flag values)
    const float BlinkMin = 0, BlinkMax = 0.3f;
    const int DotsMax = 4;
    const float DotsSpeed = 0.5f, UfoRadius = 30;

    static AudioSource Sound(GameObject go)
    {
        var a = go.AddComponent<AudioSource>();
        // The clip is 0.1 s long (4410 samples at 44100 Hz, one channel) and stays silent because
        // no sample data is ever set, so each component that plays it gets a playable clip with no
        // sound.
        a.clip = AudioClip.Create("x", 4410, 1, 44100, false);
        return a;
    }

    static partial void Minigames(SceneBuild b)
    {
        var root = b.Root("Minigames");

        // The UFM raider: tapped to damage it; a defeat sends it away and starts the ore minigame.
        var points = Obj("RaiderPoints", root);
        Transform[] targets = new Transform[3], aways = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            targets[i] = Obj("UFMTarget" + (i + 1), points, RaiderTargets[i].x, RaiderTargets[i].y).transform;
            aways[i] = Obj("UFMAway" + (i + 1), points, RaiderAways[i].x, RaiderAways[i].y).transform;
        }
        var ufmBut = Btn("UFM", root, null, null);
        var ufm = ufmBut.gameObject;
        ufm.transform.position = RaiderStart;
        Sound(ufm);                                    // hit sound (GetComponent<AudioSource>)
        var defeatSound = Sound(ufm);                  // defeat sound
        var bar = Obj("UFMHealth", ufm).AddComponent<Slider>();
        bar.maxValue = RaiderHealth;
        bar.value = RaiderHealth;
        var waveGo = Img("UFMWave", ufm).gameObject;
        var waves = waveGo.AddComponent<WavesUFM>();
        waves.resizeSpeed = WaveResizeSpeed;
        waves.maxSize = WaveMaxSize;

        var move = ufm.AddComponent<UFMmovetoPos>();
        move.waves = waves;
        (move.target1, move.target2, move.target3) = (targets[0], targets[1], targets[2]);
        (move.targetaway1, move.targetaway2, move.targetaway3) = (aways[0], aways[1], aways[2]);
        move.actualTarget = aways[1];
        move.speed = RaiderSpeed;
        move.timerMin = RaiderTimerMin;
        move.timerMax = RaiderTimerMax;

        var ores = Obj("OreField", root).AddComponent<MinigameOres>();
        var ore = b.Prefab("Ore");
        ore.AddComponent<Image>().sprite = Blank;
        ore.AddComponent<Button>();
        ore.AddComponent<MinigameOreMy>();
        ores.orePrefab = ore;
        ores.oreCount = OreCount;
        ores.oreYield = OreYield;

        var dmg = ufm.AddComponent<UFMTakeDamage>();
        dmg.wavesUFM = waves;
        dmg.movetopos = move;
        dmg.audioclip = defeatSound;
        dmg.health = RaiderHealth;
        dmg.damage = RaiderDamage;
        dmg.button = ufmBut;
        dmg.angle = RaiderWobbleAngle;
        dmg.period = RaiderWobblePeriod;
        dmg.minigame = ores;
        ufmBut.onClick.AddPersistentListener(dmg, "TakeDamage");

        // Buttons that open the minigames; ToggleGamesButton hides and shows the bonus game button and the menu.
        var games = Obj("MinigameButtons", root);
        var bonusBut = Btn("BonusGameButton", games, null, null).gameObject;
        var wheelBut = Btn("WheelButton", games, null, null);
        var menuBut = Btn("MenuDropDown", games, null, null);

        // The stone bonus game: 20 seconds of breaking stones, each break a prize, then the win panel with the totals.
        var stonePanel = Obj("StoneGamePanel", root, null, false);
        var opener = bonusBut.AddComponent<ActivateGameobjects3>();
        (opener.object1, opener.object2) = (stonePanel, bonusBut);
        bonusBut.GetComponent<Button>().onClick.AddPersistentListener(opener, "Activate2Objects");
        var stoneGo = Obj("StoneGame", stonePanel);
        Sound(stoneGo);
        var stoneGame = stoneGo.AddComponent<StoneBonusGame>();
        stoneGame.location = Obj("StoneSpot", stonePanel).transform;
        stoneGame.stoneNR = StoneNumber;
        stoneGame.winningText = Txt("StonePrize", stonePanel, "", false).gameObject;
        var stone = b.Prefab("Stone");
        stone.AddComponent<Image>().sprite = Blank;
        Sound(stone);
        var sd = stone.AddComponent<StoneDamage>();
        sd.health = StoneHealth;
        sd.damage = StoneTapDamage;
        sd.image = Img("StoneWhole", stone).gameObject;
        sd.image1 = Img("StoneCracked", stone, false).gameObject;
        sd.image2 = Img("StoneBreaking", stone, false).gameObject;
        sd.image3 = Img("StoneBroken", stone, false).gameObject;
        stone.AddComponent<Button>().onClick.AddPersistentListener(sd, "TakeDamage");
        stoneGame.stonePrefab = stone.transform;

        var timer = Txt("BonusTimer", stonePanel, "Seconds to go : 20").gameObject.AddComponent<BonusgameTimer>();
        timer.stoneBonusGame = stoneGame;
        timer.winPanel = Obj("BonusWinPanel", stonePanel, null, false);
        timer.picks = Txt("BonusPicks", timer.winPanel);
        timer.wood = Txt("BonusWood", timer.winPanel);
        timer.water = Txt("BonusWater", timer.winPanel);
        timer.stone = Txt("BonusStone", timer.winPanel);
        timer.iron = Txt("BonusIron", timer.winPanel);
        timer.gold = Txt("BonusGold", timer.winPanel);
        timer.diamonds = Txt("BonusDiamonds", timer.winPanel);
        var close = Btn("CloseBonusButton", timer.winPanel, null, null).gameObject.AddComponent<ActivateGameobject>();
        close.object1 = stonePanel;
        close.GetComponent<Button>().onClick.AddPersistentListener(close, "OpenCloseObject");

        // The prize wheel: opened by WheelButton (blinking, its video-ad label flickering) after the rewarded video, spun by SpinButton.
        var wheelPanel = Obj("WheelPanel", root, null, false);
        var wheelGo = Img("Wheel", wheelPanel).gameObject;
        Sound(wheelGo);
        var wheel = wheelGo.AddComponent<SpinWheel>();
        wheel.gotprize = AudioClip.Create("x", 4410, 1, 44100, false);
        wheel.animationcurve = new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1, 0, 0));
        wheel.spinWheel = wheelPanel;
        wheel.pickprizetxt = Txt("WheelPicks", wheelGo);
        wheel.woodprizetxt = Txt("WheelWood", wheelGo);
        wheel.waterprizetxt = Txt("WheelWater", wheelGo);
        wheel.stoneprizetxt = Txt("WheelStone", wheelGo);
        wheel.ironprizetxt = Txt("WheelIron", wheelGo);
        wheel.goldprizetxt = Txt("WheelGold", wheelGo);
        wheel.diamondprizetxt = Txt("WheelDiamonds", wheelGo);
        (wheel.pickprize, wheel.woodprize, wheel.waterprize, wheel.stoneprize) = (wheel.pickprizetxt.gameObject,
            wheel.woodprizetxt.gameObject, wheel.waterprizetxt.gameObject, wheel.stoneprizetxt.gameObject);
        (wheel.ironprize, wheel.goldprize, wheel.diamondprize) = (wheel.ironprizetxt.gameObject,
            wheel.goldprizetxt.gameObject, wheel.diamondprizetxt.gameObject);
        wheel.prize = Img("WheelPrize", wheelPanel, false).gameObject;
        wheel.prizeamounttext = Txt("WheelPrizeAmount", wheelPanel, "", false);
        wheel.prizeamount = wheel.noPrize = wheel.prizeamounttext.gameObject;
        Btn("SpinButton", wheelPanel, wheel, "DoThatSpin");
        var shuffle = wheelPanel.AddComponent<Shuffle>();
        shuffle.picks = Txt("ShufflePicks", wheelPanel);
        shuffle.halfpicks = Txt("ShuffleHalfPicks", wheelPanel);
        shuffle.wood = Txt("ShuffleWood", wheelPanel);
        shuffle.halfwood = Txt("ShuffleHalfWood", wheelPanel);
        Btn("ShuffleButton", wheelPanel, shuffle, "ShufflePrize");

        wheelBut.onClick.AddPersistentListener(b.Get<AdManager>(), "RewardedVideoAd");
        var openWheel = wheelBut.gameObject.AddComponent<ActivateGameobject>();
        openWheel.object1 = wheelPanel;
        wheelBut.onClick.AddPersistentListener(openWheel, "OpenCloseObject");
        var blink = wheelBut.gameObject.AddComponent<ButtonBlink>();
        (blink.color, blink.color2, blink.type) = (Color.white, new Color(1f, 0.92f, 0.016f), "Image");
        (blink.timermin, blink.timermax) = (BlinkMin, BlinkMax);
        wheelBut.onClick.AddPersistentListener(blink, "Reset");
        var adLabel = Txt("VideoAdReady", wheelBut.gameObject, "Video ready");
        var adBlink = wheelBut.gameObject.AddComponent<VideoAdBlink>();
        (adBlink.adReady, adBlink.adReadyObj) = (adLabel, adLabel.gameObject);

        // The drop-down menu: cheat, hard mode unlock, heal.
        var container = Obj("DropDownMenu", root);
        var toggle = Btn("ToggleGamesButton", root, null, null).gameObject.AddComponent<ActivateGameobjects3>();
        (toggle.object1, toggle.object2, toggle.object3) = (bonusBut, menuBut.gameObject, container);
        toggle.GetComponent<Button>().onClick.AddPersistentListener(toggle, "ActivateObjects");
        var drop = menuBut.gameObject.AddComponent<DropDown>();
        drop.container = (RectTransform)container.transform;
        menuBut.onClick.AddPersistentListener(drop, "OpenContainer");
        var tools = container.AddComponent<ActivateGameobject>();
        Btn("CheatButton", container, tools, "Cheat");
        Btn("HardcoreButton", container, tools, "ActivateHardcoreMode");
        var heal = Btn("HealButton", container, null, null);
        var healEffect = Img("HealEffect", container, false).gameObject.AddComponent<ActivateGameobject>();
        healEffect.object1 = healEffect.gameObject;
        var healShow = heal.gameObject.AddComponent<ActivateGameobject>();
        healShow.object1 = healEffect.gameObject;
        heal.onClick.AddPersistentListener(healShow, "OpenCloseObject");   // shows the effect,
        heal.onClick.AddPersistentListener(healEffect, "HealingCastle");   // which hides itself 0.1 s later

        // Small moving and waiting decorations.
        var dots = Txt("WaitingDots", root).gameObject.AddComponent<WaitingDotsMy>();
        (dots.maxDots, dots.speed) = (DotsMax, DotsSpeed);
        Img("Ufo", root).gameObject.AddComponent<UfoMove>().rad = UfoRadius;
        Img("Flag", root).gameObject.AddComponent<WavingMy>();
    }
}
