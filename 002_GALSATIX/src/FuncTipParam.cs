/*
 * Event payload carrying one EFuncOpen value, given to the constructor.
 */
using static EventManager;


public class FuncTipParam : EventParamInterface
{
    public EFuncOpen funcType;
    public FuncTipParam(EFuncOpen func)
    {
        funcType = func;
    }
}
