/// <summary>
/// Forge logic of an item kind, registered by name in GameLogicManager (see BaseLogic_ItemForge).
/// </summary>
public interface IItemForge
{
    EErrorCode Compound(GameItem item, ForgeParamInterface param);

    EErrorCode ConfirmCompound(GameItem item, ForgeParamInterface param);

    bool PerviewCompound(GameItem item, ForgeParamInterface param);
}
