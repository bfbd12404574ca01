/*
 * Drives scene 1 through Host (load, tap, wait, find, read) and checks the results in
 * GameInformation.information and on the scene objects. The tests cover the raider and its ores,
 * the stone bonus game, the prize wheel and small UI animations. Res and SetRes let a theory name
 * its target resource as a string. SeedFor fixes the next prize roll, so it must be called right
 * before the method that rolls. Snapshots of the seven resources taken before and after an action
 * show which single resource rose and by how much.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The UFM raider and ores, the stone bonus game, the prize wheel, small UI behaviours, and their rules.</summary>
public class MinigamesTests : GameTest
{
    static GameInformation GI => GameInformation.information;

    /// <summary>
    /// Reflects a public field by name. An unknown name makes GetField return null and the call
    /// throw, and the cast only unboxes a field that really is a float.
    /// </summary>
    static float Res(string field) => (float)typeof(GameInformation).GetField(field).GetValue(GI);
    /// <summary>
    /// The value is boxed as a float, so the named field must be float-typed for SetValue to accept
    /// it.
    /// </summary>
    static void SetRes(string field, float v) => typeof(GameInformation).GetField(field).SetValue(GI, v);

    /// <summary>A seed whose first Random.Range(1, 100) falls in lo..hi (the prize roll).</summary>
    static int SeedFor(int lo, int hi)
    {
        // There is no upper bound: the loop ends only when a seed's first roll lands in lo..hi.
        // Random.Range(1, 100) on ints gives 1..99. The generator is reseeded with the winning
        // seed, so the next Range(1, 100) call repeats that roll. If seed 3 first gives 15 and the
        // band is 11..20, the state is reset to seed 3 and the code under test rolls 15 again.
        for (int s = 1; ; s++)
        {
            Random.InitState(s);
            int r = Random.Range(1, 100);
            if (r >= lo && r <= hi) { Random.InitState(s); return s; }
        }
    }

    /// <summary>
    /// Only active objects count, so an ore that is deactivated drops out of the total. The name is
    /// the one Instantiate gives a copy of the prefab.
    /// </summary>
    static int Ores() => Host.All().Count(g => g.activeInHierarchy && g.name == "Ore(Clone)");

    /// <summary>
    /// Every tap must be accepted, and the loop stops as soon as health reaches zero or below.
    /// </summary>
    static void DefeatRaider()
    {
        var ufm = Host.Find("UFM").GetComponent<UFMTakeDamage>();
        while (ufm.health > 0) Assert.True(Host.Tap("UFM"));
    }

    [Fact]
    public void RaiderArrivesIsDefeatedAndLeavesOresToCollect()
    {
        Host.Load(1);
        var ufm = Host.Find("UFM");
        Host.Wait(3.5f); // encounter timer (1-2 s), then the flight to a target point
        // The raider settles on one of three arrival points, all at height 400.
        Assert.Contains(ufm.transform.position.x, new[] { -150f, 0f, 150f });
        Assert.Equal(400f, ufm.transform.position.y);
        Assert.True(Host.Find("UFMWave").transform.localScale.y > 1f); // the wave grows on arrival

        float coins = GI.goldCoins;
        for (int i = 0; i < 3; i++) Host.Tap("UFM");
        // Three taps leave 25 of the starting 100 health, so each tap takes 25 and the fourth
        // defeats it.
        Assert.Equal(25f, ufm.GetComponentInChildren<Slider>().value);
        Assert.Equal(0, Ores());
        Assert.True(Host.Tap("UFM"));
        Assert.False(Host.Tap("UFM"));           // defeated: no more hits
        Assert.Equal(1, GI.ufmdefeated);
        Assert.Equal(1, ScoreManagerMy.info.ufmDefeated);
        // A defeat drops five ores, and none exist before it.
        Assert.Equal(5, Ores());

        Host.Wait(0.5f);                          // the ores grow in
        Assert.Equal(1f, Host.Find("Ore(Clone)").transform.localScale.x);
        while (Ores() > 0) Assert.True(Host.Tap("Ore(Clone)"));
        // Collecting all five ores gives 50 coins in total.
        Assert.Equal(coins + 50, GI.goldCoins);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void RaiderDefeatedOnItsWayIn_FliesAwayAtItsSpeedWithNoWave()
    {
        Host.Load(1);
        var move = Host.Find("UFM").GetComponent<UFMmovetoPos>();
        while (move.moveToPos == 0) PlayerLoop.Frame();
        Host.Wait(0.5f);
        DefeatRaider();
        Vector3 at = move.transform.position;
        Host.Wait(0.2f);
        // The distance is compared after rounding to whole units: 0.2 s at 400 a second is 80.
        Assert.Equal(80f, Vector3.Distance(at, move.transform.position), 0);   // 400 a second
        Host.Wait(2);
        // It never arrived, so the wave was never triggered.
        Assert.Equal(0, move.waves.doWave);
    }

    [Fact]
    public void RaiderComesBackStrongerAfterADefeat()
    {
        Host.Load(1);
        var ufm = Host.Find("UFM");
        Host.Wait(3.5f);                          // arrived
        DefeatRaider();
        Host.Wait(2.5f);                          // flies to an away point
        // After a defeat it heads to one of three away points above the screen.
        Assert.Contains(ufm.transform.position, new[] { new Vector3(-600, 700, 0), new Vector3(0, 800, 0), new Vector3(600, 700, 0) });
        Host.Wait(2f);                            // the next visit re-arms it with 100 + 10 health
        var dmg = ufm.GetComponent<UFMTakeDamage>();
        Assert.True(ufm.GetComponent<Button>().interactable);
        Assert.Equal(110, dmg.health);
        Assert.Equal(110f, ufm.GetComponentInChildren<Slider>().maxValue);
        int taps = 0;
        while (dmg.health > 0) { Host.Tap("UFM"); taps++; }
        // At 25 per tap, 110 health takes five taps: 110, 85, 60, 35, 10, then -15.
        Assert.Equal(5, taps);
        Assert.Equal(2, GI.ufmdefeated);
        Assert.Equal(10, Ores());                 // five more ores, the first five uncollected
    }

    [Fact]
    public void StoneBonusGameBreaksStonesForPrizesUntilTheTimerEnds()
    {
        Host.Load(1);
        Assert.True(Host.Tap("BonusGameButton"));
        Assert.Null(Host.Find("BonusGameButton"));
        // Just over one second after opening, the timer shows 19, so it starts at 20 and drops by
        // one each second.
        Host.Wait(1.05f);
        Assert.Equal("Seconds to go : 19", Host.Read("BonusTimer"));

        // Order of the snapshot: picks, wood, water, stone, iron, gold, diamonds.
        float[] before = { GI.pick, GI.wood, GI.water, GI.stone, GI.iron, GI.gold, GI.diamond };
        // Each tap on stone "1" moves it one state: cracked, breaking, broken.
        Host.Tap("1");
        Assert.True(Host.Find("StoneCracked").activeSelf);
        Host.Tap("1");
        Assert.True(Host.Find("StoneBreaking").activeSelf);
        Host.Tap("1");
        Assert.True(Host.Find("StoneBroken").activeSelf);
        Assert.False(Host.Tap("1"));              // broken: no second payout
        Host.Wait(0.1f);
        string prize = Host.Read("StonePrize");
        Assert.StartsWith("+++", prize);
        float[] after = { GI.pick, GI.wood, GI.water, GI.stone, GI.iron, GI.gold, GI.diamond };
        // Exactly one resource rose, because a broken stone pays a single prize.
        Assert.Equal(1, before.Zip(after, (a, c) => c > a ? 1 : 0).Sum());
        float won = before.Zip(after, (a, c) => c - a).Sum();
        // The prize fields add up what the game has won so far, so their sum equals the total
        // gain.
        Assert.Equal(won, GI.pickprize + GI.woodprize + GI.waterprize + GI.stoneprize + GI.ironprize + GI.goldprize + GI.diamondprize);

        Host.Wait(3f);                            // the prize text goes, a new stone comes
        Assert.Null(Host.Read("StonePrize"));
        Assert.True(Host.Find("1").GetComponent<Button>().interactable);
        Assert.True(Host.Find("StoneWhole").activeSelf);

        Host.Wait(19f);                           // timer at 0, the win panel two seconds later
        Assert.Equal("Seconds to go : 0", Host.Read("BonusTimer"));
        Assert.NotNull(Host.Find("BonusWinPanel"));
        string[] totals = { "BonusPicks", "BonusWood", "BonusWater", "BonusStone", "BonusIron", "BonusGold", "BonusDiamonds" };
        // Only one prize was won, so one of the seven total labels shows it in the converter's
        // format.
        Assert.Contains(CurrencyConverter.Instance.GetCurrencyIntoString(won, false, false), totals.Select(Host.Read));
        // The prize fields are cleared once the win panel shows.
        Assert.Equal(0f, GI.pickprize + GI.woodprize + GI.waterprize + GI.stoneprize + GI.ironprize + GI.goldprize + GI.diamondprize);
        Assert.True(Host.Tap("CloseBonusButton"));
        Assert.Null(Host.Find("StoneGamePanel"));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void StoneTappedAfterTheTimerEndsIsDisabledUnharmed()
    {
        Host.Load(1);
        Host.Tap("BonusGameButton");
        // The timer has ended, but the stone button still accepts this tap.
        Host.Wait(20.5f);
        var stone = Host.Find("1").GetComponent<StoneDamage>();
        Assert.True(Host.Tap("1"));
        // The tap does no damage: health stays at its full 150.
        Assert.Equal(150f, stone.health);
        // After that one tap the stone no longer accepts input.
        Assert.False(Host.Tap("1"));
        Assert.NotEqual(1, GI.newstone);          // no break signalled
    }

    // Bands of the 1..99 roll: 1 diamonds, 2-3 gold, 4-10 iron, 11-20 stone, 21-40 water, 41-70 picks, 71-99 wood.
    [Theory]
    [InlineData(1, 1, "diamond", "diamondprize", 1f, "+++1 Diamonds")]     // 500 / 60000 + 1
    [InlineData(2, 3, "gold", "goldprize", 1f, "+++1 Gold")]               // 500 / 5000 + 1
    [InlineData(4, 10, "iron", "ironprize", 1f, "+++1 Iron")]              // 500 / 1000 + 1
    [InlineData(11, 20, "stone", "stoneprize", 15f, "+++15 Stone")]        // 500 / 100 + 10
    [InlineData(21, 40, "water", "waterprize", 62f, "+++62 Water")]        // waterperclick 3 * 4 + 50
    [InlineData(41, 70, "pick", "pickprize", 2050f, "+++2.05 K Picks")]    // 500 * 4 + 50
    [InlineData(71, 99, "wood", "woodprize", 70f, "+++70 Wood")]           // woodperclick 5 * 4 + 50
    public void StonePrizeBands(int lo, int hi, string res, string prizeField, float gain, string text)
    {
        Host.Load(1);
        Host.Tap("BonusGameButton");
        (GI.picksperclick, GI.waterperclick, GI.woodperclick) = (500, 3, 5);
        // A known starting amount of 7 lets the gain be read back as the new amount minus 7.
        SetRes(res, 7);
        var game = Host.Find("StoneGame").GetComponent<StoneBonusGame>();
        // The seed is set right before ShufflePrize so that its roll lands in the chosen band.
        SeedFor(lo, hi);
        game.ShufflePrize();
        Assert.Equal(text, game.fullPrize);
        Assert.Equal(text, game.winningText.GetComponent<Text>().text);
        Assert.Equal(7 + gain, Res(res));
        // The prize field holds exactly this roll's gain, because the game started fresh.
        Assert.Equal(gain, Res(prizeField));
    }

    // The wheel opens after the rewarded video: watched to the end, it pays the large prize; skipped, the small one.
    [Theory]
    [InlineData(ShowResult.Finished, "+++")]
    [InlineData(ShowResult.Skipped, "+")]
    public void WheelAfterTheVideoSpinsPaysOnceAndCloses(ShowResult video, string mark)
    {
        // The video result is set before loading, so the advert shown by the wheel button reports
        // it.
        Advertisement.viewerResult = video;
        Host.Load(1);
        Assert.True(Host.Tap("WheelButton"));
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        // Only a finished video counts as watched.
        Assert.Equal(video == ShowResult.Finished ? 1 : 0, ScoreManagerMy.info.watchedAds);
        (GI.pick, GI.wood) = (8, 21);
        Assert.True(Host.Tap("ShuffleButton"));
        var options = new[] { "8 Picks", "4 Picks", "21 Wood", "10 Wood" };
        // The labels show the current picks and wood and their halves: 8 gives 4, and 21 gives 10.
        Assert.Equal(options, new[] { "ShufflePicks", "ShuffleHalfPicks", "ShuffleWood", "ShuffleHalfWood" }.Select(Host.Read));
        // The chosen prize is one of the four labels.
        Assert.Contains(Host.Find("WheelPanel").GetComponent<Shuffle>().prize, options);

        float[] before = { GI.pick, GI.wood, GI.water, GI.stone, GI.iron, GI.gold, GI.diamond };
        Assert.True(Host.Tap("SpinButton"));
        Host.Wait(3f);
        Assert.NotEqual(0f, Host.Find("Wheel").transform.eulerAngles.z);   // turning
        Host.Wait(2.2f);
        string prize = Host.Read("WheelPrizeAmount");
        // The prize object appears only for the large reward that follows a finished video.
        Assert.Equal(video == ShowResult.Finished, Host.Find("WheelPrize") != null);
        // Waiting a further second shows that the reward is paid once, not once per pending wait.
        Host.Wait(1f);                            // later copies of the wait pay nothing more
        float[] after = { GI.pick, GI.wood, GI.water, GI.stone, GI.iron, GI.gold, GI.diamond };
        Assert.Equal(1, before.Zip(after, (a, c) => c > a ? 1 : 0).Sum());
        float gain = before.Zip(after, (a, c) => c - a).Sum();
        // The text is the mark, the gain in converter format and a space, so "+++" marks the large
        // reward and "+" the small.
        Assert.StartsWith(mark + CurrencyConverter.Instance.GetCurrencyIntoString(gain, false, false) + " ", prize);

        Host.Wait(3.5f);                          // shown four seconds, then the wheel closes
        Assert.Null(Host.Find("WheelPanel"));
        // Closing the wheel clears both reward flags, so the next spin needs another video.
        Assert.Equal((0, 0), (GI.rewardplayer, GI.rewardplayerlow));
        // The wheel's rotation is back to zero for the next opening.
        Assert.Equal(0f, Host.All().First(g => g.name == "Wheel").transform.localEulerAngles.z);
        Assert.Empty(PlayerLoop.Errors);
    }

    // Large reward (rewardplayer): a quarter of amount plus base; small (rewardplayerlow): a tenth of amount + 10.
    [Theory]
    [InlineData(true, 1, 1, "diamond", "WheelDiamonds", 0f, 4f, "+++4 Diamonds")]
    [InlineData(true, 2, 3, "gold", "WheelGold", 0f, 8f, "+++8 Gold")]
    [InlineData(true, 4, 10, "iron", "WheelIron", 100f, 50f, "+++50 Iron")]
    [InlineData(true, 11, 20, "stone", "WheelStone", 200f, 100f, "+++100 Stone")]
    [InlineData(true, 21, 40, "water", "WheelWater", 0f, 300f, "+++300 Water")]
    [InlineData(true, 41, 70, "pick", "WheelPicks", 2800f, 1000f, "+++1.00 K Picks")]
    [InlineData(true, 71, 99, "wood", "WheelWood", 0f, 300f, "+++300 Wood")]
    [InlineData(false, 4, 10, "iron", "WheelIron", 25f, 4f, "+4 Iron")]
    [InlineData(false, 71, 99, "wood", "WheelWood", 90f, 10f, "+10 Wood")]
    public void WheelPrizeBands(bool large, int lo, int hi, string res, string label, float start, float gain, string text)
    {
        Host.Load(1);
        Host.Tap("WheelButton");
        var wheel = Host.Find("Wheel").GetComponent<SpinWheel>();
        // The flag is set directly instead of watching a video, and it decides which reward size
        // DoSpin picks.
        if (large) GI.rewardplayer = 1; else GI.rewardplayerlow = 1;
        SetRes(res, start);
        wheel.StartCoroutine(wheel.DoSpin(0.01f, 0));   // one step of spin: picks the reward size from the flags
        // The wait lets the started coroutine run to its end before the prize is drawn.
        Host.Wait(1.1f);
        // The seed comes right before GetPrize so its roll picks the band under test.
        SeedFor(lo, hi);
        wheel.GetPrize();
        Assert.Equal(start + gain, Res(res));
        Assert.Equal(text, Host.Read(label));
        Assert.Equal(text, wheel.prizeamounttext.text);
    }

    [Fact]
    public void WheelAfterAFailedVideoPaysNothing()
    {
        // A failed video sets no reward flag, so the spin that follows pays nothing.
        Advertisement.viewerResult = ShowResult.Failed;
        Host.Load(1);
        Host.Tap("WheelButton");
        float[] before = { GI.pick, GI.wood, GI.water, GI.stone, GI.iron, GI.gold, GI.diamond };
        Host.Tap("SpinButton");
        Host.Wait(5.5f);
        // The prize label stays empty, not just unpaid.
        Assert.Equal("", Host.Read("WheelPrizeAmount"));
        Assert.Null(Host.Find("WheelPrize"));
        Assert.Equal(before, new[] { GI.pick, GI.wood, GI.water, GI.stone, GI.iron, GI.gold, GI.diamond });
    }

    [Fact]
    public void SmallUiBehaviours()
    {
        Host.Load(1);
        var menu = Host.Find("DropDownMenu").transform;
        var wheelImg = Host.Find("WheelButton").GetComponent<Image>();
        var ad = Host.Find("VideoAdReady").GetComponent<Text>();
        var ufo = Host.Find("Ufo").transform;
        var flag = Host.Find("Flag").transform;
        Vector3 ufoStart = ufo.position;
        Host.Wait(0.5f);
        // The menu starts collapsed along y and grows to full height within half a second of the
        // tap.
        Assert.True(menu.localScale.y < 0.01f);              // drop-down closed
        Assert.True(Host.Tap("MenuDropDown"));
        Host.Wait(0.5f);
        Assert.True(menu.localScale.y > 0.99f);              // opened

        Assert.True(Host.Tap("CheatButton"));
        // The cheat sets picks to 1e15, enough to buy the pump and unlock hard mode in the steps
        // below.
        Assert.Equal(1e15f, GI.pick);
        Assert.True(Host.Tap("BuyPump"));                     // the pump's gear (economy part) starts turning
        var gear = Host.Find("PumpGear").transform;
        var tool = Host.Find("PickaxeImages").transform;
        var boy = Host.Find("WaterBoy").transform;
        Vector3 boyStart = boy.position;
        Host.Touch(500, 900);                                  // a tap marker (castle part) rises and fades
        var marker = Host.Find("TapMarker(Clone)").transform;
        float markerY = marker.position.y;
        Assert.True(Host.Tap("HardcoreButton"));
        Assert.Equal(1, GI.HardmodeUnlocked);
        // Unlocking hard mode does not change the premium no-ads flag.
        Assert.Equal(0, AvatarInformation.information.noAds);  // premium stays locked
        Assert.True(Host.Tap("HealButton"));
        Assert.NotNull(Host.Find("HealEffect"));
        Host.Wait(0.2f);
        // The heal effect lasts under 0.2 s.
        Assert.Null(Host.Find("HealEffect"));

        // The toggle hides the bonus game and cheat buttons, and a second tap brings them back.
        Assert.True(Host.Tap("ToggleGamesButton"));
        Assert.Null(Host.Find("BonusGameButton"));
        Assert.Null(Host.Find("CheatButton"));
        Assert.True(Host.Tap("ToggleGamesButton"));
        Assert.NotNull(Host.Find("BonusGameButton"));

        // Colours are sampled over 40 frames. Exactly two distinct values show the button
        // alternating between two colours.
        var colours = Enumerable.Range(0, 40).Select(_ => { PlayerLoop.Frame(); return wheelImg.color; }).Distinct().Count();
        Assert.Equal(2, colours);                              // the button blinks
        // Over 60 frames the label switches between exactly two font styles.
        var styles = Enumerable.Range(0, 60).Select(_ => { PlayerLoop.Frame(); return ad.fontStyle; }).Distinct().Count();
        Assert.Equal(2, styles);                               // the video label flickers
        // The waiting text is one to four dots.
        Assert.Matches("^\\.{1,4}$", Host.Read("WaitingDots"));
        Assert.True(Vector3.Distance(ufo.position, ufoStart) > 1f);
        var u = ufo.GetComponent<UfoMove>();
        // The UFO keeps a distance of 30 from its centre point, checked to three decimals, so it
        // is moving on a circle.
        Assert.Equal(30f, Vector3.Distance(ufo.position, new Vector3(u.centerx, u.centery, u.centerz)), 3);  // circles its start
        Assert.NotEqual(0f, flag.localEulerAngles.z);
        Assert.NotEqual(0f, gear.localEulerAngles.z);
        Assert.NotEqual(0f, tool.localEulerAngles.z);
        Assert.NotEqual(boyStart, boy.position);
        Assert.True(marker.position.y > markerY);
        // Within seven seconds the tap marker has been removed.
        Host.Wait(7f);
        Assert.Null(Host.Find("TapMarker(Clone)"));
        Assert.True(Host.Tap("WheelButton"));                 // opens the wheel and resets the blink
        Assert.NotNull(Host.Find("WheelPanel"));
        // Opening the wheel stops the blink and leaves the button white.
        Assert.Equal(Color.white, wheelImg.color);
        Assert.Empty(PlayerLoop.Errors);
    }
}
