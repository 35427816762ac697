/*
 * A ComponentBase bound to a transform, whose OnInit step is empty.
 */
using UnityEngine;

public class UIFightUIAmin : ComponentBase
{
    public UIFightUIAmin(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {

    }
}
