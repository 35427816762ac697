using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Purchase pack row. It does not derive from Table_DataBase, and every field is an Anti-Cheat
/// Toolkit obscured type so values are kept encrypted in memory.
/// </summary>
public class Table_RechargeData
{
	public ObscuredInt		mTableID;
	public ObscuredString	mDebug;
	public ObscuredString	mNamekey;
	public ObscuredFloat	mRMB;
	public ObscuredInt		mType;
	public ObscuredInt		mDiamond;
	public ObscuredInt		mAddDiamond;
	public ObscuredInt		mADDpercent;
	public ObscuredString	mPicture;
	public ObscuredString	mMarket;
	public ObscuredBool		mHotSale;
	public ObscuredInt		iOpen;
	public ObscuredString	mIsoIs;
	public ObscuredString	mIsoDebug;
	public ObscuredInt		consumeType;
	public ObscuredString	itemId;
	public ObscuredInt		lianXiang;
	public ObscuredInt		kuPai;
	public ObscuredFloat	mUSD;
	public ObscuredFloat	mTWD;
	public ObscuredString	mProductID;

	/// <summary>
	/// Price by sales channel: the two Pritefen channels get the USD price and all other channels
	/// get the RMB one; mTWD is never returned here.
	/// </summary>
	public ObscuredFloat GetPrice()
	{
		if (ConfigData.eACSType == AltaRix.eAppChannelSourceType.Pritefen || ConfigData.eACSType == AltaRix.eAppChannelSourceType.Pritefen_IOS)
		{
			return mUSD;
		}
		return mRMB;
	}
}
