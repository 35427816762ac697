/// <summary>
/// A level logic's answer (ILevelLogic.Enter): the level's table id with the error code.
/// </summary>
public class ILevelResponseBase : ResponseBase
{
    public int iLevelTableId;
}
