/*
 * Builds the game scene in code. BuildGame fills lights_on and lights_off first, because every
 * traffic light that Tile makes reads them. It then makes one road-tile prefab per platform_roads
 * entry and gives each to a pool of three that may grow. After that it builds the world mover, ten
 * small barriers, the finish line, six traffic cars and a bot, the player, touch input,
 * world-space buttons, a canvas HUD, the pause, game-over and achievements panels, and stores
 * references on the controllers that drive them. Most objects start inactive, off screen or scaled
 * to zero, and lower z puts an object in front. DuckIdleAnimation counts time per duck and plays
 * its idle sound every two seconds while the duck is within the screen's vertical bounds.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game scene: road tiles in pools, traffic, the player, touch controls, HUD and panels.
    /// World units: the screen is 10 high (y -5..5) and about 5.6 wide; forward is -y.
    /// </summary>
    public static partial class SceneBuilders
    {
        /// <summary>
        /// Screen pixels of the in-game buttons and of the pause panel's buttons once it is shown.
        /// </summary>
        public static readonly Vector2 PausePx = ToScreen(2.3f, 4.45f);
        /// <summary>
        /// Each value repeats the world x and y that BuildGame gives the matching button: Achieve
        /// at -2.3, 4.45; the pause panel's Resume, Menu and Restart at y 0.8, -0.6 and -2; the
        /// game-over Menu at y -1.3; the steering buttons at ±1.4, -3.2. A moved button therefore
        /// needs its field changed too, and the panel values match only once the panel is at x 0
        /// rather than its starting x 15.
        /// </summary>
        public static readonly Vector2 AchievePx = ToScreen(-2.3f, 4.45f);
        public static readonly Vector2 ResumePx = ToScreen(0, 0.8f);
        public static readonly Vector2 PauseMenuPx = ToScreen(0, -0.6f);
        public static readonly Vector2 PauseRestartPx = ToScreen(0, -2f);
        public static readonly Vector2 OverMenuPx = ToScreen(0, -1.3f);
        public static readonly Vector2 SpeedUpPx = ToScreen(2.2f, -4.4f);
        public static readonly Vector2 SpeedDownPx = ToScreen(-2.2f, -4.4f);
        public static readonly Vector2 MoveLeftPx = ToScreen(-1.4f, -3.2f);
        public static readonly Vector2 MoveRightPx = ToScreen(1.4f, -3.2f);

        /// <summary>
        /// Width of the asphalt and of every crossing collider. The line and check points sit at
        /// its half (±2.4), the traffic lights 0.3 further out at ±2.7, and the bridge sprite is
        /// one unit wider at 5.8.
        /// </summary>
        const float RoadWidth = 4.8f;

        /// <summary>
        /// Local y of the crossing on a tile; a tile spans local y 0..9.4 above its origin.
        /// </summary>
        const float Crossing = 3f;

        /// <summary>
        /// Road type of each pool "PlatformType0".."PlatformType6" (WorldMove.PlatformType order).
        /// </summary>
        static readonly RoadController.RoadType[] platform_roads =
        {
            RoadController.RoadType.none,
            RoadController.RoadType.intersection,
            RoadController.RoadType.bridge,
            RoadController.RoadType.crosswalk,
            RoadController.RoadType.intersection,
            RoadController.RoadType.train,
            RoadController.RoadType.drawbridge,
        };

        /// <summary>
        /// Shared by every traffic light in the scene: TrafficLight gives the same two lists to
        /// each MyTrafficLight, in red, yellow, green order to match its three renderers.
        /// </summary>
        static List<Sprite> lights_on;
        static List<Sprite> lights_off;

        static void BuildGame()
        {
            // Filled before the pool loop below, because Tile builds traffic lights that take
            // these lists; on a first build, any later assignment would leave those lights holding
            // null.
            lights_on = new List<Sprite> { Blank("RedOn"), Blank("YellowOn"), Blank("GreenOn") };
            lights_off = new List<Sprite> { Blank("RedOff"), Blank("YellowOff"), Blank("GreenOff") };
            MainCamera();

            var level = new GameObject("LevelController").AddComponent<LevelController>();
            var pool_manager = new GameObject("PoolManager").AddComponent<PoolManager>();
            pool_manager.pools = new List<Pool>();
            // One pool per platform_roads entry, named by index. Pool i holds copies of the
            // inactive tile from Tile(i), starting at three and allowed to grow, so PlatformType0
            // to PlatformType6 follow the array's order.
            for (int i = 0; i < platform_roads.Length; i++)
            {
                pool_manager.pools.Add(new Pool
                {
                    name = "PlatformType" + i,
                    objectToPool = Tile(i, pool_manager.transform),
                    pooledObjects = new List<GameObject>(),
                    poolSize = 3,
                    willGrow = true,
                });
            }

            var world = new GameObject("WorldMove").AddComponent<WorldMove>();
            world.levelControllerRef = level;
            world.fones = new List<Transform>();
            // Parked at y -30, far below the screen's -5 edge; the ten barriers under it start
            // inactive.
            world.parentSmallBarrier = Obj("SmallBarriers", null, 0, -30).transform;
            world.SmallBarrier = new List<SmallBarrier>();
            for (int i = 0; i < 10; i++)
            {
                world.SmallBarrier.Add(SmallBarrierObj(world.parentSmallBarrier));
            }
            // Two mark lengths along -y, the forward direction, with a strip as wide as the road
            // and the word 0.5 above it.
            world.finishLine = Obj("FinishLine", null, 0, -2 * MyConstants.markLenght);
            SpriteObj("Line", world.finishLine.transform, 0, 0, RoadWidth, 0.3f);
            WorldText("Banner", world.finishLine.transform, "FINISH", 0, 0.5f);

            var traffic = new GameObject("Traffic").AddComponent<TrafficController>();
            traffic.cars = new List<CarController>();
            for (int i = 0; i < 6; i++)
            {
                traffic.cars.Add(Car("Car" + i, traffic.transform));
            }
            // Built like the traffic cars but kept out of the cars list.
            traffic.botCar = Car("Bot", traffic.transform);

            var player = Player();

            // Touch: EasyTouch picks the object under the finger; InputManager finds buttons.
            new GameObject("EasyTouch").AddComponent<EasyTouch>();
            // The mask has only the TouchLayer bit set (layer 8 would give 256), so only colliders
            // on that layer, such as the steering buttons, reach InputManager; the touch zone
            // below is on layer 0.
            new GameObject("InputManager").AddComponent<InputManager>().touchInputMask = 1 << TouchLayer;
            // The zone sits at z 0, where BannerPannelCollider moves the banner's collider: made
            // later, the banner covers it where they overlap.
            var zone = Obj("TouchZone", null, 0, -0.5f);
            // 5.7 by 9 nearly fills the 5.6 by 10 screen. If centred at y -0.5, it runs from -5 to
            // 4, leaving the top strip where Pause and Achieve sit.
            Box(zone, 5.7f, 9f, "TouchController", 0);
            zone.AddComponent<TouchController>();
            // Placed at y -4.5, inside the lower edge of the touch zone.
            var banner = Obj("BannerCollider", null, 0, -4.5f, -5.5f);
            banner.AddComponent<OBTAVEL.ADS.BannerPannelCollider>();

            // Buttons sit in front of the touch zone (lower z).
            var buttons = Obj("Buttons", null, 0, 0, -6).transform;
            var menu = new GameObject("MenuController").AddComponent<MenuController>();
            // Same x and y as SpeedUpPx and SpeedDownPx. MenuController keeps these two objects
            // and the TouchPanel holding the steering buttons.
            menu.buttonSpeedUp = WorldButton("SpeedUp", buttons, ButtonController.Button.SpeedUp, 2.2f, -4.4f, 1f, 0.8f).gameObject;
            menu.buttonSpeedDown = WorldButton("SpeedDown", buttons, ButtonController.Button.SpeedDown, -2.2f, -4.4f, 1f, 0.8f).gameObject;
            menu.touchController = Obj("TouchPanel", buttons, 0, 0);
            // Both steering buttons are children of TouchPanel, so turning that one object on or
            // off covers both.
            MovingButton("Left", menu.touchController.transform, MovingDirection.Left, -1.4f);
            MovingButton("Right", menu.touchController.transform, MovingDirection.Right, 1.4f);
            // Kept so that Achievements can parent the new-hero ghost to it.
            var achieve_button = WorldButton("Achieve", buttons, ButtonController.Button.Achieve, -2.3f, 4.45f, 0.8f, 0.8f);
            WorldButton("Pause", buttons, ButtonController.Button.Pause, 2.3f, 4.45f, 0.8f, 0.8f);

            var hud = UiCanvas("HUD");
            var playground = new GameObject("PlaygroundController").AddComponent<PlaygroundController>();
            // The score is centred at x 360 near the top of the canvas, with the lives in a row
            // below it.
            playground.Score = UiText("Score", hud, "0 m", 360, 1210, 260, 60);
            playground.Lifes = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                // Lives at x 310, 360 and 410 (310 + 50 i), each 40 wide, leaving 10 between them.
                playground.Lifes.Add(UiText("Life" + i, hud, "\u2665", 310 + 50 * i, 1150, 40, 40).gameObject);
            }
            // Only the player is in this list when the scene is built.
            playground.ObjectsAll = new List<Transform> { player.transform };
            playground.music = Clip("GameMusic", 30);
            playground.sound_startGame = Clip("StartGame");
            playground.sound_Menu = Clip("Menu");

            // Panels wait off screen at x 15 until MyMenu moves them to 0.
            playground.menuPause = Panel("PausePanel", -6f);
            WorldText("Title", playground.menuPause.transform, "PAUSE", 0, 2.2f);
            WorldButton("Resume", playground.menuPause.transform, ButtonController.Button.Resume, 0, 0.8f, 2.4f, 1f, "Resume");
            WorldButton("Menu", playground.menuPause.transform, ButtonController.Button.Menu, 0, -0.6f, 2.4f, 1f, "Menu");
            WorldButton("Restart", playground.menuPause.transform, ButtonController.Button.Restart, 0, -2f, 2.4f, 1f, "Restart");

            playground.menuGameOver = Panel("GameOverPanel", -6.2f);
            var over = playground.menuGameOver.transform;
            // The four score texts start empty.
            playground.scoreLevelText = WorldText("ScoreLevel", over, "", 0, 2.8f);
            playground.scoreValueText = WorldText("ScoreValue", over, "", 0, 2.3f);
            playground.bestScoreText = WorldText("BestScore", over, "", 0, 1.8f);
            playground.bestValueScoreValueText = WorldText("BestValue", over, "", 0, 1.3f);
            // Game-over buttons step down 1.3 from y 0; Menu at -1.3 is the one OverMenuPx gives
            // in pixels.
            WorldButton("Restart", over, ButtonController.Button.Restart, 0, 0, 2.4f, 1f, "Restart");
            WorldButton("Menu", over, ButtonController.Button.Menu, 0, -1.3f, 2.4f, 1f, "Menu");
            WorldButton("Play", over, ButtonController.Button.Play, 0, -2.6f, 2.4f, 1f, "Play");

            playground.achievement = Achievements(achieve_button.transform);
        }

        /// <summary>
        /// A road tile prefab for one pool: inactive, parked out of sight.
        /// </summary>
        static GameObject Tile(int platform, Transform parent)
        {
            // platform indexes platform_roads, so it must be 0 to 6; any other value throws
            // IndexOutOfRangeException.
            var type = platform_roads[platform];
            // Parked at y -30 and inactive, so this object only serves as its pool's objectToPool.
            var tile = Obj("PlatformType" + platform, parent, 0, -30);
            tile.SetActive(false);
            var road = tile.AddComponent<RoadController>();
            road.currentRoadType = type;
            // All seven lists are made before the early returns, so none and bridge tiles end with
            // empty lists, not null ones.
            road.objList = new List<Transform>();
            road.objListAnim = new List<Transform>();
            road.line = new List<Transform>();
            road.lineCheking = new List<Transform>();
            road.trafficLight = new List<MyTrafficLight>();
            road.barrier = new List<MyBarrier>();
            road.bridge = new List<MyBridge>();
            SpriteObj("Asphalt", tile.transform, 0, MyConstants.markLenght / 2, RoadWidth, MyConstants.markLenght, 1);

            // A plain tile gets asphalt only.
            if (type == RoadController.RoadType.none)
            {
                return tile;
            }
            if (type == RoadController.RoadType.bridge)
            {
                // Always on (RoadController keeps it so): the deck joints, felt as paving. Not on
                // the Cars layer, so traffic does not brake for it.
                Box(tile, RoadWidth, 1f, "paving", 0, Crossing);
                SpriteObj("Bridge", tile.transform, 0, Crossing, RoadWidth + 1, 3f);
                return tile;
            }

            // The crossing: on only while the road is closed.
            string tag = type == RoadController.RoadType.train ? "train"
                : type == RoadController.RoadType.drawbridge ? "drawbridge" : "roadMarking";
            // 0.8 high at local y 3 and on the Cars layer, unlike the bridge's paving box.
            Box(tile, RoadWidth, 0.8f, tag, CarsLayer, Crossing);
            // Check sits 1.6 above the crossing, at local y 4.6, on the side a car moving along -y
            // reaches first; it is 2 high and on the Cars layer.
            road.check = Box(Obj("Check", tile.transform, 0, Crossing + 1.6f), RoadWidth, 2f, "check", CarsLayer);

            // Three lines when the pool index equals WorldMove.PlatformType.BigCrossroad,
            // otherwise two; lines - 1 is therefore never zero below.
            int lines = platform == (int)WorldMove.PlatformType.BigCrossroad ? 3 : 2;
            for (int i = 0; i < lines; i++)
            {
                // Spreads the lines evenly over 0.8 around the crossing: with two lines, y 2.6 and
                // 3.4; with three, 2.6, 3.0 and 3.4. 0.8f * i is a float before the division, so
                // nothing truncates.
                float y = Crossing - 0.4f + 0.8f * i / (lines - 1);
                // Each line is a start and end pair across the road at x ±2.4, added start first;
                // the check lines below use the same layout.
                road.line.Add(Obj("LineStart" + i, tile.transform, -RoadWidth / 2, y).transform);
                road.line.Add(Obj("LineEnd" + i, tile.transform, RoadWidth / 2, y).transform);
            }
            // Always two check lines, at 2.6 and 3.4, whatever the line count.
            for (int i = 0; i < 2; i++)
            {
                float y = Crossing - 0.4f + 0.8f * i;
                road.lineCheking.Add(Obj("CheckStart" + i, tile.transform, -RoadWidth / 2, y).transform);
                road.lineCheking.Add(Obj("CheckEnd" + i, tile.transform, RoadWidth / 2, y).transform);
            }

            // Crossing objects: pedestrians (Spine), cars, train wagons or boats.
            string crosser = type == RoadController.RoadType.crosswalk ? "Pedestrian"
                : type == RoadController.RoadType.train ? "Wagon"
                : type == RoadController.RoadType.drawbridge ? "Boat" : "CrossCar";
            // i <= lines makes one more crosser than there are lines: three on a two-line tile and
            // four on the big crossroad, all inactive at the crossing.
            for (int i = 0; i <= lines; i++)
            {
                var obj = SpriteObj(crosser + i, tile.transform, 0, Crossing, 0.8f, 0.5f, -0.1f).gameObject;
                if (type == RoadController.RoadType.crosswalk)
                {
                    // Only pedestrians get a child with a Spine SkeletonAnimation.
                    Obj("Skeleton", obj.transform, 0, 0).AddComponent<SkeletonAnimation>();
                }
                obj.SetActive(false);
                road.objList.Add(obj.transform);
            }

            // One light per side, placed diagonally: the left one at x -2.7 above the crossing (y
            // 3.8), the right one at 2.7 below it (y 2.2).
            road.trafficLight.Add(TrafficLight(tile.transform, -RoadWidth / 2 - 0.3f, Crossing + 0.8f));
            road.trafficLight.Add(TrafficLight(tile.transform, RoadWidth / 2 + 0.3f, Crossing - 0.8f));

            if (type == RoadController.RoadType.train || type == RoadController.RoadType.drawbridge)
            {
                // Barriers follow the same diagonal but closer: left at y 3.6, right at 2.4, on
                // the road edges at ±2.4.
                road.barrier.Add(Barrier(tile.transform, -RoadWidth / 2, Crossing + 0.6f));
                road.barrier.Add(Barrier(tile.transform, RoadWidth / 2, Crossing - 0.6f));
            }
            if (type == RoadController.RoadType.drawbridge)
            {
                // The deck gets an Animator and a MyBridge that holds its renderer; it is the only
                // entry in road.bridge.
                var bridge = SpriteObj("Drawbridge", tile.transform, 0, Crossing, RoadWidth, 1.5f);
                bridge.gameObject.AddComponent<Animator>();
                var my_bridge = bridge.gameObject.AddComponent<MyBridge>();
                my_bridge.spriteRenderer = bridge;
                road.bridge.Add(my_bridge);
                // The duck sits at the left light's x, 0.3 below the crossing. DuckController is
                // added before DuckIdleAnimation, which looks it up on each loop.
                var duck = SpriteObj("Duck", tile.transform, -RoadWidth / 2 - 0.3f, Crossing - 0.3f, 0.3f, 0.3f).gameObject;
                duck.AddComponent<DuckController>().Duck_Sound = Clip("Duck", 0.5f);
                duck.AddComponent<DuckIdleAnimation>();
            }
            return tile;
        }

        /// <summary>
        /// Three 0.2 lamps, 0.3 apart, top to bottom red, yellow, green; this order has to match
        /// lights_on and lights_off.
        /// </summary>
        static MyTrafficLight TrafficLight(Transform tile, float x, float y)
        {
            var go = Obj("TrafficLight", tile, x, y);
            var light = go.AddComponent<MyTrafficLight>();
            light.lights = new List<SpriteRenderer>
            {
                SpriteObj("Red", go.transform, 0, 0.3f, 0.2f, 0.2f),
                SpriteObj("Yellow", go.transform, 0, 0, 0.2f, 0.2f),
                SpriteObj("Green", go.transform, 0, -0.3f, 0.2f, 0.2f),
            };
            light.lightOn = lights_on;
            light.lightOff = lights_off;
            return light;
        }

        static MyBarrier Barrier(Transform tile, float x, float y)
        {
            var barrier = Obj("Barrier", tile, x, y).AddComponent<MyBarrier>();
            // The stick is a 2 by 0.15 sprite at the barrier's origin.
            barrier.stick = SpriteObj("Stick", barrier.transform, 0, 0, 2f, 0.15f).transform;
            return barrier;
        }

        static SmallBarrier SmallBarrierObj(Transform parent)
        {
            // A pooled obstacle with a 0.6 by 0.4 box tagged barrier on the Cars layer. It and its
            // burst effect both start inactive.
            var renderer = SpriteObj("SmallBarrier", parent, 0, 0, 1, 1);
            Box(renderer.gameObject, 0.6f, 0.4f, "barrier", CarsLayer);
            var barrier = renderer.gameObject.AddComponent<SmallBarrier>();
            barrier.spriteRenderer = renderer;
            barrier.destroyPartile = Particles("Burst", renderer.transform, 0.5f);
            barrier.destroyPartile.gameObject.SetActive(false);
            renderer.gameObject.SetActive(false);
            return barrier;
        }

        /// <summary>
        /// A traffic car (or the bot): inactive until TrafficController shows it. Its sight lines
        /// start outside its own box (0.45 by 0.9); ahead is -y.
        /// </summary>
        static CarController Car(string name, Transform parent)
        {
            // Starts at y 20, far above the screen's top edge at 5.
            var go = Obj(name, parent, 0, 20);
            Box(go, 0.45f, 0.9f, "barrierCar", CarsLayer);
            SpriteObj("Body", go.transform, 0, 0, 0.45f, 0.9f);
            var car = go.AddComponent<CarController>();
            car.shadow = SpriteObj("Shadow", go.transform, 0.05f, -0.05f, 0.45f, 0.9f, 0.01f).gameObject;
            var t = go.transform;
            // The front pair at x ±0.15 runs from -0.55 to -1.6. The box ends at -0.45, so each
            // starts 0.1 clear of the car.
            car.frontLeftSinghtStart = Obj("FrontLeftStart", t, -0.15f, -0.55f).transform;
            car.frontLeftSinghtEnd = Obj("FrontLeftEnd", t, -0.15f, -1.6f).transform;
            car.frontRightSinghtStart = Obj("FrontRightStart", t, 0.15f, -0.55f).transform;
            car.frontRightSinghtEnd = Obj("FrontRightEnd", t, 0.15f, -1.6f).transform;
            // The middle pair slants out and ahead, from (±0.3, -0.3), just outside the 0.225 half
            // width, to (±1, -1.4).
            car.middleLeftSinghtStart = Obj("MiddleLeftStart", t, -0.3f, -0.3f).transform;
            car.middleLeftSinghtEnd = Obj("MiddleLeftEnd", t, -1f, -1.4f).transform;
            car.middleRightSinghtStart = Obj("MiddleRightStart", t, 0.3f, -0.3f).transform;
            car.middleRightSinghtEnd = Obj("MiddleRightEnd", t, 1f, -1.4f).transform;
            // The side pair at x ±1.14 runs from 0.6 behind the centre to 0.6 ahead.
            car.leftSinghtStart = Obj("LeftStart", t, -1.14f, 0.6f).transform;
            car.leftSinghtEnd = Obj("LeftEnd", t, -1.14f, -0.6f).transform;
            car.rightSinghtStart = Obj("RightStart", t, 1.14f, 0.6f).transform;
            car.rightSinghtEnd = Obj("RightEnd", t, 1.14f, -0.6f).transform;
            // A short stop ray from -0.5 to -0.9, starting 0.05 past the front of the box.
            car.StopStart = Obj("StopStart", t, 0, -0.5f).transform;
            car.StopEnd = Obj("StopEnd", t, 0, -0.9f).transform;
            // Two rays 0.2 apart that reach 2 units ahead, to -2.5.
            car.SinghtStart1 = Obj("SightStart1", t, -0.1f, -0.5f).transform;
            car.SinghtEnd1 = Obj("SightEnd1", t, -0.1f, -2.5f).transform;
            car.SinghtStart2 = Obj("SightStart2", t, 0.1f, -0.5f).transform;
            car.SinghtEnd2 = Obj("SightEnd2", t, 0.1f, -2.5f).transform;
            go.SetActive(false);
            return car;
        }

        static PlayerController Player()
        {
            // Built active, at x MyConstants.line[2] and y 0.2.
            var go = Obj("Player", null, MyConstants.line[2], 0.2f);
            Box(go, 0.45f, 0.9f, "Player", CarsLayer);
            // The only Rigidbody2D added in this scene.
            go.AddComponent<Rigidbody2D>();
            var shadow = SpriteObj("Shadow", go.transform, 0.05f, -0.05f, 0.45f, 0.9f, 0.01f);
            // The shadow is tagged playerShadow; the body is a separate child with the Animator.
            shadow.gameObject.tag = "playerShadow";
            var body = SpriteObj("Body", go.transform, 0, 0, 0.45f, 0.9f);
            body.gameObject.AddComponent<Animator>();
            var player = go.AddComponent<PlayerController>();
            player.starsObject = SpriteObj("Stars", go.transform, 0, 0.5f, 0.5f, 0.3f).gameObject;
            player.sound_jump = Clip("Jump");
            player.sound_accident = Clip("Accident");
            player.sound_puddle = Clip("Puddle");
            return player;
        }

        static void MovingButton(string name, Transform parent, MovingDirection direction, float x)
        {
            // The sprite is 1 by 1 at y -3.2, but InputManager hits the 2.6 by 1.4 box on
            // TouchLayer. At x ±1.4, the two boxes leave a 0.2 gap in the middle if centred.
            var renderer = SpriteObj(name, parent, x, -3.2f, 1, 1, -1);
            Box(renderer.gameObject, 2.6f, 1.4f, "Untagged", TouchLayer);
            renderer.gameObject.AddComponent<MovingControl>().direction = direction;
        }

        static MyMenu Panel(string name, float z)
        {
            // Placed at x 15, well right of the 5.6-wide screen; each caller sets z to order the
            // overlays.
            var panel = Obj(name, null, 15, 0, z);
            SpriteObj("Background", panel.transform, 0, 0, 4.4f, 7f);
            return panel.AddComponent<MyMenu>();
        }

        /// <summary>
        /// The achievements panel, scaled to nothing until shown. The new-hero ghost flies into
        /// the Achieve button.
        /// </summary>
        static MyAchievement Achievements(Transform achieve_button)
        {
            var go = Obj("Achievements", null, 0, 0, -6.5f);
            // Scale zero hides the panel and its children without deactivating them, so
            // MyAchievement keeps running.
            go.transform.localScale = Vector3.zero;
            var achievement = go.AddComponent<MyAchievement>();
            achievement.table = SpriteObj("Table", go.transform, 0, 0, 4.4f, 6f).gameObject;
            WorldText("Title", go.transform, "ACHIEVEMENTS", 0, 2.4f);
            WorldText("Hint", go.transform, "Tap to continue", 0, -2.4f);
            const int heroes = 4;
            // Three parallel arrays of length heroes; index i in each refers to the same hero.
            achievement.cuurrentHeroes = new SpriteRenderer[heroes];
            achievement.heroesGrey = new Sprite[heroes];
            achievement.heroesColor = new Sprite[heroes];
            for (int i = 0; i < heroes; i++)
            {
                achievement.heroesGrey[i] = Blank("HeroGrey" + i);
                achievement.heroesColor[i] = Blank("HeroColor" + i);
                // Heroes at x -1.5, -0.5, 0.5 and 1.5 (-1.5 + i), each starting with its grey
                // sprite.
                achievement.cuurrentHeroes[i] = SpriteObj("Hero" + i, go.transform, -1.5f + i, 0.5f, 0.8f, 0.8f, -0.1f);
                achievement.cuurrentHeroes[i].sprite = achievement.heroesGrey[i];
            }
            // A child of the Achieve button, 4 units to its right, with no sprite, so nothing
            // shows until one is set.
            var ghost = SpriteObj("FriendGhost", achieve_button, 4f, 0, 1, 1, -0.1f);
            ghost.sprite = null;
            achievement.friendGhost = ghost.gameObject;
            return achievement;
        }
    }

    /// <summary>
    /// The duck's idle animation: like the event on its clip, it calls PlayIdleSound once a loop.
    /// As an animator that culls off screen, it runs only while the duck is in view.
    /// </summary>
    public class DuckIdleAnimation : MonoBehaviour
    {
        /// <summary>
        /// Seconds per idle loop; one sound plays per loop.
        /// </summary>
        const float LoopLength = 2f;
        float time;

        void Update()
        {
            // While the duck is off screen, time stops counting but keeps its value, so the loop
            // resumes where it left off.
            if (transform.position.y < GetScreen.bottom || transform.position.y > GetScreen.top)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= LoopLength)
            {
                // Subtracting keeps the overshoot, so 2.03 leaves 0.03 and loops don't drift. A
                // single long frame still plays at most one sound, and the remainder carries to
                // the next frame.
                time -= LoopLength;
                GetComponent<DuckController>().PlayIdleSound();
            }
        }
    }
}
