/*
 * Registers game logic objects in a singleton registry keyed first by logic type and then by name.
 * Each GameLogic registers itself from its constructor, so creating one is enough.
 * BaseGameLogic<T> adds a payload of any type. GetGameLogic looks up an entry by the same type and
 * name, and Init triggers LoadAllLogic for each logic family.
 */
using System.Collections.Generic;

//游戏逻辑基类
public class GameLogic
{
    protected EGameLogicType _eLogictype;
    /*
     * 只用于标识自己为哪一个系统使用
     */
    protected string _strLogicName;
   
    public GameLogic(EGameLogicType type, string name)
    {
        LogicType = type;
        LogicName = name;

        // The result is ignored, so an object whose name is rejected or already used still exists
        // but cannot be found through GetGameLogic.
        Singleton<GameLogicManager>.Instance.AddGameLogic(this);
    }

    public EGameLogicType LogicType
    {
        get { return _eLogictype; }
        set { _eLogictype = value; }
    }

    public string LogicName
    {
        get { return _strLogicName; }
        set { _strLogicName = value; }
    }
};

class BaseGameLogic<T> : GameLogic
{
    protected T m_logic;
    public BaseGameLogic(EGameLogicType type, string name, T logic) : base(type, name)
    {
        m_logic = logic;
    }
    ~BaseGameLogic() { }
    public T Logic
    {
        get { return m_logic; }
        set { m_logic = value; }
    }
};


//游戏逻辑管理器 负责管理所有可注册的游戏逻辑
public class GameLogicManager : Singleton<GameLogicManager> {

    /// <summary>
    /// Only enum values whose integers are 0 to 6 are accepted; AddGameLogic and GetGameLogic
    /// reject any other value.
    /// </summary>
    private const int LogicTypeCount = 7;

    private Dictionary<string, GameLogic>[] m_DicLogics;
    
   

    public GameLogicManager()
    {
        // There is one dictionary per type, so the same name can be used under different types.
        m_DicLogics = new Dictionary<string, GameLogic>[LogicTypeCount];
        for (int i = 0; i < LogicTypeCount; i++)
        {
            m_DicLogics[i] = new Dictionary<string, GameLogic>();
        }

       
    }

    public bool Init()
    {
        return LoadAllGameLogic();
    }

    public bool AddGameLogic(GameLogic logic)
    {
        if (logic == null || logic.LogicName.Length == 0)
        {
            return false;
        }
        
        EGameLogicType type = logic.LogicType;

        if ((int)type < 0 || (int)type >= LogicTypeCount)
        {
            return false;
        } 

        // A duplicate name under the same type keeps the first registration and returns false.
        if (m_DicLogics[(int)type].ContainsKey(logic.LogicName))
        {
            return false;
        }

        m_DicLogics[(int)type].Add(logic.LogicName, logic);
        return true;
    }

    public bool RemoveGameLogic(GameLogic logic)
    {
        return true;
    }

    public GameLogic GetGameLogic(EGameLogicType type,string name)
    {
        if ((int)type < 0 || (int)type >= LogicTypeCount)
        {
            return null;
        } 

        if (m_DicLogics[(int)type].ContainsKey(name))
        {
            GameLogic logic = null;
            m_DicLogics[(int)type].TryGetValue(name,out logic);
            return logic;
        }

        return null;
    }
    

    private bool LoadAllGameLogic()
    {
        // The families are loaded in this fixed order, and Init reports success without regard to
        // their outcome.
        BaseLogic_ItemUse.LoadAllLogic();
        BaseLogic_ItemForge.LoadAllLogic();
        BaseLogic_ItemBuilder.LoadAllLogic();
        BaseLogic_Level.LoadAllLogic();
        BaseLogic_Achievement.LoadAllLogic();
        BaseLogic_Task.LoadAllLogic();
        return true;
        
    }
}
