/*
 * Describes cutscenes. TableCinematicData holds a cutscene's trigger, controller anchors, effect
 * prefab, AI car ids, clip list and keyframes. Each keyframe belongs to a clip by name and gets
 * its type from the constructor that builds it: dialog-group start, sound effect, or a
 * caller-given effect type. TryGetKeyFrameDataWithClipName filters the keyframes by clip name and
 * type.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;

//场景动画
public class CimematicClipData
{
    public int EndFrame = 0;      //滞后帧

    /// <summary>
    /// Starts false for each new clip.
    /// </summary>
    public bool Played = false;  //是否播放
    // 动画片段名称
    public string ClipName = string.Empty;
    public CimematicClipData(string clipName, int eFrame)
    {
        this.ClipName = clipName;
        this.EndFrame = eFrame;
    }
}

//场景动画
public class CimematicKeyFrameData
{
    public int KeyFrame = 0;          //关键帧
    public int SoundEffectIndex = 0;  //声音索引
    // 动画片段名称
    public string ClipName = string.Empty;
    // 对话组ID
    public int DialogGroupID = -1;
    // 关键帧类型
    public eCimematicKeyFrameType KeyFrameType = eCimematicKeyFrameType.MaxValue;
    // 该关键帧挂载的特效节点的名称
    public string EffectNodeName = string.Empty;
    /// <summary>
    /// Dialog constructor: sets the type to DialogGroupStart. SoundEffectIndex stays 0 and
    /// EffectNodeName stays empty.
    /// </summary>
    public CimematicKeyFrameData(string clipName, int kFrame, int dialogGroupId)
    {
        this.ClipName = clipName;
        KeyFrame = kFrame;
        DialogGroupID = dialogGroupId;
        KeyFrameType = eCimematicKeyFrameType.DialogGroupStart;
    }
    /// <summary>
    /// Sound constructor takes the frame first and the clip name second. That order is what tells
    /// it apart from the dialog constructor, which takes a string and two ints in a different
    /// order.
    /// </summary>
    public CimematicKeyFrameData(int kFrame, string clipName, int soundIndex)
    {
        ClipName = clipName;
        KeyFrame = kFrame;
        SoundEffectIndex = soundIndex;
        KeyFrameType = eCimematicKeyFrameType.SoundEffect;
    }
    /// <summary>
    /// Effect constructor takes the type from the caller; DialogGroupID keeps its default of -1.
    /// </summary>
    public CimematicKeyFrameData(string clipName, int kFrame, string effectName, eCimematicKeyFrameType type)
    {
        ClipName = clipName;
        KeyFrame = kFrame;
        EffectNodeName = effectName;
        KeyFrameType = type;
    }
}

//场景动画
public class TableCinematicData : Table_DataBase
{
    //ID
    public int                      _iID { get; set; }
    // AI车辆ID
    public List<int>                _iAIIDList = new List<int>();
    //拍摄位置       
    public eCutScenesTriggerType    _eTriggerPosition { get; set; }
    // 调试信息
    public string _sDebugInfo { get; set; }
    // 控制器绑定的父节点
    public string _sControllerName { get; set; }
    // 控制器绑定的自己的锚点
    public string _sParentAnchorPoint { get; set; }
    // 控制器的特效挂载的节点的名称
    public string _sEffectPrefabName { get; set; }
    // 动画片段集
    public List<CimematicClipData> _lClipGroups = new List<CimematicClipData>();
    // 关键帧集
    public List<CimematicKeyFrameData> _lKeyFrameData = new List<CimematicKeyFrameData>();
    
    // 根据动作片段的名称搜出来该动作片段里的关键帧信息。
    public List<CimematicKeyFrameData> TryGetKeyFrameDataWithClipName(string clipName , eCimematicKeyFrameType type)
    {
        // Builds a new list on every path, so callers never receive null and can change the result
        // without touching _lKeyFrameData.
        List<CimematicKeyFrameData> targetList = new List<CimematicKeyFrameData>();
        if (Utils.IsListNullOrEmpty(_lKeyFrameData))
        {
            return targetList;
        }

        foreach (var keyFrameData in _lKeyFrameData)
        {
            // Clip name (ordinal string equality) and type must both match. For example, two sound
            // keyframes and one dialog keyframe on clip "A" give two entries for ("A",
            // SoundEffect).
            if (keyFrameData.ClipName == clipName && type == keyFrameData.KeyFrameType)
            {
                targetList.Add(keyFrameData);
            }
        }
        return targetList;
    }
  
}
