/*
 * Holds base, add, multiply and total values. Conversions to int or float read only TotalValue,
 * and the int one truncates 3.9 to 3.
 */
using UnityEngine;

public class ModifyState
{
    public float BaseValue { get; set; }

    public float AddValue { get; set; }

    public float MulValue { get; set; }

    public float TotalValue { get; set; }

    public static implicit operator int(ModifyState state)
    {
        return (int)state.TotalValue;
    }

    public static implicit operator float(ModifyState state)
    {
        return state.TotalValue;
    }
}
