/// <summary>
/// 车辆控制基类
/// </summary>
public abstract class BaseCarControl
{
    public BaseCarControl(Character character)
    {
        _ObjCharacterRef = character;
        _renderCar = new RenderCar(_ObjCharacterRef);
    }

    /// <summary>
    /// 原始对象
    /// </summary>
    public Character _ObjCharacterRef
    {
        get;
        private set;
    }

    /// <summary>
    /// 渲染车
    /// </summary>
    public RenderCar _renderCar
    {
        get;
        private set;
    }
}
