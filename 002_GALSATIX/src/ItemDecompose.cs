/*
 * ItemDecompose plugs into the forge base class but does no work. Compound and ConfirmCompound
 * return ErrorCode_Success and PerviewCompound returns true, without reading the item or
 * parameters.
 */
using UnityEngine;
/// <summary>
/// 拆解Logic
/// </summary>
public class ItemDecompose : BaseLogic_ItemForge
{
    public ItemDecompose(string name)
        : base(name)
    {

    }
    public override EErrorCode Compound(GameItem item, ForgeParamInterface param)
    {
        return EErrorCode.ErrorCode_Success;
    }

    public override bool PerviewCompound(GameItem item, ForgeParamInterface param)
    {
        return true;
    }

    public override EErrorCode ConfirmCompound(GameItem item, ForgeParamInterface param)
    {
        return EErrorCode.ErrorCode_Success;
    }
}
