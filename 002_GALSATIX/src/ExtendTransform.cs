using UnityEngine;

// Transform helpers that the race code calls in extension form.
public static class ExtendTransform
{
    // 位置和旋转归零 (the crash pose of a pooled car is undone)
    public static void ClearTransform(this Transform trans)
    {
        Utils.ClearTransform(trans, false);
    }

    // 没有该组件时添加
    public static T AddComponentIfNotExist<T>(this Transform trans) where T : Component
    {
        return null == trans ? null : GALSATIX.GALSATIXUtils.AddComponentIfNotExist<T>(trans.gameObject);
    }
}
