// Stand-in for the engine's scene file of the game page (scene 1): the castle part. Castles by day and night, castle
// health with the win and lose panels, the defense panel (castle levels, turret bases), turret bases and turrets with
// their build, upgrade and interact panels, turret and bullet prefabs, nukes, ads and analytics, and the page's
// InfoPanel (messages and effect prefabs), pop-ups, panel manager and loading screen.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuild;

public static partial class GamePage
{
    static partial void Castle(SceneBuild b) => CastlePart.Build(b);

    static class CastlePart
    {
        // Placeholder values, kept in one place.
        const float CastleCostPick = 10, CastleCostWood = 10, CastleCostWater = 10, CastleCostStone = 2; // level 1; doubles a level
        const int CastlePieces = 12;                      // castle levels 1..12, one piece each
        const float TurretBaseCost = 20;                  // stone and water; x round(1.5^count)
        const int TurretBases = 6;                        // a side
        static readonly Vector2 PlayerCastlePos = new Vector2(150, 1500), EnemyCastlePos = new Vector2(930, 1500);
        const float NukeFireRate = 30f, NukeDamage = 5f;  // the player's silo fires every 30 s at the opponent's castle
        // Turrets by index (= ShootBullet.myNum): name, cost, player level needed, attack type (1 also hits flyers), fire rate.
        static readonly (string type, int cost, int level, int attack, float rate)[] Turrets = {
            ("Crossbow", 50, 0, 1, 1f), ("Cannon", 80, 0, 0, 2f), ("Gluegun", 60, 0, 0, 1.5f),
            ("Firetower", 70, 1, 0, 1.5f), ("Icetower", 70, 1, 1, 1.5f), ("Spiketower", 90, 2, 0, 1.2f) };
        static readonly int[] TurretUpgradeCosts = { 30, 60, 90, 120 }; // upgrade n of every turret
        const int TurretUpgradesShown = 4;                // children of the upgrade panel's holder

        static readonly Color Normal = Color.white, Affordable = new Color(0.4f, 1f, 0.4f);

        public static void Build(SceneBuild b)
        {
            var info = BuildInfoPanel(b);
            var pop = b.Get<PopUpManagerMy>() ?? b.Root("PopUps").AddComponent<PopUpManagerMy>();
            pop.tutorials = new GameObject[6];
            string[] tips = { "Tap to gather.", "Buy tools.", "Sell resources.", "Castle levels raise castle health and gold income.",
                "Turret bases hold turrets.", "Tap a turret to upgrade or sell it." };
            for (int i = 0; i < tips.Length; i++)
            {
                var t = pop.tutorials[i] = Obj("Tutorial" + i, pop.gameObject, null, false);
                var pe = t.AddComponent<PanelEnlarge>();
                Txt("TutorialText" + i, t, tips[i]);
                Btn("CloseTutorial" + i, t, pe, "ClosePanel");
            }
            var panels = b.Get<PanelManagerGamePage>() ?? b.Root("PanelManager").AddComponent<PanelManagerGamePage>();
            panels.panels = new GameObject[0];
            var loading = b.Get<LoadingPanel>() ?? b.Root("LoadingPanel").AddComponent<LoadingPanel>();
            loading.loadingScreen = Obj("LoadingScreen", loading.gameObject, null, false);
            Txt("LoadingText", loading.loadingScreen, "Loading...");

            // Backdrops and castles: the DayNightCycle shows castle piece i (level i+1) by day or by night.
            var world = b.Root("Castles");
            var day = world.AddComponent<DayNightCycle>();
            day.bGfG = new[] { Obj("DaySky", world), Obj("DayGround", world), Obj("NightSky", world, null, false), Obj("NightGround", world, null, false) };
            day.MonsterSpawnSound = Obj("MonsterSpawnSound", world);
            Snd(day.MonsterSpawnSound);
            var myCastle = Obj("PlayerCastle", world, PlayerCastlePos.x, PlayerCastlePos.y);
            var enCastle = Obj("EnemyCastle", world, EnemyCastlePos.x, EnemyCastlePos.y);
            day.dayCastle = Pieces("CastleDay", myCastle); day.nightCastle = Pieces("CastleNight", myCastle);
            day.dayCastleEnemy = Pieces("EnemyCastleDay", enCastle); day.nightCastleEnemy = Pieces("EnemyCastleNight", enCastle);

            // Nukes: each silo sits by its castle (child 0 / child 0 is the launch point) and aims at the other castle.
            var nuke = b.Prefab("Nuke");
            nuke.AddComponent<Image>().sprite = Blank;
            var nm = nuke.AddComponent<NukeMovementMy>();
            nm.damage = NukeDamage;
            nm.explosionPrefab = Blast(b, "NukeExplosion", 1f, 0f).gameObject;
            var silo = Silo("NukeSilo", myCastle, nuke, true);
            var enSilo = Silo("EnemyNukeSilo", enCastle, nuke, false);
            silo.targets = new[] { silo.transform, enCastle.transform };
            enSilo.targets = new[] { enSilo.transform, myCastle.transform };
            silo.enemNuke = enSilo; enSilo.enemNuke = silo;

            // Castle health: children 0 and 1 the sliders, 2 and 3 the health texts (CastleHealth reads them by index).
            var hp = b.Root("CastleHealth");
            var ch = hp.AddComponent<CastleHealth>();
            ch.slider = Obj("MyCastleSlider", hp, 150, 1800);
            ch.slider.AddComponent<Slider>();
            Obj("EnemyCastleSlider", hp, 930, 1800).AddComponent<Slider>();
            Obj("MyCastleHealth", hp, 150, 1760).AddComponent<Text>();
            Obj("EnemyCastleHealth", hp, 930, 1760).AddComponent<Text>();
            ch.castleHealthMax = ch.enemyCastleHealthMax = 20;
            ch.takeDamages = new[] { myCastle.transform, enCastle.transform };
            var dmg = b.Prefab("CastleDamage");
            dmg.AddComponent<Text>(); dmg.AddComponent<ResourceYielded>();
            ch.damagePrefab = dmg;
            ch.adManager = b.Root("AdManager").AddComponent<AdManager>();
            b.Root("Analytics").AddComponent<AnalyticsController>();

            // The defense panel: category 0 the castle levels, category 1 the turret bases, with their tabs.
            var def = b.Root("DefensePanel");
            var dp = def.AddComponent<DefensePanelMy>();
            var castleCat = Obj("CastleCategory", def);
            var baseCat = Obj("TurretBaseCategory", def, null, false);
            dp.categorys = new[] { castleCat, baseCat };
            Btn("CastleTab", def, dp, "ChooseCategory", 0);
            Btn("TurretBaseTab", def, dp, "ChooseCategory", 1);
            var quit = def.AddComponent<QuitToMainMenu>();
            Btn("QuitButton", def, quit, "QuitToMain");

            Snd(def).clip = AudioClip.Create("spinTick", 4410, 1, 44100, false);
            var cl = def.AddComponent<CastleLevels>();
            cl.spinTick = AudioClip.Create("spinTick", 4410, 1, 44100, false);
            cl.levelnumbers = new int[0];
            cl.quitToMain = quit;
            cl.dayNightCycle = day;
            cl.castlecostPick = CastleCostPick; cl.castlecostWood = CastleCostWood; cl.castlecostWater = CastleCostWater; cl.castlecostStone = CastleCostStone;
            cl.normalColor = Normal; cl.affordable = Affordable;
            cl.castleName = Txt("CastleName", castleCat);
            cl.castleCostPicks = Txt("CastleCostPick", castleCat);
            cl.castleCostWood = Txt("CastleCostWood", castleCat);
            cl.castleCostWater = Txt("CastleCostWater", castleCat);
            cl.castleCostStone = Txt("CastleCostStone", castleCat);
            cl.castlelvltext = Txt("CastleLevel", castleCat).gameObject;
            cl.workerstext = Txt("WorkersText", castleCat);
            cl.castleBuyButton = cl.butcastlelevel1 = Btn("CastleUpgradeButton", castleCat, cl, "Castlelvl").gameObject;
            cl.sendMinionsBut = Btn("SendMinionsButton", def, null, null).gameObject;

            var tb = def.AddComponent<BuyTurretBase>();
            tb.audioclip = Snd(def);
            tb.itemName = "Turret Base";
            tb.cost = TurretBaseCost;
            tb.standard = Normal; tb.affordable = Affordable;
            tb.itemInfo = Txt("TurretBaseName", baseCat);
            tb.castleCosttxt = Txt("TurretBaseCastleLevel", baseCat);
            tb.stoneCosttxt = Txt("TurretBaseStoneCost", baseCat);
            tb.waterCosttxt = Txt("TurretBaseWaterCost", baseCat);
            tb.turretBasebuy = Btn("BuyTurretBaseButton", baseCat, tb, "PurchaseTurretBase").gameObject;
            tb.locked = Txt("TurretBaseLocked", baseCat, "Locked").gameObject;

            // Turret bases: player's on the left half, the opponent's mirrored on the right; child 0 holds the turret.
            var bases = b.Root("TurretBases");
            tb.turretBaseObjs = new GameObject[TurretBases];
            tb.turretBaseObjsEnemy = new GameObject[TurretBases];
            for (int i = 0; i < TurretBases; i++)
            {
                float x = 120 + 70 * i, y = 1100 - 60 * (i % 2);
                var pb = tb.turretBaseObjs[i] = Btn("TurretBase" + i, bases, null, null).gameObject;
                pb.transform.position = new Vector3(x, y, 0);
                pb.GetComponent<Button>().onClick.AddPersistentListener(Base(pb, i, true), "Interact");
                var eb = tb.turretBaseObjsEnemy[i] = Obj("EnemyTurretBase" + i, bases, 1080 - x, y);
                eb.AddComponent<Image>().sprite = Blank;
                Base(eb, i, false);
            }

            var ip = b.Root("TurretInteractPanel");
            var tip = ip.AddComponent<TurretInteractPanel>();
            ip.transform.localPosition = new Vector3(0, 350, 0);
            ip.transform.localScale = new Vector3(1, 0, 1);
            tip.sellBut = Btn("SellTurretButton", ip, null, null, false);
            tip.buildBut = Btn("BuildTurretButton", ip, null, null, false);
            tip.upgradeBut = Btn("UpgradeTurretButton", ip, null, null, false);

            // Turret and bullet prefabs.
            var btp = b.Root("BuildTurretPanel").AddComponent<BuildTurretPanel>();
            var win = Obj("BuildTurretWindow", btp.gameObject, null, false);
            btp.canvasObj = btp.transform;
            btp.turretButHolder = Obj("TurretButtons", win).transform;
            Btn("CloseBuildTurret", win, btp, "ClosePanel");
            btp.turretCosts = new List<int>(); btp.turretLevelCosts = new List<int>();
            btp.canBuyImg = Blanks(2);
            int n = Turrets.Length;
            btp.turretPrefabs = new GameObject[n]; btp.buyButs = new Image[n]; btp.costsTxt = new Text[n];
            var explosion = Blast(b, "TurretExplosion", 0.6f, 1f).gameObject;
            for (int i = 0; i < n; i++)
            {
                btp.turretPrefabs[i] = TurretPrefab(b, i, explosion);
                var entry = Obj("TurretEntry" + i, btp.turretButHolder.gameObject);
                Img("TurretIcon" + i, entry);
                Txt("TurretName" + i, entry, Turrets[i].type);
                btp.costsTxt[i] = Txt("TurretCost" + i, entry);
                btp.buyButs[i] = Btn("BuildTurret" + i, entry, btp, "BuildTurret", i).GetComponent<Image>();
                Txt("TurretLevel" + i, entry, "Level " + Turrets[i].level);
                Txt("TurretLocked" + i, entry, "Locked");
            }

            var up = b.Root("TurretUpgradePanel").AddComponent<TurretUpgradePanel>();
            var upWin = Obj("TurretUpgradeWindow", up.gameObject, null, false);
            up.upgradeHolder = Obj("Upgrades", upWin).transform;
            for (int i = 0; i < TurretUpgradesShown; i++)
                Txt("UpgradeCost" + i, Btn("Upgrade" + i, up.upgradeHolder.gameObject, up, "BuyUpgrade", i).gameObject);
            Btn("CloseTurretUpgrade", upWin, up, "ClosePanel");

            // End panels.
            var ends = b.Root("EndPanels");
            ch.winGamePanel = EndPanel("Win", ends, quit, "You won!");
            ch.gameOverPanel = EndPanel("Lose", ends, quit, "Your castle fell.");

            b.Wire(() =>
            {
                // Other parts' objects: the minion panel's toggle, the spawners, the saver, the AI's and the saver's turret bases.
                var smp = b.Get<SpawnMinionPanel>();
                if (smp != null) cl.sendMinionsBut.GetComponent<Button>().onClick.AddPersistentListener(smp, "CheckOpenClose");
                cl.playGames = b.Get<PlayGames>();
                cl.spawnManager = b.Get<SpawnManager>();
                ch.saver = b.Get<SaveUpgrades>();
                var spawner = b.Get<EnemySpawner>();
                day.spawnersPlayer = day.spawnersEnemy = spawner != null ? spawner.transform.parent : world.transform;
                var saver = ch.saver;
                if (saver != null && (saver.turretBases == null || saver.turretBases.Length == 0))
                    saver.turretBases = System.Array.ConvertAll(tb.turretBaseObjs, o => o.GetComponent<TurretBaseController>());
                var ai = b.Get<EnemyAIMy>();
                if (ai != null && (ai.turretBases == null || ai.turretBases.Length == 0))
                    ai.turretBases = System.Array.ConvertAll(tb.turretBaseObjsEnemy, o => o.transform);
                // One panel open at a time: the page's shop windows.
                var list = new List<GameObject>(panels.panels) { win, upWin };
                if (smp != null) list.Add(smp.transform.GetChild(0).gameObject);
                var sell = b.Get<SellResourcesMy>();
                if (sell != null && sell.valuePanel != null) list.Add(sell.valuePanel);
                panels.panels = list.ToArray();
            });
        }

        // The page's InfoPanel: the message text and every effect prefab it makes (props by kind, blasts, slime, tap marker, stars, gold text).
        static InfoPanel BuildInfoPanel(SceneBuild b)
        {
            var root = b.Root("InfoPanel");
            var ip = root.AddComponent<InfoPanel>();
            ip.infoTxt = Txt("InfoText", root, "", false);
            string[] props = { "GoldCoinProp", "XpProp", "GlueProp", "IceProp", "FireProp", "HitProp" };
            ip.enemProps = new GameObject[props.Length];
            for (int i = 0; i < props.Length; i++)
            {
                ip.enemProps[i] = b.Prefab(props[i]);
                ip.enemProps[i].AddComponent<Image>().sprite = Blank;
                Snd(ip.enemProps[i]);
            }
            ip.explosionPrefab = Blast(b, "Explosion", 1f, 0.5f);
            ip.stinkCloudPrefab = Blast(b, "StinkCloud", 3f, 0.5f);
            ip.shrapnelPrefab = Blast(b, "Shrapnel", 0.6f, 1f);
            var slime = b.Prefab("Slime");
            slime.AddComponent<Image>().sprite = Blank;
            Body(slime, 15);
            var sb = slime.AddComponent<Bullet>();
            sb.speed = 300; sb.damage = 1; sb.slow = 0.5f; sb.isMoving = true;
            ip.slimePrefab = sb;
            var marker = b.Prefab("TapMarker");
            marker.AddComponent<Image>().sprite = Blank;
            marker.AddComponent<Animator>();
            Snd(marker);
            ip.tapMarkerPrefab = marker.AddComponent<TapMarkerMy>();
            ip.upgradedStarPrefab = b.Prefab("UpgradedStar");
            ip.upgradedStarPrefab.AddComponent<Image>().sprite = Blank;
            ip.starPrefab = b.Prefab("Star");
            ip.starPrefab.AddComponent<Image>().sprite = Blank;
            var gold = b.Prefab("GoldCost");
            gold.AddComponent<Text>();
            ip.goldCostPrefab = gold.AddComponent<ResourceYielded>();
            ip.goldCostPos = Obj("GoldCostPos", root, 540, 1850).transform;
            return ip;
        }

        static AudioSource Snd(GameObject go)
        {
            var a = go.AddComponent<AudioSource>();
            a.clip = AudioClip.Create("sound", 4410, 1, 44100, false);
            return a;
        }

        // A trigger sphere with a kinematic body, so it meets units whatever they carry.
        static void Body(GameObject go, float radius)
        {
            var c = go.AddComponent<SphereCollider>();
            c.radius = radius; c.isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
        }

        static ExplosionMy Blast(SceneBuild b, string name, float seconds, float damage)
        {
            var go = b.Prefab(name);
            go.AddComponent<Image>().sprite = Blank;
            var c = go.AddComponent<SphereCollider>();
            c.radius = 1; c.isTrigger = true;
            Snd(go);
            var e = go.AddComponent<ExplosionMy>();
            e.destroyTime = seconds; e.explosionDamage = damage;
            return e;
        }

        static GameObject[] Pieces(string name, GameObject castle)
        {
            var p = new GameObject[CastlePieces];
            for (int i = 0; i < CastlePieces; i++)
            {
                p[i] = Obj(name + i, castle, null, false);
                p[i].AddComponent<Image>().sprite = Blank;
            }
            return p;
        }

        static NukeShooterMy Silo(string name, GameObject castle, GameObject nuke, bool mine)
        {
            var go = Obj(name, castle);
            Obj("LaunchPoint", Obj(name + "Top", go), castle.transform.position.x, castle.transform.position.y + 100);
            var s = go.AddComponent<NukeShooterMy>();
            s.fireRate = NukeFireRate; s.bulletPrefab = nuke; s.MyTurret = mine;
            return s;
        }

        static TurretBaseController Base(GameObject go, int pos, bool player)
        {
            var t = go.AddComponent<TurretBaseController>();
            t.turretHolder = Obj("TurretHolder", go).transform;
            t.turretPos = pos; t.playerTur = player;
            return t;
        }

        static GameEndPanel EndPanel(string name, GameObject parent, QuitToMainMenu quit, string title)
        {
            var go = Obj(name + "Panel", parent, null, false);
            var p = go.AddComponent<GameEndPanel>();
            Txt(name + "Title", go, title);
            p.stars = new GameObject[3];
            for (int i = 0; i < 3; i++) p.stars[i] = Img(name + "Star" + i, go).gameObject;
            p.xpAmountTxt = Txt(name + "Xp", go);
            Btn(name + "MenuButton", go, quit, "QuitToMain");
            return p;
        }

        // Turret i with one bullet prefab a level (ammo 0 .. 4): damage grows a level; each type adds its effect.
        static GameObject TurretPrefab(SceneBuild b, int i, GameObject explosion)
        {
            var (type, cost, level, attack, rate) = Turrets[i];
            var go = b.Prefab("Turret" + i);
            go.AddComponent<Image>().sprite = Blank;
            Snd(go);
            Obj("TurretImage", go).AddComponent<Animator>();
            var s = go.AddComponent<ShootBullet>();
            s.myNum = i; s.type = type; s.cost = cost; s.levelCost = level; s.attackType = attack; s.fireRate = rate;
            s.damp = 720; s.upgradeCost = (int[])TurretUpgradeCosts.Clone();
            s.bulletLocation = Obj("BulletLocation", go).transform;
            s.bulletPrefab = new GameObject[TurretUpgradesShown + 1];
            for (int lvl = 0; lvl <= TurretUpgradesShown; lvl++)
            {
                var bo = b.Prefab("Bullet" + i + "_" + lvl);
                bo.AddComponent<Image>().sprite = Blank;
                Body(bo, 15);
                var bu = bo.AddComponent<Bullet>();
                bu.speed = 600; bu.seeking = true; bu.damage = 1 + 0.5f * lvl; bu.slow = 1; bu.attackType = attack;
                if (type == "Crossbow" && lvl >= 3) { bu.specialAttack = 1; bu.burstAmount = 2; }
                if (type == "Cannon") { bu.explosionEffect = explosion; bu.explosionSize = 0.5f + 0.1f * lvl; }
                if (type == "Cannon" && lvl >= 3) { bu.specialAttack = 2; bu.burstAmount = 3; }
                if (type == "Gluegun") bu.slow = 0.5f - 0.05f * lvl;
                if (type == "Icetower") bu.slow = 0.6f - 0.1f * lvl;
                if (type == "Firetower") bu.fire = 1 + 0.5f * lvl;
                if (type == "Spiketower") bu.canTransfer = 2 + lvl;
                s.bulletPrefab[lvl] = bo;
            }
            return go;
        }
    }
}
