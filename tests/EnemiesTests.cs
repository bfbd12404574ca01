using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Waves and bosses, minions, the enemy AI, tap to shoot and the crossbow, and their rules.</summary>
public class EnemiesTests : GameTest
{
    static GameInformation G => GameInformation.information;

    static Enemy[] Units(string holder) => Host.Find(holder).GetComponentsInChildren<Enemy>().Where(e => e.health > 0).ToArray();

    /// <summary>The unit that the action put on the field.</summary>
    static Enemy Spawned(System.Action act)
    {
        var before = Host.Find("Lane").GetComponentsInChildren<Enemy>(true).ToList();
        act();
        return Host.Find("Lane").GetComponentsInChildren<Enemy>(true).Single(e => !before.Contains(e) && !e.name.StartsWith("Wave"));
    }

    static bool Shows(string name, string text) => Host.Screen().Contains(new KeyValuePair<string, string>(name, text));

    static void CastleLevel1AndOpenMinions(float gold)
    {
        G.pick = G.wood = G.water = G.stone = 100;
        Assert.True(Host.Tap("CastleUpgradeButton"));
        Assert.True(Host.Tap("SendMinionsButton"));
        G.goldCoins = gold;
        Host.Wait(0.6f);
    }

    // Press and release the first minion card, holding it for the given time.
    static void Press(float hold)
    {
        Host.Down("SpawnMinion(Clone)");
        if (hold > 0) Host.Wait(hold);
        Host.Up("SpawnMinion(Clone)");
        Host.Wait(0.6f);
    }

    [Fact]
    public void WavesAndBossWalkTheLaneAndHitTheCastle()
    {
        Host.Load(1);
        Host.Wait(1.5f);
        // The AI's first second raises the opponent's castle to level 1, which starts its spawner's wave.
        Assert.Equal(1, G.enemCastleLvl);
        var wave = Units("Enemies");
        Assert.NotEmpty(wave);
        Assert.All(wave, e => Assert.StartsWith("Wave", e.name));
        Assert.True(Host.Tap("SpawnBossButton"));
        var boss = Host.Find("Enemies").transform.GetChild(0).GetComponent<Enemy>();
        Assert.Equal("BossSlime(Clone)", boss.name);
        Assert.Equal(10f, boss.health);
        float xp = AvatarInformation.information.experience;

        Host.Wait(12);
        // Every unit walked the destinations to the player's castle, hurt it and gave its experience on arrival.
        Assert.True(G.castleHealth < 20);
        Assert.Equal(G.castleHealth.ToString("F0"), Host.Read("MyCastleHealth"));
        Assert.True(AvatarInformation.information.experience >= xp + 10 + boss.experience);
        Assert.True(G.enemyKillCount >= wave.Length + 1);
        Assert.Null(Host.Find("BossSlime(Clone)"));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void MinionsSpawnChargeABossCoolDownUpgradeAndFight()
    {
        Host.Load(1);
        CastleLevel1AndOpenMinions(200);
        Assert.Equal("10", Host.Read("MinionCost"));

        var first = Spawned(() => Press(0));
        Assert.Equal("GreenSlime(Clone)", first.name);
        Assert.True(first.myMinion);
        Assert.True(Shows("GoldCost(Clone)", "- 10"));
        Assert.NotNull(Host.Find("Cooldown"));
        Host.Wait(1);
        Assert.Null(Host.Find("Cooldown"));

        // Held over two charge steps: a tier 2 boss, costing 10*2 + 10*round(1.2^2) = 30.
        var bossMinion = Spawned(() => Press(2.1f));
        Assert.Equal(2, bossMinion.bossMultiplier);
        Assert.Equal(9f, bossMinion.health);
        Assert.True(Shows("GoldCost(Clone)", "- 30"));

        // Level 5 unlocks the green slime's upgrade: 8 times its cost; upgraded slimes double their health.
        Host.Wait(1);
        AvatarInformation.information.playerLevel = 5;
        G.goldCoins = 200;
        Host.Wait(0.6f);
        Assert.Equal("80", Host.Read("UpgradeMinionCost"));
        Assert.True(Host.Tap("UpgradeMinionButton"));
        Assert.Equal(1, G.minionUpgrades[0]);
        Assert.True(Shows("GoldCost(Clone)", "- 80"));
        Assert.NotNull(Host.Find("UpgradedMark"));
        Assert.Equal(6f, Spawned(() => Press(0)).health);

        // The minions meet the opponent's wave on the lane and trade blows.
        Host.Wait(4);
        Assert.True(first.health < 3 || bossMinion.health < 9);
        Assert.True(G.enemyKillCount > 0);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void EnemyAIBuildsCastleBasesTurretsUpgradesAndSendsWaves()
    {
        Host.Load(1);
        G.enemTier = 5;
        G.enemGoldCoins = 2000;
        Host.Wait(10.5f);
        // 50 progress a second: castle thresholds 10, 40, 90, 160, 250, 360, 490 passed.
        Assert.Equal(500, G.enemProgress);
        Assert.Equal(7, G.enemCastleLvl);
        Assert.NotNull(Host.Find("EnemyCastleDay6"));
        Assert.Equal(6, G.enemturretBaseCount);
        for (int i = 0; i < 6; i++)
        {
            Assert.NotNull(Host.Find("EnemyTurretBase" + i));
            Assert.True(G.enemturretBase[i] >= 0);
            var turret = Host.Find("EnemyTurretBase" + i).GetComponentInChildren<ShootBullet>();
            Assert.False(turret.playerTurret);
        }
        Assert.Contains(G.enemturretUpgrades.Take(6), u => u.Skip(1).Any(x => x == 1));
        // A wave of bought minions came out of the opponent's side.
        Assert.Contains(Host.Find("Enemies").GetComponentsInChildren<Enemy>(), e => !e.name.StartsWith("Wave") && !e.myMinion);
        Assert.True(G.enemGoldCoins < 2000);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void TapStrikesWithTheSword_ArmedCrossbowShootsBolts()
    {
        Host.Load(1);
        Host.Wait(4.5f);
        SwordManagerMy.info.swordDamage = 1;
        // The first wave has left the spawn point; a boss stands there while it grows in (3 s): strike it.
        var boss = Spawned(() => Host.Tap("SpawnBossButton"));
        Host.Wait(1.5f);
        Vector3 at = boss.transform.position;

        // Disarmed: the tap strikes the slime under it and leaves a marker; no bolt.
        Host.Touch(at.x, at.y);
        Assert.Equal(9f, boss.health);
        Assert.NotNull(Host.Find("TapMarker(Clone)"));
        Assert.Null(Host.Find("Bolt(Clone)"));

        Assert.True(Host.Tap("ArmButton"));
        Assert.Equal("Armed", Host.Read("ArmText"));
        Host.Wait(0.3f);
        Host.Touch(at.x, at.y);
        Assert.NotNull(Host.Find("Bolt(Clone)"));
        Host.Wait(0.6f);
        // The sword's 1, then the bolt's 1 when it reaches the boss.
        Assert.Equal(7f, boss.health);
        Assert.Null(Host.Find("Bolt(Clone)"));
        // A bolt shot at our own minion spares it.
        var m = Spawned(() => SpawnManager.info.SpawnMinion(0, 0, 0));
        Host.Wait(0.1f);
        Host.Touch(m.transform.position.x, m.transform.position.y);
        Assert.NotNull(Host.Find("Bolt(Clone)"));
        Host.Wait(0.2f);
        Assert.Equal(3f, m.health);

        Assert.True(Host.Tap("ArmButton"));
        Assert.Equal("DisArmed", Host.Read("ArmText"));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void MinionSpawn_RefusedWithoutGold_BelowItsLevel_OrWhileTwoOthersCoolDown()
    {
        Host.Load(1);
        CastleLevel1AndOpenMinions(5);
        var panel = SpawnMinionPanel.info;
        // Too little gold: nothing is spent or spawned, and the card's gold icon blinks.
        Assert.False(panel.SpawnMinion(0, 0));
        Assert.Equal(5, G.goldCoins);
        Assert.DoesNotContain(Units("EnemiesPlayer"), e => !e.name.StartsWith("Wave"));
        var icon = panel.minionHolder.GetChild(0).GetChild(5).GetComponent<UnityEngine.UI.Image>();
        Host.Wait(0.1f);
        Assert.False(icon.enabled);
        Host.Wait(0.6f);
        Assert.True(icon.enabled);
        // The red slime needs player level 2 and shows it.
        Assert.False(panel.CheckCanSpawn(2));
        Assert.Equal("Unlock at Level 2", panel.minionHolder.GetChild(2).GetChild(7).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        // Two other cards cooling down block a third; a card is not counted against itself.
        AvatarInformation.information.playerLevel = 4;
        panel.minionHolder.GetChild(0).GetComponent<SpawnMinionButton>().cooldownType = 1;
        Assert.True(panel.CheckCanSpawn(4));
        panel.minionHolder.GetChild(1).GetComponent<SpawnMinionButton>().cooldownType = 1;
        Assert.False(panel.CheckCanSpawn(4));
        Assert.True(panel.CheckCanSpawn(0));
    }

    [Theory]
    [InlineData(15f, 0, 5f)]     // enough for a minion, not for tier 1 (20)
    [InlineData(45f, 2, 15f)]    // enough for tier 2 (30), not for tier 3 (50)
    public void MinionCharge_SpawnsAtTheLastAffordableTier(float gold, int tier, float left)
    {
        Host.Load(1);
        CastleLevel1AndOpenMinions(gold);
        G.goldCoins = gold;
        var boss = Spawned(() => Press(3.5f));
        Assert.Equal(tier, boss.bossMultiplier);
        Assert.Equal(left, G.goldCoins);
    }

    // A minion (green slime: health 3, damage 1) walks into an upgraded opponent of the given type (health 6, damage 2).
    [Theory]
    [InlineData(0, 1f, 5f)]    // glue: the minion is stopped, blows are traded
    [InlineData(4, 3f, 6f)]    // shield: no blows in the first half of its route
    [InlineData(12, 1f, 5f)]   // fire: the minion burns
    [InlineData(16, 1f, 6f)]   // absorbs its first hits
    [InlineData(5, 0f, 5f)]    // rage: gains damage when hit, before it strikes back
    public void EnemyPerks_OnContact(int type, float minionHealth, float enemyHealth)
    {
        Host.Load(1);
        var m = Spawned(() => SpawnManager.info.SpawnMinion(0, 0, 0));
        var e = Spawned(() => SpawnManager.info.SpawnEnemy(0, 1, 0));
        e.enemyTypeNum = type;
        Host.Wait(0.1f);
        Assert.Equal(6f, e.health);
        m.transform.position = e.transform.position;
        PlayerLoop.Frame();
        Assert.Equal(minionHealth, m.health, 1);
        Assert.Equal(enemyHealth, e.health, 1);
        if (type == 0) Assert.True(m.slowed && m.myImage.GetComponentsInChildren<Transform>().Any(t => t.name == "GlueProp(Clone)"));
        if (type == 12) Assert.True(m.fireTime > 0 && m.onfireDamage == 0.5f);
        if (type == 16) Assert.Equal(1, e.ignoreDamage);
        if (type == 5) Assert.Equal(3f, e.damage);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Theory]
    [InlineData(10f, false)]
    [InlineData(1000f, true)]
    public void AIWave_DroppedUnlessThreeAreAffordable_PaidAsAWhole(float gold, bool sent)
    {
        Host.Load(1);
        // The wave leaves on the 8th AI second (10 - 3 for tier 1); the castle's income comes at 5 and 10 s.
        Host.Wait(7.5f);
        G.enemGoldCoins = gold;
        Host.Wait(1);
        // Gold is taken for the whole wave when it is decided; the minions leave one by one afterwards.
        var wave = G.enemsendingMinionWave;
        Assert.Equal(sent, wave.Count > 0);
        Assert.Equal(gold - wave.Sum(k => SpawnManager.info.minionPrefabs[k].GetComponent<Enemy>().cost), G.enemGoldCoins);
        if (sent) Assert.All(wave, k => Assert.InRange(k, 1, 3));   // castle level 2: types 1 to 3
        Host.Wait(1.6f);
        Assert.Equal(sent, Host.Find("Enemies").GetComponentsInChildren<Enemy>().Any(e => !e.name.StartsWith("Wave")));
    }

    [Fact]
    public void AIWave_GoesOnAfterTheAIIsSwitchedOffAndOnMidWave()
    {
        Host.Load(1);
        Host.Wait(7.5f);
        G.enemGoldCoins = 1000;
        Host.Wait(1);
        int left = G.enemsendingMinionWave.Count;
        Assert.True(left > 1);
        var ai = Host.Find("EnemyAI");
        ai.SetActive(false);
        Host.Wait(0.5f);
        ai.SetActive(true);
        Host.Wait(1.5f * left);
        Assert.Empty(G.enemsendingMinionWave);
    }

    [Fact]
    public void AIChallengeTier_SkipsCastleLevels_AndScalesStartMoney()
    {
        Host.Load(1);
        G.gameMode = 2;
        G.enemTier = 5;
        Host.Load(1);
        Assert.Equal(160, G.enemProgress);   // castleLevels[round(5 * 0.6)]
        Assert.Equal(500f, G.enemGoldCoins);
    }

    [Fact]
    public void TapToShoot_SparesOwnMinions_AndDropsTapsAndBoltsFasterThanTheirRates()
    {
        Host.Load(1);
        Host.Wait(0.5f);
        SwordManagerMy.info.swordDamage = 1;
        var m = Spawned(() => SpawnManager.info.SpawnMinion(0, 0, 0));
        var e = Spawned(() => SpawnManager.info.SpawnEnemy(1, 0, 0));
        Host.Wait(0.1f);
        Host.Touch(m.transform.position.x, m.transform.position.y);
        Assert.Equal(3f, m.health);
        Host.Wait(0.3f);
        Host.Touch(e.transform.position.x, e.transform.position.y);
        Host.Touch(e.transform.position.x, e.transform.position.y);
        Assert.Equal(1f, e.health);
        // Armed, two taps 0.3 s apart: the crossbow (0.5 s) shoots only the first bolt.
        Assert.True(Host.Tap("ArmButton"));
        Host.Wait(0.3f);
        Host.Touch(540, 300);
        Host.Wait(0.3f);
        Host.Touch(540, 300);
        Assert.Single(Host.All(), g => g.name == "Bolt(Clone)");
    }

    [Fact]
    public void UnitWonOverAtItsFirstPoint_GoesToTheOtherCastle()
    {
        Host.Load(1);
        var e = Spawned(() => SpawnManager.info.SpawnEnemy(0, 0, 0));
        PlayerLoop.Frame();
        Assert.Equal(0, e.destinationNr);
        float castle = G.enemCastleHealth;
        e.JoinEnemyForces();
        Host.Wait(0.1f);
        Assert.Equal(castle - 1, G.enemCastleHealth);
    }

    [Fact]
    public void TouchPressureOn_UnitKilledWithNoFingerDown_CountsAndGoes()
    {
        Host.Load(1);
        AvatarInformation.information.useTouchPressure = true;
        var e = Spawned(() => SpawnManager.info.SpawnEnemy(0, 0, 0));
        Host.Wait(0.1f);
        int kills = G.enemyKillCount;
        e.TakeDamage(3);
        Host.Wait(1.5f);
        Assert.Equal(kills + 1, G.enemyKillCount);
        Assert.True(e == null);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void EnemySaver_RestoresSavedUnitsOnTheirSides_WithTheirUpgrade()
    {
        Host.Load(1);
        Host.Wait(0.5f);
        G.minionUpgrades[1] = 1;
        G.enemyType = new() { 1, 2 };
        G.enemyIsPlayer = new() { true, false };
        G.enemyPosX = new() { 0, 0 };
        G.enemyPosY = new() { 0, 0 };
        G.enemyPosZ = new() { 0, 0 };
        G.enemyHealths = new() { 1.5f, 4f };
        G.enemyNextDes = new() { 5, 3 };
        G.newGame = 0;
        Host.Load(1);
        PlayerLoop.Frame();
        var mine = Host.Find("EnemiesPlayer").GetComponentsInChildren<Enemy>().Single();
        var theirs = Host.Find("Enemies").GetComponentsInChildren<Enemy>().Single();
        Assert.Equal(("BlueSlime(Clone)", true, 1, 5), (mine.name, mine.myMinion, mine.upgradeCount, mine.destinationNr));
        Assert.Equal(("RedSlime(Clone)", false, 0, 3), (theirs.name, theirs.myMinion, theirs.upgradeCount, theirs.destinationNr));
        Assert.Equal(3f, mine.health);          // restored, then doubled by its upgrade
        Assert.Equal(4f, theirs.health);
        Assert.Empty(PlayerLoop.Errors);
    }
}
