/*
 * Keeps one static registry of controllers keyed by the simple class name of each registered
 * instance, and passes lifecycle calls on to all of them. Controllers are added with Register and
 * removed with UnRegister. GetControl<T> finds a controller only when it was registered under
 * exactly typeof(T).Name. InitDataInfo, PostInit, Update and InitControlUrl each loop over the
 * registry. A controller must not register or unregister another during these loops, because
 * changing a Dictionary while it is being enumerated throws.
 */
using System.Collections.Generic;


/// <summary>
/// 业务控制器管理器
/// </summary>
public static class ControlManager
{
    /// <summary>
    /// 业务逻辑类
    /// </summary>
    private static Dictionary<string, ControlBase> _controlHashTable = new Dictionary<string, ControlBase>();

    /// <summary>
    /// 获取指定类
    /// </summary>
    /// <typeparam name="T">逻辑类</typeparam>
    /// <returns></returns>
    public static T GetControl<T>() where T : ControlBase
    {
        // Looks up by the generic type's simple name; the `as` cast yields null when nothing is
        // registered under that name or the stored object is not a T.
        return GetControlByStr(typeof(T).Name) as T;
    }

    /// <summary>
    /// 获取指定类型的控制器
    /// </summary>
    /// <param name="name">类型</param>
    /// <returns></returns>
    public static object GetControlByStr(string name)
    {
        // An unknown name returns null instead of throwing, so callers must handle a missing
        // controller.
        if (!_controlHashTable.ContainsKey(name))
        {
            return null;
        }
        return _controlHashTable[name];
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public static void InitDataInfo()
    {
        foreach (KeyValuePair<string, ControlBase> pair in _controlHashTable)
        {
            pair.Value.InitDataInfo();
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public static void PostInit()
    {
        foreach (KeyValuePair<string, ControlBase> pair in _controlHashTable)
        {
            pair.Value.PostInit();
            // Each controller runs PostInit and then InitDataInfo before the loop moves on to the
            // next controller.
            pair.Value.InitDataInfo();
        }
    }

    /// <summary>
    /// 业务控制类的注册
    /// </summary>
    /// <param name="control"></param>
    public static void Register(ControlBase control)
    {
        // Dictionary.Add throws ArgumentException if a controller with the same class name is
        // already registered, including same-named classes from different namespaces.
        _controlHashTable.Add(control.GetType().Name, control);
    }


    /// <summary>
    /// 取消业务逻辑控制类的注册
    /// </summary>
    public static void UnRegister(ControlBase control)
    {
        // Removes whatever instance is stored under this class name, even if it is a different
        // object; a name that is not registered is ignored.
        _controlHashTable.Remove(control.GetType().Name);
    }

    /// <summary>
    /// 更新数据处理消息
    /// </summary>
    public static void Update()
    {
        foreach (KeyValuePair<string, ControlBase> pair in _controlHashTable)
        {
            pair.Value.Update();
        }
    }

    //初始化资源地址
    public static void InitControlUrl()
    {
        //日志地址
        if (CUrlManager._dicUrl.ContainsKey("LogPath"))
        {
            // The log upload path is set before any controller builds its server URLs.
            CUrlManager.HttpUploadLogLoadPath = CUrlManager._dicUrl["LogPath"];
        }
        foreach (KeyValuePair<string, ControlBase> pair in _controlHashTable)
        {
            pair.Value.InitServerUrl();
        }
    }
}
