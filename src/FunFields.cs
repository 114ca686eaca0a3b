/*
 * Public static and instance fields of float, int, bool and enum type, with no behavior of their
 * own.
 */
using UnityEngine;

public class FunFields : MonoBehaviour
{
    public static float staticFloat;
    public static int staticInt;
    public static bool staticBool;
    public static FunEnum staticEnum;
    public float instanceFloat;
    public int instanceInt;
    public bool instanceBool;
    public FunEnum instanceEnum;

    public enum FunEnum {
        NoFun, SomeFun, LotsOfFun
    }

}
