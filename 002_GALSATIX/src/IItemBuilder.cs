/// <summary>
/// Builder logic of an item kind, registered by name in GameLogicManager (see BaseLogic_ItemBuilder).
/// </summary>
public interface IItemBuilder
{
    bool CheckObject(GameItem item);

    bool CheckIdentity(GameItem item, GameItem other);

    bool InitExtraData(GameItem item);

    bool InitExtraData(GameItem item, string strEtr);

    string SerializeExtraData(GameItem item);
}
