// Stand-in for the engine's scene file of the game page (scene 1), the enemies' part: the lane with its destinations and
// unit holders, the slime prefabs, wave and boss spawners, the saved units, the enemy AI, the minion panel, tap to shoot
// and the crossbow. Blank placeholder art.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class GamePage
{
    // ---- Placeholder values of the enemies' part, kept in one place ----
    // The ground lane in screen pixels, from the opponent's castle (right) to the player's castle (left), through both
    // halves' turret fields; enemies walk it forwards, the player's minions backwards. It turns at points 3 and 10 as
    // Enemy expects.
    static readonly Vector2[] EnLane = {
        new Vector2(930, 1450), new Vector2(930, 1350), new Vector2(930, 1250), new Vector2(780, 1250),
        new Vector2(780, 1150), new Vector2(780, 1000), new Vector2(540, 1000), new Vector2(300, 1000),
        new Vector2(300, 1150), new Vector2(300, 1250), new Vector2(150, 1250), new Vector2(150, 1400) };
    static readonly Vector2[] EnFlyLane = { new Vector2(930, 1450), new Vector2(540, 1300), new Vector2(150, 1400) };
    static readonly Vector2 EnCrossbowPos = new Vector2(250, 1450);
    // The minion prefabs (index = enemyTypeNum): name, attack type (0 ground, 1 flying), gold cost, player level needed,
    // health, damage, speed (inspector units: x20 px/s), experience.
    static readonly (string name, int attack, int cost, int level, float health, float damage, float speed, float xp)[] EnSlimes = {
        ("GreenSlime", 0, 10, 0, 3, 1, 20, 10), ("BlueSlime", 0, 15, 0, 2, 1, 30, 12), ("RedSlime", 0, 25, 2, 5, 2, 15, 20),
        ("BatSlime", 1, 30, 3, 3, 1, 25, 25), ("StoneSlime", 0, 40, 4, 8, 2, 10, 30) };
    const int EnWaveBudget = 6;            // EnemySpawner: health spawned per wave
    const float EnBossHealth = 10, EnBossSize = 1.5f;
    const float EnSlimeBox = 80;           // trigger box of a slime, px
    const float EnMinionCooldown = 1;      // SpawnMinionButton: seconds per cooldown / per boss charge step
    const int EnStatBars = 10;
    const int EnAIWaveTicks = 10;          // EnemyAIMy: AI seconds between waves (less 3 a tier)
    const float EnAIStartMoney = 100;
    static readonly int[] EnAICastleLevels = { 10, 40, 90, 160, 250, 360, 490, 640, 810, 1000, 1210, 1440 };
    static readonly int[] EnAITurretBaseLevels = { 20, 60, 120, 200, 300, 420 };
    const float EnTapFireRate = 0.2f;
    const float EnCrossbowRate = 0.5f, EnBoltSpeed = 1500;
    const int EnBoltDamage = 1;

    static partial void Enemies(SceneBuild b)
    {
        // The battlefield canvas: TapToShootMy raycasts its graphics (the slimes' images).
        var field = b.Root("Battlefield");
        field.AddComponent<Canvas>();
        field.AddComponent<GraphicRaycaster>();
        field.AddComponent<TapToShootMy>().fireRate = EnTapFireRate;

        var lane = SceneBuild.Obj("Lane", field);
        var dests = SceneBuild.Obj("MinionDestinations", lane, "MinionDestinations");
        for (int i = 0; i < EnLane.Length; i++) SceneBuild.Obj("Destination" + i, dests, EnLane[i].x, EnLane[i].y);
        var fly = SceneBuild.Obj("FlyingDestinations", lane, "FlyingDestinations");
        for (int i = 0; i < EnFlyLane.Length; i++) SceneBuild.Obj("FlyPoint" + i, fly, EnFlyLane[i].x, EnFlyLane[i].y);
        // Unit holders: only units are their children (Enemy sorts and turrets search them by child).
        var enemies = SceneBuild.Obj("Enemies", lane, EnLane[0].x, EnLane[0].y, "Enemies");
        enemies.AddComponent<global::Enemies>().enemies = new System.Collections.Generic.List<GameObject>();
        var mine = SceneBuild.Obj("EnemiesPlayer", lane, EnLane[EnLane.Length - 1].x, EnLane[EnLane.Length - 1].y, "EnemiesPlayer");

        // Slimes: the minion prefabs (sent by both sides, restored by EnemySaver, registered for Photon), the wave slimes
        // that grow in, and the boss.
        var minions = new GameObject[EnSlimes.Length];
        for (int i = 0; i < EnSlimes.Length; i++)
        {
            minions[i] = EnSlime(b, EnSlimes[i].name, i, false, 1);
            PhotonNetwork.RegisterPrefab("Prefabs/Enemies/Slimes/" + EnSlimes[i].name, minions[i]);
        }
        var waveSlimes = new[] { EnSlime(b, "WaveGreenSlime", 0, true, 1), EnSlime(b, "WaveBlueSlime", 1, true, 1) };
        var boss = EnSlime(b, "BossSlime", 2, true, EnBossSize);

        var sm = SceneBuild.Obj("SpawnManager", field).AddComponent<SpawnManager>();
        EnSound(sm.gameObject);
        sm.minionPrefabs = minions;
        sm.spawnPos = new[] { mine.transform, enemies.transform };
        sm.ufmS = new GameObject[0];
        var spawnersPlayer = SceneBuild.Obj("SpawnersPlayer", sm.gameObject);
        var spawnersEnemy = SceneBuild.Obj("SpawnersEnemy", sm.gameObject);
        var playerSpawner = EnSpawner("PlayerSpawner", spawnersPlayer, true, mine.transform, waveSlimes, sm);
        sm.enemySpawner = EnSpawner("EnemySpawner", spawnersEnemy, false, enemies.transform, waveSlimes, sm);
        sm.mySpawners = new[] { playerSpawner.gameObject };
        sm.enemySpawners = new[] { sm.enemySpawner.gameObject };

        var bs = SceneBuild.Obj("BossSpawner", sm.gameObject).AddComponent<BossSpawner>();
        bs.bossPrefab = boss;
        bs.health = EnBossHealth;
        bs.sizex = EnBossSize;
        bs.spawnLocation = enemies.transform;
        bs.monsterSpawnSound = SceneBuild.Obj("MonsterSpawnSound", bs.gameObject);
        EnSound(bs.monsterSpawnSound);
        SceneBuild.Btn("SpawnBossButton", field, bs, "SpawnBoss");

        var saver = SceneBuild.Obj("EnemySaver", field).AddComponent<EnemySaver>();
        saver.enemyHolder = enemies.transform;
        saver.playerHolder = mine.transform;
        saver.enemyPrefabs = minions;

        var ai = SceneBuild.Obj("EnemyAI", field).AddComponent<EnemyAIMy>();
        ai.spawnManager = sm;
        ai.waveCooldownMax = EnAIWaveTicks;
        ai.startMoney = EnAIStartMoney;
        ai.resImgs = new GameObject[0];

        // Crossbow: armed by its button, it shoots bolts (Bullet1) at the tap point.
        var bolt = b.Prefab("Bolt");
        bolt.AddComponent<Image>().sprite = SceneBuild.Blank;
        ((RectTransform)bolt.transform).sizeDelta = new Vector2(20, 40);
        var b1 = bolt.AddComponent<Bullet1>();
        b1.speed = EnBoltSpeed;
        b1.damage = EnBoltDamage;
        EnBody(bolt, new Vector3(20, 40, 1));
        var sb = SceneBuild.Obj("Crossbow", field).AddComponent<ShootButton>();
        sb.fireRate = EnCrossbowRate;
        sb.bulletPrefab = bolt;
        sb.crossBow = SceneBuild.Obj("CrossBow", field, EnCrossbowPos.x, EnCrossbowPos.y).transform;
        EnSound(sb.crossBow.gameObject);
        var bowImg = SceneBuild.Img("CrossBowImage", sb.crossBow.gameObject);
        bowImg.raycastTarget = false;
        bowImg.gameObject.AddComponent<Animator>();
        sb.bulletLocation = SceneBuild.Obj("BulletLocation", field, EnCrossbowPos.x, EnCrossbowPos.y).transform;
        sb.ShootBut = SceneBuild.Btn("ArmButton", field, sb, "ArmDisarm");
        SceneBuild.Txt("ArmText", sb.ShootBut.gameObject, "DisArmed");
        sb.butCols = new[] { Color.white, Color.red };

        // The minion panel: child 0 is the panel the send-minions button opens; its list gets one button per minion.
        var panelRoot = b.Root("MinionPanel");
        var smp = panelRoot.AddComponent<SpawnMinionPanel>();
        var shop = SceneBuild.Obj("MinionShop", panelRoot, null, false);
        smp.myScroll = SceneBuild.Obj("MinionScroll", shop).AddComponent<ScrollRect>();
        var list = SceneBuild.Obj("MinionList", smp.myScroll.gameObject);
        smp.myScroll.content = (RectTransform)list.transform;
        smp.minionHolder = list.transform;
        smp.minPrefab = EnMinionButton(b);
        smp.attackTypeSprites = SceneBuild.Blanks(2);
        smp.damBars = SceneBuild.Blanks(3);
        SceneBuild.Btn("CloseMinionsButton", shop, smp, "ClosePanel");

        b.Wire(() =>
        {
            var day = b.Get<DayNightCycle>();
            ai.dayCycle = day;
            if (day != null)
            {
                day.spawnersPlayer = spawnersPlayer.transform;
                day.spawnersEnemy = spawnersEnemy.transform;
            }
            // The AI builds on the opponent's turret bases (those BuyTurretBase shows for the opponent).
            var bases = b.Get<BuyTurretBase>()?.turretBaseObjsEnemy ?? new GameObject[0];
            ai.turretBases = bases.Select(g => g.transform).ToArray();
            // Hidden until the AI unlocks them (so a resumed game wakes only the unlocked ones, which have saved slots).
            foreach (var g in bases) g.SetActive(false);
            ai.turretBaseLevels = EnAITurretBaseLevels.Take(bases.Length).ToArray();
            int castles = day?.dayCastleEnemy?.Length ?? EnAICastleLevels.Length;
            ai.castleLevels = EnAICastleLevels.Take(castles).ToArray();
            var raider = b.Get<UFMmovetoPos>();
            if (raider != null)
                sm.ufmS = raider.transform.parent.GetComponentsInChildren<UFMmovetoPos>(true).Select(u => u.gameObject).ToArray();
        });
    }

    static AudioSource EnSound(GameObject go)
    {
        var a = go.AddComponent<AudioSource>();
        a.clip = AudioClip.Create(go.name, 4410, 1, 44100, false);
        return a;
    }

    // A trigger box on a kinematic body, so units and bolts meet as in the engine.
    static void EnBody(GameObject go, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        var rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
    }

    // A slime: child 0 its health bar (child 2 of the bar the health text), child 1 its image with the animator; hit and
    // death sounds; a PhotonView with NetworkEnemy for the match. Wave slimes and the boss grow in (tagged Enemy when grown).
    static GameObject EnSlime(SceneBuild b, string name, int type, bool growIn, float size)
    {
        var s = EnSlimes[type];
        var go = b.Prefab(name, growIn ? null : "Enemy");
        var bar = SceneBuild.Obj("HealthBar", go).AddComponent<Slider>();
        SceneBuild.Img("BarBackground", bar.gameObject).raycastTarget = false;
        SceneBuild.Img("BarFill", bar.gameObject).raycastTarget = false;
        SceneBuild.Txt("SlimeHealth", bar.gameObject).raycastTarget = false;
        var img = SceneBuild.Img("SlimeImage", go);
        img.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = s.name };
        var e = go.AddComponent<Enemy>();
        e.enemyTypeNum = type;
        e.attackType = s.attack;
        e.type = s.name;
        e.cost = s.cost;
        e.levelCost = s.level;
        e.health = s.health;
        e.damage = s.damage;
        e.speedMax = s.speed;
        e.speed = s.speed;
        e.experience = s.xp;
        e.spawnStartResize = growIn;
        e.startFullSpeed = !growIn;   // the minions (Photon's too): a remote unit never speeds up (Enemy.Update)
        e.sizex = size;
        EnSound(go);
        EnSound(go);
        EnBody(go, new Vector3(EnSlimeBox, EnSlimeBox, 1));
        go.AddComponent<PhotonView>();
        go.AddComponent<NetworkEnemy>();
        return go;
    }

    static EnemySpawner EnSpawner(string name, GameObject parent, bool player, Transform at, GameObject[] slimes, SpawnManager sm)
    {
        var sp = SceneBuild.Obj(name, parent).AddComponent<EnemySpawner>();
        sp.playerSpawner = player;
        sp.spawnLocation = at;
        sp.spawnManager = sm;
        sp.wavecomps = new[] { new EnemySpawner.WaveComponent { enemyPrefab = slimes, num = EnWaveBudget } };
        return sp;
    }

    // The minion card: 0 icon (its child: the upgraded mark), 1 cost, 2-4 health/damage/speed bars (child 1 holds the bars),
    // 5 gold icon (blinks when gold is short), 6 attack type, 7 locked, 8 upgrade button, 9 boss charge (child 0: the pips),
    // 10 cooldown. Press and release reach StartSpawning / EndSpawning through its pointer events.
    static GameObject EnMinionButton(SceneBuild b)
    {
        var go = b.Prefab("SpawnMinion");
        go.AddComponent<Image>().sprite = SceneBuild.Blank;
        var m = go.AddComponent<SpawnMinionButton>();
        m.myButton = go.AddComponent<Button>();
        m.cooldownMax = EnMinionCooldown;
        SceneBuild.Img("UpgradedMark", SceneBuild.Img("MinionIcon", go).gameObject, false);
        m.costTxt = SceneBuild.Txt("MinionCost", go);
        m.healthHolder = EnBars("HealthBars", go);
        m.damageHolder = EnBars("DamageBars", go);
        m.speedHolder = EnBars("SpeedBars", go);
        SceneBuild.Img("GoldIcon", go);
        m.attackTypeImg = SceneBuild.Img("AttackType", go);
        m.locked = SceneBuild.Obj("Locked", go, null, false);
        SceneBuild.Txt("LockedText", m.locked);
        m.upgradeButton = SceneBuild.Btn("UpgradeMinionButton", go, m, "UpgradeMinion", null, false);
        m.costUpgradeTxt = SceneBuild.Txt("UpgradeMinionCost", m.upgradeButton.gameObject);
        m.bossSpawnObj = SceneBuild.Img("BossCharge", go, false);
        var pips = SceneBuild.Obj("BossPips", m.bossSpawnObj.gameObject);
        for (int i = 0; i < 5; i++) SceneBuild.Img("BossPip" + i, pips, false);
        m.cooldownImg = SceneBuild.Img("Cooldown", go, false);
        m.PointerDown = new UnityEvent();
        m.PointerDown.AddPersistentListener(m, "StartSpawning");
        m.PointerUp = new UnityEvent();
        m.PointerUp.AddPersistentListener(m, "EndSpawning");
        return go;
    }

    static Transform EnBars(string name, GameObject parent)
    {
        var holder = SceneBuild.Obj(name, parent);
        SceneBuild.Img(name + "Icon", holder);
        var bars = SceneBuild.Obj("Bars", holder);
        for (int i = 0; i < EnStatBars; i++) SceneBuild.Img("Bar" + i, bars);
        return holder.transform;
    }
}
