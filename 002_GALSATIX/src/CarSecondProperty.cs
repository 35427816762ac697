/*
 * Pairs a secondary property type with a value, defaulting to SecondProperty_Max.
 */
using UnityEngine;


public class CarSecondProperty
{
    public float fValue;
    public ECarSecondProperty eCarSecondProperty = ECarSecondProperty.SecondProperty_Max;
}
