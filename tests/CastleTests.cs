/*
 * Drives the castle scene through the test host: each test loads scene 1, sets resources straight
 * on the shared GameInformation singleton, taps named buttons and advances game time with
 * Host.Wait or PlayerLoop.Frame, then reads back labels, found objects and singleton fields. The
 * helpers build common starting states. Give fills the resources, CastleTo taps the castle upgrade
 * up to a level, BuildTurret goes through the turret-base shop and the build panel, and Unit
 * spawns an opponent-side minion from SpawnManager's prefabs. Some tests call private game methods
 * by reflection or send OnTriggerEnter to a bullet, so a rule is checked without waiting for
 * movement.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Castle levels, turret bases and turrets, turrets firing, win and lose, nukes, and their rules.</summary>
public class CastleTests : GameTest
{
    /// <summary>
    /// Shorthand for the static GameInformation.information; tests write its fields directly to set
    /// up a state instead of earning it in play.
    /// </summary>
    static GameInformation G => GameInformation.information;

    /// <summary>
    /// Sets pick, wood, water and stone to the same amount and gold to its own value; since gold
    /// defaults to 0, a call without it also wipes any gold held.
    /// </summary>
    static void Give(float each, float gold = 0)
    {
        G.pick = G.wood = G.water = G.stone = each;
        G.goldCoins = gold;
    }

    static void CastleTo(int level)
    {
        // 100000 of each resource lets every upgrade tap pay; a tap that fails ends the loop
        // through the assertion instead of spinning forever. Gold is left at 0 by this Give.
        Give(100000);
        while (G.currentcastlelvl < level) Assert.True(Host.Tap("CastleUpgradeButton"));
    }

    /// <summary>Castle level 2, one turret base bought, turret t built on it.</summary>
    static ShootBullet BuildTurret(int t, float gold = 1000)
    {
        CastleTo(2);
        Assert.True(Host.Tap("TurretBaseTab"));
        Assert.True(Host.Tap("BuyTurretBaseButton"));
        // Gold is set only after the base is bought, because CastleTo left it at 0; the build tap
        // then pays from this amount.
        G.goldCoins = gold;
        Assert.True(Host.Tap("TurretBase0"));
        Assert.True(Host.Tap("BuildTurretButton"));
        Assert.True(Host.Tap("BuildTurret" + t));
        // Takes the first ShootBullet under the object found as TurretHolder, which is the new
        // turret when it is the only one built.
        return Host.Find("TurretHolder").GetComponentInChildren<ShootBullet>();
    }

    /// <summary>A unit of the enemies' part put on the field under the "Enemies" holder (the opponent's side).</summary>
    static Enemy Unit(float x, float y, float health, int type = 0, int dest = 0)
    {
        var prefab = SpawnManager.info.minionPrefabs[type];
        var holder = GameObject.FindGameObjectWithTag("Enemies").transform;
        // SetParent(holder) keeps the world position, so the unit stays at (x, y) under the
        // holder.
        var go = Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
        go.transform.SetParent(holder);
        var e = go.GetComponent<Enemy>();
        // Cleared so the unit counts as the opponent's whatever the prefab holds; dest sets
        // destinationNr, which the targeting tests vary to rank units.
        e.myMinion = false;
        e.health = health;
        e.destinationNr = dest;
        return e;
    }

    [Fact]
    public void CastleLevels_BuildLevel_RaisesHealth_ShowsCastle_NextCosts_Achievement_SendMinions()
    {
        Host.Load(1);
        Assert.Equal("Build Castle Level 1", Host.Read("CastleName"));
        Assert.Null(Host.Find("SendMinionsButton"));
        // Exactly the level 1 price, as the later check that all four resources fall to 0 shows:
        // 10 each of pick, wood and water and 2 stone.
        Give(10); G.stone = 2;
        Host.Wait(0.1f);
        Assert.True(Host.Tap("CastleUpgradeButton"));
        Host.Wait(0.1f);

        Assert.Equal(1, G.currentcastlelvl);
        Assert.Equal(25, G.castleHealth);
        Assert.Equal("25", Host.Read("MyCastleHealth"));
        Assert.Equal("1", Host.Read("CastleLevel"));
        Assert.Equal("Build Castle Level 2", Host.Read("CastleName"));
        // Level 2 asks double: 20 each and 4 stone.
        Assert.Equal(new[] { "20", "20", "20", "4" }, new[] { "CastleCostPick", "CastleCostWood", "CastleCostWater", "CastleCostStone" }.Select(Host.Read));
        Assert.Equal(0, G.pick + G.wood + G.water + G.stone);
        Assert.NotNull(Host.Find("CastleDay0"));
        Assert.Null(Host.Find("CastleNight0"));
        Assert.NotNull(Host.Find("SendMinionsButton"));
        Assert.NotNull(Host.Find("Tutorial3"));
        // The achievement at index 4 of ScoreManagerMy's list must be reported as 100, that is
        // complete.
        Assert.Equal(100.0, PlayGamesPlatform.Achievements[ScoreManagerMy.info.achievements[4]]);
        Assert.Equal(1, ScoreManagerMy.info.castleLevelsBuilt);

        // Night: the castle shows its night piece.
        G.dayornight = 1;
        // Gives over a second of game time for the scene to swap the castle's day piece for its
        // night piece and show the night sky.
        Host.Wait(1.1f);
        Assert.NotNull(Host.Find("CastleNight0"));
        Assert.Null(Host.Find("CastleDay0"));
        Assert.NotNull(Host.Find("NightSky"));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void CastleLevels_NotEnoughBuysNothing_TwelveIsTheLastAndUnlocksHardMode()
    {
        Host.Load(1);
        var castle = Object.FindObjectOfType<CastleLevels>();
        // One short of the 10 each that level 1 needs, so nothing is bought and pick stays at 9.
        Give(9); G.stone = 2;
        castle.Castlelvl();
        Assert.Equal(0, G.currentcastlelvl);
        Assert.Equal(9, G.pick);

        Give(1000000);
        // Starting from 11, one purchase reaches 12; a further call at 12 must spend nothing, and
        // the upgrade button is gone.
        G.currentcastlelvl = 11;
        castle.Castlelvl();
        Assert.Equal(12, G.currentcastlelvl);
        Assert.Equal(1, G.HardmodeUnlocked);
        Assert.Null(Host.Find("CastleUpgradeButton"));
        float left = G.pick;
        castle.Castlelvl();
        Assert.Equal(12, G.currentcastlelvl);
        Assert.Equal(left, G.pick);
        Assert.Equal(100.0, PlayGamesPlatform.Achievements[ScoreManagerMy.info.achievements[15]]);
    }

    [Fact]
    public void Turrets_BuyBase_Build_Upgrade_Sell()
    {
        Host.Load(1);
        CastleTo(2);
        Assert.True(Host.Tap("TurretBaseTab"));
        Assert.Null(Host.Find("CastleUpgradeButton"));
        Assert.Equal("20", Host.Read("TurretBaseStoneCost"));
        Assert.Null(Host.Find("TurretBase0"));
        // Only stone and water are set to 20; stone ends at 0, so the first base took all 20.
        G.stone = G.water = 20;
        Assert.True(Host.Tap("BuyTurretBaseButton"));
        Assert.NotNull(Host.Find("TurretBase0"));
        Assert.Equal(1, G.turretBaseCount);
        Assert.Equal(0, G.stone);
        // The second base is priced 40 stone and needs castle level 4.
        Assert.Equal("40", Host.Read("TurretBaseStoneCost"));
        Assert.Equal("4", Host.Read("TurretBaseCastleLevel"));

        G.goldCoins = 100;
        Assert.True(Host.Tap("TurretBase0"));
        Assert.True(Host.Tap("BuildTurretButton"));
        // Turret 0 costs 50 gold, leaving 100 - 50 = 50; its upgrade 0 then costs 30, leaving 20.
        Assert.Equal("50", Host.Read("TurretCost0"));
        Assert.True(Host.Tap("BuildTurret0"));
        Assert.Equal(50, G.goldCoins);
        Assert.Equal(0, G.turretBase[0]);
        Assert.Null(Host.Find("BuildTurretWindow"));
        var turret = Host.Find("TurretHolder").GetComponentInChildren<ShootBullet>();
        Assert.True(turret.playerTurret);

        Assert.True(Host.Tap("TurretBase0"));
        Assert.Null(Host.Find("BuildTurretButton"));
        Assert.True(Host.Tap("UpgradeTurretButton"));
        Assert.Equal("30", Host.Read("UpgradeCost0"));
        Assert.True(Host.Tap("Upgrade0"));
        Assert.Equal(20, G.goldCoins);
        Assert.Equal("Bought", Host.Read("UpgradeCost0"));
        // Element 0 holds the highest upgrade level bought and elements 1 to 4 flag each level, as
        // the upgrade-rule test also builds them.
        Assert.Equal(new List<int> { 1, 1, 0, 0, 0 }, G.turretUpgrades[0]);
        Assert.Equal(1, turret.turretAmmo);
        Assert.False(Host.Tap("Upgrade2")); // the other branch is closed once level 1 (odd) is bought

        Assert.True(Host.Tap("SellTurretButton"));
        // Worked out: the 20 held plus 25 (half of 50) plus 25 for the one ammo level.
        Assert.Equal(20 + 50, G.goldCoins); // half the cost plus half the cost for each ammo level
        Assert.Equal(-1, G.turretBase[0]);
        // The wait lets the destroy of the sold turret take effect before its base's holder is
        // checked for children.
        Host.Wait(0.1f);
        Assert.Empty(Host.Find("TurretBase0").GetComponent<TurretBaseController>().turretHolder.Cast<Transform>());

        // Each type is priced by its own count: beside one cannon, the glue gun stays 60 and a second cannon costs 160.
        G.goldCoins = 80;
        Assert.True(Host.Tap("TurretBase0"));
        Assert.True(Host.Tap("BuildTurretButton"));
        Assert.True(Host.Tap("BuildTurret1"));
        // Level 4 and 40 stone and water meet the second base's requirements shown above.
        G.currentcastlelvl = 4; G.stone = G.water = 40;
        Assert.True(Host.Tap("BuyTurretBaseButton"));
        Assert.True(Host.Tap("TurretBase1"));
        Assert.True(Host.Tap("BuildTurretButton"));
        Assert.Equal("60", Host.Read("TurretCost2"));
        Assert.Equal("160", Host.Read("TurretCost1"));
        Assert.Empty(PlayerLoop.Errors);
    }

    // Price base x round(1.5^count): 20, 40, 40, 60; castle level 2, 4, 6, 7 needed (the first base: Turrets_BuyBase_Build_Upgrade_Sell).
    [Fact]
    public void TurretBases_ThirdBase_RoundedPrice_RefusedBelowItsCastleLevel()
    {
        Host.Load(1);
        var shop = BuyTurretBase.info;
        // Level 12 clears every level requirement, so the first two purchases only spend stone and
        // water.
        G.currentcastlelvl = 12;
        G.stone = G.water = 1000;
        shop.PurchaseTurretBase();
        shop.PurchaseTurretBase();
        float stone = G.stone;
        // One level below what the next base asks, so this purchase must be refused with stone
        // unchanged.
        G.currentcastlelvl = shop.castlelvlrequired - 1;
        shop.PurchaseTurretBase();
        Assert.Equal(stone, G.stone); // castle too low
        G.currentcastlelvl = 12;
        shop.PurchaseTurretBase();
        Assert.Equal(40, stone - G.stone);
        Assert.Equal(3, G.turretBaseCount);
        Assert.Equal(7, shop.castlelvlrequired);
        shop.PurchaseTurretBase();
        Assert.Equal(9, shop.castlelvlrequired);   // the fifth base: the same level as a resumed game asks
        // Reloading the scene rebuilds the shop from the same GameInformation, and the requirement
        // must come out as 9 again.
        Host.Load(1);
        Assert.Equal(9, BuyTurretBase.info.castlelvlrequired);
    }

    [Fact]
    public void TurretUpgradeRule_PanelOffersWhatTheAIsRuleAllows()
    {
        Host.Load(1);
        BuildTurret(0);
        var ai = Object.FindObjectOfType<EnemyAIMy>();
        var rule = typeof(EnemyAIMy).GetMethod("CanBuyTurUpgrade", BindingFlags.NonPublic | BindingFlags.Instance);
        Host.Tap("TurretBase0");
        Host.Tap("UpgradeTurretButton");
        var panel = TurretUpgradePanel.info;
        var reload = typeof(TurretUpgradePanel).GetMethod("ReloadUpgrades", BindingFlags.NonPublic | BindingFlags.Instance);
        // All 16 combinations of the four upgrade flags. For bits = 5 the list is {0,1,0,1,0}; the
        // last flagged index is 3, so element 0 becomes 3. With no flags FindLastIndex gives -1
        // and element 0 stays 0.
        for (int bits = 0; bits < 16; bits++)
        {
            var ups = new List<int> { 0, bits & 1, (bits >> 1) & 1, (bits >> 2) & 1, (bits >> 3) & 1 };
            ups[0] = ups.FindLastIndex(u => u > 0) is int l && l > 0 ? l : 0;
            G.turretUpgrades[0] = new List<int>(ups);
            // Both sides get the same upgrades, so whichever list CanBuyTurUpgrade reads, it sees
            // what the panel sees.
            G.enemturretUpgrades[0] = new List<int>(ups);
            reload.Invoke(panel, null);
            for (int n = 0; n < 4; n++)
            {
                // Upgrade n's button must be clickable exactly when the AI's rule allows n and
                // flag n + 1 is not yet set.
                bool ai_ = (bool)rule.Invoke(ai, new object[] { n, 0 }) && ups[n + 1] == 0;
                Assert.Equal(ai_, panel.upgradeHolder.GetChild(n).GetComponent<UnityEngine.UI.Button>().interactable);
            }
        }
    }

    [Fact]
    public void TurretsFire_CrossbowShootsAnEnemyOnItsHalf()
    {
        Host.Load(1);
        BuildTurret(0);
        var e = Unit(300, 1000, 10, dest: 7); // walking up the player's half of the lane
        Host.Wait(1.5f);
        Assert.True(e.health < 10);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Theory]
    [InlineData("First", 1)]
    [InlineData("Strong", 2)]
    [InlineData("Last", 0)]
    public void Targeting_ChoosesByPreference(string pref, int expected)
    {
        Host.Load(1);
        var turret = BuildTurret(0);
        var units = new[] { Unit(300, 1000, 5), Unit(310, 1000, 6), Unit(320, 1000, 9) };
        // First expects the unit with the highest destinationNr (5), Last the lowest (0), and
        // Strong the most health (9).
        units[0].destinationNr = 0; units[1].destinationNr = 5; units[2].destinationNr = 3;
        foreach (var u in units) u.target = null;
        Unit(800, 1000, 50); // on the opponent's half: never chosen
        turret.target = null;
        turret.targetpref = pref;
        turret.FindTarget();
        Assert.Same(units[expected].transform, turret.target);
    }

    [Fact]
    public void SlowTurrets_SkipSlowedEnemies_GlueAndIceSlow_FireBurns()
    {
        Host.Load(1);
        var glue = BuildTurret(2);
        var a = Unit(300, 1000, 50); var b2 = Unit(310, 1000, 50);
        a.target = b2.target = null; a.destinationNr = 5; b2.destinationNr = 1;
        // a is further along (5 against 1) but marked slowed, so the glue turret choosing b2 shows
        // that slowed units are skipped.
        a.slowed = true;
        glue.target = null;
        glue.FindTarget();
        Assert.Same(b2.transform, glue.target);

        // Glue is turret type 2 and ice type 4; each bullet comes from that type's first bullet
        // prefab and gets the trigger message directly, without any flight.
        foreach (var (turret, prop) in new[] { (2, "GlueProp"), (4, "IceProp") })
        {
            var bullet = Object.Instantiate(BuildTurretPanel.info.turretPrefabs[turret].GetComponent<ShootBullet>().bulletPrefab[0]).GetComponent<Bullet>();
            bullet.turretType = turret;
            var u = Unit(200, 900, 50);
            float speed = u.speed = 100;
            bullet.SendMessage("OnTriggerEnter", u.GetComponent<Collider>());
            // The unit's speed must be its old 100 times the bullet's slow factor, to three
            // decimal places, and a child named after the effect must mark the unit.
            Assert.Equal(speed * bullet.slow, u.speed, 3);
            Assert.Contains(u.GetComponentsInChildren<Transform>(), t => t.name.StartsWith(prop));
        }
        var fire = Object.Instantiate(BuildTurretPanel.info.turretPrefabs[3].GetComponent<ShootBullet>().bulletPrefab[0]).GetComponent<Bullet>();
        var burning = Unit(200, 800, 50);
        fire.SendMessage("OnTriggerEnter", burning.GetComponent<Collider>());
        // A fire bullet hit sets a 2 second burn on the unit.
        Assert.Equal(2f, burning.fireTime);
        Host.Wait(1f);
        // After one second the unit must have lost more than the hit's damage plus half a point,
        // so the burn has done damage on top of the hit.
        Assert.True(burning.health < 50 - fire.damage - 0.5f);
    }

    /// <summary>
    /// A bullet of the given turret type and level made straight from its prefab, with no turret
    /// firing it.
    /// </summary>
    static Bullet Shot(int turret, int level) =>
        Object.Instantiate(BuildTurretPanel.info.turretPrefabs[turret].GetComponent<ShootBullet>().bulletPrefab[level]).GetComponent<Bullet>();

    [Fact]
    public void BulletHits_PassThrough_ExplosionHurtsEachUnitOnce_BurstSplits()
    {
        Host.Load(1);
        BuildTurret(0);
        var spike = Shot(5, 0); // passes through canTransfer - 1 units, then goes
        var a = Unit(200, 900, 50); var c = Unit(200, 700, 50);
        spike.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        Assert.Equal(50 - spike.damage, a.health);
        // After a pass-through hit, the spike sits at the position of the unit it hit.
        Assert.Equal(a.transform.position, spike.transform.position);
        spike.enabled = true;
        spike.SendMessage("OnTriggerEnter", c.GetComponent<Collider>());
        Host.Wait(0.1f);
        // Unity's == null is true once an object is destroyed, so this checks that the spike is
        // gone after the second unit.
        Assert.True(spike == null);

        var cannon = Shot(1, 0);
        var hit = Unit(200, 500, 50); var near = Unit(205, 500, 50);
        cannon.SendMessage("OnTriggerEnter", hit.GetComponent<Collider>());
        Host.Wait(0.6f);
        Assert.NotNull(Host.Find("Explosion(Clone)"));
        // The unit struck loses the damage twice, once from the hit and once from the explosion;
        // its neighbour 5 units away loses it only once, from the explosion.
        Assert.Equal(50 - 2 * cannon.damage, hit.health);
        Assert.Equal(50 - cannon.damage, near.health);

        Shot(0, 3); // the crossbow's level 3 arrow splits in two as it flies
        Host.Wait(0.02f);
        // Three clones: the arrow made here and the two it splits into.
        Assert.Equal(3, Host.All().Count(g => g.name.StartsWith("Bullet0_3(Clone)")));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void Win_GoldIncomeEvery5s_OpponentsCastleFalls_WinPanelStarsXp()
    {
        Host.Load(1);
        CastleTo(1);
        G.goldCoins = 0;
        Host.Wait(5f);
        Assert.Equal(10, G.goldCoins); // castle level x 10 every 5 s
        Assert.NotNull(Host.Find("GoldCoinProp(Clone)"));

        // An opponent's castle at 0 health must bring up the win panel within 0.1 s.
        G.enemCastleHealth = 0;
        Host.Wait(0.1f);
        Assert.NotNull(Host.Find("WinPanel"));
        Assert.Equal(new[] { true, true, true }, Enumerable.Range(0, 3).Select(i => Host.Find("WinStar" + i) != null));
        // With difficulty {0,0} a star is worth (0+1)*(0+1)*100 = 100, so three stars give 300.
        Assert.Equal("+ 300 XP", Host.Read("WinXp"));
        Assert.Equal(3, AvatarInformation.information.avatarIDstars[0][0]);
        Assert.Equal(300, AvatarInformation.information.experience);
        Host.Wait(5f);
        Assert.Equal(10, G.goldCoins); // the game is over: no more income
        Assert.Empty(PlayerLoop.Errors);
    }

    [Theory]
    [InlineData(18, 0, new[] { 1, 2 }, 2, 1200)]  // below 75 %: 2 stars, (1+1)*(2+1)*100 a star (full castle: Win_GoldIncomeEvery5s_OpponentsCastleFalls_WinPanelStarsXp)
    [InlineData(25, 3, new[] { 0, 0 }, 3, 0)]     // no better than before: no XP
    public void Win_StarsByCastleHealth_XpOnlyForABetterResult(float health, int had, int[] dif, int stars, float xp)
    {
        Host.Load(1);
        CastleTo(1);
        // 18 out of a level 1 castle's 25 is 72 %, below the 75 % needed for a third star.
        G.castleHealth = health;
        G.challengeDif = dif;
        AvatarInformation.information.avatarIDstars[dif[0]][dif[1]] = had;
        // Calls the win directly instead of emptying the opponent's castle.
        CastleHealth.info.WinTheGame(false);
        Assert.Equal(stars, Enumerable.Range(0, 3).Count(i => Host.Find("WinStar" + i) != null));
        // The stored stars keep the better of the old and the new result.
        Assert.Equal(System.Math.Max(had, stars), AvatarInformation.information.avatarIDstars[dif[0]][dif[1]]);
        Assert.Equal(xp, AvatarInformation.information.experience);
    }

    [Fact]
    public void Lose_OneStarAndXp()
    {
        Host.Load(1);
        // Losing must show one star and 40 XP and store one star for the first avatar slot.
        G.castleHealth = 0;
        Host.Wait(0.1f);
        Assert.NotNull(Host.Find("LosePanel"));
        Assert.NotNull(Host.Find("LoseStar0"));
        Assert.Null(Host.Find("LoseStar1"));
        Assert.Equal("+ 40 XP", Host.Read("LoseXp"));
        Assert.Equal(1, AvatarInformation.information.avatarIDstars[0][0]);
    }

    // From the lost game's menu button, Play starts a clean new game.
    [Fact]
    public void AfterALostGame_PlayStartsANewGame()
    {
        Host.Load(1);
        CastleTo(2);
        G.castleHealth = 0;
        Host.Wait(0.1f);
        Assert.True(Host.Tap("LoseMenuButton"));
        Host.Wait(0.1f);
        Assert.True(Host.Tap("PlayButton"));
        Host.Wait(0.1f);
        // A new game begins: newGame is 1, the castle is back to level 0, and there is one
        // turret-base entry for each base slot SaveUpgrades defines.
        Assert.Equal((1, 0), (G.newGame, G.currentcastlelvl));
        Assert.Equal(SaveUpgrades.info.turretBases.Length, G.turretBase.Count);
        // Building a turret must work again from this cleared state.
        BuildTurret(0);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Theory]
    [InlineData(0, ShowResult.Finished, 1, 1)]
    [InlineData(0, ShowResult.Skipped, 1, 0)]
    [InlineData(1, ShowResult.Finished, 0, 0)]
    public void GameOverAd_ShownUnlessNoAds_WatchedCounts(int noAds, ShowResult result, int shown, int watched)
    {
        // Advertisement is a static, so the result each shown ad reports is set before the scene
        // loads.
        Advertisement.viewerResult = result;
        Host.Load(1);
        AvatarInformation.information.noAds = noAds;
        int before = ScoreManagerMy.info.watchedAds;
        Object.FindObjectOfType<AdManager>().GameOverAd();
        // With noAds 1 nothing is shown; otherwise one ad is shown, and only a Finished result
        // raises watchedAds.
        Assert.Equal(shown, Advertisement.shown.Count);
        Assert.Equal(watched, ScoreManagerMy.info.watchedAds - before);
    }

    [Fact]
    public void Nuke_SiloFires_NukeHitsTheOpponentsCastle_Explodes()
    {
        Host.Load(1);
        Host.Wait(0.1f);
        Assert.NotNull(Host.Find("Nuke(Clone)"));
        float before = G.enemCastleHealth;
        // Steps one frame at a time, at most 500 frames, and keeps the opponent's health from
        // before each frame. When the nuke is gone, the last frame's drop is the nuke's hit alone.
        for (int frames = 0; Host.Find("Nuke(Clone)") != null && frames < 500; frames++)
        {
            before = G.enemCastleHealth;
            PlayerLoop.Frame();
        }
        // The nuke's hit takes 5 from the opponent's castle, and the damage label shows it.
        Assert.Equal(before - 5, G.enemCastleHealth);
        Assert.NotNull(Host.Find("NukeExplosion(Clone)"));
        Assert.Equal("- 5", Host.Read("CastleDamage(Clone)"));
        // The nuke's explosion must be removed within 2 seconds.
        Host.Wait(2f);
        Assert.Null(Host.Find("NukeExplosion(Clone)"));
        Assert.Empty(PlayerLoop.Errors);
    }
}
