/*
 * Keeps one TrackData per row of the track table, keyed by table id, plus the shared TrackDB with
 * entry and purchase counts. The data classes are built in InitTable, loaded from the local store
 * and then refreshed from server messages; after each load listTrackId is rebuilt to hold only
 * tracks that should show. It also prices entry purchases, reports whether entries are used up and
 * counts scored, opened tracks for the function hint.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackModel : ModelBase
{
	/// <summary>
	/// Created in ClearModelData, so that must run before InitModelData fills it.
	/// </summary>
	private Dictionary<int, TrackData> dicTrack;

	/// <summary>
	/// Entry and purchase counts, replaced by server pushes in TrackControl.
	/// </summary>
	public TrackDB _trackDB;

	/// <summary>
	/// Ids of visible tracks, rebuilt by SortIds.
	/// </summary>
	public List<int> listTrackId
	{
		get;
		private set;
	}

	public TrackData selectTrack
	{
		get;
		set;
	}

	public TrackModel()
	{
	}

	public override EModuleDB_Type[] GetLocalNet()
	{
		return new EModuleDB_Type[]
		{
			EModuleDB_Type.SceneChallengeDB,
			EModuleDB_Type.Track
		};
	}

	public override void InitModelData(bool bIsFresh)
	{
		if (bIsFresh)
		{
			this.FirstInitDB();
		}
		// Track objects must exist before stored data can be loaded into them; Dictionary.Add
		// throws if the table is added twice without a clear.
		this.InitTable();
		this.LoadModelDBData();
	}

	public override void ClearModelData()
	{
		this.dicTrack = new Dictionary<int, TrackData>();
		this.listTrackId = new List<int>();
		this._trackDB = new TrackDB();
	}

	protected override void FirstInitDB()
	{
		this._trackDB.CreateDB();
	}

	protected override void LoadModelDBData()
	{
		List<ulong> moduleList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.SceneChallengeDB);
		// With no stored challenge modules the store is created; otherwise each stored key is
		// loaded into the single TrackDB.
		if (null == moduleList)
		{
			this.FirstInitDB();
		}
		else
		{
			foreach (ulong uLongKey in moduleList)
			{
				this._trackDB.LoadFromDB(uLongKey);
			}
		}
		List<ulong> trackIdList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Track);
		if (null != trackIdList)
		{
			TrackData trackData = null;
			foreach (ulong trackId in trackIdList)
			{
				// Stored ids missing from the track table are logged by GetById and skipped.
				trackData = this.GetById((int)trackId);
				if (null != trackData)
				{
					trackData.LoadFromDB();
				}
			}
			this.SortIds();
		}
	}

	public override void Reset_Time(int iType)
	{
	}

	public override void TimingSave()
	{
		// Only TrackDB is saved on the timer; track data is not saved here.
		if (this._trackDB != null)
		{
			this._trackDB.SaveData();
		}
	}

	public TrackData GetById(int id)
	{
		if (this.dicTrack.ContainsKey(id))
		{
			return this.dicTrack[id];
		}
		// Unknown ids are logged and give null, which every caller here checks.
		CAppLogPrint.ErrorFormat("不存在该赛道数据: {0}", new object[]
		{
			id
		});
		return null;
	}

	public void RecvTrackData(RecvMessage rmg)
	{
		if (null != rmg)
		{
			int trackId = 0;
			TrackData trackData = null;
			foreach (RecvMessage current in rmg.GetDataO())
			{
				// Each entry names its track by "Id"; unknown tracks are skipped and the visible
				// list is rebuilt afterwards.
				trackId = current.GetDataI("Id");
				trackData = this.GetById(trackId);
				if (null != trackData)
				{
					trackData.InitData_S(current);
				}
			}
			this.SortIds();
		}
	}

	public TrackData GetFirstTrackData()
	{
		return this.GetById(TableInit.track.GetFirstTrackTableId());
	}

	public string GetBuyCost()
	{
		int intConstantById = TableInit.ConstantData.GetIntConstantById(EConstant_ID.TrackBuyCount);
		// The division is on integers before the float cast, so the floor changes nothing; e.g. 4
		// purchases give (4 + 5) / 3 = 3 times the constant, and 0 purchases give 1 times.
		int diamondCost = Mathf.FloorToInt((float)((this._trackDB.iEnterBuyCount + 5) / 3)) * intConstantById;
		return GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, diamondCost, true);
	}

	public int GetDiamondCost()
	{
		int intConstantById = TableInit.ConstantData.GetIntConstantById(EConstant_ID.TrackBuyCount);
		return Mathf.FloorToInt((float)((this._trackDB.iEnterBuyCount + 5) / 3)) * intConstantById;
	}

	public override void UpdateZeroTime()
	{
		base.UpdateZeroTime();
		if (this._trackDB != null)
		{
			this._trackDB.ResetZero();
		}
	}

	public bool IsFull()
	{
		// True only when the TrackDB exists and no entries remain.
		return !(this._trackDB == null) && this._trackDB.iEnterCount <= 0;
	}

	private void SortIds()
	{
		this.listTrackId.Clear();
		foreach (KeyValuePair<int, TrackData> current in this.dicTrack)
		{
			if (current.Value.IsShow())
			{
				this.listTrackId.Add(current.Key);
			}
		}
	}

	private void InitTable()
	{
		TrackData value = null;
		foreach (KeyValuePair<int, Table_TrackChallenge> current in TableInit.track.GetAll())
		{
			value = new TrackData(current.Key);
			this.dicTrack.Add(current.Key, value);
		}
	}

	public override void CheckFuncNews()
	{
		base.CheckFuncNews();
		// In the hall only, the hint counts tracks that have opened and hold a positive current
		// score.
		if (Singleton<SceneManager>.Instance.InHallScene)
		{
			int scoredTrackCount = 0;
			foreach (KeyValuePair<int, TrackData> current in this.dicTrack)
			{
				if (current.Value.startTime < NetTime.GetCurTime() && (double)current.Value.curScrce > 0.0)
				{
					scoredTrackCount++;
				}
			}
			GlobalUI.ResetFuncNews(EFuncOpen.Challenge, scoredTrackCount, true);
		}
	}
}
