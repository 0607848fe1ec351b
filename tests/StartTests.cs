/*
 * Follows the game's opening path: the main menu's Start, the loading scene, Stage1's starting
 * ship and sites, and carrying the ship's state into Stage2 through Player.Save. Each test loads a
 * scene with Game.Load or Game.Stage and steps simulated time. Each one ends by checking that
 * Engine.Errors is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welnolor.Stars.Example;
using Xunit;

namespace Welnolor.Stars.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartHidesTheMenuAndLoadsTheLoadingSceneForStage1()
        {
            Game.Load("MainMenu");
            GameObject title = Program.Find("Title");
            Game.Tap("Start");
            // At 0.6 s the title is hidden and Stage1 is queued while the menu is still active.
            // 0.3 s later the loading scene is active.
            Engine.Run(0.6f);
            Assert.False(title.activeSelf);
            Assert.Equal("Stage1", Global.nextScene);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Engine.Run(0.3f);
            Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LoadingFillsItsBarThenActivatesTheTarget()
        {
            Game.Load("MainMenu");
            Global.nextScene = "Stage1";
            SceneManager.LoadScene("LoadScene");
            Engine.Frame();
            // After 2 s the bar is partway, between 0.001 and 0.5, and 14 s more bring Stage1 up.
            HProgressBar bar = Program.Find("Bar").GetComponent<HProgressBar>();
            Engine.Run(2);
            Assert.InRange(bar.GetValue(), 0.001f, 0.5f);
            Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
            Engine.Run(14);
            Assert.Equal("Stage1", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StageStartsThePlayerWithItsStartingsAndSpreadsTheSites()
        {
            Game.Load("Stage1");
            Player p = Player.current;
            // The ship can't move during its 2.5 s entry. Once the entry is over it can, and the
            // canvas fades in.
            Assert.False(p.moveable);
            Engine.Run(2.5f);
            Assert.True(p.moveable);
            Assert.True(MainUI.GetAnimation().IsPlaying("Canva_FadeIn"));
            // The starting ship carries these two weapons with the first on the turret, AR1 and
            // Rescuer1 as equipment, and 500 hp.
            Assert.Equal(new[] { "机炮 MK1", "光棱 MK1" }, new[] { p.GetWeapon(0).Hname, p.GetWeapon(1).Hname });
            Assert.Same(p.GetWeapon(0), p.turret.GetWeapon());
            Assert.IsType<AR1>(p.equipments[0]);
            Assert.IsType<Rescuer1>(p.equipments[1]);
            Assert.Equal(500, p.hp);

            MapManager map = MapManager.current;
            Assert.Equal(2, map.GetCombatSites().Count);
            Vector3 a = map.sites[0].transform.position, b = map.sites[1].transform.position;
            // The two combat sites are at least minDis apart and at least minDis from the origin.
            Assert.True(Vector3.Distance(a, b) >= map.minDis);
            Assert.True(a.magnitude >= map.minDis && b.magnitude >= map.minDis);
            Assert.Equal(map.sites, Game.PadSites());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SavedStateCarriesIntoTheNextStage()
        {
            Player first = Game.Stage();
            first.hp = 321;
            first.energy = 123;
            Game.Tap("Weapon");
            // Save runs after the hp, energy and weapon changes and before Stage2 loads.
            first.Save();
            Weapon laser = first.GetWeapon(1);
            SceneManager.LoadScene("Stage2");
            Engine.Frame();

            Player p = Player.current;
            Assert.NotSame(first, p);
            Assert.Equal(321, p.hp);
            Assert.Equal(123, p.energy);
            Assert.Same(laser, p.turret.GetWeapon());
            // The carried weapon is the same object, rebound to the new ship and its turret.
            Assert.Same(p, laser.spaceship);
            Assert.Same(p.turret, laser.turret);
            Assert.Empty(Engine.Errors);
        }
    }
}
