/*
 * Raycasts from the current touch or mouse position to find what was pressed.
 */
using UnityEngine;

/// <summary>
/// 碰撞体管理
/// </summary>
public static class ColliderManager
{

    /// <summary>
    /// 鼠标或者手势按下后，是否按在了指定名称的物体上
    /// 若指定物体不想被射线穿过，请保证其父物体（root的parent）的name和子物体（包括递归子物体）的Name不会相同
    /// </summary>
    /// <param name="colliderName">物体名，可为克隆体</param>
    /// <returns>按下后，按在了指定物体上则返回true，否则为false</returns>
    public static bool IsClickedGameObject(string colliderName, float dis = float.MaxValue, int layerMask=-1)
    {
        if (string.IsNullOrEmpty(colliderName))
        {
            return false;
        }

        //通过一共射线来找到 
        RaycastHit hit;
        if (InputManager.ScreenClickRaycast(out hit, dis, layerMask))
        {
            // Compares the root object's name, so a hit on any child counts for its root; the
            // match is exact, so a clone's name must include its (Clone) suffix.
            return hit.collider.transform.root.name == colliderName;
        }

        return false;
    }

    public static RaycastHit[] ScreenClickRaycastAll(float maxDistance = Mathf.Infinity, int layerMask = -1)
    {
        // Uses Camera.main; the hits come back in no set order, and layerMask -1 includes every
        // layer.
        Ray ray = (Camera.main) .ScreenPointToRay(InputManager.GetTouchPosition());
        return Physics.RaycastAll(ray, maxDistance, layerMask);
    }
}
