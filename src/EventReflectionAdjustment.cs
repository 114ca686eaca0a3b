/*
 * Adjusts a public field by name on an object supplied at call time. Each call fires
 * getObjectEvent, takes OneMessage.objValue as the target, and looks up fieldName on the target's
 * type. Float and int fields step by increment, with optional wrapping or clamping at the bounds.
 * Bool fields toggle. Ints and bools can be shown through valueNames.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Reflection;

public class EventReflectionAdjustment : MonoBehaviour, Adjustment, HasMenuValue {
    public UnityEvent getObjectEvent;

    public string fieldName;
    public NumericType numericType;
    public float increment = 1;
    public bool isStatic;
    public bool hasMinimum;
    /// <summary>
    /// The bounds are ints even for float fields, so a float range can only end on whole numbers.
    /// </summary>
    public int minimumValue;
    public bool hasMaximum;
    public int maximumValue;
    /// <summary>
    /// Indexed by the int value, or by 0 for false and 1 for true; values outside the array are
    /// shown as numbers.
    /// </summary>
    public string[] valueNames;

    public void AdjustLeft() {
        getObjectEvent.Invoke();
        // The target is looked up again on every call, so the listener can point the same menu
        // entry at a different object each time.
        object reference = OneMessage.objValue;
        FieldInfo fieldInfo = reference.GetType().GetField(fieldName);
        // A static field is read with a null target, but its type still comes from the object the
        // event supplied.
        object fetchReference = isStatic ? null : reference;

        if (numericType == NumericType.Float) {
            float v = (float) fieldInfo.GetValue(fetchReference);
            v -= increment;
            // The 0.0001 tolerance keeps float error from counting a value that lands on the
            // minimum as below it. With minimum 0 and increment 1, a step from 0 to -1 wraps to
            // maximumValue if a maximum is set; otherwise the step is undone, leaving 0.
            if (hasMinimum && v < minimumValue - 0.0001f) {
                if (hasMaximum) {
                    v = maximumValue;
                } else {
                    v += increment;
                }
            }
            fieldInfo.SetValue(fetchReference, v);

        } else if (numericType == NumericType.Int) {
            int v = (int) fieldInfo.GetValue(fetchReference);
            // Int fields use the increment rounded to a whole number, so 2.4 steps by 2.
            v -= Mathf.RoundToInt(increment);
            if (hasMinimum && v < minimumValue) {
                if (hasMaximum) {
                    v = maximumValue;
                } else {
                    v += Mathf.RoundToInt(increment);
                }
            }
            fieldInfo.SetValue(fetchReference, v);

        } else if (numericType == NumericType.Bool) {
            // A bool flips whichever direction is pressed.
            fieldInfo.SetValue(fetchReference, !((bool) fieldInfo.GetValue(fetchReference)));

        } else {
            // Any value outside the three enum members throws.
            throw new System.NotImplementedException();
        }
    }

    public void AdjustRight() {
        getObjectEvent.Invoke();
        object reference = OneMessage.objValue;
        FieldInfo fieldInfo = reference.GetType().GetField(fieldName);
        object fetchReference = isStatic ? null : reference;

        if (numericType == NumericType.Float) {
            float v = (float) fieldInfo.GetValue(fetchReference);
            v += increment;
            // This mirrors AdjustLeft: a value past the maximum wraps to minimumValue when there
            // is a minimum, and otherwise the step is undone.
            if (hasMaximum && v > maximumValue + 0.0001f) {
                if (hasMinimum) {
                    v = minimumValue;
                } else {
                    v -= increment;
                }
            }
            fieldInfo.SetValue(fetchReference, v);

        } else if (numericType == NumericType.Int) {
            int v = (int) fieldInfo.GetValue(fetchReference);
            v += Mathf.RoundToInt(increment);
            if (hasMaximum && v > maximumValue) {
                if (hasMinimum) {
                    v = minimumValue;
                } else {
                    v -= Mathf.RoundToInt(increment);
                }
            }
            fieldInfo.SetValue(fetchReference, v);

        } else if (numericType == NumericType.Bool) {
            fieldInfo.SetValue(fetchReference, !((bool) fieldInfo.GetValue(fetchReference)));

        } else {
            throw new System.NotImplementedException();
        }
    }

    public string GetCurrentValue()
    {
        getObjectEvent.Invoke();
        object reference = OneMessage.objValue;
        FieldInfo fieldInfo = reference.GetType().GetField(fieldName);
        object fetchReference = isStatic ? null : reference;

        if (numericType == NumericType.Float) {
            // Shown to two decimals: 0.456 becomes 0.46.
            float v = Mathf.Round((float) fieldInfo.GetValue(fetchReference) * 100) / 100;
            return v.ToString();

        } else {
            int index;
            if (numericType == NumericType.Int) {
                index = (int) fieldInfo.GetValue(fetchReference);
            } else if (numericType == NumericType.Bool) {
                // The bool is mapped to 0 or 1 so valueNames can label false and true.
                index = ((bool) fieldInfo.GetValue(fetchReference)) ? 1 : 0;
            } else {
                throw new System.NotImplementedException();
            }

            // Negative numbers and numbers past the end of valueNames fall back to their plain
            // number text.
            if (index >= 0 && index < valueNames.Length) {
                return valueNames[index];
            } else {
                return index.ToString();
            }
        }
    }

    /// <summary>
    /// Selects how the field is cast, stepped and shown.
    /// </summary>
    public enum NumericType {
        Int,
        Float,
        Bool
    }
}
