// The host's part of Unity: builds each scene's objects in code (scenes are not written as
// files), with the names, tags and fields that the scripts read. The cameras look along +z from
// z = -20, so a tap at (X, Y) lands on what stands at x = X, y = Y.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine.Examples;
using SELRIRIO;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Scenes
{
    /// <summary>
    /// The lobby cat's material; its texture is the skin.
    /// </summary>
    public static Material CatSkin;

    /// <summary>
    /// The number given with each builder is its level number; Program calls this before
    /// Player.Load(0), so Splash opens the run, and Program.Show reads CatSkin only when
    /// loadedLevel is 2, the number given to Lobby.
    /// </summary>
    public static void Register()
    {
        Player.AddScene(0, Splash);
        Player.AddScene(1, Launch);
        Player.AddScene(2, Lobby);
        Player.AddScene(3, Collect);
        Player.AddScene(4, Runner);
    }

    /// <summary>
    /// The parent is set before the position, which is then given as a world position through
    /// transform.position; the active flag comes last.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        Text label = Make(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The physics stub treats this as an axis-aligned box of this size centred on the object,
    /// ignoring rotation. A solid box refuses a Rigidbody step that would sink into it; a trigger
    /// blocks nothing and only raises OnTriggerEnter and OnTriggerExit.
    /// </summary>
    static GameObject Box(GameObject go, float x, float y, float z, bool trigger = false)
    {
        Collider box = go.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// A prefab: an inactive object kept aside.
    /// </summary>
    static GameObject Effect(string name)
    {
        GameObject fx = Make(name, active: false);
        fx.AddComponent<AutoDestroy>();
        return fx;
    }

    /// <summary>
    /// A clip is only a name, which AudioSource.PlayOneShot prints after "plays", so Clip("tap")
    /// shows up as "... plays tap".
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void Camera()
    {
        // Looking along +z from z = -20, a tap at (0, 0.5) becomes a ray from (0, 0.5, -20). It
        // enters the Cat box (z from -0.5 to 0.5) at distance 19.5, before anything farther along
        // +z.
        GameObject camera = Make("Main Camera", 0f, 0f, -20f);
        // Camera.main finds the camera by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void Floor(float width, float depth) => Box(Make("Floor", 0f, -0.5f, 0f), width, 1f, depth);

    static GameObject Cat()
    {
        // The floor box spans y from -1 to 0, so this 1-unit box rests on it. Each frame gravity
        // gives it velocity (0, -0.1962, 0). The next step would leave its centre 0.996 above the
        // floor's centre, under the 1.0 needed to stay clear, so the step is refused, the velocity
        // resets and the cat stays at y = 0.5.
        GameObject cat = Box(Make("Cat", 0f, 0.5f, 0f), 1f, 1f, 1f);
        cat.tag = "Player";
        cat.AddComponent<Rigidbody>();
        cat.AddComponent<Animator>();
        return cat;
    }

    static void Splash()
    {
        // Level 0 has no camera. Besides AutoLoad, every object hangs under Managers, and the four
        // screens and VideoOffer start inactive.
        Make("AutoLoad").AddComponent<AutoLoad>();
        GameObject managers = Make("Managers");
        managers.AddComponent<DontDestroy_OnLOad>();
        Loading_Manager loader = managers.AddComponent<Loading_Manager>();
        loader.Loading_Screen = Make("Loading_Screen", parent: managers, active: false);
        loader.Black_Screen = Make("Black_Screen", parent: managers, active: false);
        loader.Button_Screen = Make("Button_Screen", parent: managers, active: false);
        loader.Button_ScreenMain = Make("Button_ScreenMain", parent: managers, active: false);
        managers.AddComponent<Ad>();
        managers.AddComponent<UnityAdsControl>().UIControl = Make("VideoOffer", parent: managers, active: false);
    }

    static void Launch()
    {
        Camera();
        Make("NavigationManager").AddComponent<NavigationManager>().uiLoading = Make("LoadingPanel", active: false);
        GameObject promo = Make("Promo");
        promo.AddComponent<CanvasGroup>();
        Label("PromoText", "", promo);
        // PromoImage starts with no texture, so Program.Show prints "texture" with nothing after
        // it until one is assigned.
        Make("PromoImage", parent: promo).AddComponent<RawImage>();
        promo.AddComponent<CrossPromo>();
    }

    static Transform Spot(string name, string tag, float x, float z)
    {
        // A solid box standing on the floor (y from 0 to 1). A Rigidbody step into it is refused,
        // though MovePosition sets positions without that check.
        GameObject spot = Box(Make(name, x, 0.5f, z), 1.5f, 1f, 1.5f);
        spot.tag = tag;
        return spot.transform;
    }

    static void Lobby()
    {
        Camera();
        Floor(40f, 40f);
        GameObject cat = Cat();
        CatCommands commands = cat.AddComponent<CatCommands>();
        commands.mAnimation = cat.GetComponent<Animator>();
        // Seen from the camera, a tap at (6, 0.5) lands on the Bowl, one at (-6, 0.5) on the Bed,
        // and one at (0, 0.5) on the Cat, which stands in front of the StartSpot at z = 10.
        commands.foodContainerPosition = Spot("Bowl", "FoodCon", 6f, 6f);
        commands.sleepPosition = Spot("Bed", "SleepCon", -6f, 6f);
        commands.startingPosition = Spot("StartSpot", "StartCon", 0f, 10f);

        GameObject mainPanel = Make("MainPanel");
        // Inactive panels keep themselves and their children, such as StoreStars and UnlockLabel,
        // out of Program.Show until they are switched on.
        GameObject store = Make("StorePanel", active: false);
        GameObject storeItem = Make("StoreItemPanel", active: false);
        MMainManager main = Make("MainManager").AddComponent<MMainManager>();
        main.starsLabel = new[] { Label("Stars", "0", mainPanel), Label("StoreStars", "0", store) };
        main.sliderHappiness = Make("Happiness", parent: mainPanel).AddComponent<Slider>();
        main.sliderHunger = Make("Hunger", parent: mainPanel).AddComponent<Slider>();
        main.sliderEnergy = Make("Energy", parent: mainPanel).AddComponent<Slider>();
        main.giftSpawnPosition = Make("GiftSpawn", 0f, 3f, -2f).transform;
        GameObject gift = Box(Make("Gift", active: false), 1f, 1f, 1f);
        gift.tag = "ScratchCon";
        MMainGiftScratch scratch = gift.AddComponent<MMainGiftScratch>();
        scratch.mAnimator = gift.AddComponent<Animator>();
        scratch.mAudioSource = gift.AddComponent<AudioSource>();
        scratch.scratchClip = Clip("scratch");
        scratch.scratchFXPrefab = Effect("ScratchFX");
        scratch.hudTextPrefab = Effect("HudText");
        scratch.hudTextPrefab.AddComponent<RectTransform>();
        scratch.hudTextPrefab.AddComponent<Text>().text = "+1";
        main.giftPrefab = gift;
        Make("HUD").AddComponent<HudRootCon>();

        MPoopManager poops = Make("PoopManager").AddComponent<MPoopManager>();
        // Five spots, one every 4 units from x = -8 to 8, at y = 0.25 and z = -10, between the
        // camera and the cat.
        poops.poopSpawnPositions = Enumerable.Range(0, 5).Select(i => Make("PoopSpot" + i, -8f + 4f * i, 0.25f, -10f).transform).ToArray();
        poops.poopPrefab = Box(Make("Poop", active: false), 1f, 0.5f, 1f);
        poops.poopPrefab.tag = "PoopCon";
        poops.poopPrefab.AddComponent<MPoop>().poopPickUpFX = Effect("PoopFX");
        poops.mAudioSource = poops.gameObject.AddComponent<AudioSource>();
        poops.tapSFX = Clip("tap");

        MFurnitureManager furniture = Make("FurnitureManager").AddComponent<MFurnitureManager>();
        furniture.propItems = Enumerable.Range(0, 4).Select(i => Make("Prop" + i)).ToArray();
        // Four button images, white by default, go in MainPanel, and each gets a "500" price label
        // under it, matched to a prop by index.
        furniture.buttonImage = Enumerable.Range(0, 4).Select(i => Make("PropButton" + i, parent: mainPanel).AddComponent<Image>()).ToArray();
        furniture.propLabels = furniture.buttonImage.Select((b, i) => Label("PropPrice" + i, "500", b.gameObject)).ToArray();
        furniture.mAudioSource = furniture.gameObject.AddComponent<AudioSource>();
        furniture.purchaseClip = Clip("purchase");
        furniture.insufficientClip = Clip("insufficient");

        MSkinManager skins = Make("SkinManager").AddComponent<MSkinManager>();
        skins.uiMain = mainPanel;
        skins.uiStore = store;
        skins.uiStoreItem = storeItem;
        // The chained assignment makes CatSkin the same Material that MSkinManager holds, so
        // Program.Show prints whatever texture is set on it. It starts with none.
        skins.mMaterial = CatSkin = new Material { name = "CatSkin" };
        skins.mTextures = Enumerable.Range(0, 3).Select(i => new Texture { name = "skin" + i }).ToArray();
        skins.unlockButtonLabel = Label("UnlockLabel", "", storeItem);

        Make("ButtonProxy").AddComponent<MButtonProxy>();
        Make("NavigationManager").AddComponent<NavigationManager>();
    }

    static void Collect()
    {
        Camera();
        Floor(40f, 40f);
        GameObject cat = Cat();
        CatMovement movement = cat.AddComponent<CatMovement>();
        movement.mAnimation = cat.GetComponent<Animator>();
        // While the pointer is held, the Joystick stub gives (pointer - (100, 100)) / 100, clamped
        // to -1..1: a hold at (150, 100) gives 0.5 and 0. The floor ends at x = 20, so holds near
        // x = 100 hit no collider.
        movement.mJoystick = Make("Joystick", 100f, 100f).AddComponent<Joystick>();

        MPatternManager pattern = Make("PatternManager").AddComponent<MPatternManager>();
        // The field is private, so it is read by reflection and filled in place. It must already
        // hold a List<Transform>, or the cast or AddRange throws.
        var spots = (List<Transform>)typeof(MPatternManager).GetField("spawnPositions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pattern);
        spots.AddRange(Enumerable.Range(0, 8).Select(i => Make("SpawnSpot" + i, 0f, 0.5f, 2f + 1.5f * i).transform));
        // As a trigger, a collectible lets the cat pass through, and both objects get
        // OnTriggerEnter.
        pattern.collectiblePrefab = Box(Make("Collectible", active: false), 1f, 1f, 1f, true);
        pattern.collectiblePrefab.AddComponent<MPickupItem>().pickupPrefab = Effect("PickupFX");
        pattern.spawnPrefab = Effect("SpawnFX");

        // The 1-unit cat overlaps this 2 × 2 zone once its centre is within 1.5 of it on x and z,
        // for example at z between -6.5 and -3.5. The director starts Paused, so Program.Show
        // reports "timeline Paused" until Play is called.
        GameObject zone = Box(Make("TimelineZone", 0f, 0.5f, -5f), 2f, 1f, 2f, true);
        zone.AddComponent<PlayableDirector>();
        zone.AddComponent<ActivateTimeline>();

        M1GameManager game = Make("GameManager").AddComponent<M1GameManager>();
        game.patternManager = pattern;
        game.scoreLabel = Label("Score", "0");
        game.timerLabel = Label("Timer", "60");
        game.UISummary = Make("UISummary", active: false);
        game.summaryLabel = Label("Summary", "", game.UISummary);
        Make("NavigationManager").AddComponent<NavigationManager>();
    }

    static void Runner()
    {
        Camera();
        Floor(200f, 4f);
        GameObject cat = Cat();
        CatRunnerMovement runner = cat.AddComponent<CatRunnerMovement>();
        runner.mAnimation = cat.GetComponent<Animator>();
        runner.jumpVelocity = 5f;
        runner.mAudioSource = cat.AddComponent<AudioSource>();
        runner.jumpClilp = Clip("jump");

        RunnerGameManager game = Make("RunnerGameManager").AddComponent<RunnerGameManager>();
        game.distanceText = Label("Distance", "0");
        game.pointsText = Label("Points", "0");
        game.UIGameEnd = Make("UIGameEnd", active: false);
        game.summaryLabel = Label("Summary", "", game.UIGameEnd);
        game.catMovement = runner;

        // The Star child sits 6 units above its obstacle and is inactive itself, so it stays
        // hidden on an active obstacle until something activates it.
        GameObject obstacle = Box(Make("Obstacle", 0f, 0.5f, 0f, active: false), 1f, 1f, 1f, true);
        GameObject star = Box(Make("Star", 0f, 6.5f, 0f, obstacle, false), 1f, 1f, 1f, true);
        star.AddComponent<MStartPoints>().pickupPrefab = Effect("StarFX");
        obstacle.AddComponent<GiftObstacles>().powerUp = star;
        GameObject spawner = Make("RunnerSpawner", 20f, 0.5f, 0f);
        // In the quaternion stub, Euler(0, -90, 0) maps (0, 0, 1) to (-1, 0, 0), so the spawner at
        // x = 20 faces the cat at the origin.
        spawner.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        spawner.AddComponent<RunnerSpawner>().obstaclePrefab = obstacle;
        for (int i = 0; i < 2; i++)
        {
            Make("Scenery" + i, 50f * i, 0f, 5f).AddComponent<EnvMover>().transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        }
        Make("NavigationManager").AddComponent<NavigationManager>();
    }
}
