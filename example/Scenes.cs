/*
 * Builds in code every prefab and scene object the game's scripts look up, wiring their fields and
 * blank art, sounds and clip lengths. Register builds the prefabs once into static fields, then
 * registers a builder for each scene that runs whenever the engine loads that scene. Every stage
 * build reads those prefab fields, so BuildPrefabs must run before any stage is loaded. Stage1 and
 * Stage2 each name the other as the next scene, so play alternates between them. All objects come
 * from Make or Prefab, which put any RectTransform on at creation and add the other components
 * after parenting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Welnolor.Stars.Example
{
    /// <summary>
    /// The engine's part that the Unity editor would hold: the scenes and prefabs, built in code from
    /// the game's own scripts with just the objects and settings that the scripts look up or read.
    /// All art and sound are blank placeholders.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Null until BuildPrefabs fills them; after that every stage build and several prefabs
        /// share these same objects.
        /// </summary>
        static GameObject box, dummy, largeDummy, combatSite, coreSite, relicSite, starGateSite, shop, warpPad;

        /// <summary>
        /// Registers the prefabs and the scenes MainMenu, LoadScene, Stage1 and Stage2.
        /// </summary>
        public static void Register()
        {
            // The prefabs come first because the scene builders read the fields above. The
            // builders are only stored here and run later, when their scene loads.
            BuildPrefabs();
            Engine.AddScene("MainMenu", BuildMainMenu);
            Engine.AddScene("LoadScene", BuildLoadScene);
            // Each stage names the other, so the stages go Stage1, Stage2, Stage1 and so on.
            Engine.AddScene("Stage1", () => BuildStage("Stage2"));
            Engine.AddScene("Stage2", () => BuildStage("Stage1"));
        }

        static void BuildMainMenu()
        {
            // The canvas group is passed in as a type so that the menu can be handed that
            // component in the next lines.
            GameObject root = Make("MainMenu", null, typeof(RectTransform), typeof(CanvasGroup));
            MainMenu menu = root.AddComponent<MainMenu>();
            menu.group = root.GetComponent<CanvasGroup>();
            menu.titleAni = Clips(Make("Title", root, typeof(RectTransform), typeof(Text)), ("Title_Appear", 0.5f), ("Title_Disappear", 0.5f));
            StartButton start = Button<StartButton>("Start", root);
            menu.startBtnAni = Clips(start.gameObject, ("StartBtn_Appear", 0.5f), ("StartBtn_Disappear", 0.5f));
            // The scene changer is a separate root, not under the menu. The start button gets both
            // the menu and the changer, and the changer's target is the first stage.
            GameObject changer = Make("SceneChanger", null);
            start.menu = menu;
            start.changer = changer.AddComponent<SceneChanger>();
            start.changer.target = "Stage1";
            start.changer.switchAni = Clips(changer, ("Scene_Disappear", 0.5f));
        }

        static void BuildLoadScene()
        {
            GameObject root = Make("LoadSceneManager", null, typeof(RectTransform));
            LoadSceneManager manager = root.AddComponent<LoadSceneManager>();
            manager.switchAni = Clips(root, ("Scene_Appear", 0.5f), ("Scene_Disappear", 0.5f));
            // An 800-wide bar, against 300 for the HUD's player bars.
            manager.bar = Bar("Bar", root, 800);
        }

        /// <summary>
        /// A stage: the managers, the cameras, the player, the HUD and a shop site that joins the map
        /// once one combat site is left.
        /// </summary>
        static void BuildStage(string nextScene)
        {
            // These managers get no settings here; only the map manager is configured.
            Make("PauseManager", null, typeof(PauseManager));
            Make("EnemyManager", null, typeof(EnemyManager));
            Make("GameManager", null, typeof(GameManager));
            Make("StaticLoader", null, typeof(StaticLoader));
            Make("ToastManager", null, typeof(RectTransform), typeof(ToastManager));
            MapManager map = Make("MapManager", null, typeof(MapManager)).GetComponent<MapManager>();
            map.nextScene = nextScene;
            // The map draws from one combat prefab with a count of 2, a core, one relic prefab and
            // the star gate. Its own shop list is empty; the one shop site below is added by
            // AddSiteWhen instead.
            map.combatSites = new[] { combatSite };
            map.combatSiteCount = 2;
            map.hasCore = true;
            map.coreSite = coreSite;
            map.relicSites = new[] { relicSite };
            map.shopSites = new GameObject[0];
            map.starGateSite = starGateSite;
            map.size = new Vector2(200, 200);
            map.minDis = 40;
            // The main camera is given a location 10 units back on z.
            Make("Main Camera", null, typeof(Camera), typeof(PlayerCamera)).GetComponent<PlayerCamera>().location = new Vector3(0, 0, -10);
            Make("Minimap Camera", null, typeof(Camera), typeof(MinimapCamera));

            GameObject ship = Make("Player", null);
            // Shots and blasts hurt only what is tagged Shootable, the player as much as its enemies;
            // a "Player" tag is read only into ShipTurret's _isPlayer, which nothing uses.
            ship.tag = "Shootable";
            // Layer 8, named "Player" in Program.Main, is one of the two layers every ammo prefab
            // lists.
            ship.layer = 8;
            // 500 hp, 200 shelter, 300 energy and a collider of radius 1; since this is a Player,
            // Ship adds no Lock child.
            Player player = Ship<Player>(ship, 500, 200, 300, 1);
            Make("Mark", ship);
            player.moveSpeed = 10;
            player.equipmentCount = 2;
            // The four starting items share their names with the ammo prefabs RG1 and L1 and with
            // the equipment clips AR and SG.
            player.startings = new[] { ItemType.RG1, ItemType.L1, ItemType.AR1, ItemType.SG1 };
            // The turret is made after Ship has added the Player script, because Turret reads the
            // ship's Spaceship component.
            player.turret = Turret("Turret", ship, Vector3.zero);
            player.floatText = Float(ship);

            BuildHud();

            // The shop site is placed 60 units below the origin. It offers five items, each with a
            // price range, and count is set to 3. AddSiteWhen gets combatSitesLeft = 1, the point
            // at which this site joins the map.
            GameObject shops = Make("ShopSite", null);
            shops.transform.position = new Vector3(0, -60, 0);
            ShopSite site = shops.AddComponent<ShopSite>();
            site.hname = "Shop";
            site.type = SiteType.Shop;
            site.shop = shop;
            site.items = new[] { Offer(ItemType.RG2, 100, 160), Offer(ItemType.L2, 150, 220), Offer(ItemType.Bomber2, 120, 200), Offer(ItemType.ER1, 60, 120), Offer(ItemType.SG2, 80, 140) };
            site.count = 3;
            site.startLocation = new Vector3(-6, 4, 0);
            site.devide = 6;
            shops.AddComponent<AddSiteWhen>().combatSitesLeft = 1;
        }

        /// <summary>
        /// The names "UI", "PlayerBars" and "PauseMenu" are looked up by Program, so renaming them
        /// there breaks the "show" command.
        /// </summary>
        static void BuildHud()
        {
            GameObject canvas = Make("MainUI", null, typeof(RectTransform));
            Clips(canvas, ("Canva_FadeIn", 0.5f), ("Canva_FadeOut", 0.5f), ("Canva_Dark", 1));
            canvas.AddComponent<MainUI>();
            GameObject hud = Make("UI", canvas, typeof(RectTransform), typeof(CanvasGroup));
            GameObject pauseMenu = Make("PauseMenu", canvas, typeof(RectTransform), typeof(CanvasGroup));

            GameObject move = Make("Move", hud, typeof(RectTransform));
            ((RectTransform)move.transform).sizeDelta = new Vector2(200, 200);
            move.AddComponent<MoveStick>().content = (RectTransform)Make("Knob", move, typeof(RectTransform)).transform;
            Button<ShootButton>("Shoot", hud);
            Slot<WeaponSwicher>("Weapon", hud);
            // Two slots with indexes 0 and 1, matching the player's equipmentCount of 2 set in
            // BuildStage.
            for (int i = 0; i < 2; i++)
            {
                EquipmentButton slot = Slot<EquipmentButton>("Equipment" + i, hud);
                slot.index = i;
                slot.img = slot.GetComponent<Image>();
                slot.normalSprite = Art("UI/Equipment");
                slot.disabledSprite = Art("UI/Equipment_Disabled");
                slot.box = box;
            }

            WarpButton warp = Button<WarpButton>("Warp", hud);
            Clips(warp.gameObject, ("WarpBtn_FadeIn", 0.3f), ("WarpBtn_FadeOut", 0.3f));
            warp.normalImg = Art("UI/Warp");
            warp.chosenImg = Art("UI/Warp_Chosen");
            GameObject list = Make("WarpList", hud, typeof(RectTransform));
            // The list starts with an x scale of 0, so it has no width until something scales it
            // back up.
            list.transform.localScale = new Vector3(0, 1, 1);
            Clips(list, ("WarpList_Show", 0.3f), ("WarpList_Hide", 0.3f));
            WarpList warpList = list.AddComponent<WarpList>();
            warpList.container = Make("Container", list, typeof(RectTransform));
            warpList.warpPad = warpPad;

            InteractionButton interact = Button<InteractionButton>("Interact", hud);
            Clips(interact.gameObject, ("InteractionBtn_Show", 0.2f), ("InteractionBtn_Hide", 0.2f));
            interact.img = Make("Icon", interact.gameObject, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            Button<SwitchTargetButton>("SwitchTarget", hud);
            // The pause button and, further down, the resume button are handed the same pause menu
            // object.
            Button<PauseButton>("Pause", hud).pauseMenu = pauseMenu;

            GameObject bars = Make("PlayerBars", hud, typeof(RectTransform));
            PlayerBars playerBars = bars.AddComponent<PlayerBars>();
            playerBars.hpBar = Bar("Hp", bars, 300);
            playerBars.shelterBar = Bar("Shelter", bars, 300);
            playerBars.energyBar = Bar("Energy", bars, 300);
            // The money text has no link set here; Program reads it through MoneyText.current.
            Make("MoneyText", hud, typeof(RectTransform), typeof(Text), typeof(MoneyText));

            GameObject panel = Make("EnemyInfoPanel", hud, typeof(RectTransform));
            Clips(panel, ("EIP_Appear", 0.3f), ("EIP_Disappear", 0.3f));
            EnemyInfoPanel info = panel.AddComponent<EnemyInfoPanel>();
            info.icon = Make("Icon", panel, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            info.hName = Make("Name", panel, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            info.hpBar = Bar("Hp", panel, 200);
            info.shelterBar = Bar("Shelter", panel, 200);
            info.energyBar = Bar("Energy", panel, 200);
            Make("EditSign", hud, typeof(RectTransform), typeof(Text), typeof(EditSign));

            GameObject minimap = Make("Minimap", hud, typeof(RectTransform), typeof(RawImage));
            ((RectTransform)minimap.transform).sizeDelta = new Vector2(300, 300);
            MinimapCanva canva = minimap.AddComponent<MinimapCanva>();
            canva.rectTransform = (RectTransform)minimap.transform;
            canva.image = minimap.GetComponent<RawImage>();

            Button<ReventButton>("Resume", pauseMenu).pauseMenu = pauseMenu;
            Button<HomeButton>("Home", pauseMenu);
            // The pause menu is turned off only after its buttons are built under it. It then
            // starts hidden, and GameObject.Find misses it until something activates it.
            pauseMenu.SetActive(false);
        }

        /// <summary>
        /// Every prefab here is built once per run. The toast and each ammo are registered under
        /// resource paths; the others are kept in the static fields for the stage builds.
        /// </summary>
        static void BuildPrefabs()
        {
            GameObject toast = Prefab("Toast", typeof(RectTransform), typeof(Text));
            Toast t = toast.AddComponent<Toast>();
            t.text = toast.GetComponent<Text>();
            t.ani = Clips(toast, ("Toast_FadeOut", 0.3f));
            Engine.AddResource("Prefab/UI/Toast", toast);

            // The arguments are damage, lifetime and hit radius. RG1, for example, deals 10
            // damage, lives 0.75 with a 0.2 trigger, and is given speed 40 afterwards.
            Shot<Ammo>("RG1", 10, 0.75f, 0.2f).speed = 40;
            Shot<Ammo>("RG2", 12, 0.7f, 0.2f).speed = 45;
            // Lasers get a beam distance (30 and 35) instead of a speed.
            Beam(Shot<LaserAmmo>("L1", 2, 0.5f, 0.05f), 30);
            Beam(Shot<LaserAmmo>("L2", 2.5f, 0.6f, 0.05f), 35);
            // Bombs deal 60 and 80 damage with blast radii of 4 and 5; Blast gives both speed 15.
            Blast(Shot<Bomb>("Bomber1", 60, 2, 0.3f), 4);
            Blast(Shot<Bomb>("Bomber2", 80, 2.2f, 0.3f), 5);

            // The same box prefab is handed to the equipment slots, the combat and core loot, and
            // the shop.
            box = Prefab("Box");
            Box b = Structure<Box>(box, 1.5f);
            b.text = Float(box);

            dummy = Prefab("Dummy");
            // Layer 9, named "Main" in Program.Main.
            dummy.layer = 9;
            Dummy d = Ship<Dummy>(dummy, 100, 50, 100, 1);
            d.moveSpeed = 6;
            d.equipmentCount = 1;
            d.weaponType = ItemType.RG1;
            d.turret = Turret("Turret", dummy, Vector3.zero);

            largeDummy = Prefab("Large_Dummy");
            largeDummy.layer = 9;
            Large_Dummy l = Ship<Large_Dummy>(largeDummy, 600, 200, 300, 3);
            l.moveSpeed = 2;
            l.equipmentCount = 1;
            // Five turret positions in the hull's local space, named Turret0 to Turret4, with five
            // weapon types given below in the same order.
            l.turrets = new[] { new Vector3(-2, 0), new Vector3(-1, 1), new Vector3(0, 1.5f), new Vector3(1, 1), new Vector3(2, 0) }
                .Select((at, i) => Turret("Turret" + i, largeDummy, at)).ToArray();
            l.weapons = new[] { ItemType.RG1, ItemType.RG2, ItemType.Bomber1, ItemType.RG1, ItemType.RG2 };
            l.spawns = new[] { dummy };
            l.spawnTime = 10;
            l.spawnPos = new Vector3(0, -5, 0);

            combatSite = Prefab("CombatSite");
            // The combat site is a trigger of radius 10 that spawns two dummies at (-1, 6). It
            // drops 50 to 100 money with an ER1 at 0.3, and has a relic possibility of 0.3.
            CombatSite combat = Trigger(combatSite, 10).AddComponent<CombatSite>();
            combat.hname = "Combat";
            combat.enemies = new List<EnemySpawnInfo> { new EnemySpawnInfo { prefab = dummy, count = 2, location = new Vector2(-1, 6) } };
            Loot(combat, 50, 100, ItemType.ER1, 0.3f);
            combat.relicPossibility = 0.3f;

            coreSite = Prefab("CoreSite");
            CoreSite core = Trigger(coreSite, 12).AddComponent<CoreSite>();
            core.hname = "Core";
            // The core sits 15 units above its site on layer 9 and carries the Shootable tag, so
            // shots can reach it. Its collider is solid, not a trigger, and it has its own Lock
            // child, which starts off.
            core.core = Make("Core", coreSite, typeof(SpriteRenderer));
            core.core.transform.localPosition = new Vector3(0, 15, 0);
            core.core.layer = 9;
            core.core.tag = "Shootable";
            core.core.AddComponent<CircleCollider2D>().radius = 2;
            Clips(core.core, ("Spaceship_Destory", 0.6f));
            Make("Lock", core.core).SetActive(false);
            AttackableItem heart = core.core.AddComponent<AttackableItem>();
            heart.hname = "Core";
            // The core's heart has 400 hp, with hp and maxHp set together so it starts full.
            heart.hp = heart.maxHp = 400;
            heart.destoryImg = Art("Core_Wreck");
            core.enemies = new List<EnemySpawnInfo>
            {
                new EnemySpawnInfo { prefab = largeDummy, count = 1, location = new Vector2(0, -40) },
                new EnemySpawnInfo { prefab = dummy, count = 1, location = new Vector2(6, -8) }
            };
            core.time = 4;
            core.limit = 4;
            Loot(core, 200, 300, ItemType.L2, 0.5f);

            relicSite = Prefab("RelicSite");
            // A relic site is a plain Site typed Relic, holding a repair shop whose sparks effect
            // starts off.
            Site relic = relicSite.AddComponent<Site>();
            relic.hname = "Relic";
            relic.type = SiteType.Relic;
            RepairShop repair = Structure<RepairShop>(Make("RepairShop", relicSite), 2);
            repair.text = Float(repair.gameObject);
            repair.cost = 50;
            repair.amount = 100;
            repair.useTime = 2;
            repair.broken = Art("RepairShop_Broken");
            repair.effect = Make("Sparks", repair.gameObject, typeof(SpriteRenderer));
            repair.effect.SetActive(false);

            starGateSite = Prefab("StarGateSite");
            StarGateSite gateSite = starGateSite.AddComponent<StarGateSite>();
            gateSite.hname = "Star Gate";
            gateSite.type = SiteType.StarGate;
            // The star gate gets an audio source and two clips, charge then warp, along with a
            // warp effect that has a fade-out clip.
            gateSite.starGate = Structure<StarGate>(Make("StarGate", starGateSite, typeof(AudioSource)), 3);
            gateSite.starGate.relaxAngle = 2;
            gateSite.starGate.wait = 0.5f;
            gateSite.starGate.clips = new[] { Sound("StarGate_Charge"), Sound("StarGate_Warp") };
            gateSite.starGate.eff = Make("Warp", gateSite.starGate.gameObject, typeof(SpriteRenderer));
            Clips(gateSite.starGate.eff, ("Sprite_FadeOut", 0.5f));

            shop = Prefab("Shop");
            Shop s = Structure<Shop>(shop, 1.5f);
            s.text = Float(shop);
            s.box = box;

            // The pad is a UI prefab. Its WarpToButton goes on the pad root itself, so the whole
            // pad is the button.
            warpPad = Prefab("WarpPad", typeof(RectTransform));
            WarpPad pad = warpPad.AddComponent<WarpPad>();
            pad.icons = new[] { Art("UI/Site_Combat"), Art("UI/Site_StarGate"), Art("UI/Site_Relic"), Art("UI/Site_Shop") };
            pad.icon = Make("Icon", warpPad, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            pad.title = Make("Title", warpPad, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            WarpToButton go = Button<WarpToButton>(warpPad);
            go.pad = pad;
            go.wrapClip = Sound("Warp");
        }

        /// <summary>
        /// A ship's hull: sprite, wreck clip, collider, the script with its numbers, the Lock marker
        /// (enemies only) and the equipment and shelter effects.
        /// </summary>
        static T Ship<T>(GameObject g, float hp, float shelter, float energy, float radius) where T : Spaceship
        {
            // The sprite path comes from the object's name, so the player loads
            // "Texture/Ship/Player" and the large dummy "Texture/Ship/Large_Dummy".
            g.AddComponent<SpriteRenderer>().sprite = Art("Ship/" + g.name);
            Clips(g, ("Player_Enter", 1), ("Spaceship_Destory", 0.6f));
            g.AddComponent<CircleCollider2D>().radius = radius;
            T ship = g.AddComponent<T>();
            ship.hname = g.name;
            // Each pool starts full, with the current value set together with its maximum.
            ship.hp = ship.maxHp = hp;
            ship.shelter = ship.maxShelter = shelter;
            ship.shelterRegainTime = 1;
            ship.energy = ship.maxEnergy = energy;
            ship.energyRegainTime = 0.25f;
            ship.rotateSpeed = 0.1f;
            ship.destoryImg = Art("Ship/Wreck");
            if (!(ship is Player)) Make("Lock", g).SetActive(false);
            GameObject effects = Make("Effects", g);
            Clips(Make("EquipmentEffect", effects, typeof(SpriteRenderer)), ("AR_Effect", 0.5f), ("SG_Effect", 0.5f), ("ER_Effect", 0.5f));
            Clips(Make("ShelterEffect", effects, typeof(SpriteRenderer)), ("Shelter_Show", 0.3f));
            return ship;
        }

        static ShipTurret Turret(string name, GameObject ship, Vector3 at)
        {
            // The ship must already carry its Spaceship script, since the turret looks it up here.
            // Every caller in this file adds the ship script first.
            GameObject g = Make(name, ship, typeof(SpriteRenderer), typeof(AudioSource));
            g.transform.localPosition = at;
            ShipTurret turret = g.AddComponent<ShipTurret>();
            turret.owner = ship.transform;
            turret.spaceship = ship.GetComponent<Spaceship>();
            turret.display = g.GetComponent<SpriteRenderer>();
            turret.head = new Vector3(0, 1.2f, 0);
            return turret;
        }

        /// <summary>
        /// An ammo prefab at "Prefab/Ammo/name", hitting the layers Player and Main.
        /// </summary>
        static T Shot<T>(string name, float damage, float lifeTime, float radius) where T : Ammo
        {
            GameObject g = Prefab(name, typeof(SpriteRenderer));
            // A trigger of the given radius, so hits are found by overlap, not by a collision.
            Trigger(g, radius);
            T ammo = g.AddComponent<T>();
            ammo.img = g.GetComponent<SpriteRenderer>();
            ammo.ani = Clips(g, ("Ammo_Destory", 0.2f));
            ammo.effect = Art("Ammo/Hit");
            ammo.damage = damage;
            ammo.lifeTime = lifeTime;
            // Layer names, not numbers; Program.Main gives these names to layers 8 and 9.
            ammo.layers = new[] { "Player", "Main" };
            Engine.AddResource("Prefab/Ammo/" + name, g);
            return ammo;
        }

        static void Beam(LaserAmmo laser, float distance)
        {
            laser.distance = distance;
            laser.r = laser.gameObject.AddComponent<LineRenderer>();
            laser.laserEff = Make("Hit", laser.gameObject, typeof(SpriteRenderer));
            laser.laserEff.SetActive(false);
        }

        static void Blast(Bomb bomb, float radius)
        {
            bomb.speed = 15;
            bomb.radius = radius;
            bomb.gameObject.AddComponent<AudioSource>();
            bomb.clip = Sound("Bomb");
            Make("Trail", bomb.gameObject, typeof(SpriteRenderer));
            bomb.bombEff = Make("Blast", bomb.gameObject, typeof(SpriteRenderer));
        }

        static void Loot(CombatSite site, float minMoney, float maxMoney, ItemType item, float itemPossibility)
        {
            site.box = box;
            site.minMoney = minMoney;
            site.maxMoney = maxMoney;
            site.item = item;
            site.itemPossibility = itemPossibility;
        }

        /// <summary>
        /// A structure the player can use from within the trigger's radius.
        /// </summary>
        static T Structure<T>(GameObject g, float radius) where T : InteractiveStructure
        {
            g.AddComponent<SpriteRenderer>();
            T structure = Trigger(g, radius).AddComponent<T>();
            // The sprite path is the script type's name, so a Shop loads "Texture/Shop" and a
            // StarGate "Texture/StarGate".
            structure.img = Art(typeof(T).Name);
            return structure;
        }

        static GameObject Trigger(GameObject g, float radius)
        {
            CircleCollider2D c = g.AddComponent<CircleCollider2D>();
            c.radius = radius;
            // As a trigger the collider marks an area and does not block movement.
            c.isTrigger = true;
            return g;
        }

        static FloatText Float(GameObject parent)
        {
            GameObject g = Make("FloatText", parent, typeof(TextMesh));
            // Placed 2 units above the parent.
            g.transform.localPosition = new Vector3(0, 2, 0);
            Clips(g, ("3DText_FloatIn", 0.2f), ("3DText_FloatOut", 0.2f));
            return g.AddComponent<FloatText>();
        }

        /// <summary>
        /// Builds a new child holding a RectTransform, then dresses it as a button.
        /// </summary>
        static T Button<T>(string name, GameObject parent) where T : HButton => Button<T>(Make(name, parent, typeof(RectTransform)));

        static T Button<T>(GameObject g) where T : HButton
        {
            // Every button gets an image, an audio source, the press and release clips and the
            // Click sound.
            g.AddComponent<Image>();
            g.AddComponent<AudioSource>();
            Clips(g, ("Btn_BeginDrag", 0.1f), ("Btn_EndDrag", 0.1f));
            T button = g.AddComponent<T>();
            button.clip = Sound("Click");
            return button;
        }

        /// <summary>
        /// An item button with its icon and state bar.
        /// </summary>
        static T Slot<T>(string name, GameObject parent) where T : ItemButton
        {
            // The Image is added before the script, so the slot's own image is already there when
            // EquipmentButton's img is read from it.
            GameObject g = Make(name, parent, typeof(RectTransform), typeof(Image));
            T slot = g.AddComponent<T>();
            slot.ani = Clips(g, ("Btn_BeginDrag", 0.1f), ("Btn_EndDrag", 0.1f));
            slot.display = Make("Icon", g, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            slot.progressBar = Bar("Bar", g, 100);
            return slot;
        }

        static HProgressBar Bar(string name, GameObject parent, float width)
        {
            GameObject g = Make(name, parent, typeof(RectTransform));
            ((RectTransform)g.transform).sizeDelta = new Vector2(width, 20);
            HProgressBar bar = g.AddComponent<HProgressBar>();
            bar.bar = (RectTransform)g.transform;
            bar.fill = (RectTransform)Make("Fill", g, typeof(RectTransform)).transform;
            bar.limit = 0.01f;
            return bar;
        }

        static ShopItem Offer(ItemType item, float minMoney, float maxMoney) => new ShopItem { item = item, minMoney = minMoney, maxMoney = maxMoney };

        static Animation Clips(GameObject g, params (string name, float length)[] clips)
        {
            // An object that already has an Animation keeps it, so repeated Clips calls add to one
            // clip list; a clip name given twice keeps the later length.
            Animation ani = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
            foreach ((string name, float length) in clips) ani.AddClip(name, length);
            return ani;
        }

        /// <summary>
        /// Paths are relative to the resource root, for example Art("UI/Warp") loads
        /// "Texture/UI/Warp".
        /// </summary>
        static Sprite Art(string name) => Resources.Load<Sprite>("Texture/" + name);
        static AudioClip Sound(string name) => Resources.Load<AudioClip>("Audio/" + name);

        /// <summary>
        /// An object under parent, or a root, with components of the types given.
        /// </summary>
        static GameObject Make(string name, GameObject parent, params Type[] types) => Fill(new GameObject(name, Rects(types)), parent, types);

        /// <summary>
        /// A prefab: an asset root, which with what is put under it is never awakened, found or
        /// unloaded.
        /// </summary>
        static GameObject Prefab(string name, params Type[] types) => Fill(Engine.MakeAsset(new GameObject(name, Rects(types))), null, types);

        /// <summary>
        /// Picks out RectTransform, which must be passed to the GameObject constructor;
        /// (RectTransform, Text) gives [RectTransform].
        /// </summary>
        static Type[] Rects(Type[] types) => types.Where(t => t == typeof(RectTransform)).ToArray();

        static GameObject Fill(GameObject g, GameObject parent, Type[] types)
        {
            // With false the local position, rotation and scale are kept as they are. A null
            // parent leaves the object as a root.
            g.transform.SetParent(parent?.transform, false);
            // Every other type is added after parenting. Except also drops repeated types, so each
            // is added once.
            foreach (Type t in types.Except(Rects(types))) g.AddComponent(t);
            return g;
        }
    }
}
