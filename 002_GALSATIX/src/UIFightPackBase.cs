/*
 * A ComponentBase subclass whose initialization does nothing; it only passes the transform to the
 * base constructor.
 */
using UnityEngine;

public class UIFightPackBase : ComponentBase {
    public UIFightPackBase(Transform tranf):base(tranf)
    {
    }

    protected override void OnInit()
    {
    }
}
