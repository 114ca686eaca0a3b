/*
 * Adjusts a public field by name on a component or a global type, resolved once in Start. Float
 * and int fields step by increment, with optional wrapping or clamping at the bounds. Bool fields
 * toggle. Ints and bools can be shown through valueNames. Left, right and the value display all
 * read and write through the cached FieldInfo.
 */
using UnityEngine;
using System.Reflection;

public class ReflectionAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    public GameObject referenceObject;
    public string componentName;
    /// <summary>
    /// When set, componentName is resolved with Type.GetType and referenceObject is not used; only
    /// static fields can then be reached.
    /// </summary>
    public bool componentIsGlobalType;
    public string fieldName;
    public NumericType numericType;
    public float increment = 1;
    public bool isStatic;
    public bool hasMinimum;
    public int minimumValue;
    public bool hasMaximum;
    public int maximumValue;
    public string[] valueNames;

    /// <summary>
    /// Cached by Start. If a lookup fails, Start logs and returns, and these stay null.
    /// </summary>
    FieldInfo fieldInfo;
    Component componentToUse;

    // Start is called before the first frame update
    void Start() {
        if (componentIsGlobalType) {
            // A plain type name is only found in the calling assembly or the core library; other
            // types need an assembly-qualified name.
            System.Type type = System.Type.GetType(componentName);
            if (type == null) {
                Debug.Log("Reflection error: type could not be found!");
                return;
            }
            fieldInfo = type.GetField(fieldName);
            // A null target reads and writes the static field.
            componentToUse = null;
        } else {
            // The component is looked up on referenceObject by its type name.
            Component component = referenceObject.GetComponent(componentName);
            if (component == null) {
                Debug.Log("Reflection error: component could not be found!");
                return;
            }
            fieldInfo = component.GetType().GetField(fieldName);
            // Even when the component is found, a static field is accessed with a null target.
            componentToUse = isStatic ? null : component;
        }
    }

    public void AdjustLeft() {
        if (numericType == NumericType.Float) {
            float v = (float) fieldInfo.GetValue(componentToUse);
            v -= increment;
            // With minimum 0 and increment 0.5, a step from 0 to -0.5 wraps to maximumValue if a
            // maximum is set; otherwise it is undone. The 0.0001 tolerance stops float error from
            // pushing a value that lands on the minimum below it.
            if (hasMinimum && v < minimumValue - 0.0001f) {
                if (hasMaximum) {
                    v = maximumValue;
                } else {
                    v += increment;
                }
            }
            fieldInfo.SetValue(componentToUse, v);

        } else if (numericType == NumericType.Int) {
            int v = (int) fieldInfo.GetValue(componentToUse);
            // The increment is rounded for ints, so an increment of 2.4 steps by 2.
            v -= Mathf.RoundToInt(increment);
            if (hasMinimum && v < minimumValue) {
                if (hasMaximum) {
                    v = maximumValue;
                } else {
                    v += Mathf.RoundToInt(increment);
                }
            }
            fieldInfo.SetValue(componentToUse, v);

        } else if (numericType == NumericType.Bool) {
            // A bool flips whichever direction is pressed.
            fieldInfo.SetValue(componentToUse, !((bool) fieldInfo.GetValue(componentToUse)));
            
        } else {
            // Any value outside the three enum members throws.
            throw new System.NotImplementedException();
        }
    }

    public void AdjustRight() {
        if (numericType == NumericType.Float) {
            float v = (float) fieldInfo.GetValue(componentToUse);
            v += increment;
            // Past the maximum, the value wraps to minimumValue when there is a minimum; otherwise
            // the step is undone, so the value stays at or below the maximum.
            if (hasMaximum && v > maximumValue + 0.0001f) {
                if (hasMinimum) {
                    v = minimumValue;
                } else {
                    v -= increment;
                }
            }
            fieldInfo.SetValue(componentToUse, v);

        } else if (numericType == NumericType.Int) {
            int v = (int) fieldInfo.GetValue(componentToUse);
            v += Mathf.RoundToInt(increment);
            if (hasMaximum && v > maximumValue) {
                if (hasMinimum) {
                    v = minimumValue;
                } else {
                    v -= Mathf.RoundToInt(increment);
                }
            }
            fieldInfo.SetValue(componentToUse, v);

        } else if (numericType == NumericType.Bool) {
            fieldInfo.SetValue(componentToUse, !((bool) fieldInfo.GetValue(componentToUse)));
            
        } else {
            throw new System.NotImplementedException();
        }
    }

    public string GetCurrentValue()
    {
        if (numericType == NumericType.Float) {
            // Rounded to two decimals for display: 1.236 shows as 1.24.
            float v = Mathf.Round((float) fieldInfo.GetValue(componentToUse) * 100) / 100;
            return v.ToString();

        } else {
            int index;
            if (numericType == NumericType.Int) {
                index = (int) fieldInfo.GetValue(componentToUse);
            } else if (numericType == NumericType.Bool) {
                // Mapped to 0 or 1 so valueNames can give false and true their own labels.
                index = ((bool) fieldInfo.GetValue(componentToUse)) ? 1 : 0;
            } else {
                throw new System.NotImplementedException();
            }

            // Numbers outside valueNames, including negative ones, are shown as plain numbers.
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
