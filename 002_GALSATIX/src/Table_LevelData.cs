/*
 * Level table row holding unlock links, entry limits and costs, PVP decay values, scene speed
 * bounds and display properties such as name keys and the loading texture. The name getters pass
 * the stored keys through Language.ValueForKey. GetLevelTotleName joins the localized level name
 * and chapter name with no separator. GetOperateLoadingTex picks a loading texture from
 * LoadingTexName by the operation mode saved in player prefs.
 */
using System;
using System.Collections.Generic;

public class Table_LevelData : Table_DataBase
{
	public List<int>                    _listUnlockLevels	    =new List<int>();
	public int                          _iStarReward;

	public Dictionary<int, int>         _dicLimit               =new Dictionary<int, int>();
	public Dictionary<EEconomic_Type, int> _dicCostEconomic     = new Dictionary<EEconomic_Type, int>();
	public List<HangUpCost>             _listHangUpCost         =new List<HangUpCost>();
	public List<int>                    _aiCarIdList            =new List<int>();
	public ILevelLogic                  _ILogic;
	public List<int>                    _listWeek               =new List<int>();
    public List<int>                    listTask                =new List<int>();
	
	/// <summary>
	/// PVP最大速度衰减
	/// </summary>
	public float                        maxSpeedDecay;
	
	/// <summary>
	/// PVP加速度衰减          
	/// </summary>
	public float                        accDecay;
	
	/// <summary>
	/// PVP控制力衰减			
	/// </summary>
	public float                        controllDecay;
	
	/// <summary>
	/// PVP氮气加速度
	/// </summary>
	public float                        n2oDecay;

	//场景参数
	public float                  sceneMinSpeed;
	public float                  sceneMaxSpeed;
	public float                  sceneMaxn2oSpeed;
	public float                  sceneMinAcc;
	public float                  sceneMaxAcc;
	public int						roomScreen;
	public bool						preAccLogic;

	#region Property
	public int _iLevelId { get; set; }
	public ELevelType _eLevelType { get; set; }
	public EMatchType _eMatchType { get; set; }
	public string _sLevelName { get; set; }
	public string _sChapterName { get; set; }
	public string _sDesKey { get; set; }
	public string _sIconPath { get; set; }
	public int _SceneID { get; set; }
	public int _iPerformancePoints { get; set; }
	public int _iEnterCountLimit { get; set; }
	public int _iCircleNum { get; set; }
	public int _iStarNum { get; set; }
	public int _iOpenLevel { get; set; }
	public bool _bOpen { get; set; }
	public int _iClearanceTime { get; set; }
	public int _iGoldOutputLimit { get; set; }
	public int _iGoldOutputTimer { get; set; }
	public int _iRewardId { get; set; }
	public UnityEngine.Vector3 _vecAnchorPointName { get; set; }
	public int _iDialogBefore { get; set; }
	public int _iDialogAfter { get; set; }
	public List<int> _listSecondProperty { get; set; }
	public int _iNPCId { get; set; }
	public int _iStartCutScenesID { get; set; }
	public int _iEndCutScenesID { get; set; }
	public int _iLimitTime { get; set; }
	public int _iGuideId { get; set; }
	public string isShowName { get; set; }
	public string LoadingTexName { get; set; }
	#endregion

	/// <summary>
	/// The level name comes first, then the chapter name: keys resolving to "A" and "B" give "AB".
	/// </summary>
	public string GetLevelTotleName()
	{
		string levelName = GetLevelName();
		string chapterName = GetChapterName();
		return levelName + chapterName;
	}

	public string GetLevelName()
	{
		return Language.ValueForKey(_sLevelName);
	}

	public string GetChapterName()
	{
		return Language.ValueForKey(_sChapterName);
	}

	/// <summary>
	/// LoadingTexName holds '|'-separated entries of the form mode-texture. A lone entry may also
	/// be a bare texture name. Null or empty input gives an empty string.
	/// </summary>
	public string GetOperateLoadingTex()
	{
		if (string.IsNullOrEmpty(LoadingTexName))
			return string.Empty;

		string[] modeTexList = LoadingTexName.Split('|');
		if (modeTexList.Length <= 0)
			return string.Empty;

		// With one entry the mode is not read: "tex" returns "tex", "1-tex" returns "tex", and an
		// entry with two or more dashes returns an empty string.
		if (modeTexList.Length == 1)
		{
			string[] singleParts = modeTexList[0].Split('-');
			if (singleParts.Length == 1)
				return singleParts[0];
			if (singleParts.Length == 2)
				return singleParts[1];
			return string.Empty;
		}

		// Only with several entries is the saved operation mode read, with 0 passed as the
		// fallback argument.
		EOperationMode operationMode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
		// The first entry whose number equals the mode wins: for "0-a|1-b" and mode 1 the result
		// is "b". An entry without exactly one dash ends the scan with an empty string, even if a
		// later entry would match.
		for (int i = 0; i < modeTexList.Length; i++)
		{
			string[] parts = modeTexList[i].Split('-');
			if (parts.Length != 2)
				return string.Empty;
			if (Utils.ToInt32(parts[0]) == (int)operationMode)
				return parts[1];
		}
		// No entry matched the current mode.
		return string.Empty;
	}
}
