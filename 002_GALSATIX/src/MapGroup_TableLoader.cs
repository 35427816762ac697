/*
 * Loads T_MapGroup rows and files each one into one of two maps by eMapType: NormalLevel rows go
 * to dicNormalMap, and every other type goes to dicAlamMap, both keyed by iChapterNo.
 * GetTableDataById picks the map by type. GetTableDataByLevelId turns a level id into a row: for
 * alam levels it uses the level id itself as the key, and for other levels it first converts the
 * id to a chapter number through the level loader. That second method goes through
 * TableInit.MapGroup and TableInit.LevelData, so both of those loaders must be loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MapGroup_TableLoader : CTextBaseProcessor
{
    //主线普通关的各章头图
    private Dictionary<int, Table_MapGroup> dicNormalMap = new Dictionary<int, Table_MapGroup>();
    //界面中间的的头像
    private Dictionary<int, Table_MapGroup> dicAlamMap = new Dictionary<int, Table_MapGroup>();

    public override string GetTableName()
    {
        return "T_MapGroup";
    }

    /// <summary>
    /// Column 19 is not read. Columns 7, 9, 11 and 20 are item lists parsed with Utils.ToListItem.
    /// </summary>
    protected override System.Object LoadSingleData(KeyValuePair<int, List<System.Object>> pair)
    {
        Table_MapGroup tmpData = new Table_MapGroup();

        tmpData._iID = pair.Key;

        //根节点名
        tmpData._sRootName = pair.Value[1].ToString();

        //Layer （国家）
        tmpData._sLayerName = pair.Value[2].ToString();

        //亮点物体偏移高度
        tmpData._fLightOffsetHeight = Utils.ToFloat(pair.Value[3].ToString());

        //ICON的名字
        tmpData._sLocalMapNameKey = pair.Value[4].ToString();


        //BOSS车的名字
        tmpData._sBossPic = pair.Value[5].ToString();

        //1星的星星数量
        tmpData._iStar1Num = Utils.ToInt32(pair.Value[6].ToString());

        //1星奖励
        tmpData._listItem1 = Utils.ToListItem(pair.Value[7].ToString());

        //2星的星星数量
        tmpData._iStar2Num = Utils.ToInt32(pair.Value[8].ToString());

        //2星奖励
        tmpData._listItem2 = Utils.ToListItem(pair.Value[9].ToString());

        //3星的星星数量
        tmpData._iStar3Num = Utils.ToInt32(pair.Value[10].ToString());

        // 3星奖励
        tmpData._listItem3 = Utils.ToListItem(pair.Value[11].ToString());
        //boss头像
        tmpData._sBossAvatar = pair.Value[12].ToString();
        //精英关解锁条件
        tmpData._iUnlockLevel = Utils.ToInt32(pair.Value[13].ToString());
        //关卡类型
        tmpData.eMapType = (EMapType)Utils.ToInt32(pair.Value[14].ToString());
        //章节号
        tmpData.iChapterNo = Utils.ToInt32(pair.Value[15].ToString());
        //章节头像解锁条件
        tmpData.iEliteUnlock = Utils.ToInt32(pair.Value[16].ToString());
        //锁定文字
        tmpData.sLockText = pair.Value[17].ToString();
        //精英关位置标识
        tmpData.chaptersNumber = pair.Value[18].ToString();
        //通关奖励
        tmpData.listPassReward = Utils.ToListItem(pair.Value[20].ToString());

        // Both maps are keyed by iChapterNo, so two rows of the same kind with the same value make
        // Add throw. For non-normal rows this column must hold the level id, because
        // GetTableDataByLevelId looks alam levels up by their level id.
        if (tmpData.eMapType == EMapType.NormalLevel)
        {
            dicNormalMap.Add(tmpData.iChapterNo, tmpData);
        }
        else
        {
            dicAlamMap.Add(tmpData.iChapterNo, tmpData);
        }

        return tmpData;
    }

    protected override bool checkData(System.Object tmpobj)
    {
        Table_MapGroup d = tmpobj as Table_MapGroup;
        if (d == null)
            return false;
        return true;
    }

    public override void Close()
    {
        if (dicNormalMap != null)
            dicNormalMap.Clear();

        if (dicAlamMap != null)
            dicAlamMap.Clear();
    }
    /// <summary>
    /// 多种方式获取章节数据
    /// 主线普通关是章节号
    /// 精英关是明星关的ID
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public Table_MapGroup GetTableDataById(EMapType eType, int id)
    {
        // ContainsKey guards every lookup, so a missing key gives null. The catch reports any
        // other exception through CAppLogPrint.logicAnomalyToNet, together with the type and id,
        // and then returns null.
        try
        {
            switch (eType)
            {
                case EMapType.NormalLevel:
                    {
                        if (dicNormalMap.ContainsKey(id))
                        {
                            return dicNormalMap[id];
                        }
                        else
                        {
                            return null;
                        }
                    }
                default:
                    {
                        if (dicAlamMap.ContainsKey(id))
                        {
                            return dicAlamMap[id];
                        }
                        else
                        {
                            return null;
                        }
                    }
            }
        }
        catch (Exception ex)
        {
            //策划表也要处理一下
            CAppLogPrint.logicAnomalyToNet(ex, "T_MapGroup表内没有数据:" + eType + "  " + id);
            return null;
        }
    }
    /// <summary>
    /// 多种方式获取章节数据
    /// 主线普通关 关卡ID转换成章节号
    /// 精英关是明星关的ID
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public Table_MapGroup GetTableDataByLevelId(int levelId)
    {
        bool isAlam = GlobalUI.CheckIsAlamLevel(levelId);
        Table_MapGroup tmpMapData = null;

        if (isAlam)
        {
           
            // Alam rows are looked up directly by the level id.
            tmpMapData = TableInit.MapGroup.GetTableDataById(EMapType.AlamLevel, levelId);

        }
        else
        {
            // Normal chapters are keyed by chapter number, so the level id is turned into its chapter.
            tmpMapData = TableInit.MapGroup.GetTableDataById(EMapType.NormalLevel, TableInit.LevelData.GetChapterByLevelId(levelId));
        }
        return tmpMapData;
    }
}
