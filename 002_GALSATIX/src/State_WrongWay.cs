/// <summary>
/// Drives the wrong-way warning for the local player's car from a per-frame flag. A false flag
/// exits the state. While the car is rolling over, updates pause, so duration stops growing.
/// Entering opens the wrong-way UI, plus warning text outside a guide. After 3 seconds a reset
/// prompt appears. After 15 seconds a countdown of (int)(20 - duration) is shown, so 16.4 seconds
/// shows 3. After 20 seconds the state exits and the game ends as a failure. In guide mode only the
/// reset prompt runs, so the game is never ended.
/// </summary>
public class State_WrongWay : StateBase
{
    private readonly float resetTime;

    private readonly float warnTime;

    private readonly float maxTime;

    public State_WrongWay(CarControl control) : base(control)
    {
        //三秒后就给提示
        resetTime = 3f;
        warnTime = 15;
        maxTime = 20;
    }

    public void Update(bool state)
    {
        if (!character.IsMyself())
            return;

        if (!state)
        {
            if (isTrue)
            {
                Exit();
            }
            return;
        }

        if (mySelf._bHorizontolRollState)
            return;

        if (!isTrue)
        {
            Enter();
        }
        else
        {
            Excute();
        }
    }

    protected override void OnEnter()
    {
        fightPanel.ResetAndWrong.OpenWrongWay();
        if (isGuide) return;
        fightPanel.EndGameTimer.OpenTimerNotTimer(WarnType.WrongWay1, Language.ValueForKey("FightPanel_tip_WrongWay"));
    }

    protected override void OnExcute()
    {
        if (duration > resetTime)
        {
            fightPanel.ResetAndWrong.WarnToReset();
        }
        if (isGuide) return;
        //显示此次逆行结束时间
        if (duration > warnTime)
        {
            int timeCount = (int)(maxTime-duration);
            fightPanel.EndGameTimer.OpenTimerNotTimer(WarnType.WrongWay2, timeCount, Language.ValueForKey("FightPanel_tip_WrongWayWarnText"),UnityEngine.Color.red);
        }
        if (duration > maxTime)
        {
            Exit();
            inControl.GameEnd(EGameEndState.FaileEnd);
        }
    }

    protected override void OnExit()
    {
        fightPanel.EndGameTimer.CloseTimer();
        fightPanel.ResetAndWrong.CloseWrongWay();
    }
}
