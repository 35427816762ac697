/*
 * Base for logo-flow views, whose Show just activates the view's GameObject.
 */
using UnityEngine;

public abstract class UILogoPackBase : ComponentBase
{
    public UILogoPackBase(Transform tranf) : base(tranf) { }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }
}
