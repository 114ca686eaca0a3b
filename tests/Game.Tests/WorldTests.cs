/*
 * Tests the world's puzzle, boss, drone, music, title, scene, callback, scenery and HUD
 * components. Collisions and triggers are delivered by SendMessage with Contact or a Collider
 * rather than by physics, so each test decides exactly which object touches which and when. Two
 * helpers make objects tagged Player: an inactive marble for scripts that look for MarbleControl,
 * and a gravity-free sphere that drones and the boss can aim at. Time moves only through Frames
 * and Engine.Step, and the assertions read positions, angles, volumes and callback counts at
 * chosen times.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Puzzles, the boss and drones, music, titles and scenes, event helpers, scenery, HUD.
public class WorldTests : GameTest
{
    // A marble that never starts, for scripts that only look for a MarbleControl on a collider.
    static GameObject IdleMarble()
    {
        var marble = Make("Marble", typeof(Rigidbody), typeof(SphereCollider), typeof(MarbleControl));
        // The Player tag is set before deactivating, so tag checks on the collider still pass.
        marble.tag = "Player";
        marble.SetActive(false);
        return marble;
    }

    static GameObject Player(Vector3 position, float radius)
    {
        var player = Make("Player", typeof(Rigidbody), typeof(SphereCollider));
        player.tag = "Player";
        // With gravity off, the sphere stays where it is placed, giving the drone and the boss gun
        // a fixed target.
        player.GetComponent<Rigidbody>().useGravity = false;
        player.GetComponent<SphereCollider>().radius = radius;
        player.transform.position = position;
        return player;
    }

    [Fact]
    public void TheFlipThatTurnsTheLastTileOffSolvesThePuzzleOnce()
    {
        var manager = Make<FPTManager>();
        int solved = 0;
        manager.callback.AddListener(() => solved++);
        var bodies = new FPTBody[2];
        var tiles = new ForestPuzzleTile[2];
        for (int i = 0; i < 2; i++) {
            bodies[i] = Make<FPTBody>(typeof(AudioSource), typeof(Rigidbody), typeof(ShrinkDestroy));
            tiles[i] = Level.Make<ForestPuzzleTile>("Tile", bodies[i].transform, typeof(Renderer));
            tiles[i].manager = manager;
            tiles[i].offMaterial = new Material();
        }
        tiles[0].adjacent.Add(tiles[1]);
        Frames(0.05f);
        GameObject player = IdleMarble();

        // Tile 1 reads switched after the rock touches it. The asserts that follow trace each
        // marble touch flipping the touched tile and the tiles in its adjacent list: body 1 turns
        // tile 1 off (nothing solved, since tile 0 is still on), body 0 turns tile 0 off and tile
        // 1 back on, and body 1 again turns off the last one, firing the callback once.
        bodies[1].SendMessage("OnCollisionEnter", Contact(Make("Rock"), Vector3.up));
        Assert.True(tiles[1].switched);
        bodies[1].SendMessage("OnCollisionEnter", Contact(player, Vector3.up));
        Assert.Equal(0, solved);
        bodies[0].SendMessage("OnCollisionEnter", Contact(player, Vector3.up));
        Assert.False(tiles[0].switched);
        Assert.True(tiles[1].switched);
        bodies[1].SendMessage("OnCollisionEnter", Contact(player, Vector3.up));
        Assert.Equal(1, solved);
        // An off tile shows its offMaterial.
        Assert.Same(tiles[1].offMaterial, tiles[1].GetComponent<Renderer>().material);
        // Calling SwitchMeFull twice more does not solve the puzzle again, but it starts the
        // body's sound.
        tiles[0].SwitchMeFull();
        tiles[0].SwitchMeFull();
        Assert.Equal(1, solved);
        Assert.True(bodies[0].GetComponent<AudioSource>().isPlaying);

        // Crumble on a kinematic body still leaves it moving at speed 100 after two calls.
        // ShrinkDestroy then removes it within 4.1 s.
        bodies[0].GetComponent<Rigidbody>().isKinematic = true;
        bodies[0].Crumble();
        bodies[0].Crumble();
        Assert.Equal(100f, bodies[0].GetComponent<Rigidbody>().velocity.magnitude, 2);
        Frames(4.1f);
        Assert.True(bodies[0] == null);
    }

    [Fact]
    public void FourButtonsLetTheWaterTurnTheWheelAndResetRaisesThePlatform()
    {
        var handler = Make<FourButtonWheelHandler>();
        handler.platform = Make<RisingPlatform>();
        handler.wheel = Make<WaterWheel>();
        handler.wheel.water = Make("Water");
        handler.wheel.water.SetActive(false);
        handler.buttons = Enumerable.Range(0, 4).Select(i => Make<ForestButton>(typeof(AudioSource))).ToArray();
        handler.buttons[0].callback.AddListener(handler.PressOne);
        handler.buttons[1].callback.AddListener(handler.PressTwo);
        handler.buttons[2].callback.AddListener(handler.PressThree);
        handler.buttons[3].callback.AddListener(handler.PressFour);
        int pressesOfOne = 0;
        handler.buttons[0].callback.AddListener(() => pressesOfOne++);
        var door = Make<ForestDoor>(typeof(AudioSource));
        door.leftSide = Make("Left").transform;
        door.rightSide = Make("Right").transform;
        Frames(0.05f);
        GameObject rock = Make("Rock");

        for (int i = 0; i < 3; i++) handler.buttons[i].SendMessage("OnCollisionEnter", Contact(rock, Vector3.up));
        // A button that is already down does not fire again when hit a second time.
        handler.buttons[0].SendMessage("OnCollisionEnter", Contact(rock, Vector3.up));
        Assert.Equal(1, pressesOfOne);
        // With three of the four buttons down, TryPressing lowers the platform to -2 and sinks the
        // buttons to -0.3 within 2.5 s, but the water stays off.
        handler.TryPressing();
        Frames(2.5f);
        Assert.Equal(-2f, handler.platform.transform.localPosition.y, 3);
        Assert.Equal(-0.3f, handler.buttons[0].transform.localPosition.y, 3);
        Assert.False(handler.wheel.water.activeSelf);

        // The fourth button lets TryPressing turn the water on and turn the wheel 30 degrees in
        // one second.
        handler.buttons[3].SendMessage("OnCollisionEnter", Contact(rock, Vector3.up));
        handler.TryPressing();
        Frames(1f);
        Assert.True(handler.wheel.water.activeSelf);
        Assert.Equal(30f, handler.wheel.transform.localEulerAngles.x, 0);

        // ResetPresses raises the platform and buttons back to 0, after which button one can fire
        // again.
        handler.ResetPresses();
        Frames(2.5f);
        Assert.Equal(0f, handler.platform.transform.localPosition.y, 3);
        Assert.Equal(0f, handler.buttons[0].transform.localPosition.y, 3);
        handler.buttons[0].SendMessage("OnCollisionEnter", Contact(rock, Vector3.up));
        Assert.Equal(2, pressesOfOne);

        // Opening swings the two sides in opposite directions, to 280 (that is -80) and 80
        // degrees. OpenDoorPartial(0) brings the right side back to 0.
        door.OpenDoor();
        Frames(2f);
        Assert.Equal(280f, door.leftSide.localEulerAngles.y, 1);
        Assert.Equal(80f, door.rightSide.localEulerAngles.y, 1);
        door.OpenDoorPartial(0);
        Frames(3f);
        Assert.Equal(0f, door.rightSide.localEulerAngles.y, 1);
    }

    [Fact]
    public void TheLightPathStepsForwardBackAndResetsUntilComplete()
    {
        var path = Make<LightPath>();
        Material unlit = new Material(), lit = new Material(), wrong = new Material();
        path.pathElements = Enumerable.Range(0, 3).Select(i => Make<LightPathElement>(typeof(Renderer))).ToArray();
        foreach (LightPathElement element in path.pathElements) {
            element.lightPath = path;
            element.unlitMaterial = unlit;
            element.litMaterial = lit;
            element.wrongMaterial = wrong;
            // Slot 0 holds a separate material, so Shown reads slot 1, where the elements swap
            // their unlit, lit and wrong materials.
            element.GetComponent<Renderer>().sharedMaterials = new[] { new Material(), unlit };
        }
        float progress = -1;
        int complete = 0;
        path.partialCallback.AddListener(p => progress = p);
        path.completeCallback.AddListener(() => complete++);
        GameObject marble = IdleMarble();
        void Touch(int i) => path.pathElements[i].SendMessage("OnCollisionEnter", Contact(marble, Vector3.up));
        Material Shown(int i) => path.pathElements[i].GetComponent<Renderer>().sharedMaterials[1];

        Touch(0);
        Touch(1);
        // Two of three elements lit gives 2/3. Stepping back onto element 0 undoes one step,
        // giving 1/3.
        Assert.Equal(2f / 3, progress, 3);
        Assert.Same(lit, Shown(1));
        Touch(0);
        Assert.Equal(1f / 3, progress, 3);
        // Skipping ahead to element 2 resets progress to 0 and marks element 0 wrong until the
        // marble leaves it.
        Touch(2);
        Assert.Equal(0f, progress);
        Assert.Same(wrong, Shown(0));
        path.pathElements[0].SendMessage("OnCollisionExit", Contact(marble, Vector3.up));
        Assert.Same(unlit, Shown(0));

        // Touching all three in order fires completeCallback once. After completion, OffPath and a
        // new touch leave progress at 1.
        Touch(0);
        Touch(1);
        Touch(2);
        Assert.Equal(1, complete);
        path.OffPath();
        Touch(0);
        Assert.Equal(1f, progress);
    }

    [Theory]
    [InlineData(BooleanGate.GateType.AND, " on2 off3")]
    [InlineData(BooleanGate.GateType.OR, " on0 off4 on5")]
    [InlineData(BooleanGate.GateType.XOR, " on0 off2 on3 off4 on5")]
    [InlineData(BooleanGate.GateType.BUT, " on0 off2")]
    public void GatesFireOnlyWhenTheirOutputChanges(BooleanGate.GateType type, string expected)
    {
        var gate = Make<BooleanGate>();
        gate.type = type;
        string fired = "";
        int step = 0;
        gate.onEvent.AddListener(() => fired += " on" + step);
        gate.offEvent.AddListener(() => fired += " off" + step);
        // The inputs are applied at steps 0 to 5: P on, P on again, Q on, P off, Q off, Q on. Only
        // changes of output fire. For example, AND turns on at step 2, when both are on, and off
        // at step 3, while BUT (P and not Q) is on at step 0 and off at step 2, once Q comes on.
        // The repeated P on at step 1 fires for no gate.
        var inputs = new System.Action[] { gate.SetPOn, gate.SetPOn, gate.SetQOn, gate.SetPOff, gate.SetQOff, gate.SetQOn };
        for (step = 0; step < inputs.Length; step++) inputs[step]();
        Assert.Equal(expected, fired);
    }

    static GameObject DronePrefab(GameObject bullet)
    {
        // Builds the drone's gun hierarchy, its lights and materials, three sound sources, and the
        // prefabs it spawns. The ion prefab carries IonCell and a child model, and it is handed to
        // GivesIon for the drone to drop.
        var drone = Make("Drone", typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(GivesIon));
        var copter = drone.AddComponent<QuadCopter>();
        copter.gunHolder = Level.Make("Gun Holder", drone.transform).transform;
        copter.gun = Level.Make("Gun", copter.gunHolder).transform;
        copter.laser = Level.Make("Laser", copter.gun, typeof(Renderer)).transform;
        copter.lights = drone.AddComponent<Renderer>();
        copter.normalMat = new Material();
        copter.readyingMat = new Material();
        copter.gunAim = drone.AddComponent<AudioSource>();
        copter.gunShoot = drone.AddComponent<AudioSource>();
        copter.exploder = drone.AddComponent<AudioSource>();
        copter.explosionPrefab = Engine.Prefab(Make("Explosion"));
        copter.bulletPrefab = bullet;
        var ion = Make("Ion", typeof(AudioSource), typeof(SphereCollider), typeof(IonCell));
        Level.Make("Ion Model", ion.transform);
        drone.GetComponent<GivesIon>().ionPrefab = Engine.Prefab(ion);
        return Engine.Prefab(drone);
    }

    [Fact]
    public void ADroneAimsAtAStillPlayerFiresAndOnContactExplodesIntoAnIon()
    {
        GameObject player = Player(new Vector3(0, -3, 3), 0.2f);
        QuadCopter drone = Object.Instantiate(DronePrefab(Engine.Prefab(Make("Bullet", typeof(Rigidbody))))).GetComponent<QuadCopter>();
        Frames(3.5f);
        Assert.True(drone.gunShoot.isPlaying);
        Rigidbody shot = Object.FindObjectsOfType<Rigidbody>().Single(b => b.name == "Bullet(Clone)");
        // The drone stays within 0.6 of the origin, so the direction of the player's position from
        // the origin stands in for the aim. A dot product above 0.9 means the bullet heads at the
        // player.
        Assert.True(Vector3.Dot(shot.velocity.normalized, player.transform.position.normalized) > 0.9f);
        Assert.InRange(drone.transform.position.magnitude, 0f, 0.6f);

        // Contact with the player plays the explosion within 1.1 s and removes the drone by 1.6 s,
        // leaving a FlyToMarble ion behind.
        drone.SendMessage("OnCollisionEnter", Contact(player, Vector3.up));
        Frames(1.1f);
        Assert.True(drone.exploder.isPlaying);
        Frames(0.5f);
        Assert.True(drone == null);
        Assert.NotNull(Object.FindObjectOfType<FlyToMarble>());
    }

    [Fact]
    public void TheBossLosesHealthToBulletsAndItsOrbitingDronesDieWithIt()
    {
        Level.Build();
        Player(new Vector3(0, 0, -30), 0.2f);
        var package = Make("Package");
        var cybur = Level.Make<Cybur>("Cybur", package.transform);
        cybur.health = 2;
        var bullet = Make("Marble Bullet", typeof(Collider));
        bullet.tag = "MarbleBullet";
        // Only objects tagged MarbleBullet cost health: the rock leaves it at 2, and the bullet
        // takes it to 1.
        cybur.SendMessage("OnCollisionEnter", Contact(Make("Rock"), Vector3.up));
        cybur.SendMessage("OnCollisionEnter", Contact(bullet, Vector3.up));
        Assert.Equal(1, cybur.health);

        var cube = Make<CyburSpawnCube>();
        cube.cybur = cybur;
        cube.prefab = DronePrefab(Engine.Prefab(Make("Bullet", typeof(Rigidbody))));
        // The spawn cube sits 16 units out, the orbit radius checked later. Its drone is parented
        // under the boss's package and set to orbit.
        cube.transform.position = new Vector3(16, 0, 0);
        var gun = Make<CyburGun>();
        gun.gunShoot = gun.gameObject.AddComponent<AudioSource>();
        gun.bulletPrefab = Engine.Prefab(Make("Cybur Bullet", typeof(Rigidbody), typeof(CyburBullet)));
        Frames(3.1f);
        QuadCopter drone = Object.FindObjectOfType<QuadCopter>();
        Assert.Same(package.transform, drone.transform.parent);
        Assert.True(drone.orbit);
        Rigidbody shot = Object.FindObjectOfType<CyburBullet>().GetComponent<Rigidbody>();
        // The boss gun fires towards the player at z = -30, so the bullet's z velocity is strongly
        // negative.
        Assert.True(shot.velocity.z < -20);
        // At the game's physics rate the drone circles the boss 16 units out.
        Frames(5f);
        Assert.InRange(Vector3.ProjectOnPlane(drone.transform.position - cybur.transform.position, Vector3.up).magnitude, 15f, 17f);

        // Two more hits leave health at 0. Within 1.7 s the orbiting drone is gone, and no ion is
        // left behind.
        cybur.SendMessage("OnCollisionEnter", Contact(bullet, Vector3.up));
        cybur.SendMessage("OnCollisionEnter", Contact(bullet, Vector3.up));
        Assert.Equal(0, cybur.health);
        Frames(1.7f);
        Assert.True(drone == null);
        Assert.Null(Object.FindObjectOfType<FlyToMarble>());
    }

    [Fact]
    public void RespawningRebuildsALiveBossAndBringsTheMainMusicBack()
    {
        var music = Make<CyburMusicStuff>();
        music.bossMusic = music.gameObject.AddComponent<AudioSource>();
        music.mainMusic = Make<VerticalMixingLoopPoints>();
        music.mainMusic.sources = new[] { music.gameObject.AddComponent<AudioSource>() };
        music.mainMusic.fadeTime = 1;
        var prefab = Make("Boss Package");
        Level.Make<Cybur>("Cybur", prefab.transform);
        var respawner = Make<CyburRespawner>();
        respawner.marble = IdleMarble().GetComponent<MarbleControl>();
        respawner.room404 = Make("Room 404").transform;
        respawner.prefab = Engine.Prefab(prefab);
        respawner.currentPackage = Object.Instantiate(respawner.prefab);
        respawner.currentCybur = respawner.currentPackage.GetComponentInChildren<Cybur>();
        Frames(0.05f);

        // DoMusicStuff fades the main layer to 0 within its one-second fade, and the boss music
        // starts only later, between 1.1 s and 3.1 s.
        Make<CyburMusicStuff2>().DoMusicStuff();
        Frames(1.1f);
        Assert.Equal(0f, music.mainMusic.sources[0].volume);
        Assert.False(music.bossMusic.isPlaying);
        Frames(2f);
        Assert.True(music.bossMusic.isPlaying);

        GameObject old = respawner.currentPackage;
        // A damaged but living boss is rebuilt on respawn: the old package is destroyed, a new one
        // is parented under room404 with full health of 10, and the music returns to the main
        // layer.
        respawner.currentCybur.health = 3;
        respawner.OnRespawn();
        Frames(1.1f);
        Assert.True(old == null);
        Assert.Same(respawner.room404, respawner.currentPackage.transform.parent);
        Assert.Equal(10, respawner.currentCybur.health);
        Assert.Equal(0f, music.bossMusic.volume);
        Assert.Equal(1f, music.mainMusic.sources[0].volume);

        Make<CyburMusicStuff2>().DoMusicStuff();
        Frames(1f);
        // Respawning one second into the boss-music start still ends with the boss track silent
        // and the main layer at full volume.
        respawner.OnRespawn();
        Frames(3f);
        Assert.Equal(0f, music.bossMusic.volume);
        Assert.Equal(1f, music.mainMusic.sources[0].volume);

        GameObject kept = respawner.currentPackage;
        // A dead boss is not rebuilt: the same package is kept.
        respawner.currentCybur.health = 0;
        respawner.OnRespawn();
        Assert.Same(kept, respawner.currentPackage);
    }

    [Fact]
    public void LayersCrossfadeAndLoopWhenTheCameraEntersATrigger()
    {
        var music = Make<VerticalMixingLoopPoints>();
        music.sources = new[] { music.gameObject.AddComponent<AudioSource>(), music.gameObject.AddComponent<AudioSource>() };
        music.startSample = 100;
        music.endSample = 1000;
        music.fadeTime = 1;
        var ambience = Make<VerticalMixingMultiple>();
        ambience.sources = new[] { ambience.gameObject.AddComponent<AudioSource>() };
        ambience.mixes = new[] { new VerticalMixingMultiple.VMMMix { volumes = new[] { 1f } }, new VerticalMixingMultiple.VMMMix { volumes = new[] { 0f } } };
        ambience.fadeTime = 1;
        var trigger = Make<MusicAndAmbienceTrigger>();
        trigger.music = music;
        trigger.ambience = ambience;
        trigger.musicIndex = 1;
        trigger.ambienceIndex = 1;
        var loop = Make<LoopPoints>(typeof(AudioSource));
        loop.startSample = 200;
        loop.endSample = 1000;
        Frames(0.05f);

        // Past the end sample, playback jumps back by the loop length: 1010 - (1000 - 100) = 110.
        // Both layers land on 110 even though only the first was moved. For LoopPoints, 1010 -
        // (1000 - 200) = 210.
        music.sources[0].timeSamples = 1010;
        loop.GetComponent<AudioSource>().timeSamples = 1010;
        Frames(0.02f);
        Assert.Equal(110, music.sources[0].timeSamples);
        Assert.Equal(110, music.sources[1].timeSamples);
        Assert.Equal(210, loop.GetComponent<AudioSource>().timeSamples);

        // A marble entering the trigger changes nothing. Only a collider tagged MainCamera starts
        // the crossfade to music layer 1 and ambience mix 1.
        trigger.SendMessage("OnTriggerEnter", Make("Marble", typeof(Collider)).GetComponent<Collider>());
        Frames(0.5f);
        Assert.Equal(0f, music.sources[1].volume);
        var camera = Make("Camera", typeof(Collider));
        camera.tag = "MainCamera";
        trigger.SendMessage("OnTriggerEnter", camera.GetComponent<Collider>());
        Frames(0.5f);
        // Midway through the one-second fade, both the rising layer and the falling ambience read
        // between 0.65 and 0.76, not 0.5, so the fade does not move linearly.
        Assert.InRange(music.sources[1].volume, 0.65f, 0.76f);
        Assert.InRange(ambience.sources[0].volume, 0.65f, 0.76f);
        Frames(0.6f);
        Assert.Equal(1f, music.sources[1].volume);
        Assert.Equal(0f, ambience.sources[0].volume);
        // GlobalFadeOut brings the playing layer to 0 within its fade time.
        music.GlobalFadeOut();
        Frames(1.1f);
        Assert.Equal(0f, music.sources[1].volume);
    }

    [Fact]
    public void ATitleShowsAfterItsDelayForFiveSecondsAndSpaceLoadsTheNextScene()
    {
        var title = Make<LevelTitle>();
        title.levelLogo = Make<Image>(typeof(RectTransform));
        title.levelName = Make<Text>();
        var delay = Make<DelayShowTitle>();
        delay.delayTime = 1;
        delay.title = "Forest";
        Frames(0.05f);
        // The title appears between 0.95 s and 1.15 s after ShowTitle, showing the delayed name
        // with the logo disabled. Five seconds later it is hidden again.
        delay.ShowTitle();
        Frames(0.9f);
        Assert.False(title.levelName.enabled);
        Frames(0.2f);
        Assert.True(title.levelName.enabled);
        Assert.False(title.levelLogo.enabled);
        Assert.Equal("Forest", title.levelName.text);
        Frames(5f);
        Assert.False(title.levelName.enabled);

        bool forestLoaded = false;
        // Scenes are registered by name with builders. Pressing Space goes through the loading
        // scene to Forest, and the loader is destroyed with the scene it was in.
        UnityEngine.SceneManagement.SceneManager.AddScene("LoadingScene", () => Make<LoadingScreen>(typeof(Text)));
        UnityEngine.SceneManagement.SceneManager.AddScene("Forest", () => forestLoaded = true);
        var loader = Make<PressSpaceToLoad>();
        loader.sceneToLoad.ScenePath = "Assets/Scenes/Forest.unity";
        Press(KeyCode.Space);
        Assert.True(forestLoaded);
        Assert.True(loader == null);
    }

    [Fact]
    public void CallbacksFireNowOnceLaterOrForTheMarbleOnly()
    {
        int calls = 0;
        var now = Make<CallbackComponent>();
        var once = Make<FirstTimeCallback>();
        var later = Make<DelayCallback>();
        var trigger = Make<GeneralTrigger>();
        foreach (var callback in new[] { now.callback, once.callback, later.callback, trigger.callback }) callback.AddListener(() => calls++);
        later.delayTime = 0.5f;

        // CallbackComponent fires on every call, while FirstTimeCallback fires only on its first,
        // giving 2.
        now.DoCallback();
        once.DoCallback();
        once.DoCallback();
        Assert.Equal(2, calls);
        // Each delayed call schedules its own callback, so neither has fired by 0.4 s and both
        // have by 0.6 s, bringing the count to 4.
        later.DoCallback();
        later.DoCallback();
        Frames(0.4f);
        Assert.Equal(2, calls);
        Frames(0.2f);
        Assert.Equal(4, calls);
        // GeneralTrigger ignores the rock and fires only for the marble.
        trigger.SendMessage("OnTriggerEnter", Make("Rock", typeof(Collider)).GetComponent<Collider>());
        trigger.SendMessage("OnTriggerEnter", IdleMarble().GetComponent<Collider>());
        Assert.Equal(5, calls);
    }

    [Fact]
    public void SceneryMovesOnItsPeriod()
    {
        var spin = Make<SlowSpin>();
        spin.period = 4;
        var lantern = Make<SwingLantern>();
        lantern.period = 4;
        var parent = Make("Pulley");
        var swing = Level.Make<SwingPlatform>("Bridge", parent.transform, typeof(Rigidbody));
        swing.period = 4;
        var spinner = Make<SpinPlatform>(typeof(Rigidbody));
        var glow = Make<GlowBallMovement>();
        var snap = Make<SnapBack>(typeof(Rigidbody));
        snap.linearSpring = 10;
        var wheel = Make<ExampleWheelController>(typeof(Rigidbody));
        wheel.acceleration = 50;
        wheel.motionVectorRenderer = wheel.gameObject.AddComponent<Renderer>();
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.useGravity = false;
        Frames(0.05f);
        // Displacing the snap-back body 0.5 along x must give it a velocity back towards its
        // start, so its x velocity is negative.
        snap.transform.position = new Vector3(0.5f, 0, 0);

        Input.SetKey(KeyCode.UpArrow, true);
        Frames(0.95f);
        // About one second into a 4 s period, the slow spin has turned 90 degrees, a quarter of a
        // turn. The lantern and the bridge sit 30 and 20 degrees from rest.
        Assert.Equal(90f, spin.transform.localEulerAngles.y, 0);
        Assert.Equal(30f, Quaternion.Angle(Quaternion.identity, lantern.transform.rotation), 0);
        Assert.Equal(20f, Quaternion.Angle(Quaternion.identity, swing.transform.rotation), 0);
        Assert.True(snap.GetComponent<Rigidbody>().velocity.x < 0);
        // With the up arrow held, the example wheel spins with negative x angular velocity and
        // shows motion in its _MotionAmount material value, which reads 0.25 after two more
        // seconds.
        Assert.True(wheel.GetComponent<Rigidbody>().angularVelocity.x < 0);
        Assert.True(wheel.motionVectorRenderer.material.GetFloat("_MotionAmount") > 0);
        Frames(2f);
        Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, spinner.transform.rotation), 0);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"));
        Frames(1.5f);
        Assert.Equal(-0.04f, glow.transform.localPosition.y, 2);
    }

    [Fact]
    public void TheFpsCounterWeighsLongFrames()
    {
        var counter = Make<FpsCounter>(typeof(Text));
        // Fifty 0.02 s frames read 50 fps. A single 0.5 s step, which alone would be 2 fps, moves
        // the shown value straight to 5 fps.
        Frames(1f, 0.02f);
        Assert.Equal("50 fps", counter.GetComponent<Text>().text);
        Engine.Step(0.5f);
        Assert.Equal("5 fps", counter.GetComponent<Text>().text);
    }
}
