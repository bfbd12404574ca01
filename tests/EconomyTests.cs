using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Taps, tools, workers, selling, power-ups and save and resume, and their rules.</summary>
public class EconomyTests : GameTest
{
    static GameInformation G => GameInformation.information;
    string SaveFile => Path.Combine(SaveFolder, "GameInformation.dat");

    static bool Shown(string name) => Host.Find(name) != null;

    static void Give(float amount)
    {
        G.pick = G.wood = G.water = G.stone = G.iron = G.gold = G.diamond = amount;
    }

    // tapping the mine gives picks, lights the mine and throws a floating find; a pickaxe lets taps find stone.
    [Fact]
    public void TapForPicksAndFinds()
    {
        Host.Load(1);
        Assert.True(Host.Tap("PickButton"));
        Assert.Equal("+ pick", Host.Read("FoundPick(Clone)"));
        Assert.True(Shown("MineLight"));
        Host.Wait(0.6f);
        Assert.False(Shown("MineLight"));
        Assert.Equal("1", Host.Read("PickText"));

        G.pick = 10; G.wood = 5;
        Assert.True(Host.Tap("BuyPickaxe0"));
        Assert.Equal(1, G.pickaxeTier);
        bool stoneShown = false;
        for (int i = 0; i < 20; i++)
        {
            Host.Tap("PickButton");
            stoneShown |= Host.Read("FoundStone(Clone)") == "+ stone";
        }
        Host.Wait(0.1f);
        Assert.True(stoneShown);
        Assert.True(G.stone > 0);
        Assert.Equal(G.stone.ToString(), Host.Read("StoneText"));
        Assert.Equal("40", Host.Read("PickText"));   // two picks a tap
        Assert.Equal(21, ScoreManagerMy.info.resourcesTapped);
        Assert.Empty(PlayerLoop.Errors);
    }

    // Finds by pickaxe tier: with every find certain (value 1), a tier finds its own rarest resource, as many as the picks
    // (tier 1, stone, is TapForPicksAndFinds' find).
    [Theory]
    [InlineData(0, "Pick")]
    [InlineData(2, "Iron")]
    [InlineData(3, "Gold")]
    [InlineData(4, "Diamond")]
    public void FindsFollowThePickaxeTier(int tier, string found)
    {
        Host.Load(1);
        G.resourceValues = new float[] { 1, 1, 1, 1, 1, 1, 1 };
        G.pickaxeTier = tier;
        G.picksperclick = 3;
        Host.Tap("PickButton");
        Host.Wait(0.1f);
        Assert.NotNull(Host.Read("Found" + found + "(Clone)"));
        foreach (var r in new[] { "Stone", "Iron", "Gold", "Diamond" })
            Assert.Equal(r == found ? "3" : "0", Host.Read(r + "Text"));
    }

    // wood and water taps, and the resource texts formatted by CurrencyConverter.
    [Fact]
    public void TapWoodAndWater()
    {
        Host.Load(1);
        Host.Tap("WoodButton");
        Assert.Equal("+ wood", Host.Read("FoundWood(Clone)"));
        Host.Tap("WaterButton");
        Host.Tap("WaterButton");
        Assert.Equal("+ water", Host.Read("FoundWater(Clone)"));
        Host.Wait(0.1f);
        Assert.Equal("1", Host.Read("WoodText"));
        Assert.Equal("2", Host.Read("WaterText"));
        Assert.Equal(3f, AvatarInformation.information.experience);

        G.wood = 1500; G.water = 2345678; G.goldCoins = 12.5f;
        Host.Wait(0.1f);
        Assert.Equal("1.50 K", Host.Read("WoodText"));
        Assert.Equal("2.35 M", Host.Read("WaterText"));
        Assert.Equal("12.5", Host.Read("GoldCoinsText"));

        // The per-tap texts follow what a tap adds.
        G.picksperclick = 22; G.woodperclick = 7; G.waterperclick = 3;
        Host.Wait(0.1f);
        Assert.Equal(new[] { "22", "7", "3" }, new[] { "PicksPerClickText", "WoodPerClickText", "WaterPerClickText" }.Select(Host.Read));
        Assert.Empty(PlayerLoop.Errors);
    }

    // pickaxes and axes raise the per-tap values and swap the tool pictures; a full pair raises the sword.
    [Fact]
    public void ToolUpgrades()
    {
        Host.Load(1);
        Give(1000);
        Host.Wait(0.4f);   // the sword checks the tools after 0.3 s
        Assert.True(Host.Tap("BuyPickaxe0"));
        Assert.Equal(2, G.picksperclick);
        Assert.Equal(1, G.pickaxeTier);
        Assert.Equal(990f, G.pick);
        Assert.Equal("Upgrade", Host.Read("Pickaxe0Name"));
        Assert.Equal("20", Host.Read("Pickaxe0PickCost"));
        Assert.True(Shown("PickaxeImage1"));
        Assert.False(Shown("PickaxeImage0"));

        Assert.True(Host.Tap("BuyAxe0"));
        Assert.Equal(2, G.woodperclick);
        Assert.True(Shown("AxeImage1"));
        Assert.Equal("20", Host.Read("Axe0WoodCost"));
        Host.Tap("WoodButton");
        Assert.Equal(987f, G.wood);   // paid 5 and 10 wood, then tapped 2

        Assert.Equal(0f, SwordManagerMy.info.swordDamage);
        Host.Tap("BuyPickaxe0");
        Host.Tap("BuyAxe0");
        Assert.False(Shown("BuyPickaxe0"));   // full: the purchase area is hidden
        Assert.False(Shown("Pickaxe0Purchase"));
        Assert.Equal(0.05f, SwordManagerMy.info.swordDamage);
        Assert.True(Shown("Sword1"));

        // The free upgrade: no resources taken, the better pickaxe's tier and picture
        float pick = G.pick;
        Assert.True(Host.Tap("FreePickaxe1"));
        Assert.Equal(pick, G.pick);
        Assert.Equal(2, G.pickaxeTier);
        Assert.Equal(5, G.picksperclick);
        Assert.True(Shown("PickaxeImage2"));   // the same picture index as a bought one
        Assert.Equal("64", Host.Read("Pickaxe1PickCost"));   // round(40 * 1.6)
        Host.Tap("FreePickaxe1");
        var better = Host.Find("Better Pickaxe").GetComponent<UpgradeManager>();
        Assert.Equal(102f, better.pickcost);   // round(40 * 1.6^2), from the base price
        Assert.Equal(2, G.pickaxeCounts[1]);   // the level is saved with the click power
        Assert.Empty(PlayerLoop.Errors);
    }

    // Prices double with every level bought, in every shop, and a resumed game prices from the saved counts.
    [Fact]
    public void PricesDoubleAndResumeFromTheCounts()
    {
        Host.Load(1);
        Give(1000);
        foreach (var b in new[] { "BuyPickaxe0", "BuyPickaxe0", "BuyAxe1", "BuyMiner0", "BuyMiner0", "BuyHarvester0", "BuyPump" })
            Assert.True(Host.Tap(b));
        string[] texts = { "Pickaxe0PickCost", "Axe1WoodCost", "Miner0PickCost", "Harvester0WoodCost", "PumpPickCost" };
        string[] want = { null, "80", "80", "40", "40" };   // pickaxe 0 is full: its costs are hidden
        Assert.Equal(want, texts.Select(Host.Read).ToArray());

        Host.Tap("SaveNowButton");
        Host.Load(1);
        Host.Wait(0.1f);
        Assert.Equal(want, texts.Select(Host.Read).ToArray());
        Assert.False(Shown("BuyPickaxe0"));
        Assert.False(Host.Find("Basic Pickaxe").GetComponent<UpgradeManager>().disableButton.interactable);
        Assert.Empty(PlayerLoop.Errors);
    }

    // auto miners, harvesters and pumps are bought, shown on the castle and counted; pumps pour water each second.
    [Fact]
    public void Workers()
    {
        Host.Load(1);
        Give(100);
        Assert.True(Host.Tap("BuyMiner0"));
        Assert.Equal(new[] { 1, 0, 0 }, G.minerCounts);
        Assert.True(Shown("Miner0Picture0"));
        Assert.False(Shown("Miner0Picture1"));
        Assert.Equal(1, G.autoMiner);

        Assert.True(Host.Tap("BuyHarvester0"));
        Assert.Equal(new[] { 1, 0, 0 }, G.harvesterCounts);
        Assert.True(Shown("Harvester0Picture0"));

        Assert.True(Host.Tap("BuyPump"));
        Assert.Equal(1, G.waterItemCount);
        Assert.Equal(3, G.waterperclick);
        Assert.True(Shown("WaterPumps0"));
        Assert.Equal(3, G.workers);
        Host.Wait(0.1f);
        Assert.Equal("10", Host.Read("WaterPerSecText"));
        float water = G.water;
        Host.Wait(2f);
        Assert.Equal(water + 20, G.water);
        Assert.Empty(PlayerLoop.Errors);
    }

    // A worker at its cap is not bought again, free or paid.
    [Fact]
    public void Workers_StopAtTheirCap()
    {
        Host.Load(1);
        Give(1000);
        var miner = Host.Find("SmallAutoMiner").GetComponent<ItemManager>();
        for (int i = 0; i < 3; i++) Assert.True(Host.Tap("BuyMiner0"));
        Assert.False(Shown("BuyMiner0"));
        miner.PurchasedItem(true);
        miner.PurchasedItem(false);
        Assert.Equal((3, 3), (G.minerCounts[0], G.workers));
        Assert.Equal(1000 - 20 - 40 - 80, G.pick);
    }

    // selling takes whole batches away; the coins arrive with the floater; the rate panel; selling everything.
    [Fact]
    public void Selling()
    {
        Host.Load(1);
        G.pick = 120;
        Assert.True(Host.Tap("SellButton"));
        Assert.True(Host.Tap("SellPick"));
        Assert.Equal(20f, G.pick);
        Assert.True(Shown("CoinFloater(Clone)"));
        Assert.Equal(0f, G.goldCoins);
        Host.Wait(1f);
        Assert.False(Shown("CoinFloater(Clone)"));
        Assert.Equal("2", Host.Read("GoldCoinsText"));

        Assert.True(Host.Tap("SellRatesButton"));
        Assert.Equal("50  =  1", Host.Read("PickRate"));
        Assert.Equal("10  =  1", Host.Read("StoneRate"));
        Assert.Equal("1  =  1", Host.Read("DiamondRate"));
        Assert.False(Shown("SellPanel"));
        Assert.True(Host.Tap("CloseRatesButton"));

        G.wood = 100; G.water = 70;
        Host.Tap("SellButton");
        Assert.True(Host.Tap("SellAllButton"));
        Host.Wait(1f);
        Assert.Equal(0f, G.wood);
        Assert.Equal(20f, G.water);
        Assert.Equal(5f, G.goldCoins);
        Assert.Empty(PlayerLoop.Errors);
    }

    // Sell batches: the batch is 50 * 2^castle level / the resource's value; only whole batches go (picks at level 0: Selling).
    [Theory]
    [InlineData(3, "Pick", 95, 0, 95)]       // a batch of 400: nothing sold, no floater
    [InlineData(2, "Iron", 45, 2, 5)]        // 200 / 10 = 20 a coin
    [InlineData(0, "Diamond", 3, 6, 0)]      // worth more than a batch: half a diamond a coin
    public void SellBatches(int castleLevel, string res, float stock, int coins, float left)
    {
        Host.Load(1);
        int i = new[] { "Pick", "Wood", "Water", "Stone", "Iron", "Gold", "Diamond" }.ToList().IndexOf(res);
        G.currentcastlelvl = castleLevel;
        typeof(GameInformation).GetField(res.ToLower()).SetValue(G, stock);
        Host.Tap("SellButton");
        Host.Tap("Sell" + res);
        Assert.Equal(coins > 0, Shown("CoinFloater(Clone)"));
        Host.Wait(1f);
        Assert.Equal(left, (float)typeof(GameInformation).GetField(res.ToLower()).GetValue(G));
        Assert.Equal(coins, G.goldCoins);
    }

    // double tap doubles the per-tap values for its time; tower charge raises the turrets for its time.
    [Fact]
    public void PowerUps()
    {
        Host.Load(1);
        Assert.False(Shown("DoubleTapButton"));   // none owned
        AvatarInformation.information.powerUps = new[] { 1, 1 };
        Host.Load(1);
        Assert.True(Host.Tap("DoubleTapButton"));
        Assert.Equal(2, G.picksperclick);
        Assert.Equal(2, G.woodperclick);
        Assert.Equal(2, G.waterperclick);
        Assert.True(Shown("PowerUpActivated"));
        Assert.False(Shown("DoubleTapButton"));   // the last one spent
        Assert.Equal("Doubletap: 10", Host.Read("DoubleTapTimer"));
        Host.Tap("PickButton");
        Assert.Equal(2f, G.pick);

        Assert.True(Host.Tap("TowerChargeButton"));
        Assert.Equal(1.5f, G.towerCharge);
        Assert.Equal("TowerCharge: 10", Host.Read("TowerChargeTimer"));
        Assert.Equal(new[] { 0, 0 }, AvatarInformation.information.powerUps);
        Host.Wait(10.5f);
        Assert.Equal(1, G.picksperclick);
        Assert.Equal(1, G.waterperclick);
        Assert.Equal(0, G.doubleTapRunning);
        Assert.False(Shown("DoubleTapTimer"));
        Assert.Equal(1f, G.towerCharge);
        Assert.False(Shown("TowerChargeTimer"));
        Assert.Empty(PlayerLoop.Errors);
    }

    // Double tap undo: a save during a double tap stores the base values and ends the double tap once, not twice.
    [Fact]
    public void SaveStopsTheDoubleTapFirst()
    {
        Host.Load(1);
        AvatarInformation.information.powerUps = new[] { 1, 0 };
        G.picksperclick = 3;
        Host.Load(1);
        Host.Tap("DoubleTapButton");
        Assert.Equal(6, G.picksperclick);
        Host.Focus(false);
        Host.Wait(0.3f);
        Host.Focus(true);
        Assert.Contains("\"picksperclick\":3", File.ReadAllText(SaveFile));
        Assert.Contains("\"doubleTapRunning\":0", File.ReadAllText(SaveFile));
        Host.Wait(0.1f);
        Assert.False(Shown("DoubleTapTimer"));
        Assert.Equal(3, G.picksperclick);
        SaveUpgrades.info.StopDoubleTap();
        Assert.Equal(3, G.picksperclick);
    }

    // play, save with the screenshot, then start again from nothing: the saved game resumes.
    [Fact]
    public void SaveAndResume()
    {
        Host.Load(1);
        Assert.Equal(1, G.newGame);
        Give(500);
        foreach (var b in new[] { "BuyPickaxe0", "BuyAxe0", "BuyMiner0", "BuyHarvester0", "BuyPump", "PickButton" })
            Assert.True(Host.Tap(b));
        G.currentcastlelvl = 2; G.enemProgress = 4;
        G.turretBaseCount = 1; G.turretBase[0] = 0;   // a crossbow on the first base
        var field = EnemySaver.info;
        float pick = G.pick;
        Assert.True(Host.Tap("SaveGameButton"));
        Host.Wait(0.1f);
        Assert.True(File.Exists(SaveFile));
        Assert.True(File.Exists(G.saveScreen));
        Assert.EndsWith("0.viimanepilt", G.saveScreen);
        int units = field.playerHolder.childCount + field.enemyHolder.childCount;   // the units on the field
        Assert.Equal(units, G.enemyType.Count);

        PlayerLoop.Reset();   // the game is closed
        Host.Load(1);
        for (int i = 0; i < units; i++)   // each saved unit is back where it was (the waves may add more)
        {
            var holder = G.enemyIsPlayer[i] ? EnemySaver.info.playerHolder : EnemySaver.info.enemyHolder;
            var at = new Vector3(G.enemyPosX[i], G.enemyPosY[i], G.enemyPosZ[i]);
            Assert.Contains(holder.Cast<Transform>(), u => u.localPosition == at && u.GetComponent<Enemy>().health == G.enemyHealths[i]);
        }
        Host.Wait(0.5f);
        Assert.Equal(0, G.newGame);
        Assert.Equal(pick.ToString(), Host.Read("PickText"));
        Assert.Equal("Upgrade", Host.Read("Pickaxe0Name"));
        Assert.True(Shown("PickaxeImage1"));
        Assert.True(Shown("AxeImage1"));
        Assert.True(Shown("Harvester0Picture0"));
        Assert.True(Shown("WaterPumps0"));
        Assert.Equal(new[] { 1, 0, 0 }, G.minerCounts);
        Assert.Equal("40", Host.Read("Miner0PickCost"));
        Assert.Equal("10", Host.Read("WaterPerSecText"));
        Assert.Equal(3, G.workers);
        Assert.Equal(2, G.currentcastlelvl);
        Assert.Equal(4, G.enemProgress);
        Assert.Equal(2, G.picksperclick);
        Assert.Equal(1, SaveUpgrades.info.turretBases[0].transform.GetChild(0).childCount);   // the turret rebuilt
        Assert.Empty(PlayerLoop.Errors);
    }

    // Every way of saving writes a save that resumes: the save button, leaving for the menu, focus loss, pause.
    [Theory]
    [InlineData("SaveNowButton")]
    [InlineData("QuitButton")]
    [InlineData("focus")]
    [InlineData("pause")]
    public void EverySaveResumes(string how)
    {
        Host.Load(1);
        Host.Tap("PickButton");
        if (how == "focus") Host.Focus(false);
        else if (how == "pause") PlayerLoop.SetPause(true);
        else Assert.True(Host.Tap(how));
        Host.Wait(0.3f);
        Assert.True(File.Exists(SaveFile));
        PlayerLoop.Reset();
        Host.Load(1);
        Assert.Equal(0, G.newGame);
        Assert.Equal(1f, G.pick);
    }

    // Leaving the game, by the host's quit or the Exit button's Application.Quit, closes it as the engine
    // does: the focus-loss save keeps the last tap, and the quit-time saves count the launch.
    [Fact]
    public void LeavingTheGame_KeepsTheLastTapAndCountsTheLaunch()
    {
        Host.Load(1);
        Host.Tap("PickButton");
        Host.Tap("SaveNowButton");
        Host.Tap("PickButton");
        Host.Quit();
        PlayerLoop.Reset();
        Host.Load(0);
        Assert.True(Host.Tap("ExitButton"));
        Assert.True(Application.QuitCalled);
        Host.Quit();
        PlayerLoop.Reset();
        Host.Load(1);
        Assert.Equal("2", Host.Read("PickText"));
        Assert.Equal(3, ScoreManagerMy.info.gameOpened);
    }

    // No save (first launch) or a broken one (read part way): a new game, one count per shop entry and turret base.
    [Theory]
    [InlineData(null)]
    [InlineData("{\"pick\": 12, broken")]
    public void NoOrBrokenSave_StartsANewGame(string file)
    {
        if (file != null) File.WriteAllText(SaveFile, file);
        Host.Load(1);
        Assert.Equal(1, G.newGame);
        Assert.Equal(0f, G.pick);
        Assert.Equal("0", Host.Read("PickText"));
        Assert.Equal(new[] { 5, 5, 3, 3 }, new[] { G.pickaxeCounts.Count, G.axeCounts.Count, G.minerCounts.Count, G.harvesterCounts.Count });
        Assert.Equal(SaveUpgrades.info.turretBases.Length, G.turretBase.Count);
        Assert.All(G.turretBase, b => Assert.Equal(-1, b));
    }

    // A multiplayer match is never saved, by button or by focus loss.
    [Fact]
    public void MultiplayerIsNeverSaved()
    {
        Host.Load(1);
        G.multiPlayer = true;
        Host.Tap("SaveNowButton");
        Host.Tap("SaveGameButton");
        Host.Focus(false);
        Host.Wait(0.3f);
        Assert.False(File.Exists(SaveFile));
        Assert.Equal(1, G.newGame);
    }

    // Level L is reached at 50 * L * (L + 1) experience; one gain may pass several levels (one level: the multiplayer prize panel's claim).
    [Fact]
    public void ExperienceCanRaiseSeveralLevelsAtOnce()
    {
        Host.Load(1);
        PlayerLevel.information.ExperienceGained(650);
        Assert.Equal((3, 1000), (AvatarInformation.information.playerLevel, AvatarInformation.information.playerNextLevel));
    }
}
