/// <summary>
/// Column order of T_PvpSceneParameter: value i names the field of Table_PvpSceneParam that column i fills
/// (PvpSceneParam_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum EPvpSceneParam
{
    tableId,
    listAI,
    maxSpeedDecay,
    maxSpeedParam,
    accDecay,
    accParam,
    controlDecay,
    controlParam,
    n2oDecay,
    n2oParam,
    sceneMinSpeed,
    sceneMaxSpeed,
    sceneN2OSpeed,
    sceneMinAcc,
    sceneMaxAcc,
}
