/*
 * Item-use logic registered through the base constructor; its check and its use both return
 * ErrorCode_Unusable for any input.
 */
using UnityEngine;

public class None : BaseLogic_ItemUse
{
	public None(string name) : base(name)
	{
		
	}
	
	public override EErrorCode CanUse(GameItem useitem, int iUseAmount)
	{
		return EErrorCode.ErrorCode_Unusable;
	}
	
	public override EErrorCode UseItem(GameItem useitem, int iUseAmount)
	{
		return EErrorCode.ErrorCode_Unusable;
	}
	

}
