/*
 * Holds one car attribute and its value; reset restores EAttribute_Max and zero.
 */
using UnityEngine;

public class CarAttriInfo 
{
	public float fValue;
	public ECarAttributeType eCarAttri = ECarAttributeType.EAttribute_Max;

    public CarAttriInfo() {
    }


    public void reset()
    {
		eCarAttri = ECarAttributeType.EAttribute_Max;
		fValue = 0.0f;
    }
}
