using System.Linq;
using UnityEngine;
using Xunit;

// The marble, its camera, respawns, portals, ions, modules and shooting.
public class MarbleTests : GameTest
{
    /// <summary>
    /// Counts OnRespawn calls, so a fact can check how many times a registered observer hears of a
    /// respawn.
    /// </summary>
    class RespawnCounter : HasOnRespawn
    {
        public int count;
        public void OnRespawn() => count++;
    }

    /// <summary>
    /// With the yaw at a quarter turn, holding W must push the marble along +x with almost no z, so
    /// forward input follows the camera's yaw. The ground is a force-field sonic surface, reached
    /// by a hand-sent OnCollisionEnter with an upward normal. A short Space hold must then give a
    /// vertical speed of 7.5, to two decimals, and play the material's jump sound.
    /// </summary>
    [Fact]
    public void RollingFollowsTheCameraAndCrossJumpsOffTheGround()
    {
        Level level = PlayingLevel();
        Rigidbody body = level.marble.GetComponent<Rigidbody>();
        level.camera.yaw = Mathf.PI / 2;
        Frames(0.1f);
        // Clears whatever speed the start left, so the +x speed checked below comes only from the
        // held key.
        body.velocity = Vector3.zero;

        Hold(KeyCode.W, 0.5f);
        Assert.True(body.velocity.x > 1f);
        Assert.InRange(body.velocity.z, -0.1f, 0.1f);

        var ground = Make<SonicSurface>(typeof(Collider));
        ground.isForceField = true;
        ground.material = ScriptableObject.CreateInstance<SonicMaterial>();
        ground.material.jumpSound = new AudioClip();
        level.marble.SendMessage("OnCollisionEnter", Contact(ground.gameObject, Vector3.up));
        Hold(KeyCode.Space, 0.05f);
        Assert.Equal(7.5f, body.velocity.y, 2);
        Assert.Equal(ground.material.jumpSound, level.marble.jumpSource.lastOneShot);
        Assert.InRange(level.marble.GetComponent<UpdateGlassPos>().glassMaterial.GetFloat("_RippleStrength"), 6f, 7.5f);
        // The ground touches the bottom panel, which dents in.
        Assert.NotEqual(Vector3.zero, level.marble.panels[19].transform.localPosition);
    }

    /// <summary>
    /// After two enters from A and one from B, one exit from A keeps the contact alive with B's
    /// normal. An exit from B then ends all contact even though it carries another normal, so the
    /// repeated enter from A counted only once.
    /// </summary>
    [Fact]
    public void ContactsEndOnExitOrWhenNotRefreshedWithinATenthOfASecond()
    {
        var check = Make<CheckCollision>();
        GameObject a = Make("A"), b = Make("B");
        Frames(0.05f);
        check.SendMessage("OnCollisionEnter", Contact(a, Vector3.up));
        check.SendMessage("OnCollisionEnter", Contact(a, Vector3.up));
        check.SendMessage("OnCollisionEnter", Contact(b, Vector3.right));
        check.SendMessage("OnCollisionExit", Contact(a, Vector3.up));
        Assert.True(check.isColliding);
        Assert.Equal(Vector3.right, check.normal);
        check.SendMessage("OnCollisionExit", Contact(b, Vector3.up));
        Assert.False(check.isColliding);

        // A stay refreshes the contact. Frames(0.08) runs RoundToInt(4.8) = 5 steps, about 0.083
        // s, so after the second stay the contact is still under a tenth of a second old; three
        // more steps take it to about 0.133 s, and it must end.
        check.SendMessage("OnCollisionStay", Contact(a, Vector3.up));
        Frames(0.08f);
        check.SendMessage("OnCollisionStay", Contact(a, Vector3.up));
        Frames(0.08f);
        Assert.True(check.isColliding);
        Frames(0.05f);
        Assert.False(check.isColliding);
    }

    /// <summary>
    /// Holding the right mouse button with shoot power must lift the marble off the ground below
    /// it, open the gun fully and set the colour target's red to 0.4.
    /// </summary>
    [Fact]
    public void HoveringOpensTheGunAndHoldsTheMarbleOverTheGround()
    {
        Level level = PlayingLevel();
        level.marble.hasShootPower = true;
        Rigidbody body = level.marble.GetComponent<Rigidbody>();
        var ground = Make<SphereCollider>();
        ground.radius = 10;
        // Radius 10 with the centre 10.5 below puts the sphere's top 0.5 under the marble's
        // centre. Rays in this engine hit only sphere colliders, so the ground must be one for a
        // ray to find it.
        ground.transform.position = level.marble.transform.position + Vector3.down * 10.5f;
        body.velocity = Vector3.zero;

        Hold(KeyCode.Mouse1, 1.2f);
        Assert.True(body.velocity.y > 0);
        Assert.Equal(1f, level.marble.panels[0].GetGunPercentage());
        Assert.Equal(1f, level.marble.gun.transform.localScale.z);
        Assert.Equal(0.4f, level.marble.colorControl.targetColor.r);
    }

    /// <summary>
    /// Checks the follow distance of 2.5 to 2.7, and that RightArrow turns the yaw by 1.5 radians
    /// in half a second. Aiming must zoom in to under 0.5, and F3 toggles a free camera that
    /// disables the marble and moves by itself with W.
    /// </summary>
    [Fact]
    public void CameraFollowsOrbitsZoomsAndSwitchesModes()
    {
        Level level = PlayingLevel();
        MarbleCamera camera = level.camera;
        Transform marble = level.marble.transform;
        Assert.InRange(Vector3.Distance(camera.transform.position, marble.position), 2.5f, 2.7f);

        float yaw = camera.yaw;
        Hold(KeyCode.RightArrow, 0.5f);
        Assert.Equal(yaw + 1.5f, camera.yaw, 1);

        level.marble.hasShootPower = true;
        Hold(KeyCode.Mouse1, 1f);
        Assert.True(Vector3.Distance(camera.transform.position, marble.position) < 0.5f);

        Press(KeyCode.F3);
        Assert.False(level.marble.enabled);
        Vector3 free = camera.transform.position;
        Hold(KeyCode.W, 0.5f);
        Assert.True(Vector3.Distance(free, camera.transform.position) > 10f);
        Press(KeyCode.F3);
        Assert.True(level.marble.enabled);
        Assert.True(camera.overlayCamera.enabled);

        // An override position with JumpCut lands at once. After look mode is left, the camera
        // must face the marble: the dot of its forward and the direction to the marble must be 1
        // to three places.
        camera.EnableOverride(new Vector3(0, 10, 0), Quaternion.identity);
        camera.JumpCut();
        Assert.Equal(new Vector3(0, 10, 0), camera.transform.position);
        camera.SetLookMode(false);
        Frames(0.05f);
        Assert.Equal(1f, Vector3.Dot(camera.transform.forward, (marble.position - camera.transform.position).normalized), 3);

        var portalCamera = Make<PortalCamera>();
        portalCamera.follow = camera.transform;
        portalCamera.offset = Vector3.up;
        var portalTexture = Make<PortalTexture>();
        portalTexture.camera = camera.transform;
        portalTexture.materialToChange = new Material();
        portalTexture.transform.position = camera.transform.position + Vector3.up * 27.5f;
        Frames(0.05f);
        Assert.Equal(camera.transform.position + Vector3.up, portalCamera.transform.position);
        Assert.Equal(0.5f, portalTexture.materialToChange.GetFloat("_CameraDistance"), 3);
    }

    /// <summary>
    /// A second Die while dead is ignored: the count stays 1 and only the first voice plays. After
    /// the 1.6 s wait the marble script is on again, but its object stays inactive while the portal
    /// overlay offers a choice, and the observer has heard one respawn. Explode after leaving a
    /// portal plays the explosion on the camera's audio source and starts the second voice.
    /// </summary>
    [Fact]
    public void DyingOnceSpeaksAndRespawnsThroughThePortalsAfterTheWait()
    {
        Level level = PlayingLevel();
        var observer = new RespawnCounter();
        level.marble.RegisterRespawn(observer);

        level.marble.Die();
        level.marble.Die();
        Assert.False(level.marble.enabled);
        Assert.Equal(1, level.marble.respawnCount);
        Assert.True(level.marble.respawnVoices[0].GetComponent<AudioSource>().isPlaying);
        Assert.False(level.marble.respawnVoices[1].GetComponent<AudioSource>().isPlaying);

        Frames(1.6f);
        Assert.True(level.marble.enabled);
        Assert.False(level.marble.gameObject.activeSelf);
        Assert.True(level.camera.portalOverlay.activeSelf);
        Assert.Equal(1, observer.count);

        Press(KeyCode.Space);
        level.marble.Explode();
        Assert.False(level.marble.gameObject.activeSelf);
        Assert.Equal(level.marble.explodeSound, level.camera.GetComponent<AudioSource>().lastOneShot);
        Assert.True(level.marble.respawnVoices[1].GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// Built without PlayingLevel, so the level stays in portal choice. A selects Lookout, and
    /// after two presses of D the selection must be Lookout again. Space leaves with the marble at
    /// x = 10, and the level title shows only after 1.5 s.
    /// </summary>
    [Fact]
    public void PortalsAreChosenWithHorizontalAndLeftWithCrossThenTheTitleShows()
    {
        Level level = Level.Build();
        Frames(0.2f);
        Assert.Equal("Entrance", level.camera.portalText.text);
        Press(KeyCode.A);
        Assert.Equal("Lookout", level.camera.portalText.text);
        Press(KeyCode.D);
        Press(KeyCode.D);
        Assert.Equal("Lookout", level.camera.portalText.text);

        Press(KeyCode.Space);
        Assert.True(level.marble.gameObject.activeSelf);
        Assert.False(level.camera.portalOverlay.activeSelf);
        Assert.Equal(10f, level.marble.transform.position.x, 3);
        Assert.False(level.title.levelName.enabled);
        Frames(1.5f);
        Assert.True(level.title.levelName.enabled);
        Assert.Equal("The Garden", level.title.levelName.text);

        // Entering the first portal trigger hides the marble and, 0.4 s later, reopens the choice
        // on Entrance.
        level.portalTriggers[0].SendMessage("OnTriggerEnter", level.marble.GetComponent<Collider>());
        Assert.False(level.marble.gameObject.activeSelf);
        Frames(0.4f);
        Assert.True(level.camera.portalOverlay.activeSelf);
        Assert.Equal("Entrance", level.camera.portalText.text);
    }

    /// <summary>
    /// With the second portal inactive, D must leave the selection on Entrance. A contact from the
    /// marble on the button reactivates that portal, and after 2 s the button must sit at local z
    /// 1.25. Space then leaves with the marble at x = 10.
    /// </summary>
    [Fact]
    public void InactivePortalsAreSkippedUntilTheirButtonOpensThem()
    {
        Level level = Level.Build();
        level.portalTriggers[1].gameObject.SetActive(false);
        var button = Make<PortalButton>();
        button.portal = level.portalTriggers[1].gameObject;
        Frames(0.2f);
        Press(KeyCode.D);
        Assert.Equal("Entrance", level.camera.portalText.text);

        button.SendMessage("OnCollisionEnter", Contact(level.marble.gameObject, Vector3.back));
        Assert.True(level.portalTriggers[1].gameObject.activeSelf);
        Frames(2f);
        Assert.Equal(1.25f, button.transform.localPosition.z);
        Press(KeyCode.Space);
        Assert.Equal(10f, level.marble.transform.position.x, 3);
    }

    /// <summary>
    /// The second trigger entry from the marble must not score again: the total stays 5, shown
    /// zero-padded to four digits, and the cell and its renderer turn off. In place mode, Alpha1
    /// spawns a copy of ion1Prefab under an object named Ions Placed, and touching that copy adds
    /// nothing to the total.
    /// </summary>
    [Fact]
    public void AnIonCellScoresOnceIntoTheCounterAndPlaceModeSpawnsIons()
    {
        Level level = PlayingLevel();
        Collider marble = level.marble.GetComponent<Collider>();
        level.ion.SendMessage("OnTriggerEnter", marble);
        level.ion.SendMessage("OnTriggerEnter", marble);
        Frames(1f);
        Assert.Equal(5, level.counter.total);
        Assert.Equal("0005", level.counter.GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(level.ion.enabled);
        Assert.False(level.ion.GetComponentInChildren<Renderer>().enabled);

        var inventory = level.marble.GetComponent<IonInventory>();
        inventory.placeMode = true;
        inventory.ion1Prefab = Engine.Prefab(Make("Ion 1", typeof(AudioSource), typeof(SphereCollider), typeof(IonCell)));
        Press(KeyCode.Alpha1);
        IonCell placed = Object.FindObjectsOfType<IonCell>().Single(i => i != level.ion);
        Assert.Equal("Ions Placed", placed.transform.parent.name);
        placed.SendMessage("OnTriggerEnter", marble);
        Frames(1f);
        Assert.Equal(5, level.counter.total);
    }

    [Fact]
    public void GiversAreCountedAndTheirIonsFlyToTheMarble()
    {
        var player = Make("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, 10);
        var ionPrefab = Engine.Prefab(Make("Ion", typeof(AudioSource), typeof(SphereCollider), typeof(IonCell)));
        ionPrefab.GetComponent<IonCell>().value = 2;
        Make("Ion Model").transform.SetParent(ionPrefab.transform);
        Make<IonCell>(typeof(AudioSource), typeof(SphereCollider)).value = 5;
        var giver = Make<GivesIon>();
        giver.ionPrefab = ionPrefab;
        // Captures what CountAllIons writes to the console and restores the writer before
        // asserting.
        var log = new System.IO.StringWriter();
        System.IO.TextWriter output = System.Console.Out;
        System.Console.SetOut(log);
        Make<CountAllIons>();
        Frames(0.05f);
        System.Console.SetOut(output);
        // 7 is the scene cell's 5 plus the 2 set on the giver's prefab ion.
        Assert.Contains("Total Ion Cells: 7", log.ToString());

        // The only object tagged Player sits at z 10; within 0.1 s the ion given at the origin
        // must be past z 1.5.
        giver.GiveIon(Vector3.zero);
        Frames(0.1f);
        FlyToMarble flying = Object.FindObjectOfType<FlyToMarble>();
        Assert.True(flying.transform.position.z > 1.5f);
    }

    /// <summary>
    /// Touching the module ball pauses the game, grants shoot power and shows the module animation.
    /// Its info shows within 4 s, and Space closes it and unpauses. Then the module's materials
    /// must be on panel 1's MarbleModule, the HUD shown, the voice over playing and the ball
    /// destroyed.
    /// </summary>
    [Fact]
    public void AModuleBallPlaysTheAnimationThenGivesTheShootPowerAndAModuleBoxOpens()
    {
        Level level = PlayingLevel();
        var module = Make<Renderer>();
        module.materials = new[] { new Material(), new Material(), new Material() };
        var hud = Make("HUD");
        hud.SetActive(false);
        var ball = Make<ModuleBall>();
        ball.module = module.gameObject;
        ball.panelIndex = 1;
        ball.voiceOver = Make<VoiceOver>(typeof(AudioSource));
        ball.hudModule = hud;

        ball.SendMessage("OnTriggerEnter", level.marble.GetComponent<Collider>());
        Assert.True(OverlayCamera.gameIsPaused);
        Assert.True(level.marble.hasShootPower);
        Assert.True(level.moduleAnimation.gameObject.activeSelf);
        Frames(4f);
        Assert.True(level.moduleAnimation.moduleInfo.gameObject.activeSelf);
        Press(KeyCode.Space);
        Assert.False(level.moduleAnimation.gameObject.activeSelf);
        Assert.False(OverlayCamera.gameIsPaused);
        Frames(0.3f);
        Renderer marbleModule = level.marble.panels[1].transform.Find("MarbleModule").GetComponent<Renderer>();
        // Assert.Same holds because Renderer.materials in this engine copies only the array and
        // keeps the same Material objects.
        Assert.Same(module.materials[2], marbleModule.materials[2]);
        Assert.True(hud.activeSelf);
        Assert.True(ball.voiceOver.GetComponent<AudioSource>().isPlaying);
        // A destroyed object compares equal to null through Object's == operator.
        Assert.True(ball == null);

        var box = Make<ModuleBox>(typeof(Animator), typeof(AudioSource));
        box.material1 = new Material();
        box.material2 = new Material();
        box.color = new Color(1, 0.5f, 0);
        var boxButton = Make<ModuleBoxButton>();
        boxButton.box = box;
        Frames(0.05f);
        // Before any press, material1 carries half the box colour's green, 0.25 of 0.5. A rock's
        // contact opens nothing, while the marble's sets material2 to the full 0.5, plays OpenBox
        // and starts the sound.
        Assert.Equal(0.25f, box.material1.GetColor("_EmissionColor").g);
        boxButton.SendMessage("OnCollisionEnter", Contact(Make("Rock"), Vector3.up));
        Assert.False(box.GetComponent<AudioSource>().isPlaying);
        boxButton.SendMessage("OnCollisionEnter", Contact(level.marble.gameObject, Vector3.up));
        Assert.Equal(0.5f, box.material2.GetColor("_EmissionColor").g);
        Assert.Equal("OpenBox", box.GetComponent<Animator>().playing);
        Assert.True(box.GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// While aiming is held, twenty aim dots must exist after 0.1 s, and a 0.2 s left click fires
    /// one bullet faster than 25 with the shoot clip. After 2 s the bullet is about half its scale;
    /// 2.1 s later it is destroyed and, with aiming released, no aim dot remains.
    /// </summary>
    [Fact]
    public void AimingShowsTheArcAndTriangleFiresABulletThatShrinksAway()
    {
        Level level = PlayingLevel();
        level.marble.hasShootPower = true;
        Input.SetKey(KeyCode.Mouse1, true);
        Frames(0.1f);
        Assert.Equal(20, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Aim Dot(Clone)"));

        Hold(KeyCode.Mouse0, 0.2f);
        ShrinkDestroy bullet = Object.FindObjectsOfType<ShrinkDestroy>().Single();
        Assert.True(bullet.GetComponent<Rigidbody>().velocity.magnitude > 25f);
        Assert.Equal(level.marble.GetComponent<ShootPower>().shootClip, level.marble.gunSource.lastOneShot);
        Input.SetKey(KeyCode.Mouse1, false);
        Frames(2f);
        Assert.InRange(bullet.transform.localScale.x, 0.4f, 0.6f);
        Frames(2.1f);
        Assert.True(bullet == null);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Aim Dot(Clone)");
    }

    /// <summary>
    /// The bullet carries the MarbleBullet tag; its entry into the light trigger must parent a
    /// clone of the fire prefab under it.
    /// </summary>
    [Fact]
    public void BulletsCatchFireInLightAndBounceAudiblyOffSonicSurfaces()
    {
        var bullet = Make("Bullet", typeof(Collider), typeof(AudioSource), typeof(ShrinkDestroy), typeof(AutoSD), typeof(ForestBullet));
        bullet.tag = "MarbleBullet";
        var light = Make<LightBullet>();
        light.firePrefab = Engine.Prefab(Make("Fire"));
        light.SendMessage("OnTriggerEnter", bullet.GetComponent<Collider>());
        Assert.Equal("Fire(Clone)", bullet.transform.GetChild(0).name);

        var surface = Make<SonicSurface>(typeof(Collider));
        surface.material = ScriptableObject.CreateInstance<SonicMaterial>();
        surface.material.bounceSound = new AudioClip();
        // An impulse of 3.5 must stay silent and one of 10 must play the bounce sound, so whatever
        // cut-off the bullet uses lies between those values.
        bullet.SendMessage("OnCollisionEnter", Contact(surface.gameObject, Vector3.up, Vector3.up * 3.5f));
        Assert.Null(bullet.GetComponent<AudioSource>().lastOneShot);
        bullet.SendMessage("OnCollisionEnter", Contact(surface.gameObject, Vector3.up, Vector3.up * 10f));
        Assert.Equal(surface.material.bounceSound, bullet.GetComponent<AudioSource>().lastOneShot);

        // After 4.1 s the bullet must be gone, matching the lifetime of just over 4 s that the
        // aiming fact checks.
        Frames(4.1f);
        Assert.True(bullet == null);
    }
}
