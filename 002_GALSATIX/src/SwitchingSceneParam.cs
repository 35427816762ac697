/**
 * @brief 场景切换参数
 */
 
 
public class SwitchingSceneParam : EventManager.EventParamInterface 
{
	/// <summary>
	/// UI场景名称包括：LoadingUIScene，StoryUIScene，MessageUIScene
	/// </summary>   
    public string UISceneName =  string.Empty;
	/// <summary>
	/// 加载场景名包括：BlankScene，LoadingScene，GameScene
	/// </summary>   
    public string LoadSceneName = string.Empty;
	/// <summary>
	/// 当前所处场景的名字
	/// </summary> 
    public string CurrentSceneName = string.Empty;
    /// <summary>
    /// 默认场景的名字
    /// </summary>
    public string UIDefaultName = string.Empty;
}
