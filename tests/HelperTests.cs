/*
 * Checks the example's small helper components one by one: layout fitters, the minimap camera,
 * transform keepers, the mob spawner, the triggers that fire when the enemies are cleared, sites
 * joining the map, and the joystick. Most tests build a bare scene through Game.Layout, whose
 * build callback runs as the scene loads, so the fields it fills are read only after Game.Layout
 * returns. The rest start from Stage1 with Game.Stage and add components to the running stage.
 * Time is stepped with Engine.Frame and Engine.Run, so each assertion describes the state after a
 * stated amount of simulated time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Welnolor.Stars.Example;
using Xunit;

namespace Welnolor.Stars.Tests
{
    public class HelperTests
    {
        [Fact]
        public void FittersSizeTheirRectsFromTheScreenAndTheirNeighbours()
        {
            // The build callback fills these in, and they are read only after Game.Layout returns.
            RectTransform square = null, stretched = null, special = null, self = null, single = null;
            Game.Layout(() =>
            {
                // The 1280×720 screen gives the 720 height that the vertical fitters below take
                // their sizes from.
                Engine.SetScreen(1280, 720);
                Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
                square = Game.Rect("Square", canvas);
                SquareFitter fixedSquare = square.gameObject.AddComponent<SquareFitter>();
                fixedSquare.rtf = square;
                fixedSquare.isVertical = true;
                // Fitting vertically at 10% of the 720-pixel screen height gives the 72×72 square
                // asserted below.
                fixedSquare.percent = 0.1f;
                stretched = Game.Rect("Stretched", canvas);
                stretched.anchorMin = new Vector2(0, 0);
                // Stretched over half the width and the full height, its x delta is expected to
                // become 720, the screen height, and its y delta to stay 0.
                stretched.anchorMax = new Vector2(0.5f, 1);
                SquareFitter stretchedSquare = stretched.gameObject.AddComponent<SquareFitter>();
                stretchedSquare.rtf = stretched;
                stretchedSquare.isVertical = true;
                special = Game.Rect("Special", canvas);
                special.sizeDelta = new Vector2(0, 40);
                SpecialFitter fitter = special.gameObject.AddComponent<SpecialFitter>();
                fitter.rtf = special;
                // The width follows the screen height, 0.25 × 720 = 180, while verticalType None
                // leaves the 40-pixel height set above.
                fitter.horizontalType = SpecialFitter.FitType.Vertical;
                fitter.horizontalPercent = 0.25f;
                fitter.verticalType = SpecialFitter.FitType.None;
                RectTransform area = Game.Rect("Area", canvas);
                area.sizeDelta = new Vector2(400, 600);
                self = Game.Rect("Self", area);
                RectTransform other = Game.Rect("Other", area);
                other.sizeDelta = new Vector2(400, 200);
                // Self shares a 600-tall area with the 200-tall Other, so fitting vertically with
                // a margin of 10 leaves 600 − 200 − 10 = 390 for Self's height, and its x delta
                // stays 0.
                TwoAreaFitter two = self.gameObject.AddComponent<TwoAreaFitter>();
                two.self = self;
                two.other = other;
                two.hParent = area;
                two.isVertical = true;
                two.margin = 10;
                single = Game.Rect("Single", canvas);
                single.sizeDelta = new Vector2(50, 50);
                // A single-area fitter is expected to bring its 50×50 delta down to zero.
                single.gameObject.AddComponent<SingleAreaFitter>().rtf = single;
            });
            Assert.Equal(new Vector2(72, 72), square.sizeDelta);
            Assert.Equal(new Vector2(720, 0), stretched.sizeDelta);
            Assert.Equal(new Vector2(180, 40), special.sizeDelta);
            Assert.Equal(new Vector2(0, 390), self.sizeDelta);
            Assert.Equal(Vector2.zero, single.sizeDelta);
        }

        [Fact]
        public void MinimapCameraDrawsIntoATextureOfTheShownMinimapsSize()
        {
            Camera camera = null;
            RawImage shown = null, hidden = null;
            Game.Layout(() =>
            {
                // There is one camera and two minimap canvases: one shown at 300×200 and one
                // inactive at 500×500.
                camera = new GameObject("Minimap Camera", typeof(Camera), typeof(MinimapCamera)).GetComponent<Camera>();
                Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
                foreach (bool show in new[] { true, false })
                {
                    RectTransform rect = Game.Rect("Minimap", canvas);
                    rect.sizeDelta = show ? new Vector2(300, 200) : new Vector2(500, 500);
                    rect.gameObject.SetActive(show);
                    MinimapCanva canva = new GameObject("Minimap Canva", typeof(RawImage), typeof(MinimapCanva)).GetComponent<MinimapCanva>();
                    canva.rectTransform = rect;
                    canva.image = canva.GetComponent<RawImage>();
                    if (show) shown = canva.image;
                    else hidden = canva.image;
                }
            });
            // The render texture takes the shown canvas's 300×200 size and goes to that canvas
            // only, and the inactive one gets none.
            RenderTexture texture = camera.targetTexture;
            Assert.Equal(new[] { 300, 200 }, new[] { texture.width, texture.height });
            Assert.Same(texture, shown.texture);
            Assert.Null(hidden.texture);
        }

        [Fact]
        public void KeepersHoldTheirObjectsAndRotateAroundTurnsIt()
        {
            Transform ship = null, upright = null, follower = null, spinner = null;
            Game.Layout(() =>
            {
                ship = new GameObject("Ship").transform;
                // The ship starts at 45° and is moved and turned to 120° after the scene loads, so
                // the keepers must follow later changes.
                ship.rotation = Quaternion.AngleAxis(45, Vector3.forward);
                // Upright is a child of the turned ship, yet it is expected to keep a world
                // rotation of zero.
                upright = new GameObject("Upright", typeof(KeepStatic)).transform;
                upright.SetParent(ship);
                follower = new GameObject("Follower").transform;
                KeepRelatedLocation keep = follower.gameObject.AddComponent<KeepRelatedLocation>();
                keep.parent = ship;
                // The offset works in world space: with the ship at (5,5,0) and turned 120°, the
                // follower lands at (5,8,0), unrotated.
                keep.location = new Vector3(0, 3, 0);
                spinner = new GameObject("Spinner").transform;
                spinner.gameObject.AddComponent<RotateAround>().speed = 90;
            });
            ship.position = new Vector3(5, 5, 0);
            ship.rotation = Quaternion.AngleAxis(120, Vector3.forward);
            // The angle is read before running, so the assertion checks 90°/s × 0.5 s = 45° of
            // turn about y, to two decimals.
            float turned = spinner.eulerAngles.y;
            Engine.Run(0.5f);
            Assert.Equal(Vector3.zero, upright.eulerAngles);
            Assert.Equal(new Vector3(5, 8, 0), follower.position);
            Assert.Equal(45, spinner.eulerAngles.y - turned, 2);
        }

        [Fact]
        public void MobSpawnerSendsThreeMobsToTheirPoints()
        {
            Player p = Game.Stage();
            // The ship is moved to y = −100, far below the y = 5 points the mobs go to.
            p.transform.position = new Vector3(0, -100, 0);
            MobSpawner spawner = new GameObject("MobSpawner").AddComponent<MobSpawner>();
            spawner.mobs = new[] { Game.DummyPrefab, Game.DummyPrefab, Game.DummyPrefab };
            // No mob exists when exactly the 0.5 s delay has passed. After 3 s more, the three
            // stand at (0,5,0), (3,5,0) and (−3,5,0), in the order GetEnemies returns them.
            spawner.delay = 0.5f;
            Engine.Run(0.5f);
            Assert.Empty(EnemyManager.GetEnemies());
            Engine.Run(3);
            Assert.Equal(new[] { new Vector3(0, 5, 0), new Vector3(3, 5, 0), new Vector3(-3, 5, 0) }, EnemyManager.GetEnemies().Select(e => e.transform.position));
        }

        [Fact]
        public void ClearingTheEnemiesMovesShowsAndHealsOnce()
        {
            Player p = Game.Stage();
            // One still Dummy keeps the stage uncleared until its hp is set to zero.
            Dummy d = Game.Spawn(Game.DummyPrefab, new Vector3(0, 20, 0));
            Engine.Frame();
            GameObject door = new GameObject("Door"), sign = new GameObject("Sign"), helpers = new GameObject("Helpers");
            Transform reference = new GameObject("Reference").transform;
            reference.position = new Vector3(10, 0, 0);
            // With useSelfSpace, location (0,5,0) is turned by the reference's 90° about z to
            // (−5,0,0) and added to (10,0,0), giving the (5,0,0) the door must reach.
            reference.rotation = Quaternion.AngleAxis(90, Vector3.forward);
            MoveWAD move = helpers.AddComponent<MoveWAD>();
            move.obj = door;
            move.relatedTo = reference;
            move.location = new Vector3(0, 5, 0);
            move.useSelfSpace = true;
            helpers.AddComponent<ShowWhenAllDestroyed>().obj = sign;
            helpers.AddComponent<SetHpWhen>().amount = 50;
            p.hp = 100;
            // While the Dummy lives, nothing fires: the door stays at the origin, the sign stays
            // hidden and hp stays 100.
            Engine.Run(0.5f);
            Assert.Equal(Vector3.zero, door.transform.position);
            Assert.False(sign.activeSelf);
            Assert.Equal(100, p.hp);

            d.hp = 0;
            Engine.Run(1);
            Assert.True(Vector3.Distance(new Vector3(5, 0, 0), door.transform.position) < 1e-4f);
            Assert.True(sign.activeSelf);
            // The heal lands after the move and the sign, adding its 50 to 100 for 150.
            Engine.Run(0.5f);
            Assert.Equal(150, p.hp);
        }

        [Fact]
        public void SitesJoinTheMapWithAWarpPad()
        {
            Game.Stage();
            MapManager map = MapManager.current;
            ShopSite shops = Program.Find("ShopSite").GetComponent<ShopSite>();
            // The stage's ShopSite is in the scene but is not yet one of the map's sites.
            Assert.DoesNotContain(shops, map.sites);
            AddNowSite outpost = new GameObject("Outpost").AddComponent<AddNowSite>();
            outpost.hname = "Outpost";
            outpost.type = SiteType.Relic;
            // One frame is enough for an AddNowSite to join the map.
            Engine.Frame();
            Assert.Contains(outpost, map.sites);
            Assert.DoesNotContain(shops, map.sites);
            // Removing a site lets the ShopSite join exactly once. The 0.1 s that follows lets the
            // warp pads rebuild to match the sites in order.
            map.RemoveSite(map.sites[0]);
            Engine.Run(0.1f);
            Assert.Equal(1, map.sites.Count(s => s == shops));
            Assert.Equal(map.sites, Game.PadSites());
        }

        [Fact]
        public void JoyStickKeepsWithinItsRadiusReturnsAndFreezesWhilePaused()
        {
            HJoyStick stick = null;
            Game.Layout(() =>
            {
                new GameObject("PauseManager", typeof(PauseManager));
                RectTransform bg = Game.Rect("JoyStick", new GameObject("Canvas", typeof(RectTransform)).transform);
                // The background is 210×210, and drags are expected to clamp the knob 100 units
                // from its centre.
                bg.sizeDelta = new Vector2(210, 210);
                stick = bg.gameObject.AddComponent<HJoyStick>();
                stick.bg = bg;
                stick.stick = Game.Rect("Knob", bg);
                stick.ani = bg.gameObject.AddComponent<Animation>();
            });
            Engine.Frame();
            Program.Drag(stick.gameObject, 60, 80);
            // A (60,80) drag is 100 long, so X, Y and magnitude come out as 0.6, 0.8 and 1 after
            // rounding to four places.
            Assert.Equal(new[] { 0.6f, 0.8f, 1 }, new[] { stick.GetX(), stick.GetY(), stick.GetMagnitude() }.Select(v => (float)System.Math.Round(v, 4)));
            // −36.87 is the arctangent of 0.6/0.8 in degrees, negated.
            Assert.Equal(-36.87f, stick.GetAngle(), 2);
            Program.Drag(stick.gameObject, 300, 0);
            // A 300-unit drag along x is clamped to the 100-unit radius.
            Assert.Equal(new Vector2(100, 0), stick.stick.anchoredPosition);

            Program.Release(stick.gameObject);
            // 0.1 s after release the knob is partway home, with x between 1 and 99, when the
            // pause freezes it for a full second.
            Engine.Run(0.1f);
            PauseManager.Pause();
            Vector2 frozen = stick.stick.anchoredPosition;
            Engine.Run(1);
            Assert.InRange(frozen.x, 1, 99);
            Assert.Equal(frozen, stick.stick.anchoredPosition);
            PauseManager.Continue();
            // After resuming, 2 s bring the knob back to the centre, where GetAngle is expected to
            // report 181.
            Engine.Run(2);
            Assert.Equal(Vector2.zero, stick.stick.anchoredPosition);
            Assert.Equal(181, stick.GetAngle());
        }
    }
}
