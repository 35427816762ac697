/*
 * Reacts when a collider whose car reports IsPerfNitro enters this trigger on a character's car.
 * It moves the grandparent object to the "unbreakable" layer, tells the striking car's CarControl
 * the character's IndexId, and can play a crash animation chosen by this trigger's name. Once per
 * stay, it shakes the camera and spawns a collision effect. OnTriggerExit clears isTrigger, so the
 * shake and effect fire again only after a collider leaves.
 */
using UnityEngine;
using GALSATIX;
using Resource;
///
/// 监视 车窗地形 碰撞面 检测
///
public class UcarTrigger : MonoBehaviour {
       
    private GALSATIXUtilityCarCharacter _uCarCharacter;
    /// <summary>
    /// 是否触发？
    /// </summary>
    private bool isTrigger = false;
    void OnTriggerEnter(Collider other)
    {
        if (!enabled)
        {
            return;
        }
        if (null == other)
        {
            return;
        }
        // The search goes upward from the entering collider, so a collider on a child of the car
        // still finds its CarPhysics.
        CarPhysics carPhysics = other.transform.GetComponentInParent<CarPhysics>();
        if (carPhysics != null && carPhysics.IsPerfNitro())
        {
            vp_Layer.Set(gameObject.transform.parent.parent.gameObject , LayerMask.NameToLayer("unbreakable"), true);
            if (null == _uCarCharacter)
            {
                // The lookup is cached; if nothing is found it stays null and is tried again on
                // the next entry.
                _uCarCharacter = transform.GetComponentInParent<GALSATIXUtilityCarCharacter>();
            }
            //这里通知NPC被撞，让他在自己CarControl的OnTrafficParalysis接口中自己处理是否要去瘫痪
            if (null != _uCarCharacter)
            {
                carPhysics.getCarControl().OnTrafficParalysis(_uCarCharacter.IndexId);
            }

            if (null != _uCarCharacter && (_uCarCharacter.playCrashAnimation))
            {
                int crashIndex = -1;
                // Trigger objects named "F", "B", "L" and "R" map to indices 0 to 3; any other
                // name leaves -1, so no animation plays.
                switch (transform.name)
                {
                    case "F":
                        crashIndex = 0;
                        break;
                    case "B":
                        crashIndex = 1;
                        break;
                    case "L":
                        crashIndex = 2;
                        break;
                    case "R":
                        crashIndex = 3;
                        break;
                }
                if (crashIndex >= 0)
                {
                    _uCarCharacter.PlayCrashAnimation(crashIndex, carPhysics.ShowSpeed);
                }
            }
            // The layer change, the notification and the animation happen on every entry; only the
            // shake and the effect are limited to once until exit.
            if (isTrigger)
            {
                return;
            }
            isTrigger = true;
            GALSATIXCamera.Instance.shakeCamera.Shake(1);
            // The effect is parented to this trigger, played at its position and handed to
            // UIUtils.Destory with a value of 1.
            ResourceManager.AsyncLoadResourceInstantiate("fx_CarCollidefire", LoadedAssetType.AssetType_CarFX, (GameObject go) =>
            {
                GlobalUI.AddChild(go, gameObject);
                XEffectObject effect = go.GetComponent<XEffectObject>();
                effect.Play(transform.position);
                UIUtils.Destory(effect.gameObject, 1f);
            });
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // Any exiting collider clears the flag, including one that never set it.
        isTrigger = false;
    }
}
