using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Knows every tile of the forest puzzle and fires the callback once, when all are off.
/// </summary>
public class FPTManager : MonoBehaviour
{
    public UnityEvent callback;

    List<ForestPuzzleTile> tiles = new List<ForestPuzzleTile>();
    bool solved;

    public void AddFPT(ForestPuzzleTile tile)
    {
        tiles.Add(tile);
    }

    public void CheckFPT()
    {
        if (solved) {
            return;
        }
        foreach (ForestPuzzleTile tile in tiles) {
            if (tile.switched) {
                return;
            }
        }
        solved = true;
        callback.Invoke();
    }
}
