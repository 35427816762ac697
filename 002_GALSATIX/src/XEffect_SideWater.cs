/*
 * Shows or hides one wheel's water particle child each frame, based on that wheel's ground
 * contact, the rain area and the car's speed. SetCarEffect picks the wheel from the effect value.
 * Update does nothing until one of the four water values has been set and SetCarControl has
 * supplied a car.
 */
using UnityEngine;
using garmelin;


public class XEffect_SideWater : XEffectObject
{

    private GameObject mChild;

    private ParticleSystem mParticleSystem;
    private Suspension[] mWheelArray;

    private int iWheel;

    protected override void OnAwake()
    {
        base.OnAwake();

        mParticleSystem = GetComponentInChildren<ParticleSystem>();
        
        // Only the first particle system found is used, and its object is what gets toggled.
        mChild = mParticleSystem.gameObject;
        
        iWheel = -1;
    }
    public override void SetCarEffect(ECarEffect effect)
    {
        base.SetCarEffect(effect);

        switch (effect)
        {
            case ECarEffect.CarWheel_FR_Water1:
                    // The indices 0 to 3 follow the order FR, FL, RR, RL and index into the car's
                    // wheel array.
                    iWheel = 0;
            break;
            case ECarEffect.CarWheel_FL_Water1:
                    iWheel = 1;
            break;
            case ECarEffect.CarWheel_RR_Water1:
                    iWheel = 2;
            break;
            case ECarEffect.CarWheel_RL_Water1:
                    iWheel = 3;
            break;
        }
    }
    void Update()
    {
        if (iWheel < 0)
        {
            return;
        }
        if (mCarControl == null)
        {
            return;
        }
        if (mWheelArray == null)
        {
            // The wheel array is fetched once and cached.
            mWheelArray = mCarControl.GetRenderCar()._carPhysics.GetWheelsInfo();
        }
        if (mCarControl._eCarState != CarControl.eCarState.normal)
        {
            // Any car state other than normal hides the spray.
            mChild.SetActive(false);   
            return;
        }

        Refresh(mWheelArray[iWheel]);
    }

    void Refresh(Suspension wheelData)
    {
        EAreaState state = mCarControl._ObjCharacterRef.GetAreaState(EAreaType.EAreaType_Raining);
        if (state == EAreaState.Area_In)
        {
            mChild.SetActive(false);
            return;
        }
        if (!wheelData.isGrounded)
        {
            mChild.SetActive(false);
            return;
        }

        float curSpeed = mCarControl._ObjCharacterRef.GetCurSpeed();
        // Speeds below 10 count as 0, so a speed of 8 hides the spray, while 40 against a maximum
        // of 200 gives 0.2 and shows it; only a zero ratio matters.
        if (curSpeed < 10)
        {
            curSpeed = 0;
        }
        float fTempRate = curSpeed / mCarControl._ObjCharacterRef.GetMaxAttributeValue(ECarAttributeType.EAttribute_MaxSpeed);
        if (fTempRate == 0)
        {
            mChild.SetActive(false);
        }
        else
        {
            mChild.SetActive(true);
        }
    }

}
