// Stand-in for the engine's scene file of the game page (scene 1), the economy part: tap areas, resource texts, tool and
// worker shops with their pictures on the castle, selling, power-ups and saving
// (the pop-ups, panel manager, loading screen and quit button are built by the castle part). Blank placeholder art.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class GamePage
{
    /// <summary>The economy part's placeholder values (kept in one place) and its small builders.</summary>
    static class Eco
    {
        // Shop entries: object name (UpgradeManager reads the pickaxe names), power per click, castle level needed,
        // base costs in pick, wood, stone, iron, gold, diamond (each doubles with every level bought).
        public static readonly (string name, int power, int castle, float[] cost)[] Pickaxes = {
            ("Basic Pickaxe", 1, 0, new float[] { 10, 5, 0, 0, 0, 0 }),
            ("Better Pickaxe", 2, 0, new float[] { 40, 20, 5, 0, 0, 0 }),
            ("Advanced Pickaxe", 5, 1, new float[] { 150, 80, 20, 5, 0, 0 }),
            ("Golden Pickaxe", 10, 2, new float[] { 500, 250, 50, 20, 5, 0 }),
            ("Ultimate Pickaxe", 25, 3, new float[] { 2000, 1000, 200, 50, 20, 2 }) };
        public static readonly (string name, int power, int castle, float[] cost)[] Axes = {
            ("Basic Axe", 1, 0, new float[] { 5, 10, 0, 0, 0, 0 }),
            ("Better Axe", 2, 0, new float[] { 20, 40, 5, 0, 0, 0 }),
            ("Advanced Axe", 5, 1, new float[] { 80, 150, 20, 5, 0, 0 }),
            ("Golden Axe", 10, 2, new float[] { 250, 500, 50, 20, 5, 0 }),
            ("Ultimate Axe", 25, 3, new float[] { 1000, 2000, 200, 50, 20, 2 }) };
        public const int ToolLevels = 2;          // levels per tool; a full pickaxe and axe pair raises the sword
        // Auto miners (boughtitem, as ItemManager reads it) and harvesters: tick shown, castle level, base costs.
        public static readonly (string kind, int tick, int castle, float[] cost)[] Miners = {
            ("SmallAutoMiner", 1, 0, new float[] { 20, 10, 0, 0, 0, 0 }),
            ("MediumAutoMiner", 5, 1, new float[] { 100, 50, 10, 0, 0, 0 }),
            ("DiamondAutoMiner", 20, 2, new float[] { 400, 200, 50, 20, 5, 1 }) };
        public static readonly (string kind, int tick, int castle, float[] cost)[] Harvesters = {
            ("Harvester", 1, 0, new float[] { 10, 20, 0, 0, 0, 0 }),
            ("Big Harvester", 5, 1, new float[] { 50, 100, 10, 0, 0, 0 }),
            ("Golden Harvester", 20, 2, new float[] { 200, 400, 50, 20, 5, 0 }) };
        public const int MinerMax = 3, HarvesterMax = 3;
        public const float PumpCost = 20;         // in pick and wood, doubles per pump
        public const int PumpTick = 5, PumpMax = 10; // water a second: PumpTick * 2^pumps
        public const float DoubleTapSeconds = 10, TowerChargeSeconds = 10;
        public const float WaterBoySpeed = 60, WaterBoyWait = 1;
        public static readonly string[] Res = { "Pick", "Wood", "Water", "Stone", "Iron", "Gold", "Diamond" };
        public static readonly string[] CostRes = { "Pick", "Wood", "Stone", "Iron", "Gold", "Diamond" };

        public static readonly Color Standard = new Color(0.6f, 0.6f, 0.6f), Affordable = new Color(0.3f, 1f, 0.3f);
        public static AudioSource Sound(GameObject go)
        {
            var a = go.AddComponent<AudioSource>();
            // The clip is 4410 samples of one channel at 44100 Hz, so it is a tenth of a second
            // long, and no SetData follows, so it plays silence where a real clip would sound.
            a.clip = AudioClip.Create("x", 4410, 1, 44100, false);
            return a;
        }

        // A floating text (ResourceYielded) prefab
        public static GameObject Floater(SceneBuild b, string name, string text)
        {
            var go = b.Prefab(name);
            go.AddComponent<Text>().text = text;
            go.AddComponent<ResourceYielded>();
            return go;
        }

        // A shop entry: tinted Image and purchase sound on the entry; name and power texts; the purchase area (hidden once
        // full) with the cost texts and the buy button; the lock overlay.
        public class Entry
        {
            public GameObject go, full, locked;
            public Text name, power, castle, food;
            public Text[] costs;
        }

        public static Entry Shop(GameObject parent, string objName, string id, bool food)
        {
            var e = new Entry { go = SceneBuild.Obj(objName, parent) };
            e.go.AddComponent<Image>().sprite = SceneBuild.Blank;
            Sound(e.go);
            e.name = SceneBuild.Txt(id + "Name", e.go);
            e.power = SceneBuild.Txt(id + "Power", e.go);
            e.full = SceneBuild.Obj(id + "Purchase", e.go);
            e.castle = SceneBuild.Txt(id + "CastleCost", e.full);
            if (food) e.food = SceneBuild.Txt(id + "EnergyCost", e.full);
            e.costs = CostRes.Select(r => SceneBuild.Txt(id + r + "Cost", e.full)).ToArray();
            e.locked = SceneBuild.Img(id + "Locked", e.go, false).gameObject;
            return e;
        }

        // Pictures on the castle: an inactive holder with n inactive children
        public static GameObject Pictures(GameObject parent, string name, int n)
        {
            var go = SceneBuild.Obj(name, parent, null, false);
            for (int i = 0; i < n; i++) SceneBuild.Img(name + i, go, false);
            return go;
        }
    }

    static partial void Economy(SceneBuild b)
    {
        var canvas = b.Root("EconomyCanvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<PlayGames>();
        // The saver comes first: its Start sets the workers up before the tap areas show their pumps
        var save = SceneBuild.Obj("Saving", canvas, 1000, 1850);
        var saver = save.AddComponent<SaveUpgrades>();

        // The tap areas come before the texts, which show what the taps formatted in the same step
        var mine = SceneBuild.Obj("Mine", canvas, 300, 400);
        // Resource texts
        var res = SceneBuild.Obj("Resources", canvas, 540, 1850);
        var show = res.AddComponent<ShowResAmounts>();
        var t = Eco.Res.ToDictionary(r => r, r => SceneBuild.Txt(r + "Text", res, "0"));
        show.pickDisplay = t["Pick"]; show.woodDisplay = t["Wood"]; show.waterDisplay = t["Water"]; show.stoneDisplay = t["Stone"];
        show.ironDisplay = t["Iron"]; show.goldDisplay = t["Gold"]; show.diamondDisplay = t["Diamond"];
        show.goldCoinsDisplay = SceneBuild.Txt("GoldCoinsText", res, "0");

        // Tap areas, with the floating finds they throw
        var pickBtn = SceneBuild.Obj("PickButton", mine);
        pickBtn.AddComponent<Image>().sprite = SceneBuild.Blank;
        var click = pickBtn.AddComponent<Click>();
        Eco.Sound(pickBtn); Eco.Sound(pickBtn);   // 0 tap sound, 1 resource sound
        pickBtn.AddComponent<PhotonView>();
        pickBtn.AddComponent<Button>().onClick.AddPersistentListener(click, "Clicked");
        click.mineLight = SceneBuild.Img("MineLight", pickBtn, false).gameObject;
        click.throwRes = new[] { "+ pick", "+ stone", "+ iron", "+ gold", "+ diamond" }
            .Select((s, i) => Eco.Floater(b, "Found" + (i == 0 ? "Pick" : Eco.Res[i + 2]), s)).ToArray();
        click.ppc = SceneBuild.Txt("PicksPerClickText", res, "1");
        click.pickDisplay = t["Pick"]; click.goldDisplay = t["Gold"]; click.stoneDisplay = t["Stone"];
        click.ironDisplay = t["Iron"]; click.diamondDisplay = t["Diamond"];

        var woodBtn = SceneBuild.Obj("WoodButton", mine, 500, 400);
        woodBtn.AddComponent<Image>().sprite = SceneBuild.Blank;
        var clickWood = woodBtn.AddComponent<ClickWood>();
        Eco.Sound(woodBtn);
        woodBtn.AddComponent<Button>().onClick.AddPersistentListener(clickWood, "ClickedWood");
        clickWood.throwRes = new[] { Eco.Floater(b, "FoundWood", "+ wood") };
        clickWood.wpc = SceneBuild.Txt("WoodPerClickText", res, "1");
        clickWood.woodDisplay = t["Wood"];

        var waterBtn = SceneBuild.Obj("WaterButton", mine, 700, 400);
        waterBtn.AddComponent<Image>().sprite = SceneBuild.Blank;
        var clickWater = waterBtn.AddComponent<ClickWater>();
        Eco.Sound(waterBtn);
        waterBtn.AddComponent<Button>().onClick.AddPersistentListener(clickWater, "ClickedWater");
        clickWater.throwRes = new[] { Eco.Floater(b, "FoundWater", "+ water") };
        clickWater.wapc = SceneBuild.Txt("WaterPerClickText", res, "1");
        clickWater.waterDisplay = t["Water"];

        // Tool pictures (index = tool owned, 0 none) swinging by the mine
        var pickPics = SceneBuild.Obj("PickaxeImages", mine, 300, 520);
        var picsPick = pickPics.AddComponent<UpgradeImagesPick>();
        picsPick.upgradeImages = Enumerable.Range(0, Eco.Pickaxes.Length + 1).Select(i => SceneBuild.Img("PickaxeImage" + i, pickPics).gameObject).ToArray();
        var hit = pickPics.AddComponent<ToolHit>(); hit.angle = 30; hit.period = 0.2f;
        var axePics = SceneBuild.Obj("AxeImages", mine, 500, 520);
        var picsAxe = axePics.AddComponent<UpgradeImages>();
        picsAxe.woodupgradeImages = Enumerable.Range(0, Eco.Axes.Length + 1).Select(i => SceneBuild.Img("AxeImage" + i, axePics).gameObject).ToArray();
        hit = axePics.AddComponent<ToolHit>(); hit.angle = 30; hit.period = 0.2f;

        // Workers on the castle: miners and harvesters (three pictures each), pumps (five) with a spinning gear
        var castle = SceneBuild.Obj("CastleWorkers", canvas, 540, 700);
        var pumps = Eco.Pictures(castle, "WaterPumps", 5);
        var gear = SceneBuild.Img("PumpGear", pumps).gameObject.AddComponent<GearSpin>();
        gear.speed = 5;
        var pumpImage = SceneBuild.Img("PumpImage", castle, false).gameObject;
        var boy = SceneBuild.Obj("WaterBoy", castle, 540, 700);
        boy.AddComponent<Image>().sprite = SceneBuild.Blank;
        // No controller is assigned to this Animator, so animation calls on it move nothing,
        // whereas an Animator given a controller plays its states.
        boy.AddComponent<Animator>();
        var walker = boy.AddComponent<WaterBoy>();
        walker.speed = Eco.WaterBoySpeed; walker.waitTime = Eco.WaterBoyWait; walker.animationID = "walk"; walker.type = "water";
        var way = Enumerable.Range(0, 5).Select(i => SceneBuild.Obj("WaterBoyStop" + i, castle, 540 + 40 * i, 700).transform).ToArray();
        walker.destination1 = way[0]; walker.destination2 = way[1]; walker.destination3 = way[2];
        walker.destination4 = way[3]; walker.destination5 = way[4]; walker.destinations = way;

        // Tool shop: pickaxe and axe entries in pairs (SwordManagerMy reads each pickaxe with the axe after it)
        var tools = SceneBuild.Obj("ToolShop", canvas, 900, 1200);
        var playGames = canvas.GetComponent<PlayGames>();
        var picks = new List<UpgradeManager>();
        var axes = new List<UpgradeManagerWood>();
        for (int i = 0; i < Eco.Pickaxes.Length; i++)
        {
            var p = Eco.Pickaxes[i];
            var e = Eco.Shop(tools, p.name, "Pickaxe" + i, false);
            var um = e.go.AddComponent<UpgradeManager>();
            um.playGames = playGames; um.upgradeImages = picsPick; um.click = click; um.itemInfo = e.name;
            um.maxCount = Eco.ToolLevels; um.clickPower = p.power; um.currentcastlelvlcost = p.castle; um.itemName = p.name;
            um.pickcost = p.cost[0]; um.woodcost = p.cost[1]; um.stonecost = p.cost[2];
            um.ironcost = p.cost[3]; um.goldcost = p.cost[4]; um.diamondcost = p.cost[5];
            um.standard = Eco.Standard; um.affordable = Eco.Affordable; um.upgradeNumber = i;
            um.upgradeFull = e.full; um.locked = e.locked; um.clickPowertxt = e.power; um.castleCosttxt = e.castle;
            um.pickCosttxt = e.costs[0]; um.woodCosttxt = e.costs[1]; um.stoneCosttxt = e.costs[2];
            um.ironCosttxt = e.costs[3]; um.goldCosttxt = e.costs[4]; um.diamondCosttxt = e.costs[5];
            um.disableButton = SceneBuild.Btn("BuyPickaxe" + i, e.full, um, "PurchaseUpgrade");
            SceneBuild.Btn("FreePickaxe" + i, e.full, um, "PurchaseUpgradeFree");
            picks.Add(um);

            var a = Eco.Axes[i];
            e = Eco.Shop(tools, a.name, "Axe" + i, false);
            var uw = e.go.AddComponent<UpgradeManagerWood>();
            uw.upgradeImages = picsAxe; uw.clickWood = clickWood; uw.itemInfo = e.name;
            uw.maxCount = Eco.ToolLevels; uw.clickPower = a.power; uw.currentcastlelvlcost = a.castle; uw.itemName = a.name;
            uw.pickcost = a.cost[0]; uw.woodcost = a.cost[1]; uw.stonecost = a.cost[2];
            uw.ironcost = a.cost[3]; uw.goldcost = a.cost[4]; uw.diamondcost = a.cost[5];
            uw.standard = Eco.Standard; uw.affordable = Eco.Affordable; uw.upgradeNumber = i;
            uw.upgradeFull = e.full; uw.locked = e.locked; uw.clickPowertxt = e.power; uw.castleCosttxt = e.castle;
            uw.pickCosttxt = e.costs[0]; uw.woodCosttxt = e.costs[1]; uw.stoneCosttxt = e.costs[2];
            uw.ironCosttxt = e.costs[3]; uw.goldCosttxt = e.costs[4]; uw.diamondCosttxt = e.costs[5];
            uw.disableButton = SceneBuild.Btn("BuyAxe" + i, e.full, uw, "PurchaseUpgradeWood");
            axes.Add(uw);
        }
        foreach (var um in picks) um.items = picks.ToArray();

        // The tap sword: its level (and picture) follows the full tool pairs
        var sword = SceneBuild.Obj("Sword", mine, 400, 640);
        var swordMan = sword.AddComponent<SwordManagerMy>();
        swordMan.toolHolder = tools.transform;
        for (int i = 0; i <= Eco.Pickaxes.Length; i++) SceneBuild.Img("Sword" + i, sword, i == 0);

        // Worker shop: auto miners, harvesters, the water pump
        var workers = SceneBuild.Obj("WorkerShop", canvas, 900, 500);
        var miners = new List<ItemManager>();
        for (int i = 0; i < Eco.Miners.Length; i++)
        {
            var m = Eco.Miners[i];
            var e = Eco.Shop(workers, m.kind, "Miner" + i, true);
            var im = e.go.AddComponent<ItemManager>();
            im.playGames = playGames; im.itemInfo = e.name; im.itemNr = i; im.click = click; im.boughtitem = m.kind;
            im.currentcastlelvlcost = m.castle; im.tickValue = m.tick; im.maxCount = Eco.MinerMax; im.itemName = m.kind;
            im.pickcost = m.cost[0]; im.woodcost = m.cost[1]; im.stonecost = m.cost[2];
            im.ironcost = m.cost[3]; im.goldcost = m.cost[4]; im.diamondcost = m.cost[5];
            im.tickValuetxt = e.power; im.castleCosttxt = e.castle; im.foodCosttxt = e.food;
            im.pickCosttxt = e.costs[0]; im.woodCosttxt = e.costs[1]; im.stoneCosttxt = e.costs[2];
            im.ironCosttxt = e.costs[3]; im.goldCosttxt = e.costs[4]; im.diamondCosttxt = e.costs[5];
            im.standard = Eco.Standard; im.affordable = Eco.Affordable; im.itemFull = e.full; im.locked = e.locked;
            im.miner = Eco.Pictures(castle, "Miner" + i + "Picture", 3);
            im.bottomUI = workers;
            im.disableButton = SceneBuild.Btn("BuyMiner" + i, e.full, im, "PurchasedItem", false);
            miners.Add(im);
        }
        foreach (var im in miners) im.items = miners.ToArray();

        var harvesters = new List<ItemManagerWood>();
        for (int i = 0; i < Eco.Harvesters.Length; i++)
        {
            var h = Eco.Harvesters[i];
            var e = Eco.Shop(workers, h.kind, "Harvester" + i, true);
            var iw = e.go.AddComponent<ItemManagerWood>();
            iw.itemInfo = e.name; iw.itemNr = i; iw.currentcastlelvlcost = h.castle; iw.tickValue = h.tick;
            iw.costs = (float[])h.cost.Clone(); iw.costTexts = e.costs;
            iw.tickValuetxt = e.power; iw.castleCosttxt = e.castle; iw.foodCosttxt = e.food;
            iw.maxCount = Eco.HarvesterMax; iw.itemName = h.kind; iw.standard = Eco.Standard; iw.affordable = Eco.Affordable;
            iw.itemFull = e.full; iw.locked = e.locked;
            iw.harvester = Eco.Pictures(castle, "Harvester" + i + "Picture", Eco.HarvesterMax);
            iw.disableButton = SceneBuild.Btn("BuyHarvester" + i, e.full, iw, "PurchasedItem");
            harvesters.Add(iw);
        }

        var pe = Eco.Shop(workers, "Water Pump", "Pump", true);
        var pump = pe.go.AddComponent<ItemManagerWater>();
        pump.playGames = playGames; pump.itemInfo = pe.name; pump.clickWater = clickWater;
        pump.pickCosttxt = pe.costs[0]; pump.woodCosttxt = pe.costs[1]; pump.foodCosttxt = pe.food;
        pump.tickValuetxt = pe.power; pump.perClicktxt = SceneBuild.Txt("PumpPerClick", pe.go);
        pump.cost = Eco.PumpCost; pump.tickValue = Eco.PumpTick; pump.perClick = 2; pump.maxCount = Eco.PumpMax;
        pe.name.text = pump.itemName = "Water Pump"; pump.standard = Eco.Standard; pump.affordable = Eco.Affordable;
        pump.itemFull = pe.full; pump.locked = pe.locked; pump.waterpumpObj = pumps; pump.bottomUI = workers;
        pump.wateritems = new[] { pump };
        foreach (var c in pe.costs.Skip(2).Append(pe.castle)) c.gameObject.SetActive(false); // a pump costs pick and wood only
        SceneBuild.Btn("BuyPump", pe.full, pump, "PurchasedItem");
        clickWater.waterpmp = pump; clickWater.waterpumpObj = pumps;

        var wps = SceneBuild.Txt("WaterPerSecText", res, "0");
        var perSec = wps.gameObject.AddComponent<WaterPerSec>();
        perSec.wapsDisplay = wps; perSec.clickWater = clickWater; perSec.items = new[] { pump }; perSec.waterpumpImage = pumpImage;

        // Selling: the sell buttons, the rate panel (texts then icons, in resource order), the coin floater
        var sell = SceneBuild.Obj("Sell", canvas, 100, 1500);
        var seller = sell.AddComponent<SellResourcesMy>();
        seller.canSellImg = SceneBuild.Blanks(2);
        var coin = b.Prefab("CoinFloater");
        coin.AddComponent<Image>().sprite = SceneBuild.Blank;
        coin.AddComponent<MinigameOreMy>();
        seller.floaterPrefab = coin;
        SceneBuild.Btn("SellButton", sell, seller, "OpenPanel");
        SceneBuild.Btn("SellRatesButton", sell, seller, "OpenInfoPanel");
        seller.buttonHolder = SceneBuild.Obj("SellPanel", sell, null, false);
        for (int i = 0; i < 7; i++) SceneBuild.Btn("Sell" + Eco.Res[i], seller.buttonHolder, seller, "SellResources", i);
        SceneBuild.Btn("SellAllButton", seller.buttonHolder, seller, "StartEndGame");
        seller.valuePanel = SceneBuild.Obj("SellRatesPanel", sell, null, false);
        var rates = SceneBuild.Obj("Rates", seller.valuePanel);
        var rateTexts = SceneBuild.Obj("RateTexts", rates);
        var icons = SceneBuild.Obj("SellIcons", rates);
        for (int i = 0; i < 7; i++)
        {
            SceneBuild.Txt(Eco.Res[i] + "Rate", rateTexts);
            SceneBuild.Img(Eco.Res[i] + "CanSell", icons);
        }
        SceneBuild.Btn("CloseRatesButton", seller.valuePanel, seller, "CloseInfoPanel");

        // Power-ups: 0 double tap, 1 tower charge
        var power = SceneBuild.Obj("PowerUps", canvas, 100, 1000);
        var use = power.AddComponent<UsePowerUps>();
        use.powerButs = new[] { SceneBuild.Btn("DoubleTapButton", power, use, "DoubleTap").gameObject,
                                SceneBuild.Btn("TowerChargeButton", power, use, "TowerCharge").gameObject };
        use.doubletapduration = Eco.DoubleTapSeconds; use.towerChargeLengthMax = Eco.TowerChargeSeconds;
        use.doubletapdurationleftobj = SceneBuild.Txt("DoubleTapTimer", power, "", false).gameObject;
        use.towerChargeDuration = SceneBuild.Txt("TowerChargeTimer", power, "", false);
        var activated = SceneBuild.Txt("PowerUpActivated", power, "Power-up activated!", false).gameObject;
        SceneBuild.Btn("ClosePowerUpActivated", activated, activated.AddComponent<PanelEnlarge>(), "ClosePanel");
        use.powerActivated = activated;

        // Saving: now, with a screenshot (a coroutine: the button starts it), on focus loss and pause
        saver.upgrades = picks.ToArray(); saver.woodupgrades = axes.ToArray(); saver.items = miners.ToArray();
        saver.wooditems = harvesters.ToArray(); saver.wateritems = new[] { pump };
        saver.turretBases = new TurretBaseController[0];
        SceneBuild.Btn("SaveNowButton", save, saver, "SaveUpgradesNow");
        SceneBuild.Btn("SaveGameButton", save, null, null).onClick.AddListener(() => saver.StartCoroutine(saver.SaveTheGame()));

        b.Wire(() =>
        {
            var all = SceneManager.GetActiveScene().GetRootGameObjects().Where(r => r != b.Prefabs);
            T[] Every<T>() where T : Component => all.SelectMany(r => r.GetComponentsInChildren<T>(true)).ToArray();
            // SaveUpgrades keeps one slot per player turret base, in base order
            saver.turretBases = Every<TurretBaseController>().Where(x => x.playerTur).OrderBy(x => x.turretPos).ToArray();
            use.doubleTap = b.Get<UFMTakeDamage>();
        });
    }
}
