/*
 * Reuses the stamina info card unchanged, passing its root transform to the base constructor.
 */
using UnityEngine;

public class UIStaminBranchInfoItemPack : UIStaminaItemInfoPack
{
    public UIStaminBranchInfoItemPack(Transform tranf) : base(tranf)
    {    }
}
