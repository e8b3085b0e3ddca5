/*
 * Drives the gameplay scene through the GameTest harness. Play.Start sets up a level, Play.At
 * gives positions relative to the scene origin, and Engine.Step and Engine.Run advance single
 * frames or whole seconds. Tap, Hold and Engine.Click stand in for player input. Each test sets up
 * objects or prefs, advances time, and checks component flags, animator bools, health values,
 * spawned clones and scene changes. The private helpers wrap common lookups, and Pending reads
 * Engine's non-public static invokes list by reflection to count scheduled calls.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// activeSelf reflects only the object's own flag, not whether its parents are active.
    /// </summary>
    static bool On(string name) => Play.Made(name).activeSelf;

    /// <summary>
    /// Read fresh on every use, so it always reaches the current player's controller after
    /// Play.Start.
    /// </summary>
    static PlayerController Pc => Play.Player.GetComponent<PlayerController>();

    static void Put(string name, Vector3 at) => Play.Made(name).transform.position = at;

    /// <summary>
    /// The button stays down for exactly one step so the controller sees a press frame and fires
    /// once. The 0.5 s after release lets the hit and its effects settle before callers assert.
    /// </summary>
    static void Shoot()
    {
        CrossPlatformInputManager.SetButtonDown("FireBullet");
        Engine.Step();
        CrossPlatformInputManager.SetButtonUp("FireBullet");
        Engine.Run(0.5f);
    }

    [Fact]
    public void CivilianPunchedToDeathDropsCashAndPays()
    {
        PlayerPrefs.SetInt("CashReward", 40);
        Play.Start();
        var civ = Find<CiviliansAI>("Civilian");
        // With health at 25, one punch from one unit ahead kills the civilian. Cash is dropped
        // where it stood, and the reward goes from 40 to 140 in both the pref and the UI text.
        civ.health = 25;
        Put("Civilian", Play.At(0, 0, 1));
        Tap("Punch");
        Engine.Step();
        Assert.False(civ.gameObject.activeSelf);
        Assert.Equal(Play.At(0, 0, 1), Find("CashPickup(Clone)").transform.position);
        Assert.Equal((140, "140"), (PlayerPrefs.GetInt("CashReward"), Play.UI.cashTextBox.text));
    }

    [Fact]
    public void PlayerEnteringHeliTriggerShowsButtonLeavingHidesIt()
    {
        Play.Start();
        // At(-30, 0, 0) is inside the helicopter trigger, and the origin is outside it. One step
        // after each move is enough for the button to follow.
        Play.Player.transform.position = Play.At(-30, 0, 0);
        Engine.Step();
        Assert.True(On("BtnHeli"));
        Play.Player.transform.position = Play.At(0, 0, 0);
        Engine.Step();
        Assert.False(On("BtnHeli"));
    }

    [Fact]
    public void BoardingFliesHeliWithGunsAndLandingReturnsPlayer()
    {
        Play.Start();
        var player = Play.Player;
        player.transform.position = Play.At(-30, 0, 0);
        Engine.Step();
        Engine.Click(Find("BtnHeli"));
        Assert.True(On("FadeOutScreen"));
        Assert.False(On("BtnHeli"));
        // 1.55 s after boarding, control has moved to the helicopter: the player is hidden, the
        // heli is no longer kinematic, and PlayerCamera is off.
        Engine.Run(1.55f);
        var heli = Find("Helicopter");
        var cam = Find("CamersScript");
        Assert.False(player.activeSelf || heli.GetComponent<Rigidbody>().isKinematic || cam.GetComponent<PlayerCamera>().enabled);
        Assert.True(heli.GetComponent<HeliController>().enabled && Play.Made("HeliTrigger").GetComponent<HeliCopterRotator>().enabled && heli.GetComponent<AudioSource>().enabled);
        Assert.True(On("HeliControls") && On("BtnHeliShoot") && On("HeliLandZone1") && Find<Gun>("HeliGun1").enabled);
        Assert.Same(Play.Made("HeliCamTarget").transform, cam.GetComponent<CameraSmoothFollow>().target);
        Assert.Same(Play.Made("HeliTrigger").transform, Find<MapCanvasController>("MiniMapCanvas").playerTransform);
        // The heli starts 10 units above the boarding point. After a further 1.6 s the camera
        // target sits 3 above that, at y 13, and the fade screen is gone.
        Assert.Equal(Play.At(-30, 10, 0), heli.transform.position);
        Engine.Run(1.6f);
        Assert.Equal(Play.At(-30, 13, 0), Play.Made("HeliCamTarget").transform.position);
        Assert.False(On("FadeOutScreen"));
        Engine.Click(Find("BtnHeliLand"));
        // Landing takes the same 1.55 s and reverses each boarding change, gun included.
        Engine.Run(1.55f);
        Assert.True(player.activeSelf && heli.GetComponent<Rigidbody>().isKinematic && cam.GetComponent<PlayerCamera>().enabled);
        Assert.False(heli.GetComponent<HeliController>().enabled || On("HeliControls") || On("BtnHeliShoot") || On("HeliLandZone1"));
        Assert.False(Play.Made("HeliGun1").GetComponent<Gun>().enabled);
    }

    [Fact]
    public void HeldHeliFireButtonShootsBulletsThatFlyAndDie()
    {
        Play.Start();
        Play.Player.transform.position = Play.At(-30, 0, 0);
        Engine.Step();
        Engine.Click(Find("BtnHeli"));
        Engine.Run(1.6f);
        var fire = Find<ButtonUpDownScript>("BtnHeliShoot");
        var bullets = Find("HeliBullets").transform;
        // Holding fire for 0.5 s leaves six bullets. All six are still alive one second after
        // release, and none are left after the second second.
        fire.OnPointerDown(new PointerEventData(EventSystem.current));
        Engine.Run(0.5f);
        fire.OnPointerUp(new PointerEventData(EventSystem.current));
        Assert.Equal(6, bullets.childCount);
        // The first child is the oldest bullet. Being more than 20 units from the heli shows
        // bullets travel rather than stay at the gun.
        Assert.True(Vector3.Distance(bullets.GetChild(0).position, Find("Helicopter").transform.position) > 20);
        Engine.Run(1);
        Assert.Equal(6, bullets.childCount);
        Engine.Run(1);
        Assert.Equal(0, bullets.childCount);
    }

    [Fact]
    public void JetPackPickStoresFlagAndHidesBothPickupsAndMarkers()
    {
        Play.Start();
        // jetPackPick is called directly instead of through a pickup trigger. One step later both
        // pickups are hidden and both markers have lost their MapMarker.
        Play.GM.jetPackPick();
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("JetPackPick1"));
        Assert.False(On("JetPack1") || On("JetPack2"));
        Assert.Null(Play.Made("JetPack1Marker").GetComponent<MapMarker>());
        Assert.Null(Play.Made("JetPack2Marker").GetComponent<MapMarker>());
    }

    [Fact]
    public void FlyButtonLiftsPlayerUpButtonClimbsAndGroundLands()
    {
        // The pref at 1 counts the jet pack as already picked, so BtnJetPack works from the start.
        PlayerPrefs.SetInt("JetPackPick1", 1);
        Play.Start();
        var t = Play.Player.transform;
        Engine.Click(Find("BtnJetPack"));
        Engine.Step();
        Assert.True(Pc.jetPack.activeSelf && Pc.btnFlyup.activeSelf && Pc.isManFLy);
        Assert.False(Pc.btnPunch.activeSelf || Find("CamersScript").GetComponent<PlayerCamera>().enabled);
        // The second step lifts the player more than one unit above the origin. That height is the
        // baseline for the climb check.
        Engine.Step();
        float hover = t.position.y;
        Assert.True(hover > Scenes.Origin.y + 1);
        // Holding BtnFlyUp for 0.5 s must raise the player more than 0.5 units. After release the
        // height must stay exactly the same, so there is no sinking while hovering.
        Engine.Press(Find("BtnFlyUp"), true);
        Engine.Run(0.5f);
        Engine.Press(Find("BtnFlyUp"), false);
        float top = t.position.y;
        Assert.True(top > hover + 0.5f);
        Engine.Run(0.5f);
        Assert.Equal(top, t.position.y);
        // Holding BtnFlyDown for 1.5 s brings the player to the ground. Landing ends flight and
        // restores the punch button and PlayerCamera.
        Engine.Press(Find("BtnFlyDown"), true);
        Engine.Run(1.5f);
        Assert.False(Pc.isManFLy || Pc.btnFlyup.activeSelf || Pc.jetPack.activeSelf);
        Assert.True(Pc.btnPunch.activeSelf && Find("CamersScript").GetComponent<PlayerCamera>().enabled);
    }

    [Fact]
    public void FKeyTakesOffAndLandsAgain()
    {
        Play.Start();
        var anim = Play.Player.GetComponent<Animator>();
        Engine.PressKey(KeyCode.F);
        Engine.Step(0.01f); // a frame with no physics step
        // After the physics-free frame, one real step puts the player 0.35 above the origin,
        // compared to three decimals. flyMode is set only on the step after that.
        Engine.Step();
        Assert.Equal(Scenes.Origin.y + 0.35f, Play.Player.transform.position.y, 3);
        Engine.Step();
        Assert.True(anim.GetBool("flyMode"));
        Engine.PressKey(KeyCode.F);
        // A second F press turns flyMode off within 0.06 s.
        Engine.Run(0.06f);
        Assert.False(anim.GetBool("flyMode"));
    }

    [Fact]
    public void KickHurtsRobotInReachRollJumpAndJumpLift()
    {
        Play.Start();
        var robot = Find<EnemyFireGroundedRobot>("Robot1");
        // With the robot one unit ahead, the kick collider and Kick flag are on at once. The robot
        // dies on the next step, and the collider is off again within 3 s.
        Put("Robot1", Play.At(0, 0, 1));
        Tap("Kick");
        Assert.True(Pc.kickCollider.activeSelf && Pc.anim.GetBool("Kick"));
        Engine.Step();
        Assert.True(robot.dead);
        Engine.Run(3);
        Assert.False(Pc.kickCollider.activeSelf);
        Tap("RollJump");
        Assert.True(Pc.anim.GetBool("RollJump"));
        Tap("Jump");
        Engine.Step();
        Assert.True(Pc.anim.GetBool("Jump"));
        // A jump sets the rigidbody's upward velocity to exactly 5 on the next step.
        Assert.Equal(5, Play.Player.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void ShootingModeOnShowsGunControlsAndOffRestoresMelee()
    {
        Play.Start();
        Tap("ShowShootingMode");
        // Shooting mode swaps the melee buttons for the shooting controls and shows weapon 0.
        // Toggling it again undoes each change.
        Assert.True(Pc.shootModeStatus && On("ShootingControls") && Pc.weaponsList[0].gameObject.activeSelf);
        Assert.False(On("BtnKick") || On("BtnPunch") || On("BtnJumpRoll"));
        // The dummy's yaw is set before firing so the fire step has a rotation to copy into
        // uperBodyRotation.
        Pc.dummyUperRotation.rotation = Quaternion.Euler(0, 90, 0);
        Play.Hold("FireBullet", 0.1f);
        Assert.Equal(90, Pc.uperBodyRotation.y, 3); // the upper body takes the dummy's yaw
        Tap("ShowShootingMode");
        Assert.False(Pc.shootModeStatus || On("ShootingControls") || Pc.weaponsList[0].gameObject.activeSelf);
        Assert.True(On("BtnKick") && On("BtnPunch") && On("BtnJumpRoll"));
    }

    [Fact]
    public void HeldFireShootsRobotAheadTwiceToKill()
    {
        Play.Start();
        var robot = Find<EnemyFireGroundedRobot>("Robot1");
        // A 0.1 s hold fires one shot, leaving the robot at 5 health, and plays bulletsClip.
        Play.Hold("FireBullet", 0.1f);
        Assert.Equal(5, robot.enemyHealth);
        Assert.Same(Pc.bulletsClip, Pc.myAudio.lastPlayed);
        Play.Hold("FireBullet", 0.2f); // the pistol's fireRate and soundRate are 0.2 s
        Assert.True(robot.dead);
        // With fire and sound rates both 0.2 s, the last shot pushes both timers to the same time.
        Assert.Equal(Pc.nextFireTime, Pc.nextSoundTime);
        Engine.Step();
        // The Fire animator flag clears on the step after fire is released.
        Assert.False(Pc.anim.GetBool("Fire"));
    }

    [Fact]
    public void RocketFiresMissileAndKillsWithOneHit()
    {
        Play.Start();
        // Adding 5 to weaonHolder makes weapon 5 owned, so one switch from the pistol goes
        // straight to it.
        DataHolderScript.Instance.weaonHolder.Add(5);
        Tap("SwitchWeapon");
        var robot = Find<EnemyFireGroundedRobot>("Robot1");
        Play.Hold("FireBullet", 0.5f);
        var missile = Find("Missile(Clone)");
        var flash = Pc.activeWeapon.GetComponent<WeaponStats>().bzookaFlesh;
        // A single 0.5 s hold kills the robot. The missile moves along +z and the muzzle flash
        // shows.
        Assert.True(robot.dead && flash.activeSelf && missile.GetComponent<Rigidbody>().velocity.z > 0);
        Engine.Run(1.4f);
        // The implicit bool conversion of a Unity object is false once it is destroyed. So after
        // 1.4 s both the missile and the flash are gone.
        Assert.False(flash.activeSelf || missile);
        // Layer 10 is the layer that takes a Blast component when hit.
        var wall = new GameObject("Wall", typeof(BoxCollider)) { layer = 10 };
        wall.transform.position = Play.At(0, 2, 4);
        Play.Hold("FireBullet", 0.5f);
        Assert.False(wall.activeSelf); // a Blast is added and the missile blows it up
    }

    [Fact]
    public void WaterMakesPlayerSwim()
    {
        Play.Start();
        Play.Player.transform.position = Play.At(0, 0, -30);
        Engine.Step();
        Assert.True(Pc.anim.GetBool("Swimming"));
        Play.Player.transform.position = Play.At(0, 0, 0);
        Engine.Step();
        Assert.False(Pc.anim.GetBool("Swimming"));
    }

    [Fact]
    public void SwitchWeaponWalksOwnedWeaponsAndWrapsToPistol()
    {
        Play.Start();
        DataHolderScript.Instance.weaonHolder.AddRange(new[] { 2, 5 });
        // Walking starts at the pistol, index 0, and visits only owned indexes in order: 2, then
        // 5, then back to 0, then 2. Each time exactly one of the six weapons is active.
        foreach (int w in new[] { 2, 5, 0, 2 })
        {
            Tap("SwitchWeapon");
            Assert.Equal(w, Pc.weaponCounter);
            Assert.Equal(Enumerable.Range(0, 6).Select(i => i == w), Pc.weaponsList.Select(g => g.gameObject.activeSelf));
        }
    }

    [Fact]
    public void HitscanActsByLayer()
    {
        Play.Start();
        var wall = new GameObject("Wall", typeof(BoxCollider));
        wall.transform.position = Play.At(0, 2, 4);
        // Layers 12 to 15 map in order onto these effects; for example, layer 13 spawns WoodFx.
        string[] fx = { "DirtFx", "WoodFx", "MetalFx", "ConcreteFx" };
        for (int layer = 12; layer <= 15; layer++)
        {
            wall.layer = layer;
            Shoot();
            Assert.NotNull(Find(fx[layer - 12] + "(Clone)"));
        }
        // One shot at a layer-10 wall adds a Blast and leaves it at 90 health, so the hit deals
        // 10.
        wall.layer = 10;
        Shoot();
        Assert.Equal(90, wall.GetComponent<Blast>().health);
        // Each target is disabled after its hit so the next shot reaches the one behind it, at z
        // 6, 8 and 10. The prop and civilian drop to 90, the runner to 95, and last the robot to
        // 5.
        wall.SetActive(false);
        Put("Prop", Play.At(0, 1.2f, 6));
        Put("Civilian", Play.At(0, 1.2f, 8));
        Put("SpookyRunner", Play.At(0, 1.2f, 10));
        Shoot();
        Assert.Equal(90, Find<Blast2>("Prop").health);
        Find("Prop").SetActive(false);
        Shoot();
        Assert.Equal(90, Find<CiviliansAI>("Civilian").health);
        Find("Civilian").SetActive(false);
        Shoot();
        Assert.Equal(95, Find<SpookyRunner>("SpookyRunner").health);
        Find("SpookyRunner").SetActive(false);
        Shoot();
        Assert.Equal(5, Find<EnemyFireGroundedRobot>("Robot1").enemyHealth);
    }

    [Fact]
    public void ShopDoorsOpenAndCloseAndShopPointLoadsGunSelection()
    {
        Play.Start();
        var door = Find<Animator>("ShopDoor2");
        Play.GM.GunShop();
        Engine.Run(0.15f);
        Assert.True(door.GetBool("DoorOpen1") && !door.GetBool("DoorOpen"));
        Play.GM.GunShopOut();
        Engine.Run(0.15f);
        Assert.True(door.GetBool("DoorOpen") && !door.GetBool("DoorOpen1"));
        Play.GM.GunShopInPoint();
        Assert.Equal(1, PlayerPrefs.GetInt("EnterFromStore"));
        Engine.Run(0.45f);
        Assert.Equal("GamePlay", Scene);
        Engine.Run(0.1f);
        Assert.Equal("GunSelection", Scene);
    }

    [Fact]
    public void SoldierShootsPlayerInRangeCyclesAnimationsAndDiesWithRagdollAndBlast()
    {
        Play.Start();
        var soldier = Find<EnemyFireGrounded1>("Soldier");
        var anim = soldier.GetComponent<Animator>();
        // At(-25, 0, 30) puts the player in the soldier's range, and Shoot is set one step later.
        Play.Player.transform.position = Play.At(-25, 0, 30);
        Engine.Step();
        Assert.True(anim.GetBool("Shoot"));
        Engine.Run(2.1f);
        Assert.Contains(true, new[] { "Reload", "Hide", "Walk" }.Select(anim.GetBool));
        // 100 minus two shots of 10 each gives 80.
        Engine.Run(5);
        Assert.Equal(80, Play.GM.playerHealth); // a shot at once and one 5 s later
        // ReduceEnemy(100) kills the soldier. It hides the model, turns off the collider, and
        // spawns a ragdoll and a blast. After 6.1 s the soldier is inactive and the ragdoll is
        // gone.
        soldier.ReduceEnemy(100);
        Assert.True(anim.GetBool("Dead"));
        Assert.False(On("SoldierModel") || soldier.GetComponent<CapsuleCollider>().enabled);
        Assert.NotNull(Find("Ragdoll(Clone)"));
        Assert.NotNull(Find("BlastFx(Clone)"));
        Engine.Run(6.1f);
        Assert.False(soldier.gameObject.activeSelf);
        Assert.Null(Find("Ragdoll(Clone)"));
    }

    // Invokes the engine still has pending for an owner's method.
    static int Pending(MonoBehaviour owner, string method) =>
        ((System.Collections.IEnumerable)typeof(Engine).GetField("invokes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Cast<object>()
            .Count(t => t.GetType().GetField("owner").GetValue(t) == owner && (string)t.GetType().GetField("name").GetValue(t) == method);

    [Fact]
    public void SoldierRerollingADisabledActionSchedulesOnlyTheRolledOne()
    {
        Play.Start();
        var soldier = Find<EnemyFireGrounded1>("Soldier");
        (soldier.reLoad, soldier.walk) = (false, false);
        // reLoad and walk are both off, so any reroll lands on a disabled action. Checking on each
        // of 3000 steps catches any frame where both a Hide and a StartAnimation are pending.
        Play.Player.transform.position = Play.At(-25, 0, 30);
        for (int i = 0; i < 3000; i++)
        {
            Engine.Step();
            Assert.True(Pending(soldier, "Hide") + Pending(soldier, "StartAnimation") <= 1);
        }
    }

    [Fact]
    public void HitRobotShootsBackEverySecond()
    {
        Play.Start();
        Shoot();
        // Hitting the robot makes it fire back: 100 to 95 during Shoot's 0.5 s, and to 90 0.6 s
        // later. The robot turns to face -z, toward the player.
        Assert.Equal(95, Play.GM.playerHealth);
        Engine.Run(0.6f);
        Assert.Equal(90, Play.GM.playerHealth);
        Assert.Equal(-1, Find("Robot1").transform.forward.z, 3);
    }

    [Fact]
    public void ArmedTrapGoesOffWhenPlayerComesInRange()
    {
        Play.Start();
        var body = Play.Player.GetComponent<Rigidbody>();
        // This spot is in the trap's range. Mass still at 1 shows nothing happens until EnableTNT.
        Play.Player.transform.position = Play.At(30, 0, -27);
        Engine.Step();
        Assert.Equal(1, body.mass); // hidden, not armed
        Find<ExplosiveTrap>("ExplosiveTrap").EnableTNT();
        Engine.Step();
        // Going off sets the player's mass to 500 and throws both the player and the HumVee. It
        // kills the trap soldier and blackens the HumVee's second material. The trap object is
        // destroyed after 4.1 s.
        Assert.Equal(500, body.mass);
        Assert.True(body.velocity.y > 0 && Find("HumVee").GetComponent<Rigidbody>().velocity.magnitude > 0);
        Assert.True(Find<Animator>("TrapSoldier").GetCurrentAnimatorStateInfo(0).IsName("die"));
        Assert.Equal(Color.black, Find<MeshRenderer>("HumVee").materials[1].color);
        Engine.Run(4.1f);
        Assert.Null(Find("ExplosiveTrap"));
    }

    [Fact]
    public void TrapHandlersBlastPlayerAndDetonateTnt()
    {
        Play.Start();
        var trap = Find<ExplosiveTrap>("ExplosiveTrap");
        // The handlers are called directly, with no player in range. DisableTNT frees both bodies,
        // tags TNT Done and blackens it.
        trap.BlastPlayer();
        Assert.False(Play.Player.GetComponent<AudioSource>().enabled);
        trap.DisableTNT();
        Assert.False(Find("HumVee").GetComponent<Rigidbody>().isKinematic || Find("TNT").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(("Done", Color.black), (Find("TNT").tag, Find<MeshRenderer>("TNT").material.color));
        Assert.True(Find<Animator>("TrapSoldier").GetCurrentAnimatorStateInfo(0).IsName("die"));
        Engine.Run(4.1f);
        Assert.Null(Find("ExplosiveTrap"));
    }

    [Fact]
    public void HeliBulletsKillGangstersThatRespawnThirtySecondsAfterTheSecond()
    {
        Play.Start();
        Play.Player.transform.position = Play.At(-30, 0, 0);
        Engine.Step();
        Engine.Click(Find("BtnHeli"));
        Engine.Run(1.6f);
        var gangster = Find<EnemyFireGrounded1>("Gangster1");
        // The gangster is placed 10 units along -x and 1 below GunPoint1, so the heli bullets hit
        // it. The slider mirrors each loss of health.
        gangster.transform.position = Find("GunPoint1").transform.position + new Vector3(-10, -1, 0);
        var fire = Find<ButtonUpDownScript>("BtnHeliShoot");
        fire.OnPointerDown(new PointerEventData(EventSystem.current));
        Engine.Run(0.5f);
        Assert.True(gangster.enemyHealth < 100 && gangster.Slider.value == gangster.enemyHealth);
        Assert.NotNull(Find("BlastFx(Clone)"));
        // Health is forced to 1 so the next half second of fire kills it. After 6 s the gangster
        // is inactive.
        gangster.enemyHealth = 1;
        Engine.Run(0.5f);
        fire.OnPointerUp(new PointerEventData(EventSystem.current));
        Assert.True(gangster.GetComponent<Animator>().GetBool("Dead"));
        Assert.NotNull(Find("Ragdoll(Clone)"));
        Engine.Run(6);
        Assert.False(gangster.gameObject.activeSelf);
        // Killing Gangster2 starts the respawn clock. At 29.9 s there is no clone yet, and by 30.1
        // s both clones stand at their spawn points, 3 units apart on x.
        Find<EnemyFireGrounded1>("Gangster2").ReduceEnemy(100);
        Engine.Run(29.9f);
        Assert.Null(Find("Gangster1(Clone)"));
        Engine.Run(0.2f);
        Assert.Equal(Play.At(-30, 0, 40), Find("Gangster1(Clone)").transform.position);
        Assert.Equal(Play.At(-33, 0, 40), Find("Gangster2(Clone)").transform.position);
    }

    [Fact]
    public void BulletHittingTheGroundOnlyShowsItsEffect()
    {
        Play.Start();
        // A rotation of (90, 0, 0) points the bullet's forward axis down. It spawns 0.5 above the
        // ground, is destroyed within 0.1 s, and leaves a blast effect without hurting the
        // soldier.
        var bullet = UnityEngine.Object.Instantiate(Play.Made("SoldierBullet"), Play.At(-25, 0.5f, 20), Quaternion.Euler(90, 0, 0));
        Engine.Run(0.1f);
        Assert.False(bullet);
        Assert.NotNull(Find("BlastFx(Clone)"));
        Assert.Equal(100, Find<EnemyFireGrounded1>("Soldier").enemyHealth);
    }

    [Fact]
    public void VehiclePathNamesAndLinksNodesAndSharesFirstMode()
    {
        SceneManager.LoadScene("GamePlay");
        Engine.Step();
        // Node0's mode is changed after the first step so the later steps copy it onto every node.
        // Nodes are named 1 to 4 in child order and linked to their neighbours, with only the ends
        // flagged.
        Find<Node>("Node0").mode = Node.Mode.Once;
        Engine.Step();
        Engine.Step();
        var nodes = Find("VehiclePath").GetComponentsInChildren<Node>();
        Assert.Equal(new[] { "1", "2", "3", "4" }, nodes.Select(n => n.name));
        Assert.All(nodes, n => Assert.Equal((Node.Mode.Once, "VehiclePath"), (n.mode, n.parentPath)));
        Assert.Equal(new[] { true, false, false, false }, nodes.Select(n => n.firistNode));
        Assert.Equal(new[] { false, false, false, true }, nodes.Select(n => n.lastNode));
        Assert.Equal(new[] { null, "1", "2", "3" }, nodes.Select(n => n.previousNode?.name));
        Assert.Equal(new[] { "2", "3", "4", null }, nodes.Select(n => n.nextNode?.name));
        // A new child under VehiclePath is named 5 on the next step. It becomes the last node and
        // links back to 4.
        new GameObject("NewWaypoint").transform.SetParent(Find("VehiclePath").transform);
        Engine.Step();
        var added = Find<Node>("5");
        Assert.Equal(("VehiclePath", true, "4"), (added.parentPath, added.lastNode, added.previousNode?.name));
    }

    [Fact]
    public void ChangeMeshSetsTargetMeshAfterATenthOfASecond()
    {
        Load("GamePlay");
        Find<IntroAnimation>("IntroAnimation").Skip();
        Engine.Step();
        var filter = Find<MeshFilter>("Prop");
        // The mesh is still null right after the intro is skipped. By 0.12 s, just past the tenth
        // of a second, it is PropMesh.
        Assert.Null(filter.mesh);
        Engine.Run(0.12f);
        Assert.Equal("PropMesh", filter.mesh.name);
    }

    [Fact]
    public void GoldButtonPulsesFromOneToOnePointThreeAndBack()
    {
        Load("Menu");
        var t = Find("BtnRemoveAds").transform;
        var scales = new List<float>();
        // Scale is sampled over 80 frames. The peak must lie in 1.29 to 1.3 and the low after it
        // near 1. The last sample, being above that low, shows the pulse rising again.
        for (int i = 0; i < 80; i++)
        {
            Engine.Step();
            scales.Add(t.localScale.x);
        }
        int peak = scales.IndexOf(scales.Max());
        Assert.InRange(scales[peak], 1.29f, 1.3001f);
        Assert.InRange(scales.Skip(peak).Min(), 0.999f, 1.011f);
        Assert.True(scales[^1] > scales.Skip(peak).Min());
    }

    [Fact]
    public void MiniMapArrowTurnsWithPlayer()
    {
        Play.Start();
        Play.Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Step();
        // A player yaw of 90 gives an arrow z of 270, that is 360 minus 90, so the arrow turns the
        // opposite way around z.
        Assert.Equal(270, Find("MapArrow").transform.eulerAngles.z, 2);
    }
}
