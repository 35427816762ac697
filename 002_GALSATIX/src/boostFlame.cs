/*
 * Applies stacking stat changes to a car: CarPhysicsProperty keeps a primary value with
 * accumulated percentage and absolute deltas, and CarPhysicsEffect, after Init copies the car's
 * base values, updates a property and pushes its current value into CarPhysics. CannotUseSkill
 * reports true for null inputs or when the match is not in the playing state.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CarPhysicsProperty
{
    public float PrimaryValue;
    public float CurrentValue;
    public float AbsoluteDeltaValue;
    public float PercentageDeltaValue;
    public int UnitCount = 1;
    public CarPhysicsProperty()
    {

    }

    public void ChangeValue(float deltaValue, bool isAbsoluteValue)
    {
        if (isAbsoluteValue)
        {
            AbsoluteDeltaValue += deltaValue;
        }
        else
        {
            PercentageDeltaValue += deltaValue;
        }
        // Deltas accumulate, so primary 100 after +0.1 percentage and +5 absolute gives 100 * 1.1
        // + 5 = 115; a later -0.1 percentage returns it to 105.
        CurrentValue = PrimaryValue * (1 + PercentageDeltaValue) + AbsoluteDeltaValue;
    }
}


public class CarPhysicsEffect
{
    CarPhysics CarPhy;    //玩家车对象

    CarPhysicsProperty MaxSpeedProperty = new CarPhysicsProperty();  //最高速度属性
    CarPhysicsProperty AccProperty = new CarPhysicsProperty();   //加速度属性
    CarPhysicsProperty BoostBurnSpeedProperty = new CarPhysicsProperty();  //燃料消耗速度属性
    public CarPhysicsProperty BoostFillProperty = new CarPhysicsProperty();   //燃料补充速度属性
    CarPhysicsProperty MaxBoostCountlProperty = new CarPhysicsProperty();   //燃料最大数
    CarPhysicsProperty ContinousFillBoostlProperty = new CarPhysicsProperty();   //连续大量补充燃料
    public CarPhysicsProperty BoostAccProperty = new CarPhysicsProperty();  //车辆使用燃料加速伤害减免

    int _ChasingCarCount = 0;  //被追车辆数量（用于勋章加速计算）
    public static bool CannotUseSkill(Character player, CSkillEffect skilleffect)
    {
        if (player == null || skilleffect == null || ControlManager.GetControl<InGamingControl>().GetGameState() != EMatchState_Type.MatchState_Playing)
        {
            return true;
        }
        return false;
    }
    public static CarPhysicsEffect GetPhysicsEffect(Character player)
    {
        return player.GetRenderCar()._carPhysics.CarPhyEffect;
    }

    public void Init(CarPhysics carPhy)
    {
        CarPhy = carPhy;
        MaxSpeedProperty.PrimaryValue = CarPhy.m_MaxSpeed;
        BoostBurnSpeedProperty.PrimaryValue = 1f;
        BoostFillProperty.PrimaryValue = 0;
        MaxBoostCountlProperty.PrimaryValue = CarPhy.NitrogenMax;
        ContinousFillBoostlProperty.PrimaryValue = 0;
        BoostAccProperty.PrimaryValue = 0;
    }
    //改变最高速度
    public void ChangeMaxSpeed(float deltaValue, bool isAbsoluteValue)
    {
        MaxSpeedProperty.ChangeValue(deltaValue, isAbsoluteValue);
        CarPhy.SetMaxSpeed(MaxSpeedProperty.CurrentValue);
    }
    //改变燃料消耗速度
    public void ChangeBoostBurnSpeed(float deltaValue, bool isAbsoluteValue)
    {
        BoostBurnSpeedProperty.ChangeValue(deltaValue, isAbsoluteValue);
        CarPhy.BoostBurnScale = BoostBurnSpeedProperty.CurrentValue;
    }

    //改变单次补充的燃料数
    public void ChangeBoostFill(float deltaValue, bool isAbsoluteValue)
    {
        // Uses only the primary value times deltaValue, ignores isAbsoluteValue and leaves the
        // property's totals unchanged; primary 2 with delta 3 adds 6 nitrogen, and zero or
        // negative amounts add nothing.
        float boostCountToAdd = BoostFillProperty.PrimaryValue * deltaValue;
        if (boostCountToAdd>0)
        {
            CarPhy.getCarControl().AddNitrogen(boostCountToAdd);
        }
    }
    //改变燃料最大数
    public void ChangeMaxBoostCount(float deltaValue, bool isAbsoluteValue)
    {
        MaxBoostCountlProperty.ChangeValue(deltaValue, isAbsoluteValue);
        CarPhy.NitrogenMax = MaxBoostCountlProperty.CurrentValue;
    }

    //连续快速加油
    public void ChangeContinousNitroFill(float deltaValue, bool isAbsoluteValue)
    {
        ContinousFillBoostlProperty.ChangeValue(deltaValue, isAbsoluteValue);
        CarPhy.PlusNitroSpeed = ContinousFillBoostlProperty.CurrentValue;
        // Plus-nitro mode is on whenever the accumulated speed is not approximately zero.
        CarPhy.IsPlusNitro = !Mathf.Approximately(CarPhy.PlusNitroSpeed, 0);
    }

    //使用燃料加速伤害减免
    public void ChangeBoostAcc(float deltaValue, bool isSumMode)
    {
        // Positive calls add UnitCount * deltaValue and, in sum mode, count UnitCount more chased
        // cars; a negative sum-mode call removes deltaValue times that count and resets it. With
        // primary 0 the current value is the absolute sum: UnitCount 1 and delta 0.1 three times
        // gives 0.3 with count 3, then -0.1 gives -0.3, back to 0.
        float addvalue = BoostAccProperty.UnitCount * deltaValue; //领悟等级
        if (deltaValue < 0 && isSumMode)
        {
            addvalue = _ChasingCarCount * deltaValue;
        }
        BoostAccProperty.ChangeValue(addvalue, true);
        CarPhy.SetPlusBoostSpeed(BoostAccProperty.CurrentValue);
        if (isSumMode)
        {
            if (deltaValue > 0)
            {
                _ChasingCarCount += BoostAccProperty.UnitCount;
            }
            else if (deltaValue < 0)
            {
                _ChasingCarCount = 0;
            }
        }
       
    }


}
