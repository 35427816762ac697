/*
 * Shows a player's game statistics as a scrolling list of rows, with two statistics per row.
 * OnInit clones fourteen rows from the template and keys their PlayerCareerItem wrappers by
 * GameObject instance id, so OnInitItem can find the wrapper for whichever row the wrap recycles.
 * Show picks the statistics source, flattens every classification group into statisticsList in
 * pairs, and sets the wrap range. OnInitItem then fills each row from the pair at twice its
 * absolute realIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayerCareerInfo : UIPlayerInfoRightBase {
	private GameObject prefab;
	private UIScrollView scrollview;
	private UIWrapContent wrap;
	private List<ENUM_GameStatisticsType> statisticsList;
	/// <summary>
	/// Keyed by the GetInstanceID of each cloned row.
	/// </summary>
	private Dictionary<int ,PlayerCareerItem> itemList;
	private PlayerAttriModel playerModel;
	private GameStatistics curStatistics;

	public UIPlayerCareerInfo(Transform tranf):base(tranf){
	}

	#region Method
	protected override void OnInit(){
		base.OnInit();
		playerModel = ModelManager.GetModel<PlayerAttriModel>();
		prefab = UIUtils.FindGameObectByChild(transform,"item");
		wrap = UIUtils.FindComponentByChild<UIWrapContent>(transform,"scrollview/wrap");
		scrollview = UIUtils.FindComponentByChild<UIScrollView>(transform,"scrollview");
		statisticsList = new List<ENUM_GameStatisticsType>();
		itemList = new Dictionary<int, PlayerCareerItem>();
		GameObject go = null;
		PlayerCareerItem item = null;
		for(int i = 0 ; i < 14 ; i ++){
			go = NGUITools.AddChild(wrap.gameObject,prefab);
			item = new PlayerCareerItem(go.transform);
			itemList.Add(go.GetInstanceID(),item);
		}
		wrap.SortAlphabetically();
		scrollview.ResetPosition();
		wrap.onInitializeItem += OnInitItem;
		UIUtils.SetActive(prefab,false);
	}

	public override void ClearDataComponent () {
		base.ClearDataComponent ();
		prefab = null;
		scrollview = null;
		wrap = null;
		// The lists are replaced with empty ones rather than set to null, so a later OnInitItem
		// only hides rows.
		statisticsList = new List<ENUM_GameStatisticsType>();
		itemList = new Dictionary<int, PlayerCareerItem>();
		playerModel = null;
		curStatistics = null;
	}

	#region EventHandler
	void OnInitItem(GameObject go, int wrapIndex, int realIndex){
		if(statisticsList == null || statisticsList.Count <= 0)
		{
			UIUtils.SetActive(go,false);
			return;
		}
		int index = Mathf.Abs(realIndex);
		PlayerCareerItem careerItem = itemList[go.GetInstanceID()];
		// For example, realIndex -3 reads entries 6 and 7.
		index *=2;

		// If there is no second entry, or its value is 0, the single-entry Show clears the right
		// column.
		if((index+1) >= statisticsList.Count || statisticsList[index+1] == 0){
			careerItem.Show(statisticsList[index],curStatistics[statisticsList[index]]);
		}else{
			careerItem.Show(statisticsList[index],curStatistics[statisticsList[index]],
			           statisticsList[index+1],curStatistics[statisticsList[index+1]]);
		}
	}
	#endregion

	#endregion

	#region override
	/// <summary>
	/// Unique implementation
	/// </summary>
	/// <param name="info">Info.</param>
	public override void Show(PlayerBaseInfo info,EPlayerInfoType eplayerType){
		base.Show(info,eplayerType);

		statisticsList.Clear();
		// Your own profile reads the model's statistics; other players use those in info. If the
		// model is missing, curStatistics keeps its last value.
		if(eplayerType == EPlayerInfoType.Show_Self)
		{
			if(playerModel != null)
				curStatistics = playerModel.m_baseInfo.statiistics;
		}
		else
		{
			curStatistics = info.statiistics;
		}
		if(curStatistics!=null){
			List<ENUM_GameStatisticsType> statisticTypes = new List<ENUM_GameStatisticsType>();
			// Goes through the groups from Global up to, but not including, Max. After each group
			// an odd total gets a Start padding entry, so every group begins in the left column.
			for(ENUM_GameStatisticsClassify type = ENUM_GameStatisticsClassify.Global;type < ENUM_GameStatisticsClassify.Max ; type ++){
				statisticTypes.AddRange(curStatistics.GetAllDataByType(type));
				if(statisticTypes.Count%2 == 1)		//为单数则需要补充
					statisticTypes.Add(ENUM_GameStatisticsType.Start);
			}

			statisticsList.AddRange(statisticTypes);
		}
		wrap.maxIndex = 0;
		// One row per pair, from realIndex 0 down to minIndex. For example, 10 entries give
		// minIndex -4, which is five rows.
		wrap.minIndex = -statisticsList.Count /2 +1;
		wrap.SortAlphabetically();
		scrollview.ResetPosition();
	}
	#endregion

	/// <summary>
	/// One row holding two title/value label pairs.
	/// </summary>
	public class PlayerCareerItem : ComponentBase{
		private UILabel title0;
		private UILabel content0;

		private UILabel title1;
		private UILabel content1;
		public PlayerCareerItem(Transform tranf):base(tranf){
		}

		protected override void OnInit ()
		{
			title0 = UIUtils.FindComponentByChild<UILabel>(transform,"label_title0");
			content0 = UIUtils.FindComponentByChild<UILabel>(transform,"label_content0");
			title1 = UIUtils.FindComponentByChild<UILabel>(transform,"label_title1");
			content1 = UIUtils.FindComponentByChild<UILabel>(transform,"label_content1");
		}

		/// <summary>
		/// Show
		/// </summary>
		/// <param name="type0">Type0.</param>
		/// <param name="con0">Con0.</param>
		public void Show(ENUM_GameStatisticsType type0,int con0){
			// The title key is playerInfo_ plus the enum name. The value comes from the c_ key for
			// that enum name, with the count passed as an argument.
			title0.text = Language.ValueForKey("playerInfo_"+type0);
			content0.text = Language.ValueForKey("c_"+type0,con0.ToString());

			title1.text = string.Empty;
			content1.text = string.Empty;
		}

		/// <summary>
		/// Show
		/// </summary>
		/// <param name="type0">Type0.</param>
		/// <param name="con0">Con0.</param>
		/// <param name="type1">Type1.</param>
		/// <param name="con1">Con1.</param>
		public void Show(ENUM_GameStatisticsType type0,int con0,ENUM_GameStatisticsType type1,int con1){
			title0.text = Language.ValueForKey("playerInfo_"+type0);
			content0.text = Language.ValueForKey("c_"+type0,con0.ToString());

			title1.text = Language.ValueForKey("playerInfo_"+type1);
			content1.text = Language.ValueForKey("c_"+type1,con1.ToString());
		}
	}
}
