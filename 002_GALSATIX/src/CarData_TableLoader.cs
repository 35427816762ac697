/*
 * Builds car records from rows of the car table, reading each field from a fixed column and
 * splitting compound cells on '|' and '-'. Rows whose item entry exists and is open are registered
 * three ways: by table id in m_data, grouped by _iOrder in _dicTableCar, and as the first table id
 * of each new group in _listCarId, which ResolverCar fills in load order. The query methods read
 * these collections to look up cars, pick the first or last car of a group, build a filtered and
 * bucketed car list, and pick a random car near a player's quality. GetCarAttriFloatValue merges
 * base attributes with bonuses from equipment slots and default facade parts. Close empties all
 * three collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Globalization;

/// <summary>
/// 按表格格式进行读取取数据
/// </summary>
public class CarData_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Keyed by car table id. Only rows whose ItemsInfo entry is open are added, so a key here
    /// means the car is open.
    /// </summary>
    private Dictionary<int, TableCarData> m_data = new Dictionary<int, TableCarData>();

    /// <summary>
    /// Keyed by _iOrder. Each list keeps load order, so index 0 is the first car loaded for that
    /// order and the last element is the most recent one.
    /// </summary>
    private Dictionary<int, List<TableCarData>> _dicTableCar = new Dictionary<int, List<TableCarData>>();

    /// <summary>
    /// Holds one table id per _iOrder group, the first car that created the group, in the order the
    /// groups were created.
    /// </summary>
    private List<int> _listCarId = new List<int>();
         
    public override string GetTableName()
    {
        return "T_CarData";
    }

    public override void Close()
    {
        // Clears all three collections, so a reload starts from empty indexes.
        if(m_data != null)
        {
            m_data.Clear();
        }
        if(_dicTableCar != null)
        {
            _dicTableCar.Clear();
        }
        if(_listCarId != null)
        {
            _listCarId.Clear();
        }
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        // pair.Key is the row id and pair.Value holds the cells by column. A malformed compound
        // cell logs an error and returns null, which checkData rejects. Columns 0, 1, 4 and 43 to
        // 46 are not read here.
        TableCarData carData = new TableCarData();
        carData._iCarTableId = pair.Key;
        carData._strHOMName = pair.Value[2].ToString();
        carData._strEngineSound = pair.Value[3].ToString();
        carData._strLowMoldName = pair.Value[5].ToString();
        // Enum cells are parsed with Convert.ToInt32, so a non-numeric or empty cell throws here
        // instead of defaulting.
        carData._eCarCountry = (ECarCountry_Type)Convert.ToInt32(pair.Value[6].ToString());
        carData._eCarBrand = (ECarSort_Brand)Convert.ToInt32(pair.Value[7].ToString());
        carData._eCarModels = (ECarSort_Models)Convert.ToInt32(pair.Value[8].ToString());
        carData._iDurabilityMaxValue = int.Parse(pair.Value[9].ToString());

        // Columns 10 to 19 each hold "type|value", for example "3|1.5" maps attribute 3 to 1.5.
        // The value is parsed with the invariant culture so a '.' decimal reads the same in every
        // locale. Two columns that name the same type make Dictionary.Add throw.
        for (int iAttriNum = 0; iAttriNum < 10; iAttriNum++)
        {
            string[] strArr = pair.Value[10 + iAttriNum].ToString().SplitByChar('|');
            //strArr数组第几个参数代表对应的数据内容 
            carData._dicbaseArrti.Add((ECarAttributeType)Convert.ToInt32(strArr[0]), Convert.ToSingle(strArr[1], CultureInfo.InvariantCulture));
        }
        int tmpIndex = 0;
        // Columns 20 to 29 give ten equipment slots as "quality|tableId". A slot whose tableId is
        // 0 is skipped later in GetEquipAddAttri.
        for(int iNum = 0; iNum < 10; iNum++)
        {
            tmpIndex = iNum + 20;
            string equipSlotText = pair.Value[tmpIndex].ToString();
            string[] valueType = equipSlotText.Split('|');
            stCarOpenEquip info;
            info = new stCarOpenEquip();
            info.qulity = Utils.ToInt32(valueType[0]);
            info.iTableId = Utils.ToInt32(valueType[1]);
            carData._listPropertyEquipSlot.Add(info);
        }

        //Car Colour
        string[] strInfo = pair.Value[30].ToString().SplitByChar('|');
        // Column 30 lists colours as "colourId-economicType-economicValue" joined by '|'. For
        // example "3-1-500|4-2-20" yields two ColourInfo entries, and any entry without exactly
        // three parts drops the whole row.
        int iSubNum = strInfo.Length;
        for(int i = 0; i < iSubNum; i++)
        {
            string[] childInfo = strInfo[i].SplitByChar('-');
            if(childInfo.Length != 3)
            {
                CAppLogPrint.ErrorFormat("Item table---- EXCELFMT_Car_RacingColours not 3 ");
                return null;
            }
            ColourInfo tmpInfo = new ColourInfo();
            tmpInfo.iColourTableID = Utils.ToInt32(childInfo[0]);
            tmpInfo.eEconomicType = (EEconomic_Type)Utils.ToInt32(childInfo[1]);
            tmpInfo.iEconomicValue = Utils.ToInt32(childInfo[2]);
            carData._CarColourCollection.Add(tmpInfo);
        }
        //大厅摄像机路径的控制器名字
        carData._sCameraPathCtrlNameInHall = pair.Value[31].ToString();
        //大厅摄像机初始化位置
        carData._vCamPathPosInHall = Utils.StringToVector3(pair.Value[32].ToString(), '|');
        //贴花摄像机路径的控制器名字
        carData._sCameraPathCtrlNameInDecal = pair.Value[33].ToString();
        //贴花摄像机初始化位置
        carData._vCamPathPosInDecal = Utils.StringToVector3(pair.Value[34].ToString(), '|');
        //组件摄像机路径的控制器名字
        carData._sCameraPathCtrlNameInComponent = pair.Value[35].ToString();
        //组件贴图摄像机初始化位置
        carData._vCamPathPosInComponent = Utils.StringToVector3(pair.Value[36].ToString(), '|');
        //车库场景内的初始化位置
        carData._vGarageInitPosition = Utils.StringToVector3(pair.Value[37].ToString(), '|');
        //车库场景内的初始化欧拉角
        carData._vGarageInitEularAngle = Utils.StringToVector3(pair.Value[38].ToString(), '|');
        //大厅摄像机初始化位置
        carData._vMap3DInitPosition = Utils.StringToVector3(pair.Value[39].ToString(), '|');
        //地图摄像机初始化位置
        carData._vMap3DInitEularAngle = Utils.StringToVector3(pair.Value[40].ToString(), '|');
        // Columns 31 to 41 hold camera controller names and Vector3 cells, which are split on '|'
        // by Utils.StringToVector3.
        carData._vMap3DInitScale = Utils.StringToVector3(pair.Value[41].ToString(), '|');

        carData._sDecalPrefabName = pair.Value[42].ToString();
      
        // Column 47 holds applique entries "id-type-value" joined by '|'. The whole list is stored
        // under the single EApplique_CarAll position.
        string appliqueData = pair.Value[47].ToString();
        string[] itemValues = appliqueData.SplitByChar('|');
        if(!Utils.IsArrayNullOrEmpty(itemValues))
        {
            iSubNum = itemValues.Length;
            List<CApplique> tmpAppliqueList = new List<CApplique>();
            for(int i = 0; i < iSubNum; i++)
            {
                //CarApplique Info数据
                string[] AppliqueCarAllInfo = itemValues[i].SplitByChar('-');
                if(AppliqueCarAllInfo.Length != 3)
                {
                    CAppLogPrint.ErrorFormat("Item table---- EXCELFMT_Car_AppliqueCarAll not 3 ");
                    return null;
                }
                CApplique tmpAppliqueInfo = new CApplique();
                tmpAppliqueInfo.iApplique = Utils.ToInt32(AppliqueCarAllInfo[0]);
                tmpAppliqueInfo.eEconomicType = (EEconomic_Type)Utils.ToInt32(AppliqueCarAllInfo[1]);
                tmpAppliqueInfo.iEconomicValue = Utils.ToInt32(AppliqueCarAllInfo[2]);
                tmpAppliqueList.Add(tmpAppliqueInfo);
            }
            carData._CarAppliqueCollection.Add(EApplique_PosType.EApplique_CarAll, tmpAppliqueList);
        }

        //Fecde Info
        tmpIndex = 0;
        // Columns 48 to 52 map to facade slots 0 to 4 through the cast below. An empty cell leaves
        // that slot out of _CarFacadeCollection entirely. The first entry needs a fourth part, the
        // default-equip flag (1 means true), and later entries need exactly three parts.
        for(int i = 0; i < 5; i++)
        {
            tmpIndex = i + 48;
            string FacadeDefaultInfo = pair.Value[tmpIndex].ToString();
            if (string.IsNullOrEmpty(FacadeDefaultInfo))
            {
                continue;
            }
            string[] facadeEntries = FacadeDefaultInfo.SplitByChar('|');
            iSubNum = facadeEntries.Length;
            List<FacadeWeapon> facadeItem = new List<FacadeWeapon>();
           
            for(int j = 0; j < iSubNum; j++)
            {
                string[] childInfo = facadeEntries[j].SplitByChar('-');
                if(j == 0)
                {
                    if (childInfo.Length != 4)
                    {
                        // The message carries the column index, for example 50 for slot 2.
                        CAppLogPrint.ErrorFormat("Item table---- {0} not 4 ",tmpIndex);
                        return null;
                    }
                }
                else
                {
                    if (childInfo.Length != 3)
                    {
                        CAppLogPrint.ErrorFormat("Item table---- {0} not 3 ",tmpIndex);
                        return null;
                    }
                }
               
                FacadeWeapon facTmp = new FacadeWeapon();
                facTmp.iFacadeId = Utils.ToInt32(childInfo[0]);
                facTmp.eEconomicType = (EEconomic_Type)Utils.ToInt32(childInfo[1]);
                facTmp.iEconomicValue = Utils.ToInt32(childInfo[2]);
                if(j == 0)
                { 
                    // Only the first entry of each slot reads its own default flag. The else
                    // branch marks every later entry true, because false stops the other parts
                    // (energy bar, effects) from being set up.
                    facTmp.bIsDefaultEquip = Utils.ToInt32(childInfo[3]) == 1 ? true : false;
                }
                else
                { 
                    //其他默认不显示
                    facTmp.bIsDefaultEquip = true;//将此数据设置为false 后，其余部件将不会初始化(能量条，特效)
                }
                
                facadeItem.Add(facTmp);
            }
            carData._CarFacadeCollection.Add((EEquipFacade_Slot)i, facadeItem);
        }

        //轮毂
        carData._vWheelScale = Utils.StringToVector3(pair.Value[53].ToString(), '|');

        //消费N2O数目
        string[] n2oCostArr = pair.Value[54].ToString().SplitByChar('|');
        // Column 54 must split into exactly three N2O cost values, in cell order.
        if(n2oCostArr.Length != 3)
        {
            CAppLogPrint.ErrorFormat("Item table---- EXCELFMT_Car_N2OCost not 3 ");
            return null;
        }
        for(int i = 0; i < n2oCostArr.Length; i++)
        {
            carData.iN2OCostList.Add(Convert.ToInt32(n2oCostArr[i]));
        }
        // Column 55 lists "gear-speed" pairs joined by '|'. A repeated gear number makes
        // Dictionary.Add throw.
        string[] shiftSpeedArr = pair.Value[55].ToString().SplitByChar('|');
        for(int i = 0; i < shiftSpeedArr.Length; i++)
        {
            string[] childInfo = shiftSpeedArr[i].SplitByChar('-');
            if(childInfo.Length != 2)
            {
                CAppLogPrint.ErrorFormat("Item table---- EXCELFMT_Car_ShiftSpeed not 2 ");
                return null;
            }
            carData._dicShiftSpeed.Add(Convert.ToInt32(childInfo[0]), Convert.ToSingle(childInfo[1], CultureInfo.InvariantCulture));
        }
        // These three cells use Convert, so an empty cell throws. The Utils.ToInt32 and
        // Utils.ToFloat cells that follow are read with that helper instead.
        carData._iMaxRPM = Convert.ToInt32(pair.Value[56].ToString());
        carData._iInitializeSoundRPM = Convert.ToInt32(pair.Value[57].ToString());
        carData._fShiftTime = Convert.ToSingle(pair.Value[58].ToString(), CultureInfo.InvariantCulture);

        carData._iDebirsId = Utils.ToInt32(pair.Value[59].ToString());
        carData._iNeedDebirsCount = Utils.ToInt32(pair.Value[60].ToString());
        carData._sFxCarCrash = pair.Value[61].ToString();
        carData._iOrder = Utils.ToInt32(pair.Value[62].ToString());
        // Any value above 0 turns the backfire effect on.
        carData._bBackFireEffect = Utils.ToInt32(pair.Value[63].ToString()) > 0 ? true : false;
      
        tmpIndex = 0;
        // Columns 64 to 68 give the default facade id for slots 0 to 4. Every cell must be
        // numeric, because Convert.ToInt32 throws FormatException on an empty string.
        for(int i = 0; i < 5; i++)
        {
            tmpIndex = i + 64;
            string FacadeDefaultInfo = pair.Value[tmpIndex].ToString();
            carData._CarDefaultFacade.Add((EEquipFacade_Slot)i, Convert.ToInt32(FacadeDefaultInfo));
        }
        carData._iPrefPoint = Utils.ToInt32(pair.Value[69].ToString());
        carData._listCarSkills = ExtendString.SplitToIntList(pair.Value[70].ToString(), '|');
        carData.showPR = Utils.ToInt32(pair.Value[71].ToString()); 
        carData._sSimpleSwiftShadowMatName = pair.Value[72].ToString();       
        carData._sRealTimeSwiftShadowMatName = pair.Value[73].ToString();

        //GasData
        carData.sGasBackGroundPic = pair.Value[74].ToString();
        carData.sGasPointerPic = pair.Value[75].ToString();
        carData.sGasFillerPic = pair.Value[76].ToString();

        carData.iGasFillNormalStart = Utils.ToFloat(pair.Value[77].ToString());
        carData.iGasFillNormalEnd = Utils.ToFloat(pair.Value[78].ToString());
        carData.iGasFillPerfectStart = Utils.ToFloat(pair.Value[79].ToString());
        carData.iGasFillPerfectEnd = Utils.ToFloat(pair.Value[80].ToString());

        carData.fMoveSpeed = Utils.ToFloat(pair.Value[81].ToString());
        carData.fBackSpeed = Utils.ToFloat(pair.Value[82].ToString());

        carData.fUseN2OTime = Utils.ToFloat(pair.Value[83].ToString());

        carData.iCarGroupNo = Utils.ToInt32(pair.Value[84].ToString());

        // The car is registered and grouped only when its item entry is present and open.
        // Otherwise the parsed row is still returned, but the lookups in this class cannot find
        // it. A repeated table id makes m_data.Add throw.
        ItemBaseData itemData = TableInit.ItemsInfo[carData._iCarTableId];
        if (itemData != null)
        {
            if (itemData._bOpen)
            {
                ResolverCar(carData);

                m_data.Add(carData._iCarTableId, carData);
            }
        }
        // Columns 85 to 88 are optional and are read only when the row has at least 89 cells.
        // carData is a reference type, since checkData casts it with 'as', so these values also
        // reach the instance already stored in m_data.
        if(pair.Value.Count > 88)
        {
            carData.MaxN2O = Utils.ToFloat(pair.Value[85].ToString());
            carData.addNitro_Drift = Utils.ToFloat(pair.Value[86].ToString());
            carData.addNitro_Fly = Utils.ToFloat(pair.Value[87].ToString());
            carData.steerRatio = Utils.ToFloat(pair.Value[88].ToString());
        }
        return carData;
    }

    protected override bool checkData(object tmpobj)
    {
        // A null here comes from a row that failed to parse.
        TableCarData checkData = tmpobj as TableCarData;
        if (checkData == null)
            return false;
        return true;
    }

    public TableCarData this[int id]
    {
        get
        {
            // An id that is not registered raises KeyNotFoundException. The catch logs the id and
            // returns null.
            try
            {
                return m_data[id];
            }
            catch (Exception)
            {
                CAppLogPrint.ErrorFormat("T_CarData 表数据不存在：{0}", id);
                return null;
            }
        }
    }

    public bool CheckCarOpenById(int tableId)
    {
        // True only for cars that ResolverCar registered, meaning rows whose item entry is open.
        if (!m_data.ContainsKey(tableId))
        {
            return false;
        }
        return true;
    }

    public int GetOriCarIdByIndex(int index)
    {
        // An index at or past the group count returns 0 instead of an id.
        if(index >= _listCarId.Count)
        {
            return 0;
        }
        return _listCarId[index];
    }
     
    public int GetCarIdByIndex(int carId)
    {
        // The argument is used as a group key (_iOrder), not a table id. The method returns the
        // first loaded car of that group, or 0 when the group is missing or empty.
        if(_dicTableCar.ContainsKey(carId))
        {
            if(_dicTableCar[carId].Count < 1)
            {
                return 0;
            }
            return _dicTableCar[carId][0]._iCarTableId;
        }             
        return 0;
    }

    public TableCarData GetMinCarIdByTableId(int iTableId)
    {
        // Unlike the class indexer, this direct m_data lookup throws for an unregistered id. The
        // result is the first car loaded into the car's _iOrder group.
        TableCarData data = m_data[iTableId];
        int tmpId = data._iOrder;
        if(_dicTableCar.ContainsKey(tmpId))
        {
            List<TableCarData> dataList = _dicTableCar[tmpId];
            if(dataList.Count < 1)
            {
                return null;
            }
            return dataList[0];            
        }
        return null;
    }

    public TableCarData GetCarIdByTableId(int iTableId)
    {
        // Same lookup as GetMinCarIdByTableId, but it returns the last car loaded into the group.
        TableCarData data = m_data[iTableId];
        int tmpId = data._iOrder;
        if (_dicTableCar.ContainsKey(tmpId))
        {
            List<TableCarData> dataList = _dicTableCar[tmpId];
            if (dataList.Count < 1)
            {
                return null;
            }
            return dataList[dataList.Count - 1];
        }
        return null;
    }

    public int GetCarCount()
    {
        // Counts _iOrder groups, not individual cars.
        return _dicTableCar.Count;
    }

    public int GetTableIdByTableIdAndQulity(int iTableId, int qulity)
    {
        // Keeps the last three digits and rebuilds the id around the quality digit. For example,
        // iTableId 123456 with qulity 2 gives 456, then 100000 + 20000 + 456 = 120456.
        int tmpId = iTableId % 1000;
        return 100000 + qulity * 10000 + tmpId;
    }

    public List<int> GetCarListByLimit(Dictionary<int,int> dicLimit)
    {
        // Takes the first car of each group that passes CheckCarLevelLimit and puts it in one
        // bucket: owned and hung up, other owned, combinable or holding material, or the rest.
        // Each bucket is sorted and appended in that order. An owned car that
        // TryGetPlayerByTableId cannot return goes into no bucket.
        List<int> tmpList = new List<int>();
        List<int> haveList = new List<int>();
        List<int> onLineList = new List<int>();
        List<int> combList = new List<int>();
        List<int> otherList = new List<int>();
        GameBagManagerModel gameBagModel = ModelManager.GetModel<GameBagManagerModel>();
        foreach(List<TableCarData> lData in _dicTableCar.Values)
        {
            if(lData == null || lData.Count <= 0)
            {
                continue;
            }
            bool bCanAdd = CheckCarLevelLimit(lData[0], dicLimit);
            if(bCanAdd)
            {
                if (gameBagModel.CheckPlayerCarByTableId(lData[0]._iCarTableId))
                {
                    CarItem carId;
                    if (gameBagModel.TryGetPlayerByTableId(lData[0]._iCarTableId, out carId))
                    {
                        if (carId._eCarState == ECarState_Type.ECarState_HangUp)
                        {
                            onLineList.Add(lData[0]._iCarTableId);
                        }
                        else
                        {
                            haveList.Add(lData[0]._iCarTableId);
                        }
                    }
                }
                else
                {
                    // CheckCarIsCanComb is evaluated a second time when the first result is not
                    // CanCombCar.
                    if(GlobalUI.CheckCarIsCanComb(lData[0]._iCarTableId) == EPlayerCarStatus.CanCombCar ||
                        GlobalUI.CheckCarIsCanComb(lData[0]._iCarTableId) == EPlayerCarStatus.HasMaterial)
                    {
                        combList.Add(lData[0]._iCarTableId);
                    }
                    else
                    { 
                        otherList.Add(lData[0]._iCarTableId);
                    }
                   
                }
            }
        }
        if(onLineList.Count > 0)
        {
            // Owned cars use the bag model's comparer, combinable cars use its material comparer,
            // and all other cars use SortByOrder.
            onLineList.Sort(gameBagModel.SortHaveCar);
            tmpList.AddRange(onLineList);
        }

        if(haveList.Count > 0)
        {
            haveList.Sort(gameBagModel.SortHaveCar);
            tmpList.AddRange(haveList);
        }
       
        if(combList.Count > 0)
        {
            combList.Sort(gameBagModel.SortHaveMaterial);
            tmpList.AddRange(combList);
        }
        
        if(otherList.Count > 0)
        {
            otherList.Sort(SortByOrder);
            tmpList.AddRange(otherList);
        }
        
        return tmpList;
    }

    /// <summary>
    /// 根据Order排序
    /// </summary>
    /// <param name="index1"></param>
    /// <param name="index2"></param>
    /// <returns></returns>
    public int SortByOrder(int index1, int index2)
    {
        // Both cars are looked up through TableInit.CarDataInfo, not m_data directly.
        TableCarData firstCar = TableInit.CarDataInfo[index1];
        TableCarData secondCar = TableInit.CarDataInfo[index2];
        // Arguments are swapped, so the order is descending. For example, orders 5 and 9 sort as 9
        // then 5.
        return secondCar._iOrder.CompareTo(firstCar._iOrder);
    }

    /// <summary>
    /// 取得随机的玩家的车辆数据
    /// </summary>
    /// <param name="playerCar">当前的车辆</param>
    /// <param name="random">随机因子</param>
    /// <returns></returns>
    public TableCarData GetRandomCar(CarItem playerCar, int random)
    {      
        //车的品质等级，从0开始
        int iCarLevel = (int)playerCar.GetItemBaseData()._Quality + 1;
        // The quality is offset by one and clamped to 1..7, and the bounds below stay within one
        // level of it. For example, quality 2 gives level 3, minimum 2 and maximum 4. Quality 6
        // gives level 7, minimum 6 and maximum 7.
        iCarLevel = Mathf.Clamp(iCarLevel, 1, 7); ;
        //车的最大阈值
        int iMaxLevel = (iCarLevel + 1) < 7 ? (iCarLevel + 1) : 7;
        //车的最小阈值
        int iMinLevel = (iCarLevel - 1) < 1 ? 1 : (iCarLevel - 1);

        // The target level is rolled between iMinLevel and iMaxLevel with Utils.Random.
        int iCalcLevel = Utils.Random(iMinLevel, iMaxLevel);

        bool bSmaller = false;
        // A target at or below the player's level keeps candidates whose _iTire is at least the
        // player's. A higher target keeps candidates whose _iTire is at most the player's.
        if (iCalcLevel <= iCarLevel)
        {
            bSmaller = true;
        }

        ItemBaseData checkData = null;
        List<TableCarData> randomlist = new List<TableCarData>();
        // Only cars in m_data are candidates, so cars that are not open are never chosen.
        foreach (var pair in m_data)
        {
            checkData = TableInit.ItemsInfo[pair.Value._iCarTableId];
            if ((int)checkData._Quality + 1 != iCalcLevel)
                continue;
            if (bSmaller)
            {
                if (checkData._iTire >= playerCar.GetItemBaseData()._iTire)
                {
                    randomlist.Add(pair.Value);
                }
            }
            else
            {
                if (checkData._iTire <= playerCar.GetItemBaseData()._iTire)
                {
                    randomlist.Add(pair.Value);
                }
            }
        }
        // No car when no open car matches; a negative random still gives an index in the list.
        if (randomlist.Count < 1)
        {
            return null;
        }
        // The caller's value offsets the roll. For example, a roll of 1234 plus 7 with five
        // candidates gives 1241 % 5 = 1, which picks the second candidate.
        int seek = Utils.Random(0, 10000) + random;
        int iRandom = Mathf.Abs(seek % randomlist.Count);
        return randomlist[iRandom];
    }

    public Dictionary<int, TableCarData> getAll()
    {
        // Returns the live dictionary, so any change a caller makes alters the loader's own data.
        return m_data;
    }
    //分组的编号
    public List<int> getAllCar_BaseID()
    {
        // Returns the live list of each group's first table id, in group creation order.
        return _listCarId;
    }


    private bool CheckCarLevelLimit(TableCarData data, Dictionary<int, int> dicLimit)
    {
        // A null limit passes every car. Key 2 matches the brand, key 3 the country and key 4 the
        // table id, and other keys are ignored. Every listed key must match.
        if(dicLimit == null)
        {
            return true;
        }
        foreach(KeyValuePair<int, int> pair in dicLimit)
        {
            if(pair.Key == 2 && pair.Value != (int)data._eCarBrand)
            {
                return false;
            }
            if(pair.Key == 3 && pair.Value != (int)data._eCarCountry)
            {
                return false;
            }
            if(pair.Key == 4 && pair.Value != data._iCarTableId)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 整理数据
    /// </summary>
    /// <param name="carData"></param>
    private void ResolverCar(TableCarData carData)
    {
        // Called only for open cars, in load order. The first car with a given _iOrder creates the
        // group and records its table id in _listCarId, and later cars with that order are only
        // appended.
        List<TableCarData> dataList = null;
        int tmpTableId = carData._iCarTableId;
        int tmpId = carData._iOrder;
       
        if (!_dicTableCar.ContainsKey(tmpId))
        {
            dataList = new List<TableCarData>();
            dataList.Add(carData);
            _dicTableCar.Add(tmpId, dataList);
            
            _listCarId.Add(dataList[0]._iCarTableId);
            return;
        }
        dataList = _dicTableCar[tmpId];
        dataList.Add(carData);
    }

    //改装里面的属性 
    public List<int> GetAllPartIDDefault(TableCarData carData)
    {
        // Returns the car's table id, then its first colour id, so the car needs at least one
        // colour entry.
        List<int> tmpList = new List<int>();
        tmpList.Add(carData._iCarTableId);
        tmpList.Add(carData._CarColourCollection[0].iColourTableID);
        return tmpList;
    }
    //得到最后的属性
    public Dictionary<ECarAttributeType, float> GetCarAttriFloatValue(TableCarData carData)
    {
        // The result has only the attribute types in the base table, so bonuses for other types
        // are dropped. ACC subtracts the bonus and every other type adds it. For example, base ACC
        // 5.0 with a bonus of 0.5 gives 4.5, and base 200 with +10 gives 210.
        Dictionary<ECarAttributeType, float> tmpTable = new Dictionary<ECarAttributeType, float>();
        Dictionary<ECarAttributeType, float> equipAttri = GetEquipAddAttri(carData);
        foreach(KeyValuePair<ECarAttributeType, float> pair in carData._dicbaseArrti)
        {
            float fValue = 0;
            float fEquipValue = 0;
            // A type with no bonus leaves fEquipValue at 0.
            equipAttri.TryGetValue(pair.Key, out fEquipValue);
            if(pair.Key == ECarAttributeType.EAttribute_ACC)
            {
                fValue = pair.Value - fEquipValue;
            }
            else
            {
                fValue = pair.Value + fEquipValue;
            } 
            tmpTable.Add(pair.Key, fValue);
        }
        return tmpTable;
    }
    //得到装备增加的属性
    private Dictionary<ECarAttributeType, float> GetEquipAddAttri(TableCarData carData)
    {
        // Sums attribute bonuses by type from two sources: equipment slots with a nonzero table
        // id, and the default facade part for each slot listed in _CarDefaultFacade.
        Dictionary<ECarAttributeType, float> allProAttri = new Dictionary<ECarAttributeType, float>();

        //装备属性
        List<stCarOpenEquip> tmpList = new List<stCarOpenEquip>();
        for (int i = 0; i < carData._listPropertyEquipSlot.Count; i++)
        {
            if (carData._listPropertyEquipSlot[i].iTableId != 0)
            {
                tmpList.Add(carData._listPropertyEquipSlot[i]);
            }
        }

        for (int i = 0; i < tmpList.Count; i++)
        {
            // Every attribute entry of the equipment record is added, so one item can raise
            // several types.
            TableEquipmentData itemdata = TableInit.EquipmentInfo[tmpList[i].iTableId];
            for (int k = 0; k < itemdata._listAttributeInfo.Count; k++)
            {
                //总体属性值  序号  值
                ECarAttributeType eType = itemdata._listAttributeInfo[k]._ePropertyType;                
                if (allProAttri.ContainsKey(eType))
                {
                    allProAttri[eType] += itemdata._listAttributeInfo[k]._fValue;
                }
                else
                {
                    allProAttri.Add(eType, itemdata._listAttributeInfo[k]._fValue);
                }
            }
        }

        //它的默认组件
        foreach (KeyValuePair<EEquipFacade_Slot, int> vItem in carData._CarDefaultFacade)
        {
            //装备属性
            int iFacadePartKey = Singleton<ItemManager>.Instance.GetFacadePartKey(vItem.Key, carData._iCarTableId);
            // The key comes from ItemManager for the slot and car. A null record adds nothing, and
            // each facade part adds its one attribute.
            TableFacadePartData facaddeData = TableInit.FacadePart[iFacadePartKey];
            if(facaddeData != null)
            {
                if (allProAttri.ContainsKey(facaddeData._carAttriInfo.eCarAttri))
                {
                    allProAttri[facaddeData._carAttriInfo.eCarAttri] += facaddeData._carAttriInfo.fValue;
                }
                else
                {
                    allProAttri.Add(facaddeData._carAttriInfo.eCarAttri, facaddeData._carAttriInfo.fValue);
                }
            }
         }

        return allProAttri;
    }
}
