/*
 * Boots the game headless and drives it from standard input, one command a line, until the input
 * ends. Main names the two user layers, registers the scenes and prefabs, loads MainMenu and runs
 * a single frame before reading any command. Each command is "wait", "show" or a touch ("tap",
 * "hold", "drag", "release") aimed at an active scene object found by name and index. Touches
 * become pointer and drag events passed to every matching handler on that object. Drag and Release
 * share the drags map, so a drag stays open across commands until a release ends it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Welnolor.Stars.Example
{
    /// <summary>
    /// Starts the game as the engine would: names the user layers, registers the scenes and prefabs,
    /// loads MainMenu, then runs frames and delivers the touches read from standard input, one
    /// command a line, until the input ends.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Maps each object being dragged to where its drag began; Drag adds the entry on first use
        /// and Release removes it, so later drags on the same object are all measured from that
        /// first start.
        /// </summary>
        static readonly Dictionary<GameObject, Vector2> drags = new Dictionary<GameObject, Vector2>();

        public static void Main()
        {
            // Scenes puts the player on layer 8 and enemies and the core on layer 9, and every
            // ammo prefab lists its targets as "Player" and "Main", so these names must exist
            // before any scene is built.
            Engine.NameLayer(8, "Player");
            Engine.NameLayer(9, "Main");
            Scenes.Register();
            // Subscribed before the first LoadScene so that this load can be reported too.
            Engine.SceneLoaded += name => Console.WriteLine("loaded scene " + name);
            SceneManager.LoadScene("MainMenu");
            Engine.Frame();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Blank lines split to no words and are skipped, as is any line whose first word
                // starts with "#"; for example "drag Knob 30 0" gives four words.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0 && !words[0].StartsWith("#")) Command(words);
            }
        }

        static void Command(string[] words)
        {
            // "wait" reads its second word as a number and hands it to Engine.Run.
            if (words[0] == "wait")
            {
                Engine.Run(Number(words[1]));
                return;
            }
            if (words[0] == "show")
            {
                Show();
                return;
            }
            // The second word names the object; for every command but "drag" an optional third
            // word picks among the active objects of that name, so "tap WarpPad(Clone) 2" touches
            // the third. For "drag" the third and fourth words are the offset, so the index is
            // always 0.
            GameObject touched = words.Length > 1 ? Find(words[1], words[0] != "drag" && words.Length > 2 ? int.Parse(words[2]) : 0) : null;
            // Reached when the second word is missing or no active object matches, and also for an
            // unknown command without a target, which reports here instead of in the switch below.
            if (touched == null)
            {
                Console.WriteLine("nothing to touch: " + string.Join(' ', words));
                return;
            }
            switch (words[0])
            {
                // Pointer down, then Release, which ends any open drag before pointer up and
                // click.
                case "tap":
                    Hold(touched);
                    Release(touched);
                    break;
                case "hold":
                    Hold(touched);
                    break;
                case "drag":
                    Drag(touched, Number(words[2]), Number(words[3]));
                    break;
                case "release":
                    Release(touched);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
        /// </summary>
        static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>
        /// The index-th active object of the running scene with that name, or null.
        /// </summary>
        public static GameObject Find(string name, int index = 0) => Engine.SceneObjects.Where(g => g.name == name && g.activeInHierarchy).ElementAtOrDefault(index);

        /// <summary>
        /// The object's world position is used as the pointer position as is; no screen conversion
        /// happens.
        /// </summary>
        public static void Hold(GameObject touched) => Deliver<IPointerDownHandler>(touched, h => h.OnPointerDown(At(touched.transform.position)));

        /// <summary>
        /// Begins a drag the first time, then drags by (x, y) from where it began.
        /// </summary>
        public static void Drag(GameObject touched, float x, float y)
        {
            // The first drag also presses the pointer and begins the drag at the start. Later
            // drags send only OnDrag: "drag Knob 10 0" then "drag Knob 20 0" reports start + (20,
            // 0) the second time, not (30, 0).
            if (!drags.TryGetValue(touched, out Vector2 start))
            {
                // The start is the object's position with z dropped.
                drags[touched] = start = touched.transform.position;
                Hold(touched);
                Deliver<IBeginDragHandler>(touched, h => h.OnBeginDrag(At(start)));
            }
            Deliver<IDragHandler>(touched, h => h.OnDrag(At(start + new Vector2(x, y))));
        }

        /// <summary>
        /// Ends the drag if there is one, then lifts the pointer and clicks.
        /// </summary>
        public static void Release(GameObject touched)
        {
            // Remove returns true only while a drag is open, so EndDrag is sent only then, at the
            // object's current position rather than the last drag point.
            if (drags.Remove(touched)) Deliver<IEndDragHandler>(touched, h => h.OnEndDrag(At(touched.transform.position)));
            Deliver<IPointerUpHandler>(touched, h => h.OnPointerUp(At(touched.transform.position)));
            Deliver<IPointerClickHandler>(touched, h => h.OnPointerClick(At(touched.transform.position)));
        }

        /// <summary>
        /// Only the position is set on the event; every other field keeps its default.
        /// </summary>
        static PointerEventData At(Vector2 position) => new PointerEventData { position = position };

        /// <summary>
        /// Calls the handler on every script of the object that has it; what a handler throws is
        /// logged, as the event system does.
        /// </summary>
        static void Deliver<T>(GameObject touched, Action<T> handle)
        {
            // T is a handler interface, so every component that implements it is called, in the
            // order GetComponents returns them.
            foreach (T handler in touched.GetComponents<T>())
            {
                try
                {
                    // A throwing handler is logged and the loop goes on, so the object's other
                    // handlers still get the event.
                    handle(handler);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                }
            }
        }

        static void Show()
        {
            // "paused" is shown exactly when the time scale is 0.
            Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.00}{(Time.timeScale == 0 ? ", paused" : "")}");
            Player p = Player.current;
            // Uses the object's bool conversion, so with no player, as in MainMenu, only the scene
            // line and any toasts and float texts are printed.
            if (p)
            {
                Console.WriteLine($"player at {p.transform.position} heading {p.transform.eulerAngles.z:0} hp {p.hp:0.#}/{p.maxHp} shelter {p.shelter:0.#}/{p.maxShelter} energy {p.energy:0.#}/{p.maxEnergy}{(p.moveable ? "" : ", not steerable")}");
                Weapon weapon = p.turret.GetWeapon();
                // The null-conditionals leave a blank where a weapon is missing instead of
                // throwing.
                Console.WriteLine($"weapon {p.GetWeaponCode()}: {weapon?.Hname} ({weapon?.GetState():0.00}), carried {p.GetWeapon(0)?.Hname} / {p.GetWeapon(1)?.Hname}");
                for (int i = 0; i < p.equipments.Length; i++)
                {
                    Equipment e = p.equipments[i];
                    // An empty slot prints blank parentheses; a filled one prints either "cooling"
                    // with its state or "ready".
                    Console.WriteLine($"equipment {i}: {e?.Hname} ({(e == null ? "" : e.GetReloading() ? "cooling " + e.GetState().ToString("0.00") : "ready")})");
                }
                Console.WriteLine($"money {Global.money}, enemies alive {EnemyManager.GetEnemies().Count}, target {(EnemyInfoPanel.GetTarget() ? EnemyInfoPanel.GetTarget().hname : "none")}");
                List<Site> sites = MapManager.current.sites;
                for (int i = 0; i < sites.Count; i++)
                {
                    // Each pad is labelled in the name-and-index form that the touch commands
                    // take.
                    Console.WriteLine($"site {i} (pad WarpPad(Clone) {i}): {sites[i].type} \"{sites[i].hname}\" at {sites[i].transform.position}");
                }
                Console.WriteLine("hud: " + Hud(p));
            }
            // Only active objects count. A float text with empty text is skipped, and line breaks
            // are turned into spaces so that each entry stays on one line.
            foreach (GameObject g in Engine.SceneObjects.Where(g => g.activeInHierarchy))
            {
                if (g.GetComponent<Toast>() is Toast toast) Console.WriteLine("toast: " + toast.text.text);
                if (g.GetComponent<FloatText>() && g.GetComponent<TextMesh>().text != "") Console.WriteLine($"float text over {g.transform.parent.name}: {g.GetComponent<TextMesh>().text.Replace('\n', ' ')}");
            }
        }

        /// <summary>
        /// Finds "UI" and "PlayerBars" by the names Scenes gives them. An Animation reports the
        /// last clip played until Stop or another Play, so "shown" means Canva_FadeIn was the last
        /// clip played, and "faded out" and "open" mean the same for their clips. GameObject.Find
        /// sees only active objects, so the pause menu is reported only while it is active.
        /// </summary>
        static string Hud(Player p)
        {
            GameObject hud = MainUI.current.transform.Find("UI").gameObject;
            PlayerBars bars = hud.transform.Find("PlayerBars").GetComponent<PlayerBars>();
            return (hud.activeSelf ? MainUI.GetAnimation().IsPlaying("Canva_FadeIn") ? "shown" : "hidden" : "off")
                + ", warp button " + (WarpButton.current.GetComponent<Animation>().IsPlaying("WarpBtn_FadeOut") ? "faded out" : "shown")
                + ", warp list " + (WarpList.current.GetComponent<Animation>().IsPlaying("WarpList_Show") ? "open" : "closed")
                + ", interact " + (InteractionButton.current.img.gameObject.activeInHierarchy ? "shown" : "hidden")
                + (p.isEditingEquipment ? ", editing equipment" : "")
                + $", bars hp {bars.hpBar.GetValue():0.00} shelter {bars.shelterBar.GetValue():0.00} energy {bars.energyBar.GetValue():0.00}"
                + ", money " + MoneyText.current.shown
                + (GameObject.Find("PauseMenu") ? ", pause menu open" : "");
        }
    }
}
