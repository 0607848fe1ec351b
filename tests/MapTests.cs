/*
 * Exercises the stage map through play: warping to and clearing combat sites, the core site and
 * its waves, boxes, shops, the repair shop, star gates, where new sites are placed and what a
 * cleared site drops. The helpers move the ship by setting its position. They warp by tapping the
 * pad whose index matches the site's index in MapManager.current.sites, which relies on the pads
 * keeping the sites' order, as several tests assert through Game.PadSites. Boxes and shops are
 * found by their instance names, so the Clone suffixes are part of each lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welnolor.Stars.Example;
using Xunit;

namespace Welnolor.Stars.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Collects every scene object with exactly this name as a list of T components, in
        /// Engine.SceneObjects order. An object lacking T gives a null entry.
        /// </summary>
        static List<T> All<T>(string name) => Engine.SceneObjects.Where(g => g.name == name).Select(g => g.GetComponent<T>()).ToList();

        static void WarpTo(Site site)
        {
            Game.Tap("Warp");
            // The pad is picked by the site's position in sites, so the pads must follow that
            // order.
            Game.Tap("WarpPad(Clone)", MapManager.current.sites.IndexOf(site));
            // Five seconds cover the whole warp before the caller checks the result.
            Engine.Run(5);
        }

        /// <summary>
        /// Puts the ship at a spot, as flying there would, and waits for the button to settle.
        /// </summary>
        static void Fly(Player p, Vector3 to)
        {
            p.transform.position = to;
            Engine.Run(0.5f);
        }

        static void KillAll()
        {
            // Every enemy's hp is zeroed at once, and the second of running lets the deaths, drops
            // and site removal play out.
            foreach (Enemy e in EnemyManager.GetEnemies()) e.hp = 0;
            Engine.Run(1);
        }

        [Fact]
        public void ClearingACombatSiteUnlocksWarpingDropsABoxAndRemovesTheSite()
        {
            Player p = Game.Stage();
            MapManager map = MapManager.current;
            // sites[0] is taken as a combat site, and a fresh Stage1 starts with two of them.
            CombatSite site = (CombatSite)map.sites[0];
            Game.Tap("Warp");
            Assert.True(WarpList.current.GetComponent<Animation>().IsPlaying("WarpList_Show"));
            WarpTo(site);
            Assert.True(Vector3.Distance(p.transform.position, site.transform.position) <= 2);
            Assert.Equal(2, EnemyManager.GetEnemies().Count);
            // While the site's enemies live, warping is locked and the Warp button fades out.
            // Clearing the site reverses both.
            Assert.False(p.warpable);
            Assert.True(WarpButton.current.GetComponent<Animation>().IsPlaying("WarpBtn_FadeOut"));

            KillAll();
            Assert.True(p.warpable);
            Assert.True(WarpButton.current.GetComponent<Animation>().IsPlaying("WarpBtn_FadeIn"));
            Box box = All<Box>("Box(Clone)").Single();
            // The single box's money is rolled between the site's minMoney and maxMoney.
            Assert.InRange(box.money, site.minMoney, site.maxMoney);
            Assert.DoesNotContain(site, map.sites);
            Assert.Equal(map.sites, Game.PadSites());
        }

        [Fact]
        public void CoreSiteComesLastSendsWavesWithinItsLimitAndEndsWhenTheCoreDies()
        {
            Player p = Game.Stage();
            MapManager map = MapManager.current;
            map.RemoveSite(map.sites[0]);
            // The core site is not on the map while another combat site remains. Removing that one
            // leaves the core site as the only combat site.
            Assert.DoesNotContain(map.sites, s => s is CoreSite);
            map.RemoveSite(map.GetCombatSites()[0]);
            CoreSite site = (CoreSite)map.GetCombatSites().Single();
            // The 0.1 s lets the pads catch up before WarpTo looks one up by index.
            Engine.Run(0.1f);
            WarpTo(site);
            Assert.Equal(2, EnemyManager.GetEnemies().Count);
            // The ship waits 25 s, 200 units from the site, while waves keep coming. By then two
            // Large_Dummy exist and the enemy count has reached at least site.limit.
            Fly(p, site.transform.position + new Vector3(200, 0, 0));
            Engine.Run(25);
            Assert.Equal(2, All<Large_Dummy>("Large_Dummy(Clone)").Count);
            Assert.True(EnemyManager.GetEnemies().Count >= site.limit);

            AttackableItem core = site.core.GetComponent<AttackableItem>();
            core.hp = 0;
            // Killing the core ends the site within one frame: the site is removed, warping
            // unlocks, one box drops and a star gate site is aimed at Stage2. One second later the
            // remaining enemies and the core are gone.
            Engine.Frame();
            Assert.DoesNotContain(site, map.sites);
            Assert.True(p.warpable);
            Assert.Single(All<Box>("Box(Clone)"));
            Assert.Equal("Stage2", map.sites.OfType<StarGateSite>().Single().starGate.target);
            Engine.Run(1);
            Assert.Empty(EnemyManager.GetEnemies());
            Assert.True(core == null);
        }

        [Fact]
        public void InteractTakesMoneySwapsWeaponsAndPutsEquipmentInASlot()
        {
            Player p = Game.Stage();
            GameObject prefab = MapManager.current.combatSites[0].GetComponent<CombatSite>().box;
            // This box comes from a combat site's box prefab, placed 2 units below the ship and
            // carrying 40 money.
            Box money = Object.Instantiate(prefab, new Vector3(0, -2, 0), Quaternion.identity).GetComponent<Box>();
            money.money = 40;
            Engine.Run(0.2f);
            Game.Tap("Interact");
            Engine.Frame();
            // Collecting takes two Interact taps a frame apart. After that the money is added, the
            // box is gone and the button image is hidden.
            Game.Tap("Interact");
            Engine.Run(0.5f);
            Assert.Equal(40, Global.money);
            Assert.True(money == null);
            Assert.False(InteractionButton.current.img.gameObject.activeInHierarchy);

            Box weapon = Object.Instantiate(prefab, new Vector3(20, -2, 0), Quaternion.identity).GetComponent<Box>();
            // This box holds the L2 weapon, and interacting with it swaps it with the turret's
            // current weapon.
            weapon.SetItem(Item.GetItem(ItemType.L2, p));
            Fly(p, new Vector3(20, 0, 0));
            Game.Tap("Interact");
            Engine.Frame();
            Assert.Equal("光棱 MK2", p.turret.GetWeapon().Hname);
            Assert.Same(p.turret.GetWeapon(), p.GetWeapon(0));
            // The swapped-out weapon drops in a clone of a box clone, which is why the name has a
            // doubled suffix.
            Box dropped = All<Box>("Box(Clone)(Clone)").Single();
            Assert.Equal("机炮 MK1", dropped.item.Hname);
            Assert.True(weapon == null);
            Engine.Run(0.5f);
            // Interacting again half a second later picks up the dropped box and swaps back.
            Game.Tap("Interact");
            Engine.Frame();
            Assert.Equal("机炮 MK1", p.turret.GetWeapon().Hname);
            Assert.True(dropped == null);

            Fly(p, new Vector3(40, 0, 0));
            Box part = Object.Instantiate(prefab, new Vector3(40, -2, 0), Quaternion.identity).GetComponent<Box>();
            part.SetItem(new ChargePal1(p));
            Engine.Run(0.2f);
            Game.Tap("Interact");
            // An equipment box does not equip at once: it turns on editing and shows the edit sign
            // until a slot is tapped.
            Assert.True(p.isEditingEquipment);
            Assert.True(EditSign.current.activeSelf);
            Game.Tap("Equipment1");
            Engine.Frame();
            // Tapping Equipment1 puts the part in slot 1, ends editing and removes the box.
            Assert.Same(part.item, p.equipments[1]);
            Assert.False(p.isEditingEquipment);
            Assert.True(part == null);
            Engine.Run(0.5f);
            Game.Tap("Interact");
            Assert.True(p.isEditingEquipment);
            // Global.change now holds a Rescuer1, the type that slot 1 held when the stage
            // started.
            Assert.IsType<Rescuer1>(Global.change.item);
            p.equipments[0] = null;
            Program.Hold(Program.Find("Equipment0"));
            // Slot 0 is emptied, then Equipment0 is held for 1.1 s before release, after which the
            // Rescuer1 sits in slot 0.
            Engine.Run(1.1f);
            Program.Release(Program.Find("Equipment0"));
            Assert.IsType<Rescuer1>(p.equipments[0]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ShopsOfferDifferentItemsAtRolledPricesAndSellWhenPaid()
        {
            Player p = Game.Stage();
            ShopSite site = Program.Find("ShopSite").GetComponent<ShopSite>();
            List<Shop> shops = All<Shop>("Shop(Clone)");
            Assert.Equal(site.count, shops.Count);
            // Each shop offers a different item at a price inside its rolled range, and
            // neighbouring shops sit devide apart in x.
            Assert.Equal(site.count, shops.Select(s => s.item.item).Distinct().Count());
            Assert.All(shops, s => Assert.InRange(s.item.money, s.item.minMoney, s.item.maxMoney));
            Assert.Equal(site.devide, shops[1].transform.position.x - shops[0].transform.position.x);
            ShopSite every = Object.Instantiate(site.gameObject, Vector3.up * 20, Quaternion.identity).GetComponent<ShopSite>();
            // A copy whose count equals the whole item list must offer each item exactly once. Its
            // shops come after the first site's shops in the list.
            every.count = site.items.Length;
            Engine.Frame();
            Assert.Equal(site.items.Select(i => i.item).OrderBy(i => i), All<Shop>("Shop(Clone)").Skip(site.count).Select(s => s.item.item).OrderBy(i => i));

            Global.money = 1000;
            Fly(p, shops[1].transform.position);
            Game.Tap("Interact");
            Engine.Frame();
            // Buying charges the shop's price and drops the bought item's box 3 units below the
            // shop.
            Assert.Equal(1000 - shops[1].item.money, Global.money);
            Box bought = All<Box>("Box(Clone)").Single();
            Assert.Equal(Item.GetItem(shops[1].item.item, p).Hname, bought.item.Hname);
            Assert.Equal(shops[1].transform.position + Vector3.down * 3, bought.transform.position);

            Global.money = 1;
            Game.Tap("Interact");
            Engine.Frame();
            // With 1 money the same shop refuses: its text changes, no box appears and the money
            // stays.
            Assert.Equal("余额不足", shops[1].text.GetComponent<TextMesh>().text);
            Assert.Single(All<Box>("Box(Clone)"));
            Assert.Equal(1, Global.money);
        }

        [Fact]
        public void RepairShopTradesEnergyForHpUntilItBreaks()
        {
            Player p = Game.Stage();
            MapManager.current.SpawnRelicSite();
            RepairShop shop = MapManager.current.sites.Last().transform.Find("RepairShop").GetComponent<RepairShop>();
            TextMesh text = shop.text.GetComponent<TextMesh>();
            // hp 100 and energy 20 are set before the first tap, which is refused for lack of
            // energy.
            p.energyRegainTime = 1000;
            p.hp = 100;
            p.energy = 20;
            Fly(p, shop.transform.position);
            Game.Tap("Interact");
            Assert.Equal("能量不足", text.text);
            p.energy = 300;
            Game.Tap("Interact");
            Game.Tap("Interact");
            // Each accepted tap trades 50 energy for 100 hp, so two taps take hp/energy from
            // 100/300 to 300/200. After that the shop shows its broken sprite and effect.
            Assert.Equal(new[] { 300f, 200f }, new[] { p.hp, p.energy });
            Assert.Same(shop.broken, shop.GetComponent<SpriteRenderer>().sprite);
            Assert.True(shop.effect.activeSelf);
            Game.Tap("Interact");
            // A broken shop refuses later taps and leaves hp unchanged.
            Assert.Equal("系统已瘫痪", text.text);
            Assert.Equal(300, p.hp);
            Fly(p, Vector3.zero);
            // Flying back to the origin hides both the button and its image.
            Assert.False(InteractionButton.current.gameObject.activeSelf);
            Assert.False(InteractionButton.current.img.gameObject.activeSelf);
        }

        [Fact]
        public void StarGateTurnsTheShipWarpsOutAndCarriesItIntoTheNextStage()
        {
            Player p = Game.Stage();
            MapManager map = MapManager.current;
            GameObject gate = Object.Instantiate(map.starGateSite, new Vector3(50, 0, 0), Quaternion.identity);
            gate.GetComponent<StarGateSite>().SetTargetScene(map.nextScene);
            // Tapping Weapon switches the turret to the second weapon, which must still be the
            // same object after the jump.
            Game.Tap("Weapon");
            Weapon laser = p.turret.GetWeapon();
            p.transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward);
            p.hp = 321;
            Fly(p, new Vector3(50, 0, 0));
            Game.Tap("Interact");
            Engine.Run(1.5f);
            Assert.False(p.moveable);
            // Starting at −90°, the ship is turned to within 2° of 0 by 1.5 s. The check accepts
            // both sides of the 0/360 wrap.
            Assert.True(p.transform.eulerAngles.z < 2 || p.transform.eulerAngles.z > 358);
            Engine.Run(1);
            Assert.False(p.gameObject.activeSelf);
            // Energy is read once the ship is inactive, and Stage2 must start with this value and
            // hp 321.
            float energy = p.energy;
            // Frames are stepped until Stage2 is active, capped at 200.
            for (int i = 0; i < 200 && SceneManager.GetActiveScene().name != "Stage2"; i++) Engine.Frame();
            Assert.Equal("Stage2", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { 321, energy }, new[] { Player.current.hp, Player.current.energy });
            Assert.Same(laser, Player.current.turret.GetWeapon());
        }

        [Fact]
        public void NewSitesKeepTheirDistanceAndFallBackToTheOriginWhenNoneFits()
        {
            // Seed 7 makes the random placements repeat from run to run.
            Game.Stage(7);
            MapManager map = MapManager.current;
            map.minDis = 30;
            for (int i = 0; i < 4; i++) map.SpawnCombatSite();
            Vector3[] at = map.sites.Select(s => s.transform.position).ToArray();
            // Every pair among the sites, not only the new ones, must be at least 30 apart.
            Assert.All(at.SelectMany((a, i) => at.Skip(i + 1).Select(b => Vector3.Distance(a, b))), d => Assert.True(d >= 30));
            map.minDis = 1000;
            // No spot can be 1000 from every site, so the new site goes to the origin.
            map.SpawnCombatSite();
            Assert.Equal(Vector3.zero, map.sites.Last().transform.position);
        }

        [Fact]
        public void ClearedSitesRollTheirRelicAndItemByTheirPossibilities()
        {
            Player p = Game.Stage();
            MapManager map = MapManager.current;
            CombatSite sure = (CombatSite)map.sites[0], never = (CombatSite)map.sites[1];
            // Possibilities of 1 and 0 make both rolls certain, one each way.
            sure.relicPossibility = sure.itemPossibility = 1;
            never.relicPossibility = never.itemPossibility = 0;
            // Clearing never first gives the box order that the assertions below rely on.
            foreach (CombatSite site in new[] { never, sure })
            {
                Fly(p, site.transform.position);
                KillAll();
            }
            Assert.Single(map.sites, s => s.type == SiteType.Relic);
            List<Box> boxes = All<Box>("Box(Clone)");
            Assert.Null(boxes[0].item);
            // Only sure drops a relic site and an item, and never's box is empty.
            Assert.IsType<ChargePal1>(boxes[1].item);
        }
    }
}
