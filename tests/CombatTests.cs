using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Welnolor.Stars.Example;
using Xunit;

namespace Welnolor.Stars.Tests
{
    public class CombatTests
    {
        [Fact]
        public void DraggingMoveEasesTheShipAlongItsHeadingAndTurnsIt()
        {
            Player p = Game.Stage();
            GameObject move = Program.Find("Move");
            Program.Drag(move, 0, 80);
            Engine.Run(0.5f);
            float firstHalf = p.transform.position.y;
            Engine.Run(0.5f);
            // An eased start makes the second half second cover more than twice the first. A
            // linear motion would give about the same distance twice and fail this check.
            Assert.True(p.transform.position.y - firstHalf > 2 * firstHalf);

            // A rightward drag should turn the heading to about 270 degrees about z within a
            // second while the ship keeps moving, passing x = 3.
            Program.Drag(move, 300, 0);
            Engine.Run(1);
            Assert.InRange(p.transform.eulerAngles.z, 269, 271);
            Assert.True(p.transform.position.x > 3);
            Program.Release(move);
            Vector3 released = p.transform.position;
            // After release the ship must still drift more than one unit in x over 0.6 s, then
            // stand exactly still, since the position 0.2 s later must equal it.
            Engine.Run(0.6f);
            Vector3 stopped = p.transform.position;
            Engine.Run(0.2f);
            Assert.True(stopped.x - released.x > 1);
            Assert.Equal(stopped, p.transform.position);
            // The camera is expected to sit exactly on the ship with z offset by -10.
            Assert.Equal(stopped + new Vector3(0, 0, -10), Program.Find("Main Camera").transform.position);
        }

        [Fact]
        public void TurretTurnsToTheNearestShootableAndTappingPicksAnother()
        {
            Player p = Game.Stage();
            // The targets are 10 units away, 20 units away and 35 units away; the last is expected
            // to stay out of reach even when targets are cycled.
            Dummy near = Game.Spawn(Game.DummyPrefab, new Vector3(10, 0, 0));
            Dummy far = Game.Spawn(Game.DummyPrefab, new Vector3(-20, 0, 0));
            Dummy outOfReach = Game.Spawn(Game.DummyPrefab, new Vector3(0, 35, 0));
            // Half hp is meant to show as a bar near 0.5, with full hp taken as 100 as in the
            // damage checks below.
            near.hp = 50;
            Engine.Run(1);
            Assert.Same(near, EnemyInfoPanel.GetTarget());
            // Aiming at a target on +x is expected to give a z heading near 270, the same as the
            // ship turned right in the drag test.
            Assert.InRange(p.turret.transform.eulerAngles.z, 265, 275);
            Assert.True(near.transform.Find("Lock").gameObject.activeSelf);
            Assert.False(far.transform.Find("Lock").gameObject.activeSelf);
            EnemyInfoPanel panel = Program.Find("EnemyInfoPanel").GetComponent<EnemyInfoPanel>();
            Assert.Equal("Dummy", panel.hName.text);
            Assert.InRange(panel.hpBar.GetValue(), 0.49f, 0.51f);
            Assert.Equal(1, panel.shelterBar.GetValue());
            Assert.Equal(1, panel.energyBar.GetValue());

            Game.Tap(far.gameObject);
            Assert.Same(far, EnemyInfoPanel.GetTarget());
            // With two targets in reach, switching from far lands back on near and never on the
            // one out of reach.
            Game.Tap("SwitchTarget");
            Assert.Same(near, EnemyInfoPanel.GetTarget());
            Assert.NotSame(outOfReach, EnemyInfoPanel.GetTarget());
        }

        [Fact]
        public void MachineGunFiresItsClipThenRefillsByTheEnergyItCanPay()
        {
            Player p = Game.Stage();
            Dummy d = Game.Spawn(Game.DummyPrefab, new Vector3(0, 10, 0));
            // These large regain times keep the exact shelter, hp and energy values below from
            // drifting.
            d.shelterRegainTime = 1000;
            p.energyRegainTime = 1000;
            RailGun gun = (RailGun)p.turret.GetWeapon();
            GameObject shoot = Program.Find("Shoot");
            Program.Hold(shoot);
            Engine.Run(1.5f);
            Program.Release(shoot);
            // The clip starts at 20, so the rounds fired are 20 minus what is left; 1.5 s of
            // holding should fire 6 or 7.
            float fired = 20 - gun.clip;
            Assert.InRange(fired, 6, 7);
            Engine.Run(0.5f);
            Assert.Equal(0, d.shelter);
            // Shelter 50 soaks damage first. For example, 6 rounds of 10 make 60 damage, shelter
            // takes 50 and hp drops by 10 to 90.
            Assert.Equal(100 - (fired * 10 - 50), d.hp);

            gun.clip = 0;
            p.energy = 21;
            Program.Hold(shoot);
            Engine.Run(0.3f);
            Assert.True(gun.isReloading);
            Assert.Equal(10, gun.clip);
            // With 21 energy an empty clip loads 10 rounds at 2 energy each, leaving 1.
            Assert.Equal(1, p.energy);
            // The clip is refilled when reloading begins, and firing resumes only after the wait
            // ends between 2.9 and 3.4 s after the hold.
            Engine.Run(2.6f);
            Assert.Equal(10, gun.clip);
            Engine.Run(0.5f);
            Assert.False(gun.isReloading);
            Assert.True(gun.clip < 10);
        }

        [Fact]
        public void LaserPaysItsCostAndHitsOnlyTheFirstInItsPathEachStep()
        {
            Player p = Game.Stage();
            Dummy front = Game.Spawn(Game.DummyPrefab, new Vector3(0, 8, 0));
            Dummy behind = Game.Spawn(Game.DummyPrefab, new Vector3(0, 14, 0));
            front.shelter = 20;
            front.shelterRegainTime = 1000;
            Game.Tap("Weapon");
            Game.ShootOnce();
            // Stage energy is 300, so one laser use costs about 40; the range allows for a little
            // regain.
            Assert.InRange(p.energy, 260, 261);
            Engine.Run(1);
            Assert.Equal(0, front.shelter);
            // Front takes 50 in the second: 20 to shelter and 30 to hp. Behind is fully shielded
            // by it.
            Assert.Equal(70, front.hp, 3);
            Assert.Equal(100, behind.hp);
            Assert.Equal(50, behind.shelter);
        }

        [Fact]
        public void BomberBlastHurtsEveryShootableInItsRadiusAndNeedsEnergy()
        {
            Player p = Game.Stage();
            p.SetWeapon((Weapon)Item.GetItem(ItemType.Bomber1, p), 1);
            Game.Tap("Weapon");
            Dummy hit = Game.Spawn(Game.DummyPrefab, new Vector3(0, 12, 0));
            Dummy beside = Game.Spawn(Game.DummyPrefab, new Vector3(2.5f, 13, 0));
            Dummy away = Game.Spawn(Game.DummyPrefab, new Vector3(0, 25, 0));
            Game.ShootOnce();
            // One bomb costs about 30 of the 300 energy.
            Assert.InRange(p.energy, 270, 271);
            Engine.Run(1.5f);
            // The bomb is expected to damage only the first two dummies, taking 10 hp from each
            // and leaving the dummy at y 25 untouched.
            Assert.Equal(new[] { 90f, 90f, 100f }, new[] { hit.hp, beside.hp, away.hp });

            p.energy = 10;
            Program.Hold(Program.Find("Shoot"));
            Engine.Run(0.2f);
            // With 10 energy no further bomb is launched, the count of Bomber1(Clone) objects
            // stays at one, and a toast is raised.
            Assert.Equal(1, Engine.SceneObjects.Count(g => g.name == "Bomber1(Clone)"));
            Assert.Equal("能量不足", Global.toastManager.transform.GetChild(0).GetComponent<Toast>().text.text);
        }

        [Fact]
        public void WeaponButtonSwapsTheTurretsWeaponAndShowsIt()
        {
            Player p = Game.Stage();
            Game.Tap("Weapon");
            // The button toggles between weapon codes 0 and 1, updating the turret, the float text
            // and the switcher icon.
            Assert.Equal(1, p.GetWeaponCode());
            Assert.Same(p.GetWeapon(1), p.turret.GetWeapon());
            Assert.Equal("光棱 MK1", p.floatText.GetComponent<TextMesh>().text);
            Assert.Same(p.GetWeapon(1).icon, WeaponSwicher.current.display.overrideSprite);
            Game.Tap("Weapon");
            Assert.Same(p.GetWeapon(0), p.turret.GetWeapon());
        }

        [Fact]
        public void EquipmentAddsItsQuantityOncePaysAndCoolsDown()
        {
            Player p = Game.Stage();
            p.energyRegainTime = p.shelterRegainTime = 1000;
            p.hp = 100;
            Game.Tap("Equipment0");
            Game.Tap("Equipment0");
            // Only the first tap takes effect: it adds 100 hp and costs 180 energy. The second
            // lands during the cooldown.
            Assert.Equal(new[] { 200f, 120f }, new[] { p.hp, p.energy });
            Engine.Run(5.9f);
            Assert.True(p.equipments[0].GetReloading());
            Engine.Run(0.2f);
            Assert.False(p.equipments[0].GetReloading());
            p.energy = 12;
            Game.Tap("Equipment0");
            // With 12 energy the use is refused outright: hp and energy stay put and no cooldown
            // starts.
            Assert.Equal(new[] { 200f, 12f }, new[] { p.hp, p.energy });
            Assert.False(p.equipments[0].GetReloading());

            p.energy = 300;
            p.shelter = 0;
            Game.Tap("Equipment1");
            // Equipment1 restores 60 shelter for 160 energy.
            Assert.Equal(new[] { 60f, 140f }, new[] { p.shelter, p.energy });
            p.equipments[1] = new ChargePal1(p);
            p.energy = 10;
            Engine.Frame();
            Game.Tap("Equipment1");
            // The swapped-in ChargePal1 turns 10 energy into 130.
            Assert.Equal(130, p.energy);

            Program.Hold(Program.Find("Equipment0"));
            Engine.Run(1.1f);
            Program.Release(Program.Find("Equipment0"));
            // A long hold only shows the equipment name; it neither heals nor starts the cooldown.
            Assert.Equal("纳米修复器 MK1", p.floatText.GetComponent<TextMesh>().text);
            Assert.Equal(200, p.hp);
            Assert.False(p.equipments[0].GetReloading());
            p.hp = 450;
            p.energy = 300;
            Game.Tap("Equipment0");
            // 450 plus 100 hp is expected to be capped at maxHp.
            Assert.Equal(p.maxHp, p.hp);

            p.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
            Engine.Frame();
            // The effect's world rotation should stay unturned, with quaternion z near 0, even
            // after the ship rotates 90 degrees.
            Assert.True(Mathf.Abs(p.transform.Find("Effects").Find("EquipmentEffect").rotation.z) < 0.001f);
        }

        [Fact]
        public void DummyWarpsInCirclesFiresRechargesAndLeavesWhenDead()
        {
            Player p = Game.Stage();
            Dummy d = Object.Instantiate(Game.DummyPrefab, new Vector3(0, 60, 0), Quaternion.identity).GetComponent<Dummy>();
            d.Enter(new Vector2(0, 20), 0);
            Engine.Run(1);
            Assert.Contains(d, EnemyManager.GetEnemies());
            Assert.True(Vector3.Distance(d.transform.position, new Vector3(0, 20, 0)) < 2);
            Engine.Run(6);
            // After its entry the dummy is expected to circle the player at a radius of about 4.
            Assert.InRange(Vector3.Distance(d.transform.position, p.transform.position), 3.8f, 4.2f);
            float shelter = p.GetShelter();
            // Up to 100 frames are allowed for the dummy's first hit to lower the player's
            // shelter.
            for (int i = 0; i < 100 && p.GetShelter() >= shelter; i++)
                Engine.Frame();
            Assert.True(p.GetShelter() < shelter);

            d.energy = 10;
            Engine.Frame();
            Assert.True(d.equipments[0].GetReloading());
            // Low energy makes the dummy use its first equipment, which is expected to raise its
            // energy above 20 and start the cooldown.
            Assert.True(d.energy > 20);

            d.hp = 0;
            Engine.Frame();
            Assert.True(d.ani.IsPlaying("Spaceship_Destory"));
            Assert.Equal(12, d.gameObject.layer);
            Assert.False(d.transform.Find("Lock").gameObject.activeSelf);
            Engine.Run(0.7f);
            // Object's == treats a destroyed object as null, so this checks that the ship was
            // destroyed after its death animation.
            Assert.True(d == null);
            Assert.DoesNotContain(d, EnemyManager.GetEnemies());
        }

        [Fact]
        public void LargeDummyFiresFromEveryTurretAndSpawnsShips()
        {
            Player p = Game.Stage();
            p.hp = p.maxHp = 100000;
            GameObject prefab = MapManager.current.coreSite.GetComponent<CoreSite>().enemies[0].prefab;
            Large_Dummy l = Object.Instantiate(prefab, new Vector3(0, 12, 0), Quaternion.identity).GetComponent<Large_Dummy>();
            Engine.Frame();
            IReloadable bomber = (IReloadable)l.turrets[2].GetWeapon();
            while (!bomber.GetReloading()) Engine.Frame();
            int reloading = 0;
            for (; bomber.GetReloading(); reloading++) Engine.Frame();
            // Frames are counted as 0.02 s each, so the turret-2 bomber's reload should last about
            // one second.
            Assert.InRange(reloading * 0.02f, 0.95f, 1.05f);
            bool[] fired = new bool[5];
            for (int i = 0; i < 550; i++)
            {
                Engine.Frame();
                for (int t = 0; t < 5; t++)
                {
                    Weapon w = l.turrets[t].GetWeapon();
                    // A turret has fired once its rail gun's clip falls below clipSize or it
                    // reloads, or once its bomb launcher reloads.
                    fired[t] |= w is RailGun gun ? gun.clip < gun.clipSize || gun.isReloading : ((BombLauncher)w).isReloading;
                }
            }
            Assert.All(fired, Assert.True);
            // Besides the large ship, one spawned Dummy is expected.
            Assert.Equal(2, EnemyManager.GetEnemies().Count);
            Assert.IsType<Dummy>(EnemyManager.GetEnemies()[1]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HitsTakeShelterFirstThenOverflowIntoHp()
        {
            Game.Stage();
            Dummy d = Game.Spawn(Game.DummyPrefab, new Vector3(0, 20, 0));
            Engine.Frame();
            d.ReduceHP(50);
            // 50 damage against 50 shelter empties the shelter and leaves hp whole.
            Assert.Equal(new[] { 100f, 0f }, new[] { d.hp, d.shelter });
            d.shelter = 4;
            d.ReduceHP(10);
            // 10 damage on shelter 4: 4 is absorbed and 6 comes off hp, giving 94.
            Assert.Equal(new[] { 94f, 0f }, new[] { d.hp, d.shelter });
        }

        [Fact]
        public void ClipRefillIsCappedByEnergyAndTheStateCountsTheRoundsLoaded()
        {
            Player p = Game.Stage();
            p.energyRegainTime = 1000;
            RailGun gun = new RG2(p);
            gun.clip = 0;
            gun.OnUse();
            // RG2 holds 25 rounds at 3 energy each, so a full load costs 75.
            Assert.Equal(25, gun.clip);
            Assert.Equal(300 - 75, p.energy);

            gun = new RG2(p);
            gun.clip = 0;
            p.energy = 50;
            gun.OnUse();
            // 50 energy buys 16 rounds (48 energy), leaving 2.
            Assert.Equal(16, gun.clip);
            Assert.Equal(2, p.energy);
            gun.OnReload(gun.reloadSpeed);
            gun.OnUse();
            // The state is measured against the rounds loaded, not clipSize. After firing one of
            // 16 rounds it reads 15/16.
            Assert.Equal(15f / 16, gun.GetState());
            gun.clip = 0;
            p.energy = 300;
            while (!gun.isReloading) gun.OnUse();
            gun.OnReload(gun.reloadSpeed);
            gun.OnUse();
            Assert.Equal(24f / 25, gun.GetState());
        }

        [Fact]
        public void LaserAndBomberReloadUntilTheTimeFedCoversTheirSpeed()
        {
            Player p = Game.Stage();
            foreach (Weapon w in new Weapon[] { new L1(p), new Bomber1(p) })
            {
                IReloadable r = (IReloadable)w;
                w.OnUse();
                Assert.True(r.GetReloading());
                Assert.Equal(0, w.GetState());
                r.OnReload(w.speed - 0.1f);
                Assert.True(r.GetReloading());
                // Reload time adds up across calls. speed minus 0.1 is not enough, but a further
                // 0.11 passes speed and ends the reload.
                r.OnReload(0.11f);
                Assert.False(r.GetReloading());
            }
        }
    }
}
