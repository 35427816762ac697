/// <summary>
/// Logic of a level kind, registered by name in GameLogicManager (see BaseLogic_Level).
/// </summary>
public interface ILevelLogic
{
    ResponseBase Enter(int iTableId);

    ResponseBase Balance(int iTableId);
}
