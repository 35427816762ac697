/*
 * Holds car configuration rows. TableCarData gathers one car's models, sounds, base attributes,
 * nitro gauge art and tuning, camera paths, placement transforms and the cosmetic pools it draws
 * from. TableCarFirmData describes a manufacturer, and Table_CarParams holds a set of handling
 * parameters. TableCarData's three Random methods read only the pools filled in at load time and
 * sample them through Utils.Random. They do not change any state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class TableCarData : Table_DataBase
{
    //Garage
    public int _iCarTableId { get; set; }							//车数据表ID，关联客户端车模型ID
    public string _strHOMName { get; set; }							//车的低模孔名称，主界面展示的模型
    public string _strEngineSound { get; set; }						//汽车引擎声音
    public string _strLowMoldName { get; set; }						//车的低模模型名称
    

    public ECarCountry_Type _eCarCountry { get; set; }				//国家
    public ECarSort_Brand _eCarBrand { get; set; }					//品牌
    public ECarSort_Models _eCarModels { get; set; }				//分类
    public int _iDurabilityMaxValue { get; set; }					//耐久度最大值

    /// <summary>
    /// Base attribute values keyed by attribute type; starts empty for each instance.
    /// </summary>
    public Dictionary<ECarAttributeType, float> _dicbaseArrti = new Dictionary<ECarAttributeType, float>();

    /// <summary>
    /// These tuning values are plain fields, so Table_DataBase.ToString prints them in its field
    /// section.
    /// </summary>
    public int _iMaxRPM;
    public int _iInitializeSoundRPM;
    public float _fShiftTime;
    public int _iDebirsId;
    public int _iNeedDebirsCount;
    public string _sFxCarCrash;

    public int _iOrder;
    public int _iPrefPoint;
    public List<stCarOpenEquip>           _listPropertyEquipSlot = new List<stCarOpenEquip>();

    public int showPR;

    //气槽美术资源
    public string sGasBackGroundPic;	//底图
    public string sGasPointerPic;		//指针
    public string sGasFillerPic;		//填充部分
    /// <summary>
    /// The normal and perfect fill zones are each given as a start value and an end value on the
    /// gauge.
    /// </summary>
    public float iGasFillNormalStart;	//正常充填区域起始
    public float iGasFillNormalEnd;		//正常充填区域结束
    public float iGasFillPerfectStart;	//极品区域起始
    public float iGasFillPerfectEnd;	//极品区域结束
    public float fMoveSpeed;	//指针上升速度
    public float fBackSpeed;	//指针回退速度
    public float fUseN2OTime;			//1氧化氮持续时间 
    public int iCarGroupNo; //车编组
    public float MaxN2O;//氮气槽
    public float addNitro_Drift;    //每次漂移增加的氮气
    public float addNitro_Fly;     //每次飞跃增加的氮气

    //---------------CameraPath-------------
    public Vector3 _vCamPathPosInHall = Vector3.zero;				//汽车在大厅的位置 
    public Vector3 _vCamPathPosInDecal = Vector3.zero;	            //汽车具体表现数据的介绍界面位置 
    public Vector3 _vCamPathPosInComponent = Vector3.zero;			//汽车升级界面位置
    public string _sCameraPathCtrlNameInHall { get; set; }			//汽车在大厅展示时，使用的CameraPath控制器以及飞行路线 
    public string _sCameraPathCtrlNameInDecal { get; set; }			//汽车具体表现数据的介绍界面使用的CameraPath控制器以及飞行路线 
    public string _sCameraPathCtrlNameInComponent { get; set; }		//汽车升级界面使用的CameraPath控制器以及飞行路线 

    public string _sDecalPrefabName { get; set; }					//汽车的贴花预制体名称
    public Vector3 _vGarageInitPosition = Vector3.zero;				//初始化车模型在车库的位置
    public Vector3 _vGarageInitEularAngle = Vector3.zero;			//初始化车模型车库的角度
    public Vector3 _vMap3DInitEularAngle = Vector3.zero;			//初始化3D地图中模型的角度
    public Vector3 _vMap3DInitPosition = Vector3.zero;				//初始化3D地图中模型的位置
    /// <summary>
    /// Defaults to Vector3.one rather than zero, so an unset scale leaves the model at normal size
    /// instead of collapsing it.
    /// </summary>
    public Vector3 _vMap3DInitScale = Vector3.one;					//初始化3D地图中模型的缩放
    public Vector3 _vWheelScale { get; set; }						//汽车的轮胎缩放

    /// <summary>
    /// One list of facade choices per slot; RandomCarFacade picks one id from each list.
    /// </summary>
    public Dictionary<EEquipFacade_Slot, List<FacadeWeapon>> _CarFacadeCollection = new Dictionary<EEquipFacade_Slot, List<FacadeWeapon>>();
    /// <summary>
    /// One default facade id per slot.
    /// </summary>
    public Dictionary<EEquipFacade_Slot, int> _CarDefaultFacade = new Dictionary<EEquipFacade_Slot, int>();
    /// <summary>
    /// RandomCarTexture reads only the EApplique_CarAll entry of this dictionary.
    /// </summary>
    public Dictionary<EApplique_PosType, List<CApplique>> _CarAppliqueCollection = new Dictionary<EApplique_PosType, List<CApplique>>();		//汽车贴图集合
    /// <summary>
    /// RandomCarColor samples this list.
    /// </summary>
    public List<ColourInfo> _CarColourCollection = new List<ColourInfo>();				//汽车上色集合

    /// <summary>
    /// Returns 0 when no colours are configured. Otherwise it returns the colour table id of the
    /// entry at an index that Utils.Random draws between 0 and Count - 1.
    /// </summary>
    public int RandomCarColor()
    {
        // An empty list has no valid index, so without this early return the indexer below would
        // be given a position the list does not have.
        if( _CarColourCollection.Count < 1 )
        {
            return 0;
        }
        int _iRand = Utils.Random( 0, _CarColourCollection.Count - 1 );
        return _CarColourCollection[_iRand].iColourTableID;
    }

    /// <summary>
    /// Returns 0 when the collection has no EApplique_CarAll key. Otherwise it samples only that
    /// whole-car list and returns the applique id of the chosen entry; every other position is
    /// ignored.
    /// </summary>
    public int RandomCarTexture()
    {
        if( false == _CarAppliqueCollection.ContainsKey( EApplique_PosType.EApplique_CarAll ) )
        {
            return 0;
        }

        List<CApplique> allAppliqueCollection = _CarAppliqueCollection[EApplique_PosType.EApplique_CarAll];
        int _iRand = Utils.Random( 0, allAppliqueCollection.Count - 1 );
        return allAppliqueCollection[_iRand].iApplique;
    }

    /// <summary>
    /// Picks one facade id for each slot in _CarFacadeCollection, so the result has one entry per
    /// slot in dictionary enumeration order. An empty collection gives an empty list.
    /// </summary>
    public List<int> RandomCarFacade()
    {
        List<int> _listFacadeId = new List<int>();
        foreach( KeyValuePair< EEquipFacade_Slot, List< FacadeWeapon > > fcKV in _CarFacadeCollection )
        {
            List<FacadeWeapon> fcCollection = fcKV.Value;
            int _iRand = Utils.Random( 0, fcCollection.Count - 1 );
            _listFacadeId.Add( fcCollection[_iRand].iFacadeId );
        }

        return _listFacadeId;
    }

    public List<int> iN2OCostList = new List<int>();

    public Dictionary<int, float> _dicShiftSpeed = new Dictionary<int, float>();

    /// <summary>
    /// Defaults to true, so the backfire effect stays on unless a row turns it off.
    /// </summary>
    public bool _bBackFireEffect = true;

    //---------------技能---------------
    public List<int>       _listCarSkills = new List<int>();

    //阴影材质
    //动态的照射
    public string _sSimpleSwiftShadowMatName = string.Empty;
    //静态的照射
    public string _sRealTimeSwiftShadowMatName = string.Empty;

    // 初始的车转向参数
    public float steerRatio;
}

/// <summary>
/// Manufacturer row: id, name, description and icon.
/// </summary>
public class TableCarFirmData : Table_DataBase
{
    public int                  _iCarFirmTableId { get; set; }							//车数据表ID
    public string               _strCarFirmName { get; set; }							//车厂名称
    public string               _strCarFirmDes { get; set; }							//车厂描述
    public string               _strCarFirmIcon { get; set; }							//车厂图标
}

/// <summary>
/// Handling parameters, all stored as plain fields, so Table_DataBase.ToString lists them in its
/// field section.
/// </summary>
public class Table_CarParams : Table_DataBase
{
    public int iTableId;
    public string iCarType;

    public float startDriftAngle;
    public float accPerformance;
    public float deaccSteeringRatio;
    public float acceDamping;
    public float steerMinRatio;
    public float wheelSteerRatio;
    public float wheelValue;
    public float steerRatioDrift;
    public float steerAngularVelocity;
    public float driftStartSpeed;
    public float driftEndSpeed;
    public float driftSteerMin;
    public float driftSteerMinTime;
    public float driftAngular;
    public float gravityFractor;
    public float brakeFractor;
    public float landscapsInclination;
    public float verticalInclination;
    public float driftRotationFactor;
}
