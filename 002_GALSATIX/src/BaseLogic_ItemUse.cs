using UnityEngine;


/// <summary>
/// 物品使用的逻辑基类
/// 只提供公共的使用逻辑
/// 功能和 IItemUse 一样
/// </summary>
public class BaseLogic_ItemUse : IItemUse
{
	/// <summary>
	/// Constructing an instance registers it with the game logic system under this name.
	/// </summary>
	public BaseLogic_ItemUse(string name)
	{
		new BaseGameLogic<IItemUse>(EGameLogicType.GameLogicType_Begin, name, this);
	}

	/// <summary>
	/// 可否使用，默认不可使用
	/// </summary>
	/// <returns>使用错误类型</returns>
	/// <param name="useitem">使用的物品</param>
	/// <param name="iUseAmount">使用数量</param>
	public virtual EErrorCode CanUse(GameItem useitem, int iUseAmount)
	{
		return EErrorCode.ErrorCode_Unusable;
	}

	/// <summary>
	/// 使用逻辑，默认不可使用
	/// </summary>
	/// <returns>使用结果</returns>
	/// <param name="useitem">使用的物品</param>
	/// <param name="iUseAmount">使用数量</param>
	public virtual EErrorCode UseItem(GameItem useitem, int iUseAmount)
	{
		return EErrorCode.ErrorCode_Unusable;
	}


	/// <summary>
	/// Each constructor registers itself, so creating the instance is enough. The names must match
	/// the logic names the items refer to.
	/// </summary>
	public static void LoadAllLogic()
	{
		new None("None");
		new Debris("Debris");
		new Consume("Consume");
		new WipeOut("WipeOut");
		new Protect("Protect");

	}
}
