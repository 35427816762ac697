/*
 * ModelBase subclass whose lifecycle overrides all do nothing and whose GetLocalNet returns null,
 * so it loads, saves and resets no data.
 */
using UnityEngine;

public class Model : ModelBase
{

	public Model()
	{
	
	}

	public override void InitModelData(bool bIsFresh)
	{

	}

	public override void ClearModelData()
	{
		
	}

	//-1.. 所有类型都刷新
	public override void Reset_Time(int iType)
	{
	   
	}

	public override void TimingSave()
	{
	
	}

    #region 本地 跟 网络 的
    public override EModuleDB_Type[] GetLocalNet()
    {
        return null;
    }

	protected override void LoadModelDBData()
    {
    }

    protected override void FirstInitDB()
    {
    }
}
#endregion
