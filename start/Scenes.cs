// The game's scenes, built in code as the engine builds them from scene files: objects, components,
// public fields, parents, layers, tags, colliders, and buttons wired to the scenes' handlers.
// Art and audio are blank placeholders.
using CnControls;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Scenes are built in code when the engine loads them; builders create objects only through Obj,
/// and the extension helpers (At, Off, Layer, C, Box) return their object so one object is set up
/// in a single chained expression.
/// </summary>
public static class Scenes
{
    // Every object the builders made, so the host can find inactive ones by name.
    public static readonly List<GameObject> Made = new();

    // The world position the GamePlay scene is built around (the game's own coordinates).
    public static readonly Vector3 Origin = new(600f, 28.846f, 1170f);

    /// <summary>
    /// The local Add wrapper raises Loads before each builder runs, so the host sees a new load
    /// even when the same scene is loaded again.
    /// </summary>
    public static void Register(string adServerUrl)
    {
        void Add(string name, Action build) => Engine.RegisterScene(name, () =>
        {
            Loads++;
            build();
        });
        // These names are the ones SceneManager.LoadScene and the host's --scene argument accept;
        // "Menu" is the host's default first scene.
        Add("Menu", () => Menu(adServerUrl));
        Add("MainSelection", () => MainSelection(adServerUrl));
        Add("GunSelection", () => GunSelection(adServerUrl));
        Add("GamePlay", () => GamePlay(adServerUrl));
        Add("AdTest", () => AdTest(adServerUrl));
    }

    // How many scenes have been built (a reload of the same scene counts too).
    public static int Loads { get; private set; }

    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        // Objects from earlier loads that the engine has destroyed compare false and are pruned
        // here, so Made keeps only live objects and the host's Find never matches a stale one.
        Made.RemoveAll(g => !g);
        var g = new GameObject(name, components);
        if (parent)
            g.transform.SetParent(parent, false);
        Made.Add(g);
        return g;
    }

    static GameObject At(this GameObject g, float x, float y, float z)
    {
        // For a root object this is also its world position; for a child it is relative to the
        // parent.
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Off(this GameObject g)
    {
        // Only the object's own flag is cleared; its children keep theirs and wake with it once it
        // is activated.
        g.SetActive(false);
        return g;
    }

    static GameObject Layer(this GameObject g, int layer, string tag = "Untagged")
    {
        g.layer = layer;
        // The tag defaults to "Untagged" when none is passed.
        g.tag = tag;
        return g;
    }

    /// <summary>
    /// Returns null when the component is missing.
    /// </summary>
    static T C<T>(this GameObject g) => g.GetComponent<T>();

    // A button wired by pointer triggers: down runs on press, up on release.
    static void Press(this GameObject g, Action down, Action up)
    {
        // An object given Press carries an EventTrigger, which is what the host's hold and release
        // commands check for before falling back to virtual buttons.
        var t = g.AddComponent<EventTrigger>();
        foreach (var (id, call) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
        {
            var e = new EventTrigger.Entry { eventID = id };
            // foreach gives each pass its own call variable, so the down entry runs down and the
            // up entry runs up.
            e.callback.AddListener(() => call());
            t.triggers.Add(e);
        }
    }

    static GameObject Btn(string name, Transform parent, Action onClick)
    {
        // A null onClick leaves the Button with no listeners, for buttons driven by Press triggers
        // or by other components.
        var g = Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
        if (onClick != null)
            g.C<Button>().onClick.AddListener(() => onClick());
        return g;
    }

    // An on-screen button of the virtual input: pressed for the next frame, as a tap.
    static Action Virtual(string button) => () =>
    {
        CrossPlatformInputManager.SetButtonDown(button);
        // The release is queued with Engine.Post instead of made here, so code reading input after
        // the click still finds the button down.
        Engine.Post(() => CrossPlatformInputManager.SetButtonUp(button));
    };

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent, typeof(Text)).C<Text>();
        t.text = text;
        return t;
    }

    static Slider Bar(string name, Transform parent, float value)
    {
        // Health bars are built with their owner's starting health: 10 for robots, 100 for
        // soldiers and the player bar.
        var s = Obj(name, parent, typeof(Slider)).C<Slider>();
        s.value = value;
        return s;
    }

    /// <summary>
    /// A blank clip of the given length in seconds, 0.5 unless stated.
    /// </summary>
    static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

    static T Box<T>(this GameObject g, Vector3 center, Vector3 size, bool trigger = false) where T : Collider
    {
        // One size vector serves every shape: a box uses all three axes, a sphere takes size.x as
        // radius, a capsule size.x as radius and size.y as height. A capsule with center y 0.9 and
        // size (0.4, 1.8, 0) spans y 0 to 1.8, its base at the object's origin.
        var c = g.AddComponent<T>();
        // Colliders are solid unless trigger is true, as for pickups, melee boxes, water and the
        // heli's trigger child.
        c.isTrigger = trigger;
        if (c is BoxCollider b)
            (b.center, b.size) = (center, size);
        if (c is SphereCollider s)
            (s.center, s.radius) = (center, size.x);
        if (c is CapsuleCollider k)
            (k.center, k.radius, k.height) = (center, size.x, size.y);
        return c;
    }

    /// <summary>
    /// Menu, GunSelection and GamePlay each make a DataHolder; MainSelection and AdTest make none.
    /// </summary>
    static void DataHolder() => Obj("DataHolder", null, typeof(DataHolderScript));

    // The ad SDK's object, in every scene (it keeps itself across loads): placements 0 = AdTest, 1 = gun shop next, 2 = pause.
    static ObveRia AdObjects(string url)
    {
        // The three ad components share one root object, and listenerObjectName below is set to
        // this same name.
        var g = Obj("ObveRiaListener", null, typeof(ObveRia), typeof(ObveRiaListener), typeof(NetworkLayer));
        // The address comes from Register, so the client talks to the host's local ad server.
        g.C<NetworkLayer>().serverUrl = url;
        var o = g.C<ObveRia>();
        o.listenerObjectName = "ObveRiaListener";
        o.bundleIdentifier = "com.example.game";
        o.isRTB = true;
        // Array order is the placement index; AdTest changes entries 0 and 2 by that index.
        o.scenes = new[]
        {
            Placement(PlaceholderName.AdTest, true, AdNetworkNameInterstitial.OBVERIA, AdNetworkNameInterstitial.APPLOVININTERSTITIAL, AdNetworkNameInterstitial.STARTAPPINTERSTITIAL),
            Placement(PlaceholderName.GunShopNext, false, AdNetworkNameInterstitial.REVMOBFULLSCREEN, AdNetworkNameInterstitial.APPLOVININTERSTITIAL),
            Placement(PlaceholderName.Pause, false, AdNetworkNameInterstitial.ADCOLONY, AdNetworkNameInterstitial.STARTAPPINTERSTITIAL),
        };
        // An InAppController is made alongside in every scene that calls AdObjects.
        Obj("InAppController", null, typeof(GSF_InAppController));
        return o;
    }

    static CAScene Placement(PlaceholderName name, bool banner, params AdNetworkNameInterstitial[] list)
    {
        // Only AdTest's placement passes true; a disabled banner gets the NONE type rather than a
        // network.
        var s = new CAScene { placeholderName = name };
        s.bannerDetails.enabled = banner;
        s.bannerDetails.adType = banner ? AdNetworkNameBanner.ADMOBBANNER : AdNetworkNameBanner.NONE;
        // The interstitial list keeps the order given in the call.
        s.interstitialAndVideoDetails.networkList = list;
        // Every placement gets the same two rewarded-video networks in the same order.
        s.rewardedVideoDetails.networkList = new[] { AdNetworkNameRewardedVideo.APPLOVINREWARDEDVIDEO, AdNetworkNameRewardedVideo.ADCOLONYREWARDEDVIDEO };
        return s;
    }

    static void Menu(string url)
    {
        // The DataHolder and ad objects exist before MainMenu is made.
        DataHolder();
        AdObjects(url);
        var mm = Obj("MainMenu", null, typeof(AudioSource), typeof(MainMenu)).C<MainMenu>();
        mm.clickSound = Clip("click", 0.2f);
        var canvas = Obj("MenuCanvas", null, typeof(Canvas)).transform;
        mm.menuPanel = Obj("MenuPanel", canvas);
        var panel = mm.menuPanel.transform;
        // Each button calls the MainMenu method passed in: clicking BtnPlay runs mm.PlayButton.
        Btn("BtnPlay", panel, mm.PlayButton);
        Btn("BtnMoreGames", panel, mm.MoreGamesButton);
        Btn("BtnRateUs", panel, mm.RateUsButton);
        Btn("BtnQuit", panel, mm.QuitGame);
        mm.removeAddButton = Btn("BtnRemoveAds", panel, mm.RemoveAdsButton);
        // Only the remove-ads button gets GoldButtonAnima.
        mm.removeAddButton.AddComponent<GoldButtonAnima>();
        // Welcome reward, daily bonus and loading dialog start inactive; the daily bonus object
        // also carries the DailyBonus component handed to MainMenu.
        mm.welcomeReward = Obj("WelcomeReward", canvas).Off();
        mm.dailyBonus = Obj("DailyBonus", canvas, typeof(DailyBonus)).Off().C<DailyBonus>();
        mm.LoadingDailog = Obj("LoadingDialog", canvas).Off().transform;
        mm.LoadingFiller = Obj("LoadingFiller", mm.LoadingDailog, typeof(Image)).C<Image>();
        // The loading filler starts empty.
        mm.LoadingFiller.fillAmount = 0;
    }

    static void MainSelection(string url)
    {
        // No DataHolder is made in this scene.
        AdObjects(url);
        var ls = Obj("LevelSelection", null, typeof(AudioSource), typeof(LevelSelectionManager)).C<LevelSelectionManager>();
        ls._audioClip = new[] { Clip("click", 0.2f) };
        var canvas = Obj("SelectionCanvas", null, typeof(Canvas)).transform;
        ls.levelbtns = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            // The for variable i is shared by all the lambdas, so each pass copies its chapter
            // number: without the copy every button would see i's final value. BtnLevel3 calls
            // SelectChapter(3).
            int chapter = i + 1;
            var b = Btn("BtnLevel" + chapter, canvas, () => ls.SelectChapter(chapter));
            // Level buttons are built with the Button disabled and a Lock child; levelbtns lists
            // them in chapter order, index 0 for chapter 1.
            b.C<Button>().enabled = false;
            Obj("Lock" + chapter, b.transform);
            ls.levelbtns[i] = b.C<Button>();
        }
        Btn("BtnBack", canvas, ls.GoBack);
        // The loading dialog starts inactive.
        ls.LoadingDialog = Obj("LoadingDialog", canvas).Off().transform;
    }

    static void GunSelection(string url)
    {
        DataHolder();
        AdObjects(url);
        var rm = Obj("RefreshMgr", null, typeof(RefreshMgr)).C<RefreshMgr>();
        (rm.resetTimesDay, rm.refreshTimeMinutes, rm.totalTimes) = (1, 5, 3);
        // The shop object carries an AudioSource beside GunSelection.
        var gs = Obj("GunSelection", null, typeof(AudioSource), typeof(GunSelection)).C<GunSelection>();
        var canvas = Obj("ShopCanvas", null, typeof(Canvas)).transform;
        gs.Canvas = canvas.gameObject;
        gs.clickSound = Clip("click", 0.2f);
        // names and picks are parallel arrays: index i gives the gun object, its button, icon,
        // highlight and the handler the button calls, so index 5 builds GunRPG and BtnRPG wired to
        // gs.rpg.
        string[] names = { "Pistol", "M16", "SMG", "AR15", "Minigun", "RPG" };
        Action[] picks = { gs.pistol, gs.m16, gs.smg, gs.ar15, gs.minigun, gs.rpg };
        gs.Guns = new GameObject[6];
        gs.selectedBar = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Gun objects are root objects and start inactive.
            gs.Guns[i] = Obj("Gun" + names[i], null).Off();
            var b = Btn("Btn" + names[i], canvas, picks[i]);
            Obj("Icon" + names[i], b.transform);
            // Each highlight is an inactive child of its button, stored in selectedBar at the
            // gun's index.
            gs.selectedBar[i] = Obj("Highlight" + names[i], b.transform).Off();
        }
        gs.btnNext = Btn("BtnNext", canvas, gs.next);
        gs.btnBuy = Btn("BtnBuy", canvas, gs.btn_buy);
        gs.btnTry = Btn("BtnTry", canvas, gs.TryByAd);
        // The try-by-ad button also gets GoldButtonAnima.
        gs.btnTry.AddComponent<GoldButtonAnima>();
        Btn("BtnBack", canvas, gs.back);
        gs.locked = Obj("Locked", canvas);
        gs.rate_bar = Obj("RateBar", canvas);
        // The price label sits under RateBar, so deactivating rate_bar hides it too.
        gs.car_rates = Label("GunPrice", gs.rate_bar.transform);
        gs.TotalCoins = Label("TotalCoins", canvas);
        gs.remianTimes = Label("RemainTimes", canvas);
        // The unable and success panels and the loading dialog start inactive.
        gs.unAableToPurchase = Obj("UnablePanel", canvas).Off();
        gs.purchasesccessfully = Obj("SuccessPanel", canvas).Off();
        gs.LoadingDailog = Obj("LoadingDialog", canvas).Off().transform;
        gs.LoadingFiller = Obj("LoadingFiller", gs.LoadingDailog, typeof(Image)).C<Image>();
    }

    static void AdTest(string url)
    {
        // Unlike the Menu's: each placement's own list, no consent, pause skips its first show, a native ad.
        var o = AdObjects(url);
        (o.isRTB, o.userConsent, o.scenes[2].interstitialAndVideoDetails.skipFirst) = (false, false, true);
        // Only placement 0 gets a native ad.
        o.scenes[0].nativeDetails = new CANativeDetails { enabled = true, adType = AdNetworkName.ADMOBNATIVE };
        var t = Obj("AdTest", null, typeof(AdTest)).C<AdTest>();
        var canvas = Obj("AdTestCanvas", null, typeof(Canvas)).transform;
        // Buttons show placements 0 and 1; placement 2 has no button here.
        Btn("BtnShowAd0", canvas, () => t.ShowAd(0));
        Btn("BtnShowAd1", canvas, () => t.ShowAd(1));
        Btn("BtnShowBanner", canvas, t.ShowBanner);
        Btn("BtnHideBanner", canvas, t.HideBanner);
        Btn("BtnRemoveAds", canvas, t.RemoveAds);
        Btn("BtnRestore", canvas, t.Restore);
    }

    static void GamePlay(string url)
    {
        // Made first, so its Start switches the gameplay objects off before theirs run.
        var intro = Obj("IntroAnimation", null, typeof(IntroAnimation)).C<IntroAnimation>();
        // DataHolder and ad objects come after the intro object.
        DataHolder();
        AdObjects(url);
        Vector3 o = Origin;
        // Root makes a root object at Origin's height, offset by x and z: Root("Water", 0, -30)
        // lands at (600, 28.846, 1140).
        GameObject Root(string name, float x = 0, float z = 0, params Type[] cs) => Obj(name, null, cs).At(o.x + x, o.y, o.z + z);

        // Prefabs: active objects under an inactive holder, so only their copies run.
        var pre = Obj("Prefabs", null).Off().transform;
        // Effects are children of the inactive Prefabs holder, so they stay dormant while scripts
        // hold references to them.
        GameObject Fx(string name) => Obj(name, pre, typeof(ParticleSystem), typeof(AudioSource));
        var blastFx = Fx("BlastFx");
        var ragdoll = Obj("Ragdoll", pre, typeof(Animator));
        var cash = Obj("CashPickup", pre);
        // The cash pickup is a unit trigger box resting on its origin.
        cash.Box<BoxCollider>(new Vector3(0, 0.5f, 0), Vector3.one, true);
        var missile = Obj("Missile", pre, typeof(Rigidbody));
        GameObject Bullet(string name)
        {
            var g = Obj(name, pre, typeof(Rigidbody), typeof(MoverBullet));
            // Bullets collide as a sphere of radius 0.1 at their center.
            g.Box<SphereCollider>(Vector3.zero, new Vector3(0.1f, 0, 0));
            (g.C<MoverBullet>().Lifetime, g.C<MoverBullet>().collisionEffect) = (2, blastFx);
            // Gravity is off for both bullet kinds; each gets BlastFx as collisionEffect.
            g.C<Rigidbody>().useGravity = false;
            return g;
        }
        var soldierBullet = Bullet("SoldierBullet");
        var heliBullet = Bullet("HeliBullet");

        // The ground box's center sits half its height below the object, so its top face lies
        // exactly at Origin's height over 4000 by 4000 units.
        Root("Ground").Layer(12).Box<BoxCollider>(new Vector3(0, -0.5f, 0), new Vector3(4000, 1, 4000));
        // Water is a 10 by 10 trigger, 30 units toward negative z from Origin.
        Root("Water", 0, -30).Layer(4).Box<BoxCollider>(new Vector3(0, 0.5f, 0), new Vector3(10, 1, 10), true);

        // Camera, canvas and their panels.
        var camObj = Root("CamersScript", 0, -4, typeof(Camera), typeof(PlayerCamera), typeof(CameraSmoothFollow), typeof(FlyCameraSmoothFollow), typeof(AudioSource));
        // Root put the camera 4 units back at Origin's height; lifting it by 2 gives (600, 30.846,
        // 1166).
        camObj.transform.localPosition += new Vector3(0, 2, 0);
        // Both follow scripts start disabled while PlayerCamera stays enabled.
        camObj.C<CameraSmoothFollow>().enabled = false;
        camObj.C<FlyCameraSmoothFollow>().enabled = false;
        var cam = camObj.C<PlayerCamera>();

        // The canvas carries GameUI, whose panels receive the player and heli control panels
        // below.
        var canvasObj = Obj("Canvas", null, typeof(Canvas), typeof(GameUI));
        var canvas = canvasObj.transform;
        var gameUi = canvasObj.C<GameUI>();
        // GameManager and UIManager share one object and its AudioSource; it is built inactive and
        // handed to the intro as GameManager1.
        var gmObj = Obj("GameManager", null, typeof(AudioSource), typeof(GameManager), typeof(UIManager)).Off();
        var gm = gmObj.C<GameManager>();
        var ui = gmObj.C<UIManager>();

        var pc = gameUi.panels.playerControl = Obj("PlayerControls", canvas).Off();
        // Each control taps the virtual button named here, the same names the host's hold, release
        // and tap commands set.
        var btnPunch = Btn("BtnPunch", pc.transform, Virtual("Punch"));
        var btnKick = Btn("BtnKick", pc.transform, Virtual("Kick"));
        var btnRoll = Btn("BtnJumpRoll", pc.transform, Virtual("RollJump"));
        Btn("BtnJump", pc.transform, Virtual("Jump"));
        var btnHolster = Btn("BtnHostler", pc.transform, Virtual("ShowShootingMode"));
        // Fly control and fly up/down start inactive; up and down have no click listener and are
        // wired with Press further on.
        var btnFlyControl = Btn("BtnFlyControl", pc.transform, Virtual("FlyControlMode")).Off();
        var btnFlyUp = Btn("BtnFlyUp", pc.transform, null).Off();
        var btnFlyDown = Btn("BtnFlyDown", pc.transform, null).Off();
        // The shooting panel starts inactive and is handed to every player and to UIManager.
        var shooting = Obj("ShootingControls", pc.transform).Off();
        // Fire has no click listener.
        Btn("BtnFire", shooting.transform, null);
        Btn("BtnSwitchWeapon", shooting.transform, Virtual("SwitchWeapon"));

        // The helicopter: kinematic until boarded; its trigger child (Heli) has the camera target as child 0, on its axis.
        var heli = Root("Helicopter", -30, 0, typeof(Rigidbody), typeof(HeliController), typeof(AudioSource), typeof(FireChecker));
        // Turned -90 degrees about the vertical axis.
        heli.transform.rotation = Quaternion.Euler(0, -90, 0);
        heli.C<Rigidbody>().isKinematic = true;
        // Controller and audio start disabled.
        heli.C<HeliController>().enabled = heli.C<AudioSource>().enabled = false;
        // The rotor: Heli's trigger object spins while the helicopter flies.
        var heliTrigger = Obj("HeliTrigger", heli.transform, typeof(Heli), typeof(HeliCopterRotator));
        // The rotor script starts disabled.
        heliTrigger.C<HeliCopterRotator>().enabled = false;
        // The trigger box is 8 by 4 by 8, centered 2 up, spanning from the helicopter's origin to
        // 4 above it.
        heliTrigger.Box<BoxCollider>(new Vector3(0, 2, 0), new Vector3(8, 4, 8), true);
        Obj("HeliCamTarget", heliTrigger.transform).At(0, 3, 0);
        // A root object the guns receive as BulletsParent.
        var bullets = Obj("HeliBullets", null);
        for (int i = 1; i <= 2; i++)
        {
            // Gun 1 sits at x -1.5 and gun 2 at +1.5, both 1 up.
            var g = Obj("HeliGun" + i, heli.transform, typeof(AudioSource), typeof(Gun)).At(i == 1 ? -1.5f : 1.5f, 1, 0);
            var gun = g.C<Gun>();
            // Both guns start disabled.
            gun.enabled = false;
            (gun.bullet, gun.BulletsParent, gun.bulletShootSound, gun.fireGunRate) = (heliBullet, bullets, Clip("heliGun", 0.2f), 5f);
            // Bullets spawn 6 units ahead of each gun.
            gun.InstantiatePoint = Obj("GunPoint" + i, g.transform).At(0, 0, 6).transform;
            // The muzzle flash starts inactive; the roller stays active.
            gun.muzzzleFlash = Obj("HeliMuzzle" + i, g.transform).Off();
            gun.GatlingGunRoller = Obj("GatlingRoller" + i, g.transform);
        }

        var hc = gameUi.panels.heliControl = Obj("HeliControls", canvas).Off();
        // The land button passes the helicopter's trigger child to gm.heliLand.
        Btn("BtnHeliLand", hc.transform, () => gm.heliLand(heliTrigger));
        var gc = Obj("GameControl", null, typeof(GameControl)).C<GameControl>();
        // The heli shoot button starts inactive, has no click listener and carries
        // ButtonUpDownScript.
        gc.heliShootingBtn = Btn("BtnHeliShoot", canvas, null).Off();
        gc.heliShootingBtn.AddComponent<ButtonUpDownScript>();

        // Players 0 and 1: inactive until SetPlayer.
        var players = Root("Players");
        // Same order as the shop's names, so weapon index 5 is the RPG in both scenes.
        string[] weaponNames = { "Pistol", "M16", "SMG", "AR15", "Minigun", "RPG" };
        // Parallel to weaponNames and used for both fireRate and soundRate: Pistol 0.2, Minigun
        // 0.05.
        float[] rates = { 0.2f, 0.1f, 0.08f, 0.12f, 0.05f, 1f };
        for (int p = 0; p < 2; p++)
        {
            // Each player is inactive on layer 11, tagged "Player", under the Players root at
            // Origin.
            var g = Obj("Player" + p, players.transform, typeof(Animator), typeof(Rigidbody), typeof(AudioSource), typeof(PlayerController), typeof(PlayerFlyControlScriptX)).Layer(11, "Player").Off();
            var t = g.transform;
            // Same capsule as the other people: base at the origin, 1.8 tall.
            g.Box<CapsuleCollider>(new Vector3(0, 0.9f, 0), new Vector3(0.4f, 1.8f, 0));
            var c = g.C<PlayerController>();
            (c.anim, c.myAudio, c.playerCam, c.shootingControls) = (g.C<Animator>(), g.C<AudioSource>(), cam, shooting);
            (c.btnkick, c.btnPunch, c.btnJumpRole, c.btnHostler) = (btnKick, btnPunch, btnRoll, btnHolster);
            (c.btnFlyup, c.btnFlyDown, c.btnFlyControl) = (btnFlyUp, btnFlyDown, btnFlyControl);
            // The jetpack model starts inactive.
            c.jetPack = Obj("JetPackModel", t, typeof(Animator)).Off();
            c.mainCharacter = Obj("Body", t).transform;
            // UpperBody sits 1.2 up; UpperArm hangs under it and the weapons under the arm.
            c.playerUperBody = Obj("UpperBody", c.mainCharacter).At(0, 1.2f, 0).transform;
            c.playerUperArm = Obj("UpperArm", c.playerUperBody).transform;
            c.dummyUperRotation = Obj("DummyUpperRotation", t).transform;
            // The fly camera target sits 2 up and 4 back.
            c.flyingTargetCam = Obj("FlyCamTarget", t).At(0, 2, -4).transform;
            c.camShoulder = Obj("CamShoulder", t).At(0.5f, 1.6f, 0);
            c.targetHitPoint = Obj("TargetHitPoint", t).At(0, 1.2f, 0).transform;
            c.missleSpawnPoint = Obj("MissileSpawnPoint", t).At(0, 1.5f, 1).transform;
            c.missleSpawnPoint.localRotation = Quaternion.Euler(0, 180, 0); // the missile model faces backwards
            (c.missile, c.cashCivilian, c.bulletDamage, c.missileSpeedAdjustment) = (missile, cash, 5f, 30f);
            (c.ps_Dirt, c.ps_Wood, c.ps_Metal, c.ps_Concrete) = (Fx("DirtFx").C<ParticleSystem>(), Fx("WoodFx").C<ParticleSystem>(), Fx("MetalFx").C<ParticleSystem>(), Fx("ConcreteFx").C<ParticleSystem>());
            c.meleeAttackSwap = Clip("meleeSwap", 0.3f);
            GameObject Melee(string name, float damage)
            {
                // Melee hitboxes start inactive.
                var m = Obj(name, t, typeof(AudioSource), typeof(MeleeCombat)).Off();
                // The trigger box is centered 1 up and 0.8 in front, 0.8 on a side.
                m.Box<BoxCollider>(new Vector3(0, 1, 0.8f), new Vector3(0.8f, 0.8f, 0.8f), true);
                (m.C<MeleeCombat>().meleeAttackDamageAmt, m.C<MeleeCombat>().kickHit_SFX) = (damage, Clip("hit", 0.2f));
                return m;
            }
            // Punch deals 25, kick 35.
            c.punchCollider = Melee("PunchCollider", 25);
            c.kickCollider = Melee("KickCollider", 35);
            c.mobilePhone = Obj("MobilePhone", t).Off();
            var hand = Obj("Weapons", c.playerUperArm).transform;
            c.weaponsList = new Transform[6];
            for (int w = 0; w < 6; w++)
            {
                // Each weapon starts inactive with its own WeaponStats.
                var wg = Obj(weaponNames[w], hand, typeof(WeaponStats)).Off();
                var ws = wg.C<WeaponStats>();
                (ws.bulletSFX, ws.fireRate, ws.soundRate) = (Clip(weaponNames[w] + "Shot", 0.2f), rates[w], rates[w]);
                // Shells must be child 0 and Muzzle child 1: the lines after the loop fetch them
                // by index.
                Obj("Shells", wg.transform, typeof(ParticleSystem));
                Obj("Muzzle", wg.transform, typeof(ParticleSystem));
                // Only index 5, the RPG, gets a BazookaFlash.
                if (w == 5)
                    ws.bzookaFlesh = Obj("BazookaFlash", wg.transform).Off();
                c.weaponsList[w] = wg.transform;
            }
            // The player starts wired to weapon 0's shells, muzzle and shot clip.
            c.bulletShellsParticle = c.weaponsList[0].GetChild(0).GetComponent<ParticleSystem>();
            c.muzzleParticle = c.weaponsList[0].GetChild(1).GetComponent<ParticleSystem>();
            c.bulletsClip = c.weaponsList[0].GetComponent<WeaponStats>().bulletSFX;
        }
        // Player0 is the first child; the fly buttons and every soldier's target refer to it.
        var player0 = players.transform.GetChild(0);
        var fly = player0.GetComponent<PlayerController>();
        // Holding fly up calls upFlyTrue(true) and releasing calls upFlyTrue(false); only
        // Player0's controller is wired.
        btnFlyUp.Press(() => fly.upFlyTrue(true), () => fly.upFlyTrue(false));
        btnFlyDown.Press(() => fly.downFlyTrue(true), () => fly.downFlyTrue(false));

        // Minimap.
        var map = Obj("MiniMapCanvas", null, typeof(Canvas), typeof(MapCanvasController)).C<MapCanvasController>();
        // The map arrow carries MapArrow and is handed to the map controller.
        map.playerArrow = Obj("MapArrow", map.transform, typeof(RectTransform), typeof(Image), typeof(MapArrow)).C<MapArrow>();
        Obj("Markers", map.transform, typeof(RectTransform), typeof(MarkerGroup));

        // Jetpack pickups: child 1 carries the map marker.
        GameObject JetPack(string name, float x, float z)
        {
            var g = Root(name, x, z);
            // The model is child 0, so the marker is child 1.
            Obj(name + "Model", g.transform);
            Obj(name + "Marker", g.transform, typeof(MapMarker));
            return g;
        }

        // Levels 1-10, each with 12 objectives, two voice clips with subtitles and two officer pictures.
        var subtitle = Obj("Subtitle", null, typeof(Canvas)).Off();
        // The text sits in a panel under the inactive Subtitle canvas.
        Label("SubtitleText", Obj("SubtitlePanel", subtitle.transform).transform);
        var levels = Root("Levels");

        // The open world's enemies and people, off during the intro.
        var ai = Root("Aicontroller");
        // This one array is handed to every level as Enemies.
        var robots = new GameObject[4];
        // (x, z) offsets local to Aicontroller: Robot1 at (0, 15) stands at (600, 28.846, 1185).
        float[,] robotAt = { { 0, 15 }, { 6, 25 }, { -6, 25 }, { 12, 35 } };
        for (int i = 0; i < 4; i++)
        {
            string n = "Robot" + (i + 1);
            var g = robots[i] = Obj(n, ai.transform, typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(AudioSource),
                typeof(EnemyRobotMovement), typeof(EnemyRobotShooter), typeof(EnemyFireGroundedRobot)).Layer(16, "Flesh").At(robotAt[i, 0], 0, robotAt[i, 1]);
            // The collider is a sphere of radius 1 centered 1.5 up.
            g.Box<SphereCollider>(new Vector3(0, 1.5f, 0), Vector3.one);
            // Robot bodies are kinematic.
            g.C<Rigidbody>().isKinematic = true;
            g.C<EnemyRobotMovement>().animator = g.C<Animator>();
            // The shooter gets the robot's own agent and movement component.
            var s = g.C<EnemyRobotShooter>();
            (s.agent, s.eRM) = (g.C<NavMeshAgent>(), g.C<EnemyRobotMovement>());
            var r = g.C<EnemyFireGroundedRobot>();
            (r.enemyHealth, r.blast, r.destroyPoints, r.ragdollDummy) = (10, blastFx, 100, ragdoll.transform);
            // The health canvas floats 3 above the robot.
            r.mainCanvas = Obj(n + "Canvas", g.transform, typeof(Canvas)).At(0, 3, 0);
            // The slider starts at 10, matching enemyHealth.
            r.healthSlider = Bar(n + "Health", r.mainCanvas.transform, 10);
            // One skinned mesh is the robot's only meshToDisable entry.
            r.meshToDisable = new[] { Obj(n + "Mesh", g.transform, typeof(SkinnedMeshRenderer)).C<SkinnedMeshRenderer>() };
            // The parachute starts inactive.
            r.parachute = Obj(n + "Parachute", g.transform).Off();
        }

        GameObject Soldier(string name, Transform parent, float x, float z)
        {
            // The soldier is placed at x, z relative to its parent.
            var g = Obj(name, parent, typeof(Animator), typeof(AudioSource), typeof(EnemyFireGrounded1)).At(x, 0, z);
            g.Box<CapsuleCollider>(new Vector3(0, 0.9f, 0), new Vector3(0.4f, 1.8f, 0));
            Obj(name + "Model", g.transform);
            var e = g.C<EnemyFireGrounded1>();
            (e.bullet, e.gunSound, e.damageValue, e.target, e.blast, e.animLength) = (soldierBullet, Clip("soldierShot", 0.3f), 10, player0, blastFx, 3);
            (e.ragdollDummy, e.reLoad, e.hide, e.walk, e.maxRange) = (ragdoll.transform, true, true, true, 14);
            // Bullets spawn 1.5 up and 0.8 ahead; the detection point is 1.6 up.
            e.bulletSpawnLocation = Obj(name + "Muzzle", g.transform).At(0, 1.5f, 0.8f).transform;
            e.detectionPt = Obj(name + "Eyes", g.transform).At(0, 1.6f, 0.5f).transform;
            e.mainCanvas = Obj(name + "Canvas", g.transform, typeof(Canvas)).At(0, 2.5f, 0);
            // The soldier's health bar starts at 100.
            e.Slider = Bar(name + "Health", e.mainCanvas.transform, 100);
            return g;
        }
        // One soldier stands in the open world at (-25, 25).
        Soldier("Soldier", ai.transform, -25, 25);

        // The civilian uses layer 19 and the same capsule as a player.
        var civilian = Obj("Civilian", ai.transform, typeof(Animator), typeof(CiviliansAI)).Layer(19).At(5, 0, 5);
        civilian.Box<CapsuleCollider>(new Vector3(0, 0.9f, 0), new Vector3(0.4f, 1.8f, 0));
        // The police car has a 2 by 1.5 by 4 box and the "PoliceCar" tag.
        Obj("PoliceCar", ai.transform, typeof(MeshRenderer), typeof(Blast)).Layer(10, "PoliceCar").At(-8, 0, 10)
            .Box<BoxCollider>(new Vector3(0, 0.75f, 0), new Vector3(2, 1.5f, 4));
        // Carries SpookyRunner, whose ReduceEnemyHealth deactivates this object when health
        // reaches zero.
        Obj("SpookyRunner", ai.transform, typeof(SpookyRunner)).Layer(17).At(20, 0, 10)
            .Box<CapsuleCollider>(new Vector3(0, 0.9f, 0), new Vector3(0.4f, 1.8f, 0));
        var prop = Obj("Prop", ai.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Blast2), typeof(ChangeMesh)).Layer(23).At(-15, 0, -10);
        prop.Box<BoxCollider>(new Vector3(0, 0.5f, 0), Vector3.one);
        // ChangeMesh gets a blank mesh named PropMesh.
        prop.C<ChangeMesh>().targetMesh = new Mesh { name = "PropMesh" };

        // The trap sits at (30, -30) from Origin.
        var trap = Obj("ExplosiveTrap", ai.transform, typeof(MeshRenderer), typeof(AudioSource), typeof(ExplosiveTrap)).At(30, 0, -30);
        trap.Box<BoxCollider>(new Vector3(0, 0.25f, 0), new Vector3(1, 0.5f, 1));
        trap.C<BoxCollider>().enabled = trap.C<MeshRenderer>().enabled = false; // hidden until EnableTNT
        var et = trap.C<ExplosiveTrap>();
        (et.maxRange, et.blast, et.powerOfExplosion, et.explotionRadius, et.forceUpLiftValue) = (25, blastFx, 1000, 10, 1);
        // The TNT child is kinematic.
        Obj("TNT", trap.transform, typeof(Rigidbody), typeof(MeshRenderer)).C<Rigidbody>().isKinematic = true;
        // The humvee stands 4 units past the trap on x and has two materials.
        et.humVee = Obj("HumVee", ai.transform, typeof(Rigidbody), typeof(MeshRenderer)).At(34, 0, -30);
        et.humVee.C<Rigidbody>().isKinematic = true;
        et.humVee.C<MeshRenderer>().materials = new[] { new Material { name = "Body" }, new Material { name = "Glass" } };
        // The trap soldier stands 3 units past the humvee on z with a skinned mesh child.
        et.enemySoldier = Obj("TrapSoldier", ai.transform, typeof(Animator)).At(34, 0, -27);
        Obj("TrapSoldierMesh", et.enemySoldier.transform, typeof(SkinnedMeshRenderer));

        var gang = Obj("GangsterInOpenWorld", ai.transform, typeof(GangsterInOpenWorld)).C<GangsterInOpenWorld>();
        // Template gangsters live under the inactive Prefabs holder; the host's Find for
        // "Gangster1" returns the active open-world one made below, since GameObject.Find skips
        // inactive objects.
        gang.gangstar1 = Soldier("Gangster1", pre, 0, 0);
        gang.gangstar2 = Soldier("Gangster2", pre, 0, 0);
        // Spawn points match the open-world gangsters' positions.
        gang.postion1 = Obj("GangsterPosition1", ai.transform).At(-30, 0, 40).transform;
        gang.postion2 = Obj("GangsterPosition2", ai.transform).At(-33, 0, 40).transform;
        // The open world's two gangsters start at their spawn points.
        Soldier("Gangster1", ai.transform, -30, 40);
        Soldier("Gangster2", ai.transform, -33, 40);

        var path = Root("VehiclePath", 40, 0, typeof(VehiclePath));
        // Nodes are 10 apart along z, so Node3 is 30 from the path root, which is 40 along x.
        for (int i = 0; i < 4; i++)
            Obj("Node" + i, path.transform, typeof(Node)).At(0, 0, i * 10);

        // GameManager's and UIManager's fields.
        (gm.CamersScript, gm.mainCanvas, gm.uiManRef, gm.gameUiController, gm.miniMapCanvas) = (camObj, canvasObj.C<Canvas>(), ui, gameUi, map);
        (gm.mainPlayers, gm.mainLevels) = (players.transform, levels.transform);
        // Three waypoints at x 0, 5 and 10, 50 along z.
        gm.enemyWayPointsLevel1 = Root("EnemyWayPoints").transform;
        for (int i = 0; i < 3; i++)
            Obj("WayPoint" + i, gm.enemyWayPointsLevel1).At(i * 5, 0, 50);
        gm.healthSlider = Bar("HealthSlider", canvas, 100);
        // The revive panel is built active, unlike the other panels.
        gm.revivePanel = Obj("RevivePanel", canvas);
        Btn("BtnRevive", gm.revivePanel.transform, gm.Revive);
        Btn("BtnDie", gm.revivePanel.transform, gm.Die);
        // The heli button starts inactive.
        gm.btnHeli = Btn("BtnHeli", canvas, gm.heli).Off();
        gm.fadeOutScreen = Obj("FadeOutScreen", canvas).Off();
        // Both landing zones start inactive.
        gm.heliLandingIndication = new[] { Root("HeliLandZone1", -60, 0).Off(), Root("HeliLandZone2", -60, 60).Off() };
        gm.objTextBox = Label("ObjText", canvas);
        (gm.heliInPoint1, gm.heliInPoint2) = (Root("HeliInPoint1", -30, 10), Root("HeliInPoint2", -30, -10));
        (gm.door1, gm.door2) = (Root("ShopDoor1", 156, 60, typeof(Animator)), Root("ShopDoor2", 156, 62, typeof(Animator)));
        (gm.jetPack1, gm.jetPack2) = (JetPack("JetPack1", 10, -10), JetPack("JetPack2", -10, -20));
        // The jetpack button taps FlyControlMode, as BtnFlyControl does.
        gm.btnJetPack = Btn("BtnJetPack", canvas, Virtual("FlyControlMode")).Off();
        // The level-3 police car starts inactive with the same layer, tag and collider as the
        // open-world one.
        gm.policeCarLevel3 = Obj("PoliceCarLevel3", ai.transform, typeof(Blast)).Layer(10, "PoliceCar").At(-8, 0, 40).Off();
        gm.policeCarLevel3.Box<BoxCollider>(new Vector3(0, 0.75f, 0), new Vector3(2, 1.5f, 4));

        // UIManager plays through GameManager's AudioSource.
        ui.myAudio = gmObj.C<AudioSource>();
        ui.clickSound = Clip("click", 0.2f);
        ui.officerPicChange = Obj("OfficerPic", canvas, typeof(Image));
        (ui.pic1, ui.pic2) = (new Sprite { name = "Officer1" }, new Sprite { name = "Officer2" });
        // The pause screen starts inactive while BtnPause stays active.
        ui.pauseScreen = Obj("PauseScreen", canvas).Off();
        Btn("BtnPause", canvas, ui.OnPause);
        Btn("BtnResume", ui.pauseScreen.transform, ui.OnResume);
        // Restart on both the pause and lose screens calls OnRestart.
        Btn("BtnRestart", ui.pauseScreen.transform, ui.OnRestart);
        Btn("BtnMainMenu", ui.pauseScreen.transform, ui.GoToMainMenu);
        ui.loadingScreen = Obj("LoadingScreen", canvas).Off();
        ui.gameWinScreen = Obj("WinScreen", canvas).Off();
        ui.cashRewardTxt = Label("CashRewardText", ui.gameWinScreen.transform);
        Btn("BtnNextLevel", ui.gameWinScreen.transform, ui.NextLevel);
        Btn("BtnWinMainMenu", ui.gameWinScreen.transform, ui.GoToMainMenu);
        ui.gameLoseScreen = Obj("LoseScreen", canvas).Off();
        Btn("BtnLoseRestart", ui.gameLoseScreen.transform, ui.OnRestart);
        Btn("BtnLoseMainMenu", ui.gameLoseScreen.transform, ui.GoToMainMenu);
        ui.MissionCalText = Obj("MissionCalText", canvas, typeof(Animator)).Off();
        ui.resetGameDataDialog = Obj("ResetDialog", canvas).Off();
        // The reset dialog's buttons call AfterGameDecision with true or false.
        Btn("BtnResetYes", ui.resetGameDataDialog.transform, () => ui.AfterGameDecision(true));
        Btn("BtnResetNo", ui.resetGameDataDialog.transform, () => ui.AfterGameDecision(false));
        ui.damageSprite = Obj("DamageSprite", canvas, typeof(Image)).Off();
        // Punch, kick and roll buttons are the ones listed in disableBtn.
        ui.disableBtn = new[] { btnPunch, btnKick, btnRoll };
        ui.mobilePhoneBtn = Btn("BtnMobilePhone", canvas, ui.AttendCall).Off();
        // The phone button starts inactive; its added AudioSource starts disabled.
        ui.mobilePhoneBtn.AddComponent<AudioSource>().enabled = false;
        // The same ShootingControls object the players hold.
        ui.shootingControlsBtn = shooting;
        // The start instruction canvas is active and is also handed to the intro.
        var startCanvas = Obj("StartInstructionCanvas", null, typeof(Canvas));
        ui.landingInstructionPanel = Obj("LandingInstructionPanel", startCanvas.transform);
        // The OK button calls gm.FirstInstuctionPanelOff.
        Btn("BtnInstructionOK", ui.landingInstructionPanel.transform, gm.FirstInstuctionPanelOff);
        ui.landingText = Obj("LandingText", canvas).Off();
        ui.cashTextBox = Label("CashText", canvas);
        var music = new GameObject[3];
        for (int i = 0; i < 3; i++)
            music[i] = Obj("GamePlayBg" + (i == 0 ? "" : i.ToString()), null, typeof(AudioSource)).Off();
        (ui.GamePlay_Bg, ui.GamePlay_Bg1, ui.GamePlay_Bg2) = (music[0], music[1], music[2]);
        // stopAudiosList keeps the same order.
        ui.stopAudiosList = music.Select(m => m.C<AudioSource>()).ToArray();
        ui.iconsHide = new[] { Obj("GunShopIcon", map.transform, typeof(MapMarker)), Obj("MissionIcon", map.transform, typeof(MapMarker)) };
        ui.subtitle = subtitle;

        for (int i = 0; i < 10; i++)
        {
            string n = "Level" + (i + 1);
            // Level1 to Level10 start inactive; each gets 300 for time and 500 + 250 * i cash, so
            // Level1 pays 500 and Level10 2750.
            var lv = Obj(n, levels.transform, typeof(LevelStats)).Off();
            var st = lv.C<LevelStats>();
            (st.time, st.cashReward) = (300, 500 + 250 * i);
            // Each objective starts inactive with its Animator disabled; ToArray builds them now.
            st.mainObjectives = Enumerable.Range(0, 12).Select(k =>
            {
                var g = Obj(n + "Objective" + k, lv.transform, typeof(Animator)).Off();
                g.C<Animator>().enabled = false;
                return g;
            }).ToArray();
            // i is the shared loop variable, but ToArray runs the lambda inside this pass, so
            // Level3's first instruction reads "Mission 3, step 1".
            st.objectiveInstructions = Enumerable.Range(0, 12).Select(k => $"Mission {i + 1}, step {k + 1}").ToArray();
            st.voiceOver = new[] { Clip(n + "Voice1", 1), Clip(n + "Voice2", 1) };
            st.subtitles = new[] { $"Mission {i + 1}: get moving.", $"Mission {i + 1}: good luck." };
            // Officer pictures are inactive children of Subtitle.
            st.OfficerPics = new[] { Obj(n + "Officer1", subtitle.transform).Off(), Obj(n + "Officer2", subtitle.transform).Off() };
            st.Enemies = robots;
        }

        // The intro's objects.
        var introCanvas = Obj("IntroCanvas", null, typeof(Canvas));
        var whole = Obj("WholeData", null);
        // D makes WholeData children, inactive unless on is true; only ShootData and
        // WalkDataInShoot start active.
        GameObject D(string name, bool on = false)
        {
            var g = Obj(name, whole.transform);
            return on ? g : g.Off();
        }
        (intro.Text1, intro.Text2, intro.Text3, intro.Text4) = (Label("IntroText1", introCanvas.transform).gameObject.Off(),
            Label("IntroText2", introCanvas.transform).gameObject.Off(), Label("IntroText3", introCanvas.transform).gameObject.Off(),
            Label("IntroText4", introCanvas.transform).gameObject.Off());
        (intro.Aicontroller, intro.CanvasForConversation, intro.CanvasForStartInstruction) = (ai, Obj("ConversationCanvas", null, typeof(Canvas)), startCanvas);
        (intro.Canvas, intro.MainCamera, intro.GameManager1) = (canvasObj, camObj, gmObj);
        (intro.ShootData, intro.WalkDataInShoot, intro.TerifiedDataInShoot) = (D("ShootData", true), D("WalkDataInShoot", true), D("TerifiedDataInShoot"));
        (intro.isWalkPoliceManCam, intro.isShootCam, intro.isTerifiedCam, intro.ComingData) = (D("WalkPoliceManCam"), D("ShootCam"), D("TerifiedCam"), D("ComingData"));
        (intro.DriveData, intro.isCarBackCam, intro.isCarCamingCam) = (D("DriveData"), D("CarBackCam"), D("CarComingCam"));
        (intro.walkData, intro.isWalkCamera, intro.TalkData, intro.isTalkCamera) = (D("WalkData"), D("WalkCamera"), D("TalkData"), D("TalkCamera"));
        // The four tyres spin with HeliCopterRotator under DriveData, which D left inactive.
        GameObject Tyre(int i) => Obj("Tyre" + i, intro.DriveData.transform, typeof(HeliCopterRotator));
        (intro.tyre1, intro.tyre2, intro.tyre3, intro.tyre4) = (Tyre(1), Tyre(2), Tyre(3), Tyre(4));
        // The skip button starts inactive.
        intro.btnSkip = Btn("BtnSkip", introCanvas.transform, intro.Skip).Off();
        (intro.introCanvas, intro.wholeData) = (introCanvas, whole);
    }
}
