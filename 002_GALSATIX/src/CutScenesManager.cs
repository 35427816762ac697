/*
 * Plays a table-driven cinematic in several steps. InitData loads a TableCinematicData row and
 * resets each clip group's Played flag. CheckTrigger then tells the caller whether the row's
 * trigger position matches. PlayCutScenes moves the main camera and the chosen cars under a named
 * anchor, recording their old state, and loads an animator controller and an optional effect
 * prefab. It adds AnimationEvents to the clips and starts the first group. From then on the clip
 * events drive everything: each clip end starts the next group, dialog keyframes pause the
 * animator, effect keyframes toggle particle systems, and the last clip calls FinishAll. FinishAll
 * restores the transforms and invokes the caller's callback with the scene ID.
 */
using UnityEngine;
using Resource;
using System.Collections.Generic;
using GALSATIX;

public class CutScenesManager : MonoBehaviour
{
    /// <summary>
    /// Names given to cars by their position in the collected list. The player car is inserted at
    /// index 0, so it becomes "Player", and the matched AI cars become "AI0", "AI1" and so on in
    /// order. ResetData puts the original names back.
    /// </summary>
    private static string[] CarAINameArray = new string[8] { "Player", "AI0", "AI1", "AI2", "AI3", "AI4", "AI5", "AI6" };

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awoken manager.
    /// </summary>
    public static CutScenesManager Instance = null;

    /// <summary>
    /// The main camera carries this name while it is parented under the anchor; CutScenesResetData
    /// restores its own name afterwards.
    /// </summary>
    private const string CameraName = "_GameCamera";
    private const string EffectGroupName = "EffectGroup";
    private const int AnimatorLayer = 0;

    /// <summary>
    /// Set by InitData and nulled by Clear. PlayCutScenes and CheckTrigger treat null as having
    /// nothing to play.
    /// </summary>
    private TableCinematicData _cutScenesData = null;

    private CutScenesResetData _cameraCSData = null;
    /// <summary>
    /// One restore record per car in carTransList order, so entry i matches the name
    /// CarAINameArray[i].
    /// </summary>
    private List<CutScenesResetData> _characterCSDataList = new List<CutScenesResetData>(8);

    private Transform _parAnchorTrans;
    private Animator _animator;
    private CutScenesEventRec _cutScenesEventRecv;

    /// <summary>
    /// Index into _lClipGroups of the group being played; ClipPlayingFinishEvent advances it and
    /// PlayClipWithIndex reads it.
    /// </summary>
    private int _playingClipIndex = 0;
    private int _cutSceneID = 0;
    /// <summary>
    /// Set by PlayCutScenes and cleared only by Clear. While it is true, InitData and PlayCutScenes
    /// return early and CheckTrigger returns false.
    /// </summary>
    private bool _isPlaying = false;

    private System.Action<int> _finishAction;
    private GameObject _effectGroupNode = null;
    /// <summary>
    /// Holds each clip's events as they were the first time RegisterEvents saw that clip. Later
    /// registrations start again from this set, so the events added on one play do not pile up on
    /// top of the previous play's.
    /// </summary>
    private Dictionary<AnimationClip, AnimationEvent[]> _originalClipEvents = new Dictionary<AnimationClip, AnimationEvent[]>();

    protected virtual void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Ignored while a scene is playing. Resetting Played lets PlayClipWithIndex play every group
    /// again on the next run.
    /// </summary>
    public void InitData(int cutScenesID)
    {
        if (_isPlaying)
        {
            return;
        }

        _cutSceneID = cutScenesID;
        _cutScenesData = TableInit.Cinematic[cutScenesID];
        if (null != _cutScenesData && !Utils.IsListNullOrEmpty(_cutScenesData._lClipGroups))
        {
            foreach (var data in _cutScenesData._lClipGroups)
            {
                data.Played = false;
            }
        }

    }

    /// <summary>
    /// True only when nothing is playing, data is loaded and the given trigger type equals the
    /// row's trigger position.
    /// </summary>
    public bool CheckTrigger(eCutScenesTriggerType cutScenesTriggerType)
    {
        if (_isPlaying ||  null == _cutScenesData || cutScenesTriggerType != _cutScenesData._eTriggerPosition)
        {
            return false;
        }

        return true;
    }

    public void PlayCutScenes(System.Action<int> finishAction)
    {
        if (_isPlaying)
        {
            return;
        }

        // Nulling before adding keeps only this call's callback rather than stacking it onto an
        // earlier one.
        _finishAction = null;
        _finishAction += finishAction;
        _isPlaying = true;
        SetTransforms();
        // If SetTransforms cannot find the anchor it calls FinishAll, which nulls _cutScenesData,
        // and this check then keeps the animator from starting.
        if (null == _cutScenesData)
        {
            return;
        }
        InitAniamator();
    }

    /// <summary>
    /// Finds the anchor object by name and wires a CutScenesEventRec on it to this manager's
    /// handlers. It then collects the camera and the cars, records each one's name, parent,
    /// position and rotation, and reparents them under the anchor with new names.
    /// </summary>
    private void SetTransforms()
    {
        GameObject parAnchorPointObj = GameObject.Find(_cutScenesData._sParentAnchorPoint);
        if (null == parAnchorPointObj)
        {
            GALSATIXLogs.ErrorFormat("Can not find gameobject with name:{0}", _cutScenesData._sParentAnchorPoint);
            FinishAll();
            return;
        }
        _parAnchorTrans = parAnchorPointObj.transform;

        _cutScenesEventRecv = Utils.AddComponentIfNotExist<CutScenesEventRec>(_parAnchorTrans.gameObject);
        // Nulling the finish and dialog actions first means repeated plays leave a single
        // subscriber on each.
        _cutScenesEventRecv.ClipPlayingFinishAction = null;
        _cutScenesEventRecv.PlayingStoryDialogAction = null;
        _cutScenesEventRecv.ClipPlayingFinishAction += ClipPlayingFinishEvent;
        _cutScenesEventRecv.PlayingStoryDialogAction += PlayingStoryDialogEvent;
        _cutScenesEventRecv.StartPlayingEffectAction += StartPlayingEffect;
        _cutScenesEventRecv.StopPlayingEffectAction += StopPlayingEffect;

        Transform mainCameraTrans = SingletonManagers.InGameMainCamera.transform;

        List<Transform> carTransList = new List<Transform>();
        InGamingControl gameControl = ControlManager.GetControl<InGamingControl>();
        int aiCount = 0;

        // An AI car is taken only when its AI table ID equals the next entry in _iAIIDList. With a
        // list of [5, 9] and cars whose IDs are 9, 5, 9 in that order, the first 9 is skipped
        // because 5 is expected, then 5 and the second 9 are taken.
        List<Character> allCharList = gameControl.sceneModel.GetAllCharacter();
        foreach (Character character in allCharList)
        {
            Transform carHandleTrans = character._carControl._renderCar._carHandle.transform;
            if (character.IsAICar())
            {
                Data_NPC data = character._CharacterData._DataRef as Data_NPC;
                if (data != null && _cutScenesData._iAIIDList.Count > aiCount && _cutScenesData._iAIIDList[aiCount] == data._AiTableId)
                {
                    carTransList.Add(carHandleTrans);
                    aiCount++;
                }
            }
            else if (!character.IsAICar())
            {
                // Any non-AI character goes to the front of the list, so the name "Player" lands
                // on it.
                carTransList.Insert(0, carHandleTrans);
            }
        }

        // Throws when there is no camera or no car to animate.
        if (null == mainCameraTrans || carTransList.Count < 1 )
        {
            GALSATIXLogs.ThrowExceptionFormat("Cannot find GameObject");
        }
        // The record is made before reparenting so that ResetData can return the camera to its
        // original parent and world pose.
        _cameraCSData = new CutScenesResetData(mainCameraTrans);
        _cameraCSData.SetNewName(CameraName);
        Utils.SetTransformToParent(mainCameraTrans, parAnchorPointObj.transform);

        _characterCSDataList.Clear();
        for (int i = 0; i < carTransList.Count; i++)
        {
            // Each car is activated first, because CutScenesResetData.ResetData later reactivates
            // it and the animation needs it visible.
            Utils.SetGameObjectActive(carTransList[i].gameObject, true);

            // The CutScenesResetData constructor also turns off the car's CarPhysics until
            // ResetData turns it back on.
            CutScenesResetData data = new CutScenesResetData(carTransList[i]);
            data.SetNewName(CarAINameArray[i]);
            _characterCSDataList.Add(data);
            Utils.SetTransformToParent(carTransList[i], parAnchorPointObj.transform);
        }
    }

    /// <summary>
    /// Puts the camera and every car back to their recorded name, parent, position and rotation.
    /// </summary>
    private void ResetData()
    {
        if (null != _cameraCSData)
        {
            _cameraCSData.ResetData();
        }

        for (int i = 0; i < _characterCSDataList.Count; i++)
        {
            _characterCSDataList[i].ResetData();
        }
    }

    /// <summary>
    /// Stops the animator by setting its speed to 0 and removes it and the effect group. It
    /// restores the transforms, then releases the records and resets the playing state. ResetData
    /// must run before Release, because Release nulls each record's transform.
    /// </summary>
    public void Clear()
    {
        if (null != _animator)
        {
            _animator.speed = 0;
        }
        Utils.SafeDestroyGameObject(_animator);
        Utils.SafeDestroyGameObject(_effectGroupNode);
        ResetData();

        if (!Utils.IsListNullOrEmpty(_characterCSDataList))
        {
            foreach (CutScenesResetData data in _characterCSDataList)
            {
                data.Release();
            }
            _characterCSDataList.Clear();
        }

        _cutScenesData = null;
        _cameraCSData = null;
        _parAnchorTrans = null;
        _animator = null;
        _effectGroupNode = null;
        _isPlaying = false;
    }
    
    /// <summary>
    /// Clear runs before the callback, so the callback sees the camera and cars already restored.
    /// _cutSceneID survives Clear, so the callback still receives the scene's ID.
    /// </summary>
    public void FinishAll()
    {
        CAppLogPrint.InfoFormat("CutScenes Finish All!");
        Clear();

        if (null != _finishAction)
        {
            _finishAction(_cutSceneID);
        }
        _finishAction = null;
    }

    /// <summary>
    /// Loads the controller, instantiates the optional effect group and registers the clip events,
    /// then starts the group at index 0. A controller that fails to load throws instead of playing.
    /// </summary>
    private void InitAniamator()
    {
        _animator = Utils.AddComponentIfNotExist<Animator>(_parAnchorTrans.gameObject);
        _animator.enabled = true;
        _animator.runtimeAnimatorController = ResourceManager.LoadResource<RuntimeAnimatorController>("CarData/Common/Animator/" + _cutScenesData._sControllerName, LoadedAssetType.AssetType_CarAnimator_Con);
        if (null == _animator.runtimeAnimatorController)
        {
            CAppLogPrint.ThrowExceptionFormat("Get runtimeAnimatorController is null : {0}", "CarData/Common/Animator/" + _cutScenesData._sControllerName);
        }
        
        // The instance is renamed to EffectGroupName; effect keyframes look up their node names
        // among the children of this node.
        if (!string.IsNullOrEmpty(_cutScenesData._sEffectPrefabName))
        {
            GameObject effectGroupPerfab = ResourceManager.LoadResource<GameObject>(_cutScenesData._sEffectPrefabName, LoadedAssetType.AssetType_CarFX);
            _effectGroupNode = Utils.InstantiateGameObjectToParentNode(effectGroupPerfab, _parAnchorTrans);
            _effectGroupNode.name = EffectGroupName;
        }
        
        // Events must be registered before the first clip starts, or its early keyframes would be
        // missed.
        RegisterEvents();

        _playingClipIndex = 0;
        PlayClipWithIndex();
    }

    /// <summary>
    /// For each clip in the controller, finds the first clip group with the same name. It restores
    /// the clip's original events, then adds the clip-end event and one event per keyframe.
    /// Keyframe frames become seconds by dividing by the clip's frame rate: EndFrame 90 at 30 fps
    /// gives 3.0 s. Every clip group must match a controller clip, or the count check at the end
    /// throws.
    /// </summary>
    private void RegisterEvents()
    {
        int validCount = 0;
        AnimationClip[] runtimeAnimationClipArray = _animator.runtimeAnimatorController.animationClips;
        foreach (AnimationClip clip in runtimeAnimationClipArray)
        {
            foreach (var data in _cutScenesData._lClipGroups)
            {
                if (data.ClipName == clip.name)
                {
                    if (!_originalClipEvents.ContainsKey(clip))
                    {
                        _originalClipEvents[clip] = clip.events;
                    }
                    clip.events = _originalClipEvents[clip];

                    // set clip playing finish time.
                    float triggerTime = data.EndFrame / clip.frameRate;
                    // Fires ClipPlayingFinishEvent with the clip name once the clip reaches
                    // EndFrame; this event is what chains one group to the next.
                    AnimationEvent triggerEvent = CreateAnimationEvent(triggerTime, clip.name, "ClipPlayingFinishEvent");
                    clip.AddEvent(triggerEvent);

                    // DialogGroupStart
                    List<CimematicKeyFrameData> dialogGroupStart = _cutScenesData.TryGetKeyFrameDataWithClipName(clip.name, eCimematicKeyFrameType.DialogGroupStart);
                    if (dialogGroupStart.Count > 0)
                    {
                        foreach (CimematicKeyFrameData dialogData in dialogGroupStart)
                        {
                            if (null == dialogData)
                            {
                                continue;
                            }

                            triggerTime = dialogData.KeyFrame / clip.frameRate;
                            // Uses intParameter because PlayingStoryDialogEvent takes an int.
                            triggerEvent = CreateAnimationEventIntParam(triggerTime, dialogData.DialogGroupID, "PlayingStoryDialogEvent");
                            clip.AddEvent(triggerEvent);
                        }
                    }
                    
                    //EffectStart
                    List<CimematicKeyFrameData> effectWithNodeStart = _cutScenesData.TryGetKeyFrameDataWithClipName(clip.name, eCimematicKeyFrameType.EffectStart);
                    if (effectWithNodeStart.Count > 0)
                    {
                        foreach (CimematicKeyFrameData effectData in effectWithNodeStart)
                        {
                            if (null == effectData)
                            {
                                continue;
                            }

                            triggerTime = effectData.KeyFrame / clip.frameRate;
                            // The effect node name goes in stringParameter and is later resolved
                            // under the effect group node.
                            triggerEvent = CreateAnimationEvent(triggerTime, effectData.EffectNodeName, "StartPlayingEffectEvent");
                            clip.AddEvent(triggerEvent);
                        }
                    }

                    //EffectEnd
                    List<CimematicKeyFrameData> effectWithNodeEnd = _cutScenesData.TryGetKeyFrameDataWithClipName(clip.name, eCimematicKeyFrameType.EffectEnd);
                    if (effectWithNodeEnd.Count > 0)
                    {
                        foreach (CimematicKeyFrameData effectData in effectWithNodeEnd)
                        {
                            if (null == effectData)
                            {
                                continue;
                            }

                            triggerTime = effectData.KeyFrame / clip.frameRate;
                            triggerEvent = CreateAnimationEvent(triggerTime, effectData.EffectNodeName, "StopPlayingEffectEvent");
                            clip.AddEvent(triggerEvent);
                        }
                    }

                    //Sound
                    List<CimematicKeyFrameData> soundWithIndex = _cutScenesData.TryGetKeyFrameDataWithClipName(clip.name, eCimematicKeyFrameType.SoundEffect);
                    if (soundWithIndex.Count > 0)
                    {
                        foreach (CimematicKeyFrameData soundData in soundWithIndex)
                        {
                            if (null == soundData)
                            {
                                continue;
                            }
                            triggerTime = soundData.KeyFrame / clip.frameRate;
                            // Passes the signed sound index on; positive values start a sound and
                            // negative values stop it in PlayEffectWithIndex.
                            triggerEvent = CreateAnimationEventIntParam(triggerTime, soundData.SoundEffectIndex, "PlayEffectWithIndex");
                            clip.AddEvent(triggerEvent);
                        }
                    }

                    // Counts clips that were wired up. The break stops a clip from matching more
                    // than one group.
                    validCount++;
                    break;
                }
            }
        }

        // Throws when the clips found do not match the configured group count one for one.
        if (validCount != _cutScenesData._lClipGroups.Count)
        {
            CAppLogPrint.ThrowExceptionFormat("AnimationClip info initing error!");
        }
    }

    /// <summary>
    /// The function name has to match a public method on a component of the Animator's object,
    /// which here is CutScenesEventRec.
    /// </summary>
    private AnimationEvent CreateAnimationEvent(float triggerTime, string stringParameter, string functionName)
    {
        AnimationEvent triggerEvent = new AnimationEvent();
        triggerEvent.time = triggerTime;
        triggerEvent.stringParameter = stringParameter;
        triggerEvent.functionName = functionName;

        return triggerEvent;
    }

    private AnimationEvent CreateAnimationEventIntParam(float triggerTime, int intParameter, string functionName)
    {
        AnimationEvent triggerEvent = new AnimationEvent();
        triggerEvent.time = triggerTime;
        triggerEvent.intParameter = intParameter;
        triggerEvent.functionName = functionName;

        return triggerEvent;
    }
    
    /// <summary>
    /// Plays the current group's clip from its start on layer 0. Out-of-range indices and groups
    /// already marked Played are skipped, and the flag is set before playing.
    /// </summary>
    private void PlayClipWithIndex()
    {
        if (_playingClipIndex >= 0 && _playingClipIndex < _cutScenesData._lClipGroups.Count && !_cutScenesData._lClipGroups[_playingClipIndex].Played)
        {
            _cutScenesData._lClipGroups[_playingClipIndex].Played = true;
            _animator.Play(_cutScenesData._lClipGroups[_playingClipIndex].ClipName, AnimatorLayer, 0);
        }
    }
    
    /// <summary>
    /// Finds the group whose clip just ended. If the next group exists and has not been played, it
    /// starts that group; otherwise it finishes when the current index is the last one. With groups
    /// A, B, C: A ending plays B, and C ending (index 2 == Count - 1) calls FinishAll. If clip
    /// names repeat, the first match wins.
    /// </summary>
    public void ClipPlayingFinishEvent(string clipName)
    {
        CAppLogPrint.InfoFormat("_playingClipIndex = {0}", _playingClipIndex);
        int index = 0;
        foreach (var data in _cutScenesData._lClipGroups)
        {
            if (data.ClipName == clipName)
            {
                if (index >= 0 && index < _cutScenesData._lClipGroups.Count - 1 && !_cutScenesData._lClipGroups[index + 1].Played)
                {
                    _playingClipIndex = index + 1;
                    PlayClipWithIndex();
                }
                else if (_playingClipIndex == _cutScenesData._lClipGroups.Count - 1)
                {
                    FinishAll();
                }

                break;
            }

            ++index;
        }
    }

    public void PlayingStoryDialogEvent(int dialogGroupID)
    {
        //暂停动画并且不能跳过
        float speed = _animator.speed;
        // The current speed is saved before pausing so the popup's callback can restore it rather
        // than assume 1.
        _animator.speed = 0;

        //屏幕上的按钮处理
        UIFightPanel fightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        if (fightPanel != null)
        {
            fightPanel.SetSkip(false);
        }

        // The closure captures fightPanel and the saved speed. The animation stays paused until
        // UILevelStoryPop invokes this callback.
        Singleton<GUIManager>.Instance.ShowPanel<UILevelStoryPop>
            (
                 dialogGroupID,
                    new System.Action(() =>
                    {
                        if (fightPanel != null)
                        {
                            fightPanel.SetSkip(true);
                        }
                        _animator.speed = speed;
                    })
            );
    }

    /// <summary>
    /// Activates the node's object before playing. It does nothing when there is no effect group,
    /// no such child, or no ParticleSystem on it.
    /// </summary>
    public void StartPlayingEffect(string nodeName)
    {
        ParticleSystem ps = GetPs(nodeName);
        if (null != ps)
        {
            ps.gameObject.SetActive(true);
            ps.Play();
        }
    }

    /// <summary>
    /// Stops the particles and then deactivates the node, the reverse of the order used in
    /// StartPlayingEffect.
    /// </summary>
    public void StopPlayingEffect(string nodeName)
    {
        ParticleSystem ps = GetPs(nodeName);
        if (null != ps)
        {
            ps.Stop();
            ps.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up nodeName with Transform.Find relative to the effect group. Only the child itself is
    /// checked for a ParticleSystem, not its descendants.
    /// </summary>
    private ParticleSystem GetPs(string nodeName)
    {
        if (null != _effectGroupNode)
        {
            Transform childNode = _effectGroupNode.transform.Find(nodeName);
            if (null != childNode)
            {
                ParticleSystem ps = childNode.GetComponent<ParticleSystem>();
                return ps;
            }
        }

        return null;
    }
}
