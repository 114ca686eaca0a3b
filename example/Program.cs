/*
 * Drives the built level with scripted key presses at 60 steps a second and prints values read
 * back from the components after each step.
 */
using System;
using UnityEngine;

// The host's part: build the level, then step frames with a short scripted input and print what
// happened, read from the components.
static class Program
{
    static Level level;

    static void Frames(float seconds)
    {
        // The frame count is seconds × 60, rounded: 0.5 s gives 30 steps and 0.1 s gives 6.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) {
            Engine.Step(1f / 60);
        }
    }

    /// <summary>
    /// A key is held for 6 frames and then released for 24, so each press takes half a second.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(0.1f);
        Input.SetKey(key, false);
        Frames(0.4f);
    }

    static void Main()
    {
        level = Level.Build();
        Frames(0.5f);
        Console.WriteLine($"portal chosen: {level.camera.portalText.text}");

        Press(KeyCode.D);
        Console.WriteLine($"portal chosen: {level.camera.portalText.text}");

        Press(KeyCode.Space);
        Console.WriteLine($"left the portal, marble at {level.marble.transform.position}");

        Frames(1.5f);
        Console.WriteLine($"level title: {level.title.levelName.text}");

        Input.SetKey(KeyCode.W, true);
        Frames(1f);
        Input.SetKey(KeyCode.W, false);
        Console.WriteLine($"rolled forward, marble at {level.marble.transform.position}");

        // The ion's trigger handler is called directly with the marble's collider, in place of a
        // physical contact.
        level.ion.SendMessage("OnTriggerEnter", level.marble.GetComponent<Collider>());
        Frames(1f);
        Console.WriteLine($"picked up the ion, cells: {level.counter.total} ({level.counter.GetComponent<UnityEngine.UI.Text>().text})");

        Press(KeyCode.P);
        Console.WriteLine($"paused: {OverlayCamera.gameIsPaused}, menu shows {level.menu.options[level.menu.selectedIndex].name} at {level.menu.valueText.text}");

        Press(KeyCode.A);
        Console.WriteLine($"turned the volume down: {level.menu.valueText.text}");

        Press(KeyCode.P);
        Console.WriteLine($"paused: {OverlayCamera.gameIsPaused}");

        // The menu opens again so that S and Space are read by it while the game is paused.
        Press(KeyCode.P);
        Press(KeyCode.S);
        Console.WriteLine($"menu shows {level.menu.options[level.menu.selectedIndex].name}");
        Press(KeyCode.Space);
        Console.WriteLine($"quit: {Engine.HasQuit}");
    }
}
