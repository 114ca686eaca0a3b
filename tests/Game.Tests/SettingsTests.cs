/*
 * Tests the pause menu and each settings adjuster by building components with Make, advancing
 * simulated time with Frames or Engine.Step, and feeding keys through Input.SetKey and Press.
 * Assertions then read shared static state such as OverlayCamera, InputSystem,
 * GraphicsSettingsSystem, Time and Cursor. Several tests call Restart halfway and start the
 * systems again, to check that a value changed before the restart is loaded afterwards. Two native
 * functions read back what was last sent to a controller and which colour a keyboard key shows, so
 * controller output can be checked after a short sleep.
 */
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

// Pause and menus, and the sound, game, graphics, control and controller settings.
public class SettingsTests : GameTest
{
    /// <summary>
    /// Fills the passed array with the values last sent to the controller. The test reads five of
    /// them: index 2 must match the marble colour's blue channel, and indices 3 and 4 must be above
    /// zero once rumble is on.
    /// </summary>
    [DllImport("DS4Lib")]
    static extern void DS4_GetLastSent(float[] sent);

    /// <summary>
    /// Writes three bytes for the key at the given row and column into rgb. The test compares the
    /// third byte with the blue channel scaled to the 0 to 255 range.
    /// </summary>
    [DllImport("wooting-rgb-sdk64")]
    static extern void wooting_rgb_get_shown(byte row, byte column, byte[] rgb);

    static InputSystem StartInput()
    {
        // Running 0.05 s of frames lets the input system's start-up code run before the caller
        // reads controls. The tests that call this after Restart depend on that run to see the
        // saved bindings.
        var input = Make<InputSystem>();
        Frames(0.05f);
        return input;
    }

    [Fact]
    public void PauseOpensTheMenuWhichWrapsAndCircleLeavesIt()
    {
        // Opening with P pauses the game and sets timeScale to 0. Gameplay reads of Vertical give
        // 0 while paused, but the menu's read (second argument true) still sees W as 1.
        Level level = PlayingLevel();
        Press(KeyCode.P);
        Assert.True(OverlayCamera.gameIsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(level.menu.gameObject.activeInHierarchy);
        Assert.Equal("Volume of the music", level.menu.descriptionText.text);
        // From index 0, holding W selects index 1, which the test name calls wrapping. S then
        // brings the selection back to 0.
        Input.SetKey(KeyCode.W, true);
        Frames(0.05f);
        Assert.Equal(0f, InputSystem.GetControl("Vertical"));
        Assert.Equal(1f, InputSystem.GetControl("Vertical", true));
        Assert.Equal(1, level.menu.selectedIndex);
        Input.SetKey(KeyCode.W, false);
        Press(KeyCode.S);
        Assert.Equal(0, level.menu.selectedIndex);

        // Mouse1 leaves the menu and locks the cursor again. Gameplay input does not return at
        // once: with W held, Vertical still reads 0 after 0.1 s and reads 1 by 0.4 s.
        Press(KeyCode.Mouse1);
        Assert.False(OverlayCamera.gameIsPaused);
        Assert.False(level.overlay.pauseMenu.gameObject.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.SetKey(KeyCode.W, true);
        Frames(0.1f);
        Assert.Equal(0f, InputSystem.GetControl("Vertical"));
        Frames(0.3f);
        Assert.Equal(1f, InputSystem.GetControl("Vertical"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TimedOptionsFireAfterTheirTimerAndTheCustomCursorLocks()
    {
        // The timed option fires its callback once its 1 s timer has run: nothing by 0.9 s, then
        // exactly one call by 2.9 s, so it does not repeat while it stays active.
        var option = Make<MenuOption>(typeof(RectTransform), typeof(UnityEngine.UI.Text));
        option.gameObject.AddComponent<TimedMenuOption>().timer = 1f;
        int fired = 0;
        option.callback.AddListener(() => fired++);
        // Giving CustomCursor a texture hides the system cursor, which is checked once the timer
        // has fired.
        Make<CustomCursor>().cursor = new Texture2D();
        Frames(0.9f);
        Assert.Equal(0, fired);
        Frames(2f);
        Assert.Equal(1, fired);
        Assert.False(Cursor.visible);
        // Turning the option off and on starts its timer again, so 1.1 s later it fires a second
        // time.
        option.gameObject.SetActive(false);
        option.gameObject.SetActive(true);
        Frames(1.1f);
        Assert.Equal(2, fired);
    }

    static AudioMixer StartAudio()
    {
        // Makes a mixer with the two exposed volume parameters that AudioSettingsSystem is told to
        // manage. The 0.05 s of frames lets the system apply its starting or saved levels before
        // the caller reads them.
        var mixer = new AudioMixer("MusicVolume", "EffectsVolume");
        var system = Make<AudioSettingsSystem>();
        system.mixer = mixer;
        system.volumes = new[] { "MusicVolume", "EffectsVolume" };
        Frames(0.05f);
        return mixer;
    }

    [Fact]
    public void VolumeStepsToMultiplesOfFiveAndHoldsAfterARestart()
    {
        AudioMixer mixer = StartAudio();
        mixer.GetFloat("MusicVolume", out float music);
        // After a fresh start, the music volume reads -10 dB.
        Assert.Equal(-10f, music);
        var volume = Make<VolumeAdjustment>();
        volume.mixer = mixer;
        volume.volumeName = "EffectsVolume";
        // Adjusting from a value that is not a multiple of five snaps to the next multiple in that
        // direction: right from -7 gives -5 and left from -7 gives -10.
        mixer.SetFloat("EffectsVolume", -7);
        volume.AdjustRight();
        Assert.Equal("-5 dB", volume.GetCurrentValue());
        mixer.SetFloat("EffectsVolume", -7);
        volume.AdjustLeft();
        Assert.Equal("-10 dB", volume.GetCurrentValue());

        // The last level set (-10 dB on effects) is loaded again by the AudioSettingsSystem
        // created after the restart.
        Restart();
        StartAudio().GetFloat("EffectsVolume", out float effects);
        Assert.Equal(-10f, effects);

        mixer = StartAudio();
        volume = Make<VolumeAdjustment>();
        volume.mixer = mixer;
        volume.volumeName = "EffectsVolume";
        // The ends of the range: right from 18 stops at 20 dB, and left from -78 reaches -80 dB.
        mixer.SetFloat("EffectsVolume", 18);
        volume.AdjustRight();
        Assert.Equal("20 dB", volume.GetCurrentValue());
        mixer.SetFloat("EffectsVolume", -78);
        volume.AdjustLeft();
        Assert.Equal("-80 dB", volume.GetCurrentValue());
    }

    [Fact]
    public void TimeScaleAndTimestepAreSavedAndLoadedAtTheNextStart()
    {
        StartInput();
        var scale = Make<TimescaleAdjustment>();
        var step = Make<TimestepAdjustment>();
        // One step right raises the time scale from its default to 1.25. One step left on the
        // timestep list shows 20.
        scale.AdjustRight();
        step.AdjustLeft();
        Assert.Equal("1.25", scale.GetCurrentValue());
        Assert.Equal("20", step.GetCurrentValue());

        // After the restart, normalTimeScale is reset to 1 so that the 1.25 read afterwards has to
        // come from the saved value. The timestep of 20 is applied as fixedDeltaTime 0.05, that is
        // 1 / 20.
        Restart();
        OverlayCamera.normalTimeScale = 1;
        Level.Build();
        Frames(0.05f);
        Assert.Equal(1.25f, OverlayCamera.normalTimeScale);
        Assert.Equal(0.05f, Time.fixedDeltaTime);

        // The ends of both lists hold.
        for (int i = 0; i < 20; i++) {
            // Twenty steps are more than either list holds, so the values stop at 4 and 1000 going
            // right and at 0.1 and 20 going left instead of wrapping.
            scale.AdjustRight();
            step.AdjustRight();
        }
        Assert.Equal("4", scale.GetCurrentValue());
        Assert.Equal("1000", step.GetCurrentValue());
        for (int i = 0; i < 20; i++) {
            scale.AdjustLeft();
            step.AdjustLeft();
        }
        Assert.Equal("0.1", scale.GetCurrentValue());
        Assert.Equal("20", step.GetCurrentValue());
    }

    [Fact]
    public void ReflectionAndEventAdjustmentsStepFieldsWithinTheirBounds()
    {
        // With both bounds set, the int field wraps: left from 0 goes to the maximum 2 (shown by
        // its name LotsOfFun), and right from 2 goes back to NoFun.
        var fun = Make<FunFields>();
        var reflection = fun.gameObject.AddComponent<ReflectionAdjustment>();
        reflection.referenceObject = fun.gameObject;
        reflection.componentName = "FunFields";
        reflection.fieldName = "instanceInt";
        reflection.hasMinimum = reflection.hasMaximum = true;
        reflection.maximumValue = 2;
        reflection.valueNames = new[] { "NoFun", "SomeFun", "LotsOfFun" };
        var global = fun.gameObject.AddComponent<ReflectionAdjustment>();
        // componentIsGlobalType points the adjustment at the static InputSystem.cameraSpeed, with
        // no object needed.
        global.componentIsGlobalType = true;
        global.componentName = "InputSystem";
        global.fieldName = "cameraSpeed";
        global.numericType = ReflectionAdjustment.NumericType.Float;
        global.increment = 0.25f;
        global.hasMinimum = true;
        Frames(0.05f);

        reflection.AdjustLeft();
        Assert.Equal("LotsOfFun", reflection.GetCurrentValue());
        reflection.AdjustRight();
        Assert.Equal("NoFun", reflection.GetCurrentValue());
        // Starting from 1, one step of 0.25 gives 1.25. Eight steps left would pass below zero,
        // but with only a minimum set the value holds at 0 instead of wrapping.
        global.AdjustRight();
        Assert.Equal(1.25f, InputSystem.cameraSpeed);
        for (int i = 0; i < 8; i++) global.AdjustLeft();
        Assert.Equal("0", global.GetCurrentValue());

        var events = fun.gameObject.AddComponent<EventReflectionAdjustment>();
        // EventReflectionAdjustment finds its target by raising getObjectEvent, whose listener
        // puts the object into OneMessage.objValue.
        events.getObjectEvent.AddListener(() => OneMessage.objValue = fun);
        events.fieldName = "instanceBool";
        events.numericType = EventReflectionAdjustment.NumericType.Bool;
        events.valueNames = new[] { "off", "on" };
        events.AdjustRight();
        Assert.Equal("on", events.GetCurrentValue());
        // Float steps of one third with a maximum of 1: four steps right from 0 give 1/3, 2/3, 1,
        // and then 1 again, held at the bound.
        events.fieldName = "instanceFloat";
        events.numericType = EventReflectionAdjustment.NumericType.Float;
        events.increment = 1f / 3;
        events.hasMaximum = true;
        events.maximumValue = 1;
        for (int i = 0; i < 4; i++) events.AdjustRight();
        Assert.Equal("1", events.GetCurrentValue());

        var test = fun.gameObject.AddComponent<TestAdjustment>();
        var eventAdjustment = fun.gameObject.AddComponent<EventAdjustment>();
        // EventAdjustment only forwards to its events. Its value comes from whatever the
        // valueEvent listener writes into OneMessage.value, here the TestAdjustment's value after
        // one step left.
        eventAdjustment.leftEvent.AddListener(test.AdjustLeft);
        eventAdjustment.rightEvent.AddListener(test.AdjustRight);
        eventAdjustment.valueEvent.AddListener(() => OneMessage.value = "value " + test.GetCurrentValue());
        eventAdjustment.AdjustLeft();
        Assert.Equal("value -1", eventAdjustment.GetCurrentValue());
    }

    [Fact]
    public void QualityAndResolutionAreAppliedAndHoldAfterARestart()
    {
        // Two presets with High as the default, so the first read shows High. One step right from
        // the last preset wraps to Low.
        var high = ScriptableObject.CreateInstance<ShaderSettings>();
        high.name = "High";
        var low = ScriptableObject.CreateInstance<ShaderSettings>();
        low.name = "Low";
        low.detailLevel = 0;
        low.reflections = false;
        Make<GraphicsSettingsSystem>().defaultSettings = high;
        var quality = Make<QualityAdjustment>();
        quality.presets = new[] { low, high };
        var resolution = Make<ResolutionAdjustment>();
        Frames(0.05f);
        Assert.Equal("High", quality.GetCurrentValue());

        quality.AdjustRight();
        resolution.AdjustRight();
        Frames(0.05f);
        Assert.Equal("Low", quality.GetCurrentValue());
        // Switching to Low must leave the High asset's own name unchanged. Low's disabled
        // reflections reach the shader as a global _Reflections of 0.
        Assert.Equal("High", high.name);
        Assert.Equal(0f, Shader.GetGlobalFloat("_Reflections"));
        Assert.Equal(2560, Screen.width);

        // After the restart, the Low preset and the 2560 x 1440 resolution chosen earlier are
        // loaded without any adjustment.
        Restart();
        Make<GraphicsSettingsSystem>().defaultSettings = high;
        Frames(0.05f);
        Assert.Equal(low, GraphicsSettingsSystem.currentSettings);
        Assert.Equal("2560 x 1440", GraphicsSettingsSystem.resolution.ToString());

        // Past the largest resolution and from custom settings both wrap.
        quality = Make<QualityAdjustment>();
        quality.presets = new[] { low, high };
        resolution = Make<ResolutionAdjustment>();
        Frames(0.05f);
        // Resolution wraps in both directions: right from the largest gives 800 x 600, and left
        // from there gives 2560 x 1440 again.
        resolution.AdjustRight();
        Assert.Equal("800 x 600", resolution.GetCurrentValue());
        resolution.AdjustLeft();
        Assert.Equal("2560 x 1440", resolution.GetCurrentValue());
        // Changing a field of the current settings makes them match no preset, so the adjuster
        // shows custom. A step left from custom lands on High.
        GraphicsSettingsSystem.currentSettings.detailLevel = 7;
        Assert.Equal("custom", quality.GetCurrentValue());
        quality.AdjustLeft();
        Assert.Equal("High", quality.GetCurrentValue());
    }

    [Fact]
    public void KeysAreRebindableAndGamepadConfigsAreChosenAndKept()
    {
        Level level = PlayingLevel();
        // The jump row edits the Cross binding, and choosing the row calls GrabKey to start
        // waiting for a key.
        var row = Level.Make<MenuOption>("Jump Key", level.menu.transform, typeof(RectTransform), typeof(UnityEngine.UI.Text));
        var binding = row.gameObject.AddComponent<BindingEditor>();
        binding.bindingIdentifier = "Cross";
        row.callback.AddListener(binding.GrabKey);
        level.menu.options = new[] { row };
        var config = Make<InputConfigAdjustment>();
        Press(KeyCode.P);
        Assert.Equal("Space", binding.GetCurrentValue());
        // Space chooses the row, so the editor shows that it is waiting.
        Press(KeyCode.Space);
        Assert.Equal("<press a key>", binding.GetCurrentValue());
        // Held as a player holds a key: its binding is not a fresh press of the jump row.
        Input.SetKey(KeyCode.K, true);
        for (int i = 0; i < 6; i++) {
            Engine.Step(1f / 60);
            Assert.False(InputSystem.GetControlPressed("Cross", true));
        }
        Input.SetKey(KeyCode.K, false);
        Frames(0.05f);
        Assert.Equal("K", binding.GetCurrentValue());
        // K now activates the row itself, so pressing it starts another key wait.
        Press(KeyCode.K);
        Assert.Equal("<press a key>", binding.GetCurrentValue());
        Assert.Equal("(none)", config.GetCurrentValue());
        // The gamepad config list starts at (none), and one step right picks DualShock 4.
        config.AdjustRight();
        Assert.Equal("DualShock 4", config.GetCurrentValue());

        Restart();
        StartInput();
        // After the restart, both the K binding and the DualShock 4 config are loaded. Joystick
        // button 1 then drives Cross.
        Assert.Equal("K", InputSystem.GetKeyboardBinding("Cross"));
        Input.SetKey("joystick button 1", true);
        Input.SetAxis("joystick axis 2", -0.8f);
        Input.SetKey(KeyCode.S, true);
        Frames(0.05f);
        Assert.Equal(1f, InputSystem.GetControl("Cross"));
        // The stick's 0.8 up beats the key's full down only when further from 0.
        Assert.Equal(-1f, InputSystem.GetControl("Vertical"));
        Input.SetKey(KeyCode.S, false);
        Frames(0.05f);
        // With S released, only the stick's 0.8 remains.
        Assert.Equal(0.8f, InputSystem.GetControl("Vertical"), 3);
        config = Make<InputConfigAdjustment>();
        Frames(0.05f);
        // A new adjuster steps from DualShock 4 back to (none), and the joystick button no longer
        // drives Cross.
        config.AdjustRight();
        Frames(0.05f);
        Assert.Equal("(none)", config.GetCurrentValue());
        Assert.Equal(0f, InputSystem.GetControl("Cross"));
    }

    [Fact]
    public void PressesAreSeenOnOneFrameByEveryReaderAndNotDuringAKeyWait()
    {
        StartInput();
        // A press counts on the first step it is held, for the gameplay read and for the menu read
        // (second argument true) alike. It is gone on the next step even though D is still held.
        Input.SetKey(KeyCode.D, true);
        Engine.Step(0.02f);
        Assert.True(InputSystem.GetControlPressed("Horizontal"));
        Assert.True(InputSystem.GetControlPressed("Horizontal", true));
        Assert.False(InputSystem.GetControlPressedNeg("Horizontal"));
        Engine.Step(0.02f);
        Assert.False(InputSystem.GetControlPressed("Horizontal"));
        Input.SetKey(KeyCode.D, false);

        // While waiting for a control, the key caught is reported by GetWFCKey. On that step
        // ShouldSuppress is true and the press is hidden from the Horizontal reads.
        InputSystem.WaitForControl();
        Input.SetKey(KeyCode.A, true);
        Engine.Step(0.02f);
        Assert.Equal("A", InputSystem.GetWFCKey());
        Assert.True(InputSystem.ShouldSuppress());
        Assert.False(InputSystem.GetControlPressedNeg("Horizontal"));
        // One step later suppression ends, and the still-held A reads as a plain -1 on Horizontal.
        Engine.Step(0.02f);
        Assert.False(InputSystem.ShouldSuppress());
        Assert.Equal(-1f, InputSystem.GetControl("Horizontal"));
    }

    [Fact]
    public void TheMarblesColourAndRumbleReachTheControllerAndQuittingEndsTheWorker()
    {
        Level level = PlayingLevel();
        level.controllerFX.enableWooting = true;
        level.controllerFX.vibrationPower = 1;
        // A 30-unit downward velocity gives the marble enough motion to produce rumble, with
        // vibrationPower at 1.
        level.marble.GetComponent<Rigidbody>().velocity += new Vector3(0, -30, 0);
        Frames(0.05f);
        // The sleep gives the worker thread time to send colour and rumble before the native
        // read-back.
        Thread.Sleep(300);
        var sent = new float[5];
        DS4_GetLastSent(sent);
        Color color = level.marble.colorControl.currentColor;
        Assert.Equal(color.b, sent[2], 2);
        Assert.True(sent[3] > 0 && sent[4] > 0);
        var key = new byte[3];
        wooting_rgb_get_shown(2, 5, key);
        Assert.Equal((byte)(255 * color.b), key[2]);

        // The controller list starts at none. One step right picks controller 1 and saves index 0
        // under DS4ControllerIndex. A second step wraps to none, and left returns to controller 1.
        var controller = Make<DS4ControllerAdjustment>();
        Assert.Equal("none", controller.GetCurrentValue());
        controller.AdjustRight();
        Assert.Equal("controller 1", controller.GetCurrentValue());
        Assert.Equal(0, PlayerPrefs.GetInt("DS4ControllerIndex", -1));
        controller.AdjustRight();
        Assert.Equal("none", controller.GetCurrentValue());
        controller.AdjustLeft();
        Assert.Equal("controller 1", controller.GetCurrentValue());

        // After quitting and a sleep, the key's blue byte reads 0 again.
        Application.Quit();
        Thread.Sleep(300);
        wooting_rgb_get_shown(2, 5, key);
        Assert.Equal(0, key[2]);
    }
}
