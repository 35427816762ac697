/// <summary>
/// 数据库中, 签到记录
/// </summary>
public enum EDB_SignIn
{
    /// <summary>
    /// Field indexes of a sign-in record. SignInMax equals the field count, 6.
    /// </summary>
    SignInId = 0,           //签到Id
    SignInDate,             //签到日期
    SignInCount,            //签到次数
    SignInHistory,          //签到历史奖励次数
    SignInLingQuHistory,    //签到历史领取奖励次数
    SignInBuQianCiShu,      //补签次数
    SignInMax
}
