/*
 * Plays an end-of-race drifting animation on the car. Awake attaches a disabled Animator with a
 * shared controller. A Play method picks a float parameter and enables the animator. Update then
 * watches for the clip to finish, posts GameEndingDrifting and freezes the animator.
 */
using UnityEngine;

public class CarAnimatorCtrl : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private bool _isUpdating;
    public const string EndAnimationCameraNodeName = "_GameCamera";
    public const string EndAnimationPlayerNodeName = "Player";
    private const float SuccessClipsStartIndex = 100;
    private const float FailClipsStartIndex = 200;
    private const int SuccessClipsCnt = 3;
    private const int FailClipsCnt = 1;

    void Awake()
    {
        _animator = Utils.AddComponentIfNotExist<Animator>(gameObject);
        if (null != _animator)
        {
            // The animator stays disabled until PlayAniClipIndex, so the controller does not run
            // before a clip is chosen.
            _animator.enabled = false;
            string path = "CarData/Common/Animator/Common_controller";
            _animator.runtimeAnimatorController = Resource.ResourceManager.LoadResource<RuntimeAnimatorController>(path, LoadedAssetType.AssetType_CarAnimator_Con);
            if (null == _animator.runtimeAnimatorController)
            {
                CAppLogPrint.ThrowExceptionFormat("Get runtimeAnimatorController is null : {0}", path);
            }
        }
    }

    public void Update()
    {
        if (null == _animator || !_isUpdating)
        {
            return;
        }
        // normalizedTime reaches 1 once the current layer-0 state has played through one time; the
        // event is posted only once because _isUpdating is then cleared.
        if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            CAppLogPrint.WarnFormat("Drifting end");
            EventManager.PostEvent(eEventDefine.EventType_GameEndingDrifting);
            _isUpdating = false;
            _animator.speed = 0.0f;
        }
    }

    public void PlaySuccessClip()
    {
        int aniClipIndex = GALSATIX.GALSATIXRandom.Random(0, SuccessClipsCnt);
        // Example: a random index of 2 gives 100 + 2 + 0.5 = 102.5 for DriftingParam; fail clips
        // use the 200 base the same way.
        float aniParam = SuccessClipsStartIndex + aniClipIndex + 0.5f;
        PlayAniClipIndex(aniParam);
    }

    public void PlayFailClip()
    {
        int aniClipIndex = GALSATIX.GALSATIXRandom.Random(0, FailClipsCnt);
        float aniParam = FailClipsStartIndex + aniClipIndex + 0.5f;
        PlayAniClipIndex(aniParam);
    }

    public void PlayAniClipIndex(float aniParam)
    {
        if (null == _animator)
        {
            return;
        }
        CAppLogPrint.WarnFormat("Drifting Params = {0}", aniParam);
        _isUpdating = true;
        _animator.enabled = true;
        _animator.SetFloat("DriftingParam", aniParam);
    }
}
