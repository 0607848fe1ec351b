using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welnolor.Stars.Example;

namespace Welnolor.Stars.Tests
{
    /// <summary>
    /// Starts each test afresh on the example's scenes, the way the game starts, and touches as a
    /// player would.
    /// </summary>
    static class Game
    {
        public static void Load(string scene, int seed = 1)
        {
            Engine.Reset();
            Global.nextScene = null;
            Global.weaponCode = -1;
            Global.weapons = null;
            Global.equipments = null;
            Global.hp = -1;
            Global.energy = -1;
            Global.money = 0;
            Global.change = null;
            Random.InitState(seed);
            Engine.NameLayer(8, "Player");
            Engine.NameLayer(9, "Main");
            Scenes.Register();
            SceneManager.LoadScene(scene);
            Engine.Frame();
        }

        /// <summary>
        /// Stage1 with the player's entry over.
        /// </summary>
        public static Player Stage(int seed = 1)
        {
            Load("Stage1", seed);
            Engine.Run(2.5f);
            return Player.current;
        }

        /// <summary>
        /// A small layout, built and loaded as a scene.
        /// </summary>
        public static void Layout(System.Action build)
        {
            Engine.Reset();
            Engine.AddScene("Layout", build);
            SceneManager.LoadScene("Layout");
            Engine.Frame();
        }

        public static RectTransform Rect(string name, Transform parent)
        {
            GameObject g = new GameObject(name, typeof(RectTransform));
            g.transform.SetParent(parent, false);
            return (RectTransform)g.transform;
        }

        public static void Tap(string name, int index = 0) => Tap(Program.Find(name, index));

        public static void Tap(GameObject touched)
        {
            Program.Hold(touched);
            Program.Release(touched);
        }

        /// <summary>
        /// Presses Shoot for one frame.
        /// </summary>
        public static void ShootOnce()
        {
            GameObject shoot = Program.Find("Shoot");
            Program.Hold(shoot);
            Engine.Frame();
            Program.Release(shoot);
        }

        /// <summary>
        /// The site behind each warp pad, in the list's order.
        /// </summary>
        public static IEnumerable<Site> PadSites()
        {
            Transform pads = WarpList.current.container.transform;
            return Enumerable.Range(0, pads.childCount).Select(i => pads.GetChild(i).GetComponent<WarpPad>().GetSite());
        }

        public static GameObject DummyPrefab => MapManager.current.combatSites[0].GetComponent<CombatSite>().enemies[0].prefab;

        /// <summary>
        /// A Dummy put in place, as a stage's spawner would.
        /// </summary>
        public static Dummy Spawn(GameObject prefab, Vector3 at, bool still = true)
        {
            Dummy d = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<Dummy>();
            d.canMove = !still;
            return d;
        }
    }
}
