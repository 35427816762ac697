using UnityEngine;

/// <summary>
/// 任务参与对象的基类
/// </summary>
public abstract class ObjectBase
{
    public ulong _ulID { get; set; }

    public ulong _ulServerID { get; set; }

	/// <summary>
	/// 更新Update循环
	/// </summary>
    public virtual void Update()
    {
        
    }

    /// <summary>
    /// 获得对象类型
    /// </summary>
    /// <returns></returns>
    public abstract ECharacterBaseType Get_ObjectType();
}
