/// <summary>
/// NoStart is -1. The other states count up from 0 in explicit values.
/// </summary>
public enum ECupState
{
    NoStart = -1,
    Process = 0,
    Finish = 1,
    Received = 2,
    EndNoPlay = 3, //杯赛结束，本人未参赛
    WaitRank = 4, //等待排名  前两名未结算
    Delete = 5, //删除，离开杯赛界面
}
