/*
 * Swaps a prop's intact model for its broken one on impact. The broken object starts hidden. After
 * the base break behaviour runs, the normal object, which defaults to this one, is hidden and the
 * broken object shown.
 */
using UnityEngine;

public class Gear_HitBroken : GearHitItemBase
{
    public GameObject normalGameObject;  //正常的游戏物体
    public GameObject brokenGameObject;  //被撞烂的游戏物体

    protected override void OnAwake()
    {
        base.OnAwake();
        if (normalGameObject == null)
            normalGameObject = gameObject;

        if (brokenGameObject != null)
            brokenGameObject.SetActive(false);
    }

    protected override void onHitBroken(CarPhysics carPhysics)
    {
        base.onHitBroken(carPhysics);
        hideOldObj();
    }

    private void hideOldObj()
    {
        normalGameObject.SetActive(false);
        if (brokenGameObject != null) 
            brokenGameObject.SetActive(true);
    }
}
