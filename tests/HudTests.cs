/*
 * Drives the stage's HUD through taps and state changes and checks what the player would see:
 * pausing and resuming, the death sequence, the hp bar and warp list, the money counter and the
 * toast stack. Each test begins from Game.Stage, which resets the shared static state in Global
 * and Engine. The assembly attribute below turns off xUnit's parallel test runs, so no two tests
 * touch that state at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welnolor.Stars.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welnolor.Stars.Tests
{
    public class HudTests
    {
        [Fact]
        public void PauseStopsShipsAndShotsUntilResumeAndHomeGoesToTheMenu()
        {
            Player p = Game.Stage();
            // A moving Dummy at y = 45 gives a ship whose position can be watched alongside the
            // shot's.
            Dummy d = Game.Spawn(Game.DummyPrefab, new Vector3(0, 45, 0), false);
            Engine.Run(1.2f);
            Game.ShootOnce();
            Engine.Run(0.2f);
            // RG1(Clone) must be the only such shot left in the scene by ShootOnce's single frame
            // of Shoot.
            Ammo shot = Engine.SceneObjects.Single(g => g.name == "RG1(Clone)").GetComponent<Ammo>();
            Game.Tap("Pause");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Program.Find("PauseMenu"));
            Vector3 shotAt = shot.transform.position, shipAt = d.transform.position;
            // Two seconds at time scale 0 move neither the shot nor the ship, and the shot is not
            // destroyed.
            Engine.Run(2);
            Assert.Equal(shotAt, shot.transform.position);
            Assert.Equal(shipAt, d.transform.position);
            Assert.True(shot);

            Game.Tap("Resume");
            Assert.Equal(1, Time.timeScale);
            Assert.Null(Program.Find("PauseMenu"));
            Engine.Run(0.2f);
            // Once play resumes, the shot climbs and is gone within 0.5 s more, and the Dummy then
            // moves down.
            Assert.True(shot.transform.position.y > shotAt.y);
            Engine.Run(0.5f);
            Assert.True(shot == null);
            Engine.Run(0.5f);
            Assert.True(d.transform.position.y < shipAt.y);

            Game.Tap("Pause");
            Game.Tap("Home");
            Engine.Run(1.1f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void DeathPlaysTheWreckHidesTheHudDarkensAndLoadsTheMenu()
        {
            Player p = Game.Stage();
            p.hp = 0;
            Engine.Frame();
            // Zero hp is acted on in the next frame: the wreck animation plays, the collider turns
            // off and the turret is hidden.
            Assert.True(p.ani.IsPlaying("Spaceship_Destory"));
            Assert.False(p.GetComponent<Collider2D>().enabled);
            Assert.False(p.turret.gameObject.activeSelf);
            Engine.Run(1.7f);
            // 1.7 s after death the HUD's UI child is hidden and the canvas darkens. 3.1 s later
            // the main menu is active, with time scale back at 1.
            Assert.False(MainUI.current.transform.Find("UI").gameObject.activeSelf);
            Assert.True(MainUI.GetAnimation().IsPlaying("Canva_Dark"));
            Engine.Run(3.1f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void BarsEaseTowardTheShipAndTheWarpButtonTogglesTheList()
        {
            Player p = Game.Stage();
            HProgressBar hp = Program.Find("PlayerBars").GetComponent<PlayerBars>().hpBar;
            p.hp = 250;
            Engine.Frame();
            // 250 of 500 hp gives 0.5 at once, while the fill only starts easing. It reads 285
            // after one frame and about 150 after 1.5 s, which is half of a 300-wide fill.
            Assert.Equal(0.5f, hp.GetValue());
            Assert.Equal(285, hp.fill.sizeDelta.x, 3);
            Engine.Run(1.5f);
            Assert.InRange(hp.fill.sizeDelta.x, 149, 151);
            p.hp = 251;
            Engine.Frame();
            Engine.Frame();
            // Two frames after hp becomes 251, the fill is at 251 / 500 × 300 = 150.6.
            Assert.Equal(150.6f, hp.fill.sizeDelta.x, 3);

            Animation list = WarpList.current.GetComponent<Animation>();
            Game.Tap("Warp");
            Assert.True(list.IsPlaying("WarpList_Show"));
            Game.Tap("Warp");
            Assert.True(list.IsPlaying("WarpList_Hide"));
        }

        [Fact]
        public void MoneyCounterRollsOneStepPerPhysicsStep()
        {
            Game.Stage();
            Text text = MoneyText.current.GetComponent<Text>();
            Global.money = 3;
            // Each frame steps the shown count one unit toward Global.money, so 3 goes to 2 and
            // then to 1.
            Engine.Run(0.1f);
            Assert.Equal("3", text.text);
            Global.money = 1;
            Engine.Frame();
            Assert.Equal("2", text.text);
            Engine.Frame();
            Assert.Equal("1", text.text);
        }

        [Fact]
        public void ToastsBeyondFiveGoOldestFirst()
        {
            Player p = Game.Stage();
            for (int i = 0; i < 7; i++) p.MakeToast("toast " + i);
            Engine.Run(0.1f);
            Transform toasts = Global.toastManager.transform;
            Assert.Equal(5, toasts.childCount);
            // Seven toasts leave five, and the first child is toast 2, so toasts 0 and 1 were
            // dropped. After 2.5 s none are left.
            Assert.Equal("toast 2", toasts.GetChild(0).GetComponent<Toast>().text.text);
            Engine.Run(2.5f);
            Assert.Equal(0, toasts.childCount);
        }
    }
}
