using System.Collections.Generic;

/// <summary>
/// 材料制作前事件参数
/// </summary>
public class MarkItemBeforParam : EventManager.EventParamInterface
{
    /// <summary>
    /// 材料配方表格ID
    /// </summary>
    public int iRecipeTableid;

    /// <summary>
    /// 是否使用蓝钻 0不 1使用
    /// </summary>
    public int iType;

    /// <summary>
    /// 制作的装备ID
    /// </summary>
    public ulong ulMakeItem;
}

/// <summary>
/// 材料制作后事件参数
/// </summary>
public class MarkItemParam : EventManager.EventParamInterface
{
    /// <summary>
    /// 材料配方表格ID
    /// </summary>
    public int iRecipeTableid;

    /// <summary>
    /// 是否使用蓝钻 0不 1使用
    /// </summary>
    public int iType;

    /// <summary>
    /// 错误码
    /// </summary>
    public EErrorCode iRetCode;

    /// <summary>
    /// 制作的装备ID
    /// </summary>
    public ulong ulMakeItem;

    /// <summary>
    /// 增加的属性
    /// </summary>
    public Dictionary<ECarAttributeType, float> _ChangeValue = new Dictionary<ECarAttributeType, float>();

    /// <summary>
    /// 加经验
    /// </summary>
    public int _iAddExp;

    /// <summary>
    /// 消耗的游戏币
    /// </summary>
    public int _iConsumeGameCoin;

    /// <summary>
    /// 坦克属性
    /// </summary>
    public CarAttriInfo carMainInfo = new CarAttriInfo();

    /// <summary>
    /// 是否暴击
    /// </summary>
    public bool _IsCrit;

    /// <summary>
    /// 要改变的颜色值
    /// </summary>
    public List<CarSecondProperty> listDecuChangeValue = new List<CarSecondProperty>();

    /// <summary>
    /// 当前预览的装备（包含颜色属性）
    /// </summary>
    public GameItem perviewGameItem;

    /// <summary>
    /// 使用的礼券数量
    /// </summary>
    public int iUseAmount = 0;
}

/// <summary>
/// 车库界面操作后事件参数
/// </summary>
public class CarFacadeOperateParam: EventManager.EventParamInterface
{
    /// <summary>
    /// 操作类型：1：换装；2：换模型；3：模块安装；4：模块卸载
    /// </summary>
    public int iOperationType;

    /// <summary>
    /// 操作类型：1外观模型部位2内饰模型部位，3尾焰模型部位，
    /// 4官衔模型部位，5边框，6称号，7装饰，8皮肤
    /// </summary>
    public int iType;

    /// <summary>
    /// 载具模型GUID
    /// </summary>
    public ulong ulOperateCarId;

    /// <summary>
    /// 部位中的具体哪个对象操作
    /// </summary>
    public int iIndex;

    /// <summary>
    /// 返回值(EErrorCode)
    /// </summary>
    public EErrorCode eRet;

    /// <summary>
    /// 位置ID列表
    /// </summary>
    public List<int> listAdjustResult;

    /// <summary>
    /// 是否保存位置
    /// </summary>
    public bool isSave;
}
