/*
 * Stores per-account game settings in Unity PlayerPrefs. Each setting gets its own PlayerPrefs
 * key, built as the account name plus a fixed suffix. Saved logins are kept as '&'-separated
 * records joined by '|' under one global key, and the latest login sits under a second global key.
 * The static _playerPrefs map is the active account's key map, and every Get/Set method goes
 * through it. InitPlayerPrefsDic and InitializePlayerPrefs switch that map, so which account a
 * write lands on depends on which of them ran last. SaveAccountPwd persists a login and then makes
 * that account active.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

//----------------------------------------
//缓存的数据
//这里存放的数据，使用了PlayerPrefs将数据保存在player的本地
//----------------------------------------
public class PlayerPrefsData : Singleton<PlayerPrefsData>
{
    #region public
    //当前账号
    public static string sDefaultAccount = "default";
    public static string sDefaultPwd = string.Empty;

    /// <summary>
    /// One saved login record. SaveAllAccount and SaveLatestAccount write its fields as five
    /// '&amp;'-separated values in this field order.
    /// </summary>
    public class AccountPwd
    {
        public string sAccount;
        public string sPwd;
        public string sPlayerType;
        public string sChannel;
        public ulong ulID;
    }
    #endregion

    /// <summary>
    /// curAccount is set only by SaveAccountPwd and is read only in the log line of
    /// GetAccountServersStr.
    /// </summary>
    private string curAccount = string.Empty;
    private string latestAccount = string.Empty;
    /// <summary>
    /// Accounts in save order; SaveAccountPwd moves the account just saved to the end.
    /// </summary>
    private List<AccountPwd> _listAccount = new List<AccountPwd>();

    /// <summary>
    /// Builds a key map and seeds defaults for every stored account, or for sDefaultAccount when
    /// none are stored. Each InitializePlayerPrefs call also reselects the latest saved account's
    /// map when it exists.
    /// </summary>
    public PlayerPrefsData()
    {
        _listAccount = GetAllAccount();
        if (_listAccount != null && _listAccount.Count > 0)
        {
            foreach (var itor in _listAccount)
            {
                InitializePlayerPrefs(itor.sAccount);
            }
        }
        else
        {
            InitializePlayerPrefs(sDefaultAccount);
        }
    }

    /// <summary>
    /// InitPlayerPrefsDic leaves _playerPrefs pointing at this account's map. The lines below
    /// switch it to the latest saved account's map when that account is already in _playerPrefsAll;
    /// otherwise the map just built stays active.
    /// </summary>
    void InitializePlayerPrefs(string account)
    {
        Dictionary<ePlayerPrefs, string> dir = InitPlayerPrefsDic(account);
        if (_playerPrefsAll.ContainsKey(account))
            _playerPrefsAll[account] = dir;
        else
            _playerPrefsAll.Add(account, dir);

        // GetLatestAccount reparses the stored string on each call; null means there is no valid
        // latest record.
        latestAccount = GetLatestAccount() == null ? string.Empty : GetLatestAccount().sAccount;
        if (!string.IsNullOrEmpty(latestAccount))
        {
            if (_playerPrefsAll.ContainsKey(latestAccount))
                _playerPrefs = _playerPrefsAll[latestAccount];
        }
    }

    /// <summary>
    /// 新增 玩家配置 enum,及时对应新的配置数值
    /// </summary>
    /// <returns>The player prefs dic.</returns>
    /// <param name="account">Account.</param>
    public Dictionary<ePlayerPrefs, string> InitPlayerPrefsDic(string account)
    {
        // Each setting's key is the account name plus a fixed suffix, so account "abc" keeps its
        // password under "abcPW" and accounts never share settings keys.
        Dictionary<ePlayerPrefs, string> dir = new Dictionary<ePlayerPrefs, string>();

        dir.Add(ePlayerPrefs.ACCOUNT, account + "AT");
        dir.Add(ePlayerPrefs.PASSWORD, account + "PW");
        dir.Add(ePlayerPrefs.LASTSERVER, account + "LS");
        dir.Add(ePlayerPrefs.PLAYERNAME, account + "PN"); //server handle
        dir.Add(ePlayerPrefs.OperationMode, account + "OPERATIONMODE");
        dir.Add(ePlayerPrefs.LeftHandMode, account + "LEFTHANDMODE");
        dir.Add(ePlayerPrefs.TotalSoundVolume, account + "TOTALSOUNDVOLUME");
        dir.Add(ePlayerPrefs.MusicVolume, account + "MUSICVOLUME");
        dir.Add(ePlayerPrefs.SoundVolume, account + "SOUNDVOLUME");
        dir.Add(ePlayerPrefs.AngleOfView, account + "ANGLEOFVIEW");
        dir.Add(ePlayerPrefs.ColliderView, account + "COLLIDERVIEW");
        dir.Add(ePlayerPrefs.ShakeState, account + "SHAKESTATE");
        dir.Add(ePlayerPrefs.Complete, account + "COMPLETE");
        dir.Add(ePlayerPrefs.NewGame, account + "NEWGAME");
        dir.Add(ePlayerPrefs.Resource, account + "RESOURCE");
        dir.Add(ePlayerPrefs.Shop, account + "SHOP");
        dir.Add(ePlayerPrefs.BlackShop, account + "BLACKSHOP");
        dir.Add(ePlayerPrefs.Speed, account + "SPEED");
        dir.Add(ePlayerPrefs.LearnSceneId, account + "LEARNSCENEID");
        dir.Add(ePlayerPrefs.LearnMatchType, account + "LEARNMATCHTYPE");
        dir.Add(ePlayerPrefs.WareHouseSortType, account + "WAREHOUSESORTTYPE");
        dir.Add(ePlayerPrefs.MusicOpen, account + "MUSICOPEN");
        dir.Add(ePlayerPrefs.MusicEffOpen, account + "MUSICEFFOPEN");
        dir.Add(ePlayerPrefs.Sensitivity, account + "SENSITIVITY");
        dir.Add(ePlayerPrefs.RoomListTabDefault, account + "ROOMLISTTABDEFAULT");
        dir.Add(ePlayerPrefs.Room_earphone, account + "ROOM_EARPHONE");
        dir.Add(ePlayerPrefs.Room_mic, account + "ROOM_MIC");
        dir.Add(ePlayerPrefs.BHasRequest, account + "BHasRequest");
        dir.Add(ePlayerPrefs.GameChannel, account + "GameChannel");
        dir.Add(ePlayerPrefs.MyServer, account + "MyServer");
        dir.Add(ePlayerPrefs.EngineSoundVolume, account + "ENGINESOUNDVOLUME");
        dir.Add(ePlayerPrefs.EngineSoundOpen, account + "ENGINESOUNDOPEN");
        dir.Add(ePlayerPrefs.DynamicBlur, account + "DYNAMICBLUR");
        dir.Add(ePlayerPrefs.ParticalEffect, account + "PARTICALEFFECT");
        dir.Add(ePlayerPrefs.MatchInfo, account + "MATCHINFO");
        dir.Add(ePlayerPrefs.GameNotify, account + "GAMENOTIFY");
        dir.Add(ePlayerPrefs.AccountType, account + "ACCOUNTTYPE"); //账号类型
        dir.Add(ePlayerPrefs.FramesLevel, account + "FramesLevel");//第几层楼查看
        //快速入口
        dir.Add(ePlayerPrefs.UIQuickPopNewGift, account + "UIQuickPopNewGift");
        dir.Add(ePlayerPrefs.UIQuickPopFirstRecharge, account + "UIQuickPopFirstRecharge");
        dir.Add(ePlayerPrefs.UIQuickPopActivity, account + "UIQuickPopActivity");
        dir.Add(ePlayerPrefs.AndroidComment, account + "androidcomment");
        dir.Add(ePlayerPrefs.ContainerPosExits, account + "ContainerPosExits");
        dir.Add(ePlayerPrefs.MounthCardRenew, account + "MounthCardRenew");
        //语言
        dir.Add(ePlayerPrefs.Language, account + "Language");

        // Must come before the default seeding, because HasPlayerPrefsKey and SetPlayerPrefs read
        // _playerPrefs; this makes the defaults below go under this account's keys. It also leaves
        // this account's map active when the method returns.
        _playerPrefs = dir;

        // Defaults are written only for keys absent from PlayerPrefs, so values the player already
        // changed survive later initializations.
        if (!HasPlayerPrefsKey(ePlayerPrefs.AngleOfView))
            SetPlayerPrefs(ePlayerPrefs.AngleOfView, 0); //镜头状态
        if (!HasPlayerPrefsKey(ePlayerPrefs.ColliderView))
            SetPlayerPrefs(ePlayerPrefs.ColliderView, false); //碰撞视图
        if (!HasPlayerPrefsKey(ePlayerPrefs.ShakeState))
            SetPlayerPrefs(ePlayerPrefs.ShakeState, true); //摇晃状态:on
        if (!HasPlayerPrefsKey(ePlayerPrefs.TotalSoundVolume))
            SetPlayerPrefs(ePlayerPrefs.TotalSoundVolume, 0.5f); //总音量
        if (!HasPlayerPrefsKey(ePlayerPrefs.MusicVolume))
            SetPlayerPrefs(ePlayerPrefs.MusicVolume, 0.5f);//音乐音量
        if (!HasPlayerPrefsKey(ePlayerPrefs.SoundVolume))
            SetPlayerPrefs(ePlayerPrefs.SoundVolume, 0.5f);//音效音量
        if (!HasPlayerPrefsKey(ePlayerPrefs.Complete))
            SetPlayerPrefs(ePlayerPrefs.Complete, true); //编辑全车
        if (!HasPlayerPrefsKey(ePlayerPrefs.NewGame))
            SetPlayerPrefs(ePlayerPrefs.NewGame, true);  //新 开始游戏
        if (!HasPlayerPrefsKey(ePlayerPrefs.Resource))
            SetPlayerPrefs(ePlayerPrefs.Resource, true); //资源保护
        if (!HasPlayerPrefsKey(ePlayerPrefs.Shop))
            SetPlayerPrefs(ePlayerPrefs.Shop, true);     //属性保护
        if (!HasPlayerPrefsKey(ePlayerPrefs.BlackShop))
            SetPlayerPrefs(ePlayerPrefs.BlackShop, true);//刷新保护
        if (!HasPlayerPrefsKey(ePlayerPrefs.Speed))
            SetPlayerPrefs(ePlayerPrefs.Speed, false);   //推进系统:off
        if (!HasPlayerPrefsKey(ePlayerPrefs.OperationMode))
            SetPlayerPrefs(ePlayerPrefs.OperationMode, 0);   //操作模式:手动
        if (!HasPlayerPrefsKey(ePlayerPrefs.LearnSceneId))
            SetPlayerPrefs(ePlayerPrefs.LearnSceneId, 0);   //教学场景Id
        if (!HasPlayerPrefsKey(ePlayerPrefs.LearnMatchType))
            SetPlayerPrefs(ePlayerPrefs.LearnMatchType, 1); //已通关训练赛类型
        if (!HasPlayerPrefsKey(ePlayerPrefs.WareHouseSortType))
            SetPlayerPrefs(ePlayerPrefs.WareHouseSortType, 0); //仓库排序类型
        if (!HasPlayerPrefsKey(ePlayerPrefs.MusicOpen))
            SetPlayerPrefs(ePlayerPrefs.MusicOpen, true);//背景音乐开关
        if (!HasPlayerPrefsKey(ePlayerPrefs.MusicEffOpen))
            SetPlayerPrefs(ePlayerPrefs.MusicEffOpen, true); //音效开关
        if (!HasPlayerPrefsKey(ePlayerPrefs.Sensitivity))
            SetPlayerPrefs(ePlayerPrefs.Sensitivity, 40);//触屏灵敏度
        if (!HasPlayerPrefsKey(ePlayerPrefs.RoomListTabDefault))
            SetPlayerPrefs(ePlayerPrefs.RoomListTabDefault, 0); //房间列表的房间类型  
        if (!HasPlayerPrefsKey(ePlayerPrefs.Room_earphone))
            SetPlayerPrefs(ePlayerPrefs.Room_earphone, true); //房间开麦 耳机
        if (!HasPlayerPrefsKey(ePlayerPrefs.Room_mic))
            SetPlayerPrefs(ePlayerPrefs.Room_mic, true); //房间开麦 麦克风开关

        if (!HasPlayerPrefsKey(ePlayerPrefs.BHasRequest))
            SetPlayerPrefs(ePlayerPrefs.BHasRequest, false);  //请求服务器
        // The default channel comes from TableInit.GameChannel.GetNewGameChannelId; SaveAccountPwd
        // may later overwrite it with LoginControl's current channel.
        if (!HasPlayerPrefsKey(ePlayerPrefs.GameChannel))
            SetPlayerPrefs(ePlayerPrefs.GameChannel, TableInit.GameChannel.GetNewGameChannelId()); //游戏服列表控制key
        if (!HasPlayerPrefsKey(ePlayerPrefs.EngineSoundVolume))
            SetPlayerPrefs(ePlayerPrefs.EngineSoundVolume, 0.5f);//引擎音效音量
        if (!HasPlayerPrefsKey(ePlayerPrefs.EngineSoundOpen))
            SetPlayerPrefs(ePlayerPrefs.EngineSoundOpen, true);   //引擎音效开关
        if (!HasPlayerPrefsKey(ePlayerPrefs.DynamicBlur))
            SetPlayerPrefs(ePlayerPrefs.DynamicBlur, true);  //动态模糊开关
        if (!HasPlayerPrefsKey(ePlayerPrefs.ParticalEffect))
            SetPlayerPrefs(ePlayerPrefs.ParticalEffect, true); //粒子开关

        if (!HasPlayerPrefsKey(ePlayerPrefs.MatchInfo))
            SetPlayerPrefs(ePlayerPrefs.MatchInfo, true);  //对战是否介绍
        if (!HasPlayerPrefsKey(ePlayerPrefs.GameNotify))
            SetPlayerPrefs(ePlayerPrefs.GameNotify, true);  //消息通知开关 wechat
        if (!HasPlayerPrefsKey(ePlayerPrefs.AccountType))
            SetPlayerPrefs(ePlayerPrefs.AccountType, 0);  //账号类型
        if (!HasPlayerPrefsKey(ePlayerPrefs.FramesLevel))
            SetPlayerPrefs(ePlayerPrefs.FramesLevel, 0);  //第几层楼查看
        if (!HasPlayerPrefsKey(ePlayerPrefs.MyServer))
            SetPlayerPrefs(ePlayerPrefs.MyServer, string.Empty); //游戏服记忆
        if (!HasPlayerPrefsKey(ePlayerPrefs.UIQuickPopNewGift))
            SetPlayerPrefs(ePlayerPrefs.UIQuickPopNewGift, -1);
        if (!HasPlayerPrefsKey(ePlayerPrefs.UIQuickPopFirstRecharge))
            SetPlayerPrefs(ePlayerPrefs.UIQuickPopFirstRecharge, -1);
        if (!HasPlayerPrefsKey(ePlayerPrefs.UIQuickPopActivity))
            SetPlayerPrefs(ePlayerPrefs.UIQuickPopActivity, -1);
        if (!HasPlayerPrefsKey(ePlayerPrefs.AndroidComment))  //安卓第一次进入评论，-1没有打开过，0为打开过
            SetPlayerPrefs(ePlayerPrefs.AndroidComment, -1);
        //不节能模式下， 摆放位置记录， 没有值
        if (!HasPlayerPrefsKey(ePlayerPrefs.ContainerPosExits))
            SetPlayerPrefs(ePlayerPrefs.ContainerPosExits, string.Empty);
        //月卡 可续费
        if (!HasPlayerPrefsKey(ePlayerPrefs.MounthCardRenew))
            SetPlayerPrefs(ePlayerPrefs.MounthCardRenew, -1);
        //语言
        if(!HasPlayerPrefsKey(ePlayerPrefs.Language))
            SetPlayerPrefs(ePlayerPrefs.Language, (int)Application.systemLanguage);

        // Returns the same dictionary now held in _playerPrefs, so _playerPrefsAll and the active
        // map share one instance.
        return dir;
    }

    //----------------------------------------
    //检测一个key是否存在
    //----------------------------------------
    public bool HasPlayerPrefsKey(ePlayerPrefs index)
    {
        // Only the active account's map is consulted; an index missing from it reports false
        // rather than throwing.
        if (_playerPrefs.ContainsKey(index))
        {
            return PlayerPrefs.HasKey(_playerPrefs[index]);
        }

        return false;
    }

    //----------------------------------------
    //设置存储的数据值
    //----------------------------------------
    public void SetPlayerPrefs(ePlayerPrefs index, string val)
    {
        // The write is skipped with no error when the active map lacks the index, for example
        // after DeleteAll has cleared it. Every setter calls PlayerPrefs.Save, so each write is
        // flushed to storage.
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            PlayerPrefs.SetString(key, val);
            PlayerPrefs.Save();
        }
    }
    public void SetPlayerPrefs(ePlayerPrefs index, int val)
    {
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            PlayerPrefs.SetInt(key, val);
            PlayerPrefs.Save();
        }
    }
    public void SetPlayerPrefs(ePlayerPrefs index, float val)
    {
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            PlayerPrefs.SetFloat(key, val);
            PlayerPrefs.Save();
        }
    }
    public void SetPlayerPrefs(ePlayerPrefs index, bool val)
    {
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            // Bools are stored as the ints 1 or 0; GetPlayerBoolPrefs treats only 1 as true.
            PlayerPrefs.SetInt(key, val ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    //----------------------------------------
    //获取存储的数据值
    //----------------------------------------
    public string GetPlayerStringPrefs(ePlayerPrefs index)
    {
        // A missing mapping and a missing stored key both yield string.Empty, so they can't be
        // told apart from a stored empty string.
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            if (PlayerPrefs.HasKey(key))
                return PlayerPrefs.GetString(key);
        }

        return string.Empty;
    }
    public int GetPlayerIntPrefs(ePlayerPrefs index, int defaultValue = 0)
    {
        // defaultValue is returned only when the mapping or the stored key is absent; any stored
        // value is returned as is.
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            if (PlayerPrefs.HasKey(key))
                return PlayerPrefs.GetInt(key);
        }

        return defaultValue;
    }
    public float GetPlayerFloatPrefs(ePlayerPrefs index, float defaultValue = 0)
    {
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            if (PlayerPrefs.HasKey(key))
                return PlayerPrefs.GetFloat(key);
        }

        return defaultValue;
    }
    public bool GetPlayerBoolPrefs(ePlayerPrefs index)
    {
        if (_playerPrefs.ContainsKey(index))
        {
            string key = _playerPrefs[index];
            if (PlayerPrefs.HasKey(key))
                return PlayerPrefs.GetInt(key) == 1;
        }

        return false;
    }
    private string GetPlayerAccountString()
    {
        // The account list and the latest-account record use fixed global keys with no account
        // prefix, so they don't depend on the active key map.
        if (PlayerPrefs.HasKey(_allAccountPrefKey))
            return PlayerPrefs.GetString(_allAccountPrefKey);
        return string.Empty;
    }
    private void SetPlayerAccountString(string value)
    {
        PlayerPrefs.SetString(_allAccountPrefKey, value);
    }

    private string GetLatestAccountString()
    {
        if (PlayerPrefs.HasKey(_latestAccountKey))
            return PlayerPrefs.GetString(_latestAccountKey);
        return string.Empty;
    }

    private void SetLatestAccountString(string value)
    {
        PlayerPrefs.SetString(_latestAccountKey, value);
    }

    /// <summary>
    /// Static, so every instance shares these maps. _playerPrefsAll holds one key map per
    /// initialized account, and _playerPrefs is the active one that all Get/Set methods read.
    /// </summary>
    private static Dictionary<string, Dictionary<ePlayerPrefs, string>> _playerPrefsAll = new Dictionary<string, Dictionary<ePlayerPrefs, string>>();
    private static Dictionary<ePlayerPrefs, string> _playerPrefs = new Dictionary<ePlayerPrefs, string>();
    private static string _allAccountPrefKey = "ALLACCOUNT";
    private static string _latestAccountKey = "LATESTACCOUNT";
    /*
     * doSDK 存储的账号
     * 这里是一个判断 object 中是否存入了账户ID
     */
    public void SetDoSdkGameAccount(string value)
    {
        // The enum name itself is the key, with no account prefix, so this value is shared by all
        // accounts and does not depend on _playerPrefs.
        PlayerPrefs.SetString(ePlayerPrefs.DOSDKGameAccount.ToString(), value);
    }

    public string GetDoSdkGameAccount()
    {
        if (PlayerPrefs.HasKey(ePlayerPrefs.DOSDKGameAccount.ToString()))
            return PlayerPrefs.GetString(ePlayerPrefs.DOSDKGameAccount.ToString());

        return string.Empty;
    }

    /// <summary>
    /// 保存账户信息
    /// </summary>
    /// <param name="account">Account.</param>
    /// <param name="pwd">Pwd.</param>
    /// <param name="channel">Channel.</param>
    public void SaveAccountPwd(string account, string pwd, string channel, string sourcetype, ulong ulID)
    {
        CAppLogPrint.InfoFormat("保存账号密码: account:{0}, channel:{1}, sourcetype:{2}, ulID;{3}", account, channel, sourcetype, ulID);

        // Both fields are set to the account being saved before anything is written.
        latestAccount = account;
        curAccount = latestAccount;

        AccountPwd accountPwd = null;
        foreach (var itor in _listAccount)
        {
            if (itor.sAccount == account)
            {
                accountPwd = itor;
                break;
            }
        }

        // An existing record is removed here and re-added below, so it moves to the end of
        // _listAccount. In both branches channel is stored in sPlayerType and sourcetype in
        // sChannel.
        if (accountPwd != null)
        {
            _listAccount.Remove(accountPwd);
            accountPwd.sPwd = pwd;
            accountPwd.sPlayerType = channel;
            accountPwd.sChannel = sourcetype;
            accountPwd.ulID = ulID;
        }
        else
        {
            accountPwd = new AccountPwd();
            accountPwd.sAccount = account;
            accountPwd.sPwd = pwd;
            accountPwd.sPlayerType = channel;
            accountPwd.sChannel = sourcetype;
            accountPwd.ulID = ulID;
        }

        _listAccount.Add(accountPwd);

        // Order matters: the list and the latest record are persisted first, so
        // InitializePlayerPrefs below finds this account as latest and activates its key map. The
        // GameChannel and Language writes that follow then go under this account's keys.
        SaveAllAccount();

        SaveLatestAccount(accountPwd);

        InitializePlayerPrefs(account);

        // A nonzero current channel from LoginControl overrides the stored GameChannel value.
        if(ControlManager.GetControl<LoginControl>()._iCurChannel != 0)
        {
            SetPlayerPrefs(ePlayerPrefs.GameChannel, ControlManager.GetControl<LoginControl>()._iCurChannel);
        }
        //Start the game automatic setting language except
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Language, (int)ConfigData.defaultLan);
    }

    /// <summary>
    /// Parses the ALLACCOUNT string. SaveAllAccount ends every record with '|', so the trailing
    /// empty segment is skipped. A record with fewer than five '&amp;' fields stops parsing, which
    /// drops it and every record after it. Example: "abc&amp;pw&amp;t&amp;c&amp;42|" yields one
    /// account whose ulID is Utils.ToULong("42"). The format assumes no field contains '&amp;' or
    /// '|'.
    /// </summary>
    List<AccountPwd> GetAllAccount()
    {
        List<AccountPwd> list = new List<AccountPwd>();

        string strAccounts = GetPlayerAccountString();
        if (!string.IsNullOrEmpty(strAccounts))
        {
            string[] acountArray = strAccounts.Split('|');
            AccountPwd account = null;
            for (int i = 0, imax = acountArray.Length; i < imax; ++i)
            {
                if (string.IsNullOrEmpty(acountArray[i]))
                    continue;
                string[] fields = acountArray[i].Split('&');
                if (fields.Length < 5)
                    break;

                account = new AccountPwd();
                account.sAccount = fields[0];
                account.sPwd = fields[1];
                account.sPlayerType = fields[2];
                account.sChannel = fields[3];
                account.ulID = Utils.ToULong(fields[4]);
                list.Add(account);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns a new record parsed from LATESTACCOUNT, or null when nothing is stored or fewer than
    /// five fields are present; fields past the fifth are ignored.
    /// </summary>
    public AccountPwd GetLatestAccount()
    {
        AccountPwd tmpAccount = new AccountPwd();
        string strLatest = GetLatestAccountString();
        if (!string.IsNullOrEmpty(strLatest))
        {
            string[] fields = strLatest.Split('&');
            if (fields.Length >= 5)
            {
                tmpAccount.sAccount = fields[0];
                tmpAccount.sPwd = fields[1];
                tmpAccount.sPlayerType = fields[2];
                tmpAccount.sChannel = fields[3];
                tmpAccount.ulID = Utils.ToULong(fields[4]);
            }
            else
                tmpAccount = null;
        }
        else
            tmpAccount = null;

        return tmpAccount;
    }

    /// <summary>
    /// Writes each record as account&amp;pwd&amp;type&amp;channel&amp;id followed by '|', the
    /// format GetAllAccount reads back.
    /// </summary>
    void SaveAllAccount()
    {
        StringBuilder sbTmp = new StringBuilder();
        foreach (var itor in _listAccount)
        {
            sbTmp.Append(itor.sAccount); sbTmp.Append("&");
            sbTmp.Append(itor.sPwd); sbTmp.Append("&");
            sbTmp.Append(itor.sPlayerType); sbTmp.Append("&");
            sbTmp.Append(itor.sChannel);
            sbTmp.AppendFormat("&{0}", itor.ulID);
            sbTmp.Append("|");
        }
        SetPlayerAccountString(sbTmp.ToString());
    }

    /// <summary>
    /// Same five-field layout as SaveAllAccount, but without a trailing '|', which is the format
    /// GetLatestAccount expects.
    /// </summary>
    void SaveLatestAccount(AccountPwd latestAccount)
    {
        StringBuilder sbTmp = new StringBuilder();
        sbTmp.Append(latestAccount.sAccount); sbTmp.Append("&");
        sbTmp.Append(latestAccount.sPwd); sbTmp.Append("&");
        sbTmp.Append(latestAccount.sPlayerType); sbTmp.Append("&");
        sbTmp.Append(latestAccount.sChannel);
        sbTmp.AppendFormat("&{0}", latestAccount.ulID);
        SetLatestAccountString(sbTmp.ToString());
    }

    /// <summary>
    /// 保存游戏服列表
    /// </summary>
    /// <param name="account">Account.</param>
    /// <param name="channelId">Channel id.</param>
    public void SaveServer(string account, string channelId)
    {
        CAppLogPrint.InfoFormat("保存账号登陆过的服务器，账户:{0}, 服务器表id：{1}", account, channelId);

        // Stored ids come back already filtered to ones found in TableInit.GameChannel. A
        // duplicate id returns early with nothing rewritten. Otherwise the filtered list plus the
        // new id replaces MyServer, which also drops stale ids. This goes through the active key
        // map, not a map looked up from the account argument.
        List<string> channelList = new List<string>();
        channelList = GetAccountServers();
        if (channelList.Contains(channelId) == false)
        {
            channelList.Add(channelId);
        }
        else
        {
            CAppLogPrint.InfoFormat("已经存在服务器。。。");
            return;
        }

        var channelStr = GetAccountServersStr(channelList);

        SetPlayerPrefs(ePlayerPrefs.MyServer, channelStr);
    }

    /// <summary>
    /// Reads the active account's MyServer value, splits it on '|', and keeps entries that parse as
    /// int and resolve to a non-null TableInit.GameChannel row.
    /// </summary>
    List<string> GetAccountServers()
    {
        string allChannel = GetPlayerStringPrefs(ePlayerPrefs.MyServer);
        CAppLogPrint.InfoFormat("account server tmp :{0}", allChannel);
        List<string> channelList = new List<string>();
        if (!string.IsNullOrEmpty(allChannel))
        {
            string[] channelSplit = allChannel.Split('|');
            for (int i = 0; i < channelSplit.Length; i++)
            {
                int iChannelId;
                if(int.TryParse(channelSplit[i], out iChannelId))
                {
                    if (TableInit.GameChannel[iChannelId] != null)
                        channelList.Add(channelSplit[i]);
                }
            }
        }

        return channelList;
    }

    /// <summary>
    /// Unlike GetAccountServers, this reads the latest saved account's MyServer key straight from
    /// _playerPrefsAll, so it works even while another account's map is active. It returns an empty
    /// list when that account was never initialized.
    /// </summary>
    public List<string> GetLatelyAccountServers()
    {
        List<string> channelList = new List<string>();

        AccountPwd accountPwd = GetLatestAccount();
        if (accountPwd != null && !string.IsNullOrEmpty(accountPwd.sAccount))
        {
            if (_playerPrefsAll.ContainsKey(accountPwd.sAccount))
            {
                var serverkey = _playerPrefsAll[accountPwd.sAccount][ePlayerPrefs.MyServer];
                if (PlayerPrefs.HasKey(serverkey))
                {
                    string allChannel = PlayerPrefs.GetString(serverkey);
                    if (!string.IsNullOrEmpty(allChannel))
                    {
                        string[] channelSplit = allChannel.Split('|');

                        foreach (string channel in channelSplit)
                        {
                            int iChannelId;
                            if (int.TryParse(channel, out iChannelId))
                            {
                                if (TableInit.GameChannel[iChannelId] != null)
                                    channelList.Add(channel);
                            }
                        }
                    }
                }
            }
        }
        return channelList;
    }

    /// <summary>
    /// Joins the ids with '|': ["3","7"] gives "3|7", and an empty list gives string.Empty.
    /// </summary>
    string GetAccountServersStr(List<string> serverList)
    {
        string allServer = string.Empty;
        foreach (var itor in serverList)
        {
            if (string.IsNullOrEmpty(allServer))
            {
                allServer += itor;
            }
            else
            {
                allServer = allServer + "|" + itor;
            }
        }

        CAppLogPrint.InfoFormat("account:{0}, all server str:{1}", curAccount, allServer);
        return allServer;
    }

    public void DeleteAll()
    {
        // Removes every PlayerPrefs key, including the account list, the latest account and the
        // DOSDK value. With the maps cleared, Set calls do nothing and Get calls return defaults
        // until a key map is built again.
        PlayerPrefs.DeleteAll();

        _playerPrefs.Clear();
        _playerPrefsAll.Clear();
        curAccount = string.Empty;
        latestAccount = string.Empty;
        _listAccount.Clear();
    }
}
