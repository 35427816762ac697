/// <summary>
/// Enums for account kinds, gender, report timing and task categories; the first two number from 0,
/// while report modes and task types start at 1.
/// </summary>
public enum DCAccountType
{
    DC_Anonymous = 0,
    DC_Registered,
    DC_SianWeibo,
    DC_QQ,
    DC_TencentWeibo,
    DC_ND91,
    DC_Type1,
    DC_Type2,
    DC_Type3,
    DC_Type4,
    DC_Type5,
    DC_Type6,
    DC_Type7,
    DC_Type8,
    DC_Type9,
    DC_Type10,
}

public enum DCGender
{
    DC_UNKNOWN = 0,
    DC_MALE,
    DC_FEMALE,
}

public enum DCReportMode
{
    DC_DEFAULT = 1,
    DC_AFTER_LOGIN,
}

public enum DCTaskType
{
    DC_GuideLine = 1,
    DC_MainLine,
    DC_BranchLine,
    DC_Daily,
    DC_Activity,
    DC_Other,
}
