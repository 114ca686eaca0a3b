/*
 * Puzzle tile: a full switch toggles this tile and each adjacent tile between on and off
 * materials, then asks the shared manager to check the puzzle.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForestPuzzleTile : MonoBehaviour
{
	public Material onMaterial;
    public Material offMaterial;
    public List<ForestPuzzleTile> adjacent;

    public FPTManager manager;

    void Start ()
    {
        manager.AddFPT(this);
    }

    public void SwitchMeFull ()
    {
        SwitchMe();

        foreach (ForestPuzzleTile fpt in adjacent)
            fpt.SwitchMe();

        manager.CheckFPT();
    }

    /// <summary>
    /// Same toggling as SwitchMeFull but skips the manager check.
    /// </summary>
    public void SwitchMeNoCheck()
    {
        SwitchMe();

        foreach (ForestPuzzleTile fpt in adjacent)
            fpt.SwitchMe();
    }

    /// <summary>
    /// Tiles start on; every toggle flips this flag and the shown material.
    /// </summary>
    public bool switched = true;

    void SwitchMe ()
    {
        switched = !switched;

        if (switched)
            GetComponent<Renderer>().material = onMaterial;
        else
            GetComponent<Renderer>().material = offMaterial;
    }
}
