/// <summary>
/// Buttons that UIBuyView shows (args[1]).
/// </summary>
public enum EShowBtn_Type
{
    Btn_Type_OK,
    Btn_Type_Buy,
    Btn_Type_BuyTen,
    Btn_Type_Activity,
    Btn_Type_Container,
}
