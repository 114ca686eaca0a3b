/*
 * Combines two boolean inputs, set through SetP and SetQ or their On and Off wrappers, into one
 * output. It fires onEvent when that output turns true and offEvent when it turns false.
 */
using UnityEngine;
using UnityEngine.Events;

public class BooleanGate : MonoBehaviour
{
    public enum GateType { AND, OR, XOR, BUT }

    private bool inputP;
    private bool inputQ;
    /// <summary>
    /// Starts false, so a first recompute that leaves it false fires nothing.
    /// </summary>
    private bool output;

    public GateType type;
    public UnityEvent onEvent;
    public UnityEvent offEvent;

    private void Recompute()
    {
        bool oldOutput = output;

        switch (type)
        {
            case GateType.AND:
                output = inputP && inputQ;
                break;

            case GateType.OR:
                output = inputP || inputQ;
                break;

            case GateType.XOR:
                output = inputP ^ inputQ;
                break;

            // BUT is true only when P holds and Q does not: P true with Q false gives true.
            case GateType.BUT:
                output = inputP && !inputQ;
                break;
        }

        // Events fire only on a change, so an input that leaves the output unchanged invokes
        // neither event.
        if (output && !oldOutput)
        {
            onEvent.Invoke();
        }
        else if (!output && oldOutput)
        {
            offEvent.Invoke();
        }
    }

    public void SetP(bool state)
    {
        inputP = state;
        Recompute();
    }

    public void SetPOn()
    {
        SetP(true);
    }

    public void SetPOff()
    {
        SetP(false);
    }

    public void SetQ(bool state)
    {
        inputQ = state;
        Recompute();
    }

    public void SetQOn()
    {
        SetQ(true);
    }
    public void SetQOff()
    {
        SetQ(false);
    }
}
