/*
 * Keeps one month's sign-in record: a streak count, a bitmask of signed days, a make-up count and
 * the cumulative thresholds already claimed, loaded from or created in the SignIn module store.
 * After each load, ChangeSign sets today's flag and resets the streak, or the month's state, once
 * the date has moved on. Daily sign-in, make-up sign-in and cumulative claims each validate first.
 * In single-game mode they then grant the table's items to the warehouse bag and stop on any
 * failure, and only after that do they change the record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SignInModel : ModelBase
{
    private SignInData _signData = null;
    private bool _bTodaySignIn = false; //是否今天签到了


    public SignInModel():base()
    {

    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        EModuleDB_Type[] LocalNetList = { EModuleDB_Type.SignIn };
        return LocalNetList;
    }

    public override void InitModelData(bool bIsFresh)
    {
        if (bIsFresh)
        {
            FirstInitDB();
        }
        else
        {
            LoadModelDBData();
        }
    }

    public override void ClearModelData()
    {
        _signData = new SignInData();
        _bTodaySignIn = false;
    }

    /// <summary>
    /// Uses _signData, so ClearModelData or a load must have created it first.
    /// </summary>
    protected override void FirstInitDB()
    {
        _signData.CreateDB();
    }

    /// <summary>
    /// A null id list means nothing is stored yet, so a record is created instead; with several ids
    /// each one replaces _signData in turn and the last is kept, and an empty list leaves _signData
    /// as it was.
    /// </summary>
    protected override void LoadModelDBData()
    {
        List<UInt64> SignInIds = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.SignIn);

        if (SignInIds == null)
        {
            FirstInitDB();
            return;
        }

        foreach (UInt64 Id in SignInIds)
        {
            _signData = new SignInData();
            _signData.LoadFromDB(Id);

            ChangeSign();
        }
    }

    public override void Reset_Time(int iType)
    {
        
    }

    public override void TimingSave()
    {
        if (_signData != null)
            _signData.SaveData();
    }

    /// <summary>
    /// 连续签到次数
    /// </summary>
    public int SignCountLianXu
    {
        get
        {
            return _signData._iSignInCount;
        }
    }

    public bool IsSignIn
    {
        get
        {
            return _bTodaySignIn;
        }

        set
        {
            _bTodaySignIn = value;
        }
    }

    /// <summary>
    /// Streak plus make-up count; GetHistory gives the signed days themselves.
    /// </summary>
    public int TotalSignIn
    {
        get
        {
            return _signData._iSignInCount + _signData._iSignInBuQianCount;
        }
    }

    /// <summary>
    /// True only when threshold times was already claimed; false when there is no record.
    /// </summary>
    public bool CheckSignState(int times)
    {
        if (_signData == null)
            return false;

        if (_signData._iSignInLeiJiLingQu.Contains(times))
            return true;
        return false;
    }

    /// <summary>
    /// The checks run in order: a day already in the history is Finish, even today; otherwise later
    /// days are UnSignIn, today is SignIn and earlier days are Retroactive. With today the 10th,
    /// unsigned day 12 gives UnSignIn and unsigned day 5 gives Retroactive.
    /// </summary>
    public ESignInState GetSignInState(int days)
    {
        int CurDay = NetTime.GetDay();

        List<int> SignInList = GetHistory();
        if (SignInList.Contains(days))
            return ESignInState.Finish;

        if (days > CurDay)
            return ESignInState.UnSignIn;

        if (days == CurDay)
            return ESignInState.SignIn;
        
        return ESignInState.Retroactive;
    }

	public List<TableSignIn> GetSignInItem(int iType)
    {
        if (iType == 1)
        {
            return TableInit.SignIn.SignInJiangLi;
        }
            
        else if (iType == 2)
        {
            return TableInit.SignIn.SignInLeiJi;
        }
            
        return null;
    }

    /// <summary>
    /// Type 1 has one entry per day of the current month, such as 30 in a 30-day month; type 2 has
    /// one per cumulative table row; any other type gives 0.
    /// </summary>
    public int GetSignInRewardItemCount(int iType)
    {
        if (iType == 1)
            return Utils.GetLastDayOfMonth(NetTime.GetYear(), NetTime.GetMonth());
        else if (iType == 2)
            return TableInit.SignIn.SignInLeiJi.Count;

        return 0;
    }

    /// <summary>
    /// Null when index is at or past the end of that type's list.
    /// </summary>
    public TableSignIn GetSignInItem(int iType, int index)
    {
        List<TableSignIn> ItemList = GetSignInItem(iType);
        if (index >= ItemList.Count)
            return null;

        return ItemList[index];
    }

    /// <summary>
    /// 签到历史记录
    /// </summary>
    public List<int> GetHistory()
    {
        // Bit i marks day i + 1, over bits 0 to 30; a mask of 5 (bits 0 and 2) gives days 1 and 3.
        // A new list is built on each call.
        List<int> signedDays = new List<int>();
        int iHistory = _signData._iSignInHistory;
        if (iHistory == 0)
            return signedDays;

        for (int i = 0; i < 31; ++i)
        {
            if (Utils.GetBitOfValue(iHistory, i))
                signedDays.Add(i + 1);     
        }
        return signedDays;
    }

    public int GetBuQianCost()
    {
        return TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuQianBaseCost);
    }

    /// <summary>
    /// Past days get no text, today and tomorrow have their own keys, and later days get the days
    /// left, for example 4 for day 14 when today is the 10th.
    /// </summary>
    public string GetSlurText(int days)
    {
        int iCurDay = NetTime.GetDay();
        if (days < iCurDay)
            return string.Empty;

        if (iCurDay == days)
            return Language.ValueForKey("Activity_tip_sign");

        if (iCurDay + 1 == days)
            return Language.ValueForKey("Activity_tip_signTorrow");

        int iDaysLeft = days - iCurDay;
        return Language.ValueForKey("Activity_tip_lastDay", iDaysLeft);
    }

    public EErrorCode DoSignIng()
    {
        EErrorCode ret = EErrorCode.ErrorCode_Success;
        if (_bTodaySignIn)
        {
            ret = EErrorCode.ErrorCode_HaveSignIn;
            return ret;
        }
        // The mask with today's bit (day - 1) set is computed here but stored only after the
        // single-game reward is granted, so a missing reward row, missing bag model or failed
        // grant leaves the record unchanged.
        int iBit = 0;
        if (NetTime.CheckTheDayIsTheLastDayOfMonth(NetTime.GetDay()))
        {
            iBit = Utils.SetBitOfValue(_signData._iSignInHistory, NetTime.GetDay() - 1, true);
        }
        else
        {
            iBit = Utils.SetBitOfValue(_signData._iSignInHistory, NetTime.GetDay() - 1, true);
        }

        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            //放入 背包.
            TableSignIn table_SignIn = TableInit.SignIn.GetSignInJiangLi(NetTime.GetDay());
            if (table_SignIn == null)
            {
                ret = EErrorCode.ErrorCode_TplNull;
                return ret;
            }

            GameBagManagerModel gameBagMgrModel = ModelManager.GetModel<GameBagManagerModel>();
            if (gameBagMgrModel == null)
            {
                ret = EErrorCode.ErrorCode_DataIsNull;
                return ret;
            }

            ret = gameBagMgrModel.AddItemListToBag(EGameBag_Type.EGameBagType_Warehouse, table_SignIn._iListJiangLi);
            if (ret != EErrorCode.ErrorCode_Success)
                return ret;
        }

        // Stores today's date, which ChangeSign compares against on later loads, and extends the
        // streak by one.
        _signData.SetSignInDate(NetTime.GetNowDate());
        _signData.SetSignInCount(SignCountLianXu + 1);
        _signData.SetSignInHistory(iBit);
        _bTodaySignIn = true;
        return ret;
    }

    /// <summary>
    /// The threshold may not exceed the number of signed days in this month's mask, make-ups
    /// included; with 7 days signed, a threshold of 10 fails. Each threshold is claimed once and is
    /// recorded and saved only after any single-game grant succeeds.
    /// </summary>
    public EErrorCode DoLiangQuLeiJiJiangLi(int iLeiJiCount)
    {
        EErrorCode ret = EErrorCode.ErrorCode_Success;
        List<int> SignInList = GetHistory();
        if (SignInList.Count < iLeiJiCount)
        {
            ret = EErrorCode.ErrorCode_LeiJiCountTooBig;    //要领取的数量大于历史记录
            return ret;
        }

        if (_signData.CheckIsLiangqu(iLeiJiCount))
        {
            ret = EErrorCode.ErrorCode_haveLiangQuLeiji; //已经领过了
            return ret;
        }

        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            GameBagManagerModel gameBagMgrModel = ModelManager.GetModel<GameBagManagerModel>();
            if (gameBagMgrModel == null)
            {
                ret = EErrorCode.ErrorCode_DataIsNull;
                return ret;
            }

            TableSignIn table_SignIn = TableInit.SignIn.GetSignInLiXuJiangLi(iLeiJiCount);
            if (table_SignIn == null)
            {
                ret = EErrorCode.ErrorCode_TplNull;
                return ret;
            }

            ret = gameBagMgrModel.AddItemListToBag(EGameBag_Type.EGameBagType_Warehouse,table_SignIn._iListJiangLi);
            if (ret != EErrorCode.ErrorCode_Success)
                return ret;
        }

        _signData._iSignInLeiJiLingQu.Add(iLeiJiCount);
        _signData.SetLeiJiLingQuHistory();
        return ret;
    }

    /// <summary>
    /// Fills in a missed day of the current month; the day must not exceed the month's length or
    /// already be signed. In single-game mode the diamond cost is checked before granting and taken
    /// only afterwards. The day's bit is set and the make-up count rises, while the date and the
    /// streak stay unchanged.
    /// </summary>
    public EErrorCode RepairSignIn(int day)
    {
        EErrorCode ret = EErrorCode.ErrorCode_Success;

        int iday = Utils.GetLastDayOfMonth(NetTime.GetYear(), NetTime.GetMonth());
        if (day > iday)
        {
            ret = EErrorCode.ErrorCode_DataError;
            return ret;
        }

        if (Utils.GetBitOfValue(_signData._iSignInHistory, day - 1))
        {
            ret = EErrorCode.ErrorCode_HaveSignIn;
            return ret;
        }

        int iTodayCount = _signData._iSignInBuQianCount;

        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
            if (playerAttriModel == null)
            {
                ret = EErrorCode.ErrorCode_DataIsNull;
                return ret;
            }

            GameBagManagerModel gameBagMgrModel = ModelManager.GetModel<GameBagManagerModel>();
            if (gameBagMgrModel == null)
            {
                ret = EErrorCode.ErrorCode_DataIsNull;
                return ret;
            }

            TableSignIn Table_SignIn = TableInit.SignIn.GetSignInJiangLi(day);
            if (Table_SignIn == null)
            {
                ret = EErrorCode.ErrorCode_TplNull;
                return ret;
            }

            //消灭该消灭的钻石
            int iNeedDiamond = GetBuQianCost();
            if (!playerAttriModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, iNeedDiamond))
            {
                ret = EErrorCode.ErrorCode_DiamondNotEnough;
                return ret;
            }

            ret = gameBagMgrModel.AddItemListToBag(EGameBag_Type.EGameBagType_Warehouse, Table_SignIn._iListJiangLi);
            if (ret != EErrorCode.ErrorCode_Success)
                return ret;

            if (!playerAttriModel.SubMoney(EEconomic_Type.EconomicType_Diamond, iNeedDiamond))
            {
                ret = EErrorCode.ErrorCode_DiamondNotEnough;
                return ret;
            }
        }
        
        int iBit = Utils.SetBitOfValue(_signData._iSignInHistory, day - 1, true);
        _signData.SetSignInHistory(iBit);

        int iChangeTodayCount = ++iTodayCount;
        _signData.SetSignInBuQianCount(iChangeTodayCount);

        return ret;
    }
    
    /// <summary>
    /// Today counts as signed when the stored date is today or later.
    /// </summary>
    private void ChangeSign()
    {
        if (NetTime.GetNowDate() <= _signData._iSignInDate)
            _bTodaySignIn = true;
        else
            _bTodaySignIn = false;

        if (!_bTodaySignIn)
        {
            int MonthOld = NetTime.GetMonth(_signData._iSignInDate);
            int MonthNew = NetTime.GetMonth(NetTime.GetNowDate());
            // A month change always resets the streak, even when the last sign-in was the previous
            // day, and after a sign-in in an earlier month also the month's state. A date of 0 is
            // no sign-in yet (make-ups leave it), so their days stay.
            if (MonthOld != MonthNew)
            {
                _signData.SetSignInCount(0);
                if (_signData._iSignInDate != 0)
                {
                    _signData.SetSignInHistory(0);
                    _signData.SetSignInBuQianCount(0);
                    _signData._iSignInLeiJiLingQu.Clear();
                    _signData.SetLeiJiLingQuHistory();
                }
            }
            else
            {
                // Within the same month the streak survives only if the last sign-in was
                // yesterday: a sign-in on the 5th keeps it on the 6th, but it is reset to 0 on the
                // 7th.
                if (NetTime.GetNowDate() != NetTime.GetNextDate(_signData._iSignInDate, 1))
                    _signData.SetSignInCount(0);
            }
        }
    }
}
