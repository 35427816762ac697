/// <summary>
/// Use logic of an item kind, registered by name in GameLogicManager (see BaseLogic_ItemUse).
/// </summary>
public interface IItemUse
{
    EErrorCode CanUse(GameItem useitem, int iUseAmount);

    EErrorCode UseItem(GameItem useitem, int iUseAmount);
}
