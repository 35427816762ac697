/*
 * Reuses the stamina info card unchanged, only forwarding the root transform to the base
 * constructor.
 */
using UnityEngine;

public class UIStaminaMainInfoItemPack : UIStaminaItemInfoPack
{
    public UIStaminaMainInfoItemPack(Transform tranf) : base(tranf)
    {    }
}
