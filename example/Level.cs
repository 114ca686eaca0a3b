/*
 * Builds a small playable scene entirely in code, so a host can step frames and read the results.
 * Build creates each object with Make, adds and wires its components, and keeps the main ones in
 * the public fields. The parts go in order: settings systems, then camera and canvas, the marble
 * (which needs the camera), the two portals, the ion cell and counter, the pause overlay with its
 * menu, and the title. Some links are set both ways. Prefabs go through Engine.Prefab instead of
 * staying as scene objects, and the pause menu, menu and module animation are switched off once
 * wired.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// One small level, built from the game's components and wired the way a scene would wire them.
/// </summary>
public class Level
{
    public InputSystem input;
    public ControllerFXSystem controllerFX;
    public AudioMixer mixer;
    public MarbleControl marble;
    public MarbleCamera camera;
    public PortalNetwork portals;
    public PortalTrigger[] portalTriggers;
    public IonCell ion;
    public CellCounter counter;
    public OverlayCamera overlay;
    public Menu menu;
    public LevelTitle title;
    public GetModuleAnimation moduleAnimation;

    /// <summary>
    /// Adds the listed component types when the object is created. SetParent with false keeps the
    /// object's local position, rotation and scale relative to the new parent rather than
    /// preserving its world placement; a null parent leaves it at the root.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var obj = new GameObject(name, components);
        obj.transform.SetParent(parent, false);
        return obj;
    }

    /// <summary>
    /// T is added after the listed components, so it must not also appear in components. The new
    /// component is returned, and callers reach its object through gameObject or transform.
    /// </summary>
    public static T Make<T>(string name, Transform parent = null, params Type[] components) where T : Component
    {
        return Make(name, parent, components).AddComponent<T>();
    }

    /// <summary>
    /// The marble's 20 panels, each holding its "MarbleModule" with three material slots.
    /// </summary>
    public static MarblePanel[] Panels(Transform marble)
    {
        // Each panel's panelIndex equals its array index, from 0 to 19. Each panel gets a child
        // Renderer whose three fresh materials fill the three slots.
        var panels = new MarblePanel[20];
        for (int i = 0; i < panels.Length; i++) {
            panels[i] = Make<MarblePanel>("Panel " + i, marble);
            panels[i].panelIndex = i;
            Make<Renderer>("MarbleModule", panels[i].transform).materials = new[] { new Material(), new Material(), new Material() };
        }
        return panels;
    }

    public static Level Build()
    {
        var level = new Level();
        // The project's fixed timestep, 500 physics steps a second; a saved timestep still wins.
        Time.fixedDeltaTime = 1f / 500;
        // The first two parameter names are the ones that audioSettings.volumes and the menu's
        // VolumeAdjustment use below, so renaming one means renaming all of them.
        level.mixer = new AudioMixer("MusicVolume", "EffectsVolume", "GameLowPassFreq");

        // Settings systems
        var systems = Make("Systems");
        // All the settings components share this one root object.
        level.input = systems.AddComponent<InputSystem>();
        level.controllerFX = systems.AddComponent<ControllerFXSystem>();
        var audioSettings = systems.AddComponent<AudioSettingsSystem>();
        audioSettings.mixer = level.mixer;
        audioSettings.volumes = new[] { "MusicVolume", "EffectsVolume" };
        // The fresh instance carries the field initialisers (detailLevel 2, reflections true).
        // GraphicsSettingsSystem falls back to these when nothing has been saved.
        systems.AddComponent<GraphicsSettingsSystem>().defaultSettings = ScriptableObject.CreateInstance<ShaderSettings>();
        systems.AddComponent<AudioSource>();
        systems.AddComponent<MenuSounds>();

        // Camera
        var cameraObject = Make("Main Camera", null, typeof(Camera), typeof(AudioSource));
        // Unity's Camera.main finds the camera by this tag.
        cameraObject.tag = "MainCamera";
        level.camera = cameraObject.AddComponent<MarbleCamera>();
        var ui = Make("Canvas", null, typeof(RectTransform));
        // The portal text sits on the overlay object itself, a child of the canvas; Program reads
        // camera.portalText.text to see which portal is chosen.
        level.camera.portalOverlay = Make("Portal Overlay", ui.transform, typeof(RectTransform));
        level.camera.portalText = level.camera.portalOverlay.AddComponent<Text>();
        level.camera.levelCompleteName = Make<Text>("Level Complete Name", ui.transform, typeof(RectTransform));
        level.camera.levelCompleteInfo = Make<Text>("Level Complete Info", ui.transform, typeof(RectTransform));

        // Marble
        var marbleObject = Make("Marble", null, typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(CheckCollision), typeof(IonInventory));
        marbleObject.tag = "Player";
        marbleObject.layer = 8;
        level.marble = marbleObject.AddComponent<MarbleControl>();
        // No floor is simulated, so the marble rolls on an imagined ground instead of falling.
        marbleObject.GetComponent<Rigidbody>().useGravity = false;
        // The marble and camera point at each other, and both links must be set before the first
        // frame.
        level.marble.camera = level.camera;
        level.camera.marble = level.marble;
        level.marble.baseColor = new Color(0f, 0.6f, 1f);
        level.marble.hasJumpPower = true;
        level.marble.panels = Panels(marbleObject.transform);
        level.marble.gun = Make<MarbleGun>("Gun", marbleObject.transform);
        // The gun is mounted on panel 0 of the marble's own panels.
        level.marble.gun.gunPanel = level.marble.panels[0];
        level.marble.colorControl = marbleObject.AddComponent<MarbleColor>();
        level.marble.colorControl.material = new Material();
        level.marble.colorControl.light = Make<Light>("Light", marbleObject.transform);
        level.marble.bounceSource = Make<AudioSource>("Bounce", marbleObject.transform);
        level.marble.jumpSource = Make<AudioSource>("Jump", marbleObject.transform);
        level.marble.hoverSource = Make<AudioSource>("Hover", marbleObject.transform);
        level.marble.gunSource = Make<AudioSource>("Gun Sound", marbleObject.transform);
        level.marble.explodingPrefab = Engine.Prefab(new GameObject("Exploding Marble"));
        level.marble.explodeSound = new AudioClip();
        // These are root objects, each with its own AudioSource, because VoiceOver.StartAudioClip
        // plays the AudioSource on its own object.
        level.marble.respawnVoices = new[] {
            Make<VoiceOver>("Voice 1", null, typeof(AudioSource)), Make<VoiceOver>("Voice 2", null, typeof(AudioSource))
        };
        marbleObject.AddComponent<MarbleVibration>().camera = cameraObject.transform;
        marbleObject.AddComponent<UpdateGlassPos>().glassMaterial = new Material();
        var shoot = marbleObject.AddComponent<ShootPower>();
        shoot.aimDotPrefab = Engine.Prefab(new GameObject("Aim Dot"));
        shoot.crosshairPrefab = Engine.Prefab(new GameObject("Crosshair"));
        // The bullet carries ShrinkDestroy, whose SetScaleTimer shrinks it to nothing and then
        // destroys it. Its tag "MarbleBullet" is the tag Cybur checks before losing one health
        // point.
        shoot.bulletPrefab = Engine.Prefab(new GameObject("Bullet", typeof(Rigidbody), typeof(SphereCollider), typeof(ShrinkDestroy)));
        shoot.bulletPrefab.tag = "MarbleBullet";
        shoot.bulletPrefab.layer = 9;
        // ShootPower and the marble share the same gun AudioSource.
        shoot.gunSource = level.marble.gunSource;

        // Portal network with two portals
        level.portals = Make<PortalNetwork>("Portal Network");
        level.portals.levelTitle = "The Garden";
        level.portalTriggers = new PortalTrigger[2];
        // Portal 1 ("Entrance") sits at the origin and portal 2 ("Lookout") at x = 10. Each has a
        // camera focus child at local (0, 2, -4), 2 up and 4 behind the portal.
        for (int i = 0; i < 2; i++) {
            var portal = Make<PortalTrigger>("Portal " + (i + 1), null, typeof(AudioSource), typeof(SphereCollider));
            portal.transform.position = new Vector3(10f * i, 0f, 0f);
            portal.portalName = i == 0 ? "Entrance" : "Lookout";
            portal.cameraFocus = Make("Camera Focus", portal.transform).transform;
            portal.cameraFocus.localPosition = new Vector3(0f, 2f, -4f);
            level.portalTriggers[i] = portal;
        }
        // The network holds the same array as level.portalTriggers, so both see the same two
        // triggers.
        level.portals.portals = level.portalTriggers;

        // Ion cell and the cell counter
        level.counter = Make<CellCounter>("Cell Counter", ui.transform, typeof(RectTransform), typeof(Text));
        level.counter.gameObject.tag = "CellCounter";
        level.counter.cellTextPrefab = Engine.Prefab(new GameObject("Cell Text", typeof(RectTransform), typeof(Text), typeof(AddCellsToCounter)));
        level.ion = Make<IonCell>("Ion Cell", null, typeof(AudioSource), typeof(SphereCollider));
        // The cell is worth 5 and sits at (10, 0, 3), 3 units along z from the second portal.
        level.ion.value = 5;
        level.ion.transform.position = new Vector3(10f, 0f, 3f);
        level.ion.particlePrefab = Engine.Prefab(new GameObject("Ion Particles"));
        Make<Renderer>("Ion Model", level.ion.transform);

        // Pause overlay with one menu
        var marbleModel = Engine.Prefab(new GameObject("Marble Model"));
        Panels(marbleModel.transform);
        level.overlay = Make<OverlayCamera>("Overlay Camera", null, typeof(Camera));
        level.overlay.mixer = level.mixer;
        // The main camera is handed the overlay's Camera component, not the overlay script.
        level.camera.overlayCamera = level.overlay.GetComponent<Camera>();
        level.overlay.background = Make<Renderer>("Background", level.overlay.transform);
        level.overlay.fadeMaterial = new Material();
        level.overlay.pauseMenu = Make<PauseMenu>("Pause Menu", level.overlay.transform);
        level.overlay.pauseMenu.marbleModel = marbleModel;
        level.moduleAnimation = Make<GetModuleAnimation>("Module Animation", level.overlay.transform, typeof(AudioSource));
        level.moduleAnimation.marbleModel = marbleModel;
        level.moduleAnimation.moduleInfo = Make<Canvas>("Module Info", level.moduleAnimation.transform);
        // The animation is switched off only after all its references are set.
        level.moduleAnimation.gameObject.SetActive(false);
        level.overlay.getModuleAnimation = level.moduleAnimation;

        // The menu is a child of the pause menu object, so it is hidden along with it.
        level.menu = Make<Menu>("Menu", level.overlay.pauseMenu.transform);
        level.menu.pauseMenu = level.overlay.pauseMenu;
        level.menu.overlayCamera = level.overlay;
        level.menu.descriptionText = Make<Text>("Description", level.menu.transform, typeof(RectTransform));
        level.menu.valueText = Make<Text>("Value", level.menu.transform, typeof(RectTransform));
        level.menu.leftRightArrows = Make("Arrows", level.menu.transform, typeof(RectTransform)).transform;
        var volume = Make<MenuOption>("Music Volume", level.menu.transform, typeof(RectTransform), typeof(Text));
        volume.description = "Volume of the music";
        // The adjustment steps "MusicVolume", the same name the mixer was created with.
        var volumeAdjustment = volume.gameObject.AddComponent<VolumeAdjustment>();
        volumeAdjustment.mixer = level.mixer;
        volumeAdjustment.volumeName = "MusicVolume";
        var quit = Make<MenuOption>("Quit", level.menu.transform, typeof(RectTransform), typeof(Text));
        quit.description = "Quit the game";
        // Quit is placed 250 units below the first option.
        quit.transform.localPosition = new Vector3(0f, -250f, 0f);
        // The listener is QuitGame on a QuitTheGame component added to the Quit option itself.
        quit.callback.AddListener(quit.gameObject.AddComponent<QuitTheGame>().QuitGame);
        // The order sets the selection indexes: Music Volume is 0 and Quit is 1.
        level.menu.options = new[] { volume, quit };
        level.menu.gameObject.SetActive(false);
        // The menu and pause menu are wired first and only then switched off, so they start
        // hidden.
        level.overlay.pauseMenu.firstMenu = level.menu;
        level.overlay.pauseMenu.gameObject.SetActive(false);

        // Level title
        level.title = Make<LevelTitle>("Level Title", ui.transform, typeof(RectTransform));
        // The logo and name are children of the title object on the canvas.
        level.title.levelLogo = Make<Image>("Logo", level.title.transform, typeof(RectTransform));
        level.title.levelName = Make<Text>("Name", level.title.transform, typeof(RectTransform));
        return level;
    }
}
