/// <summary>
/// Dialog variants numbered from 0 with no gaps; Max equals 15, the number of variants.
/// </summary>
public enum EDialog2
{
	Normal = 0,
    DoubleContent,
    BuyCount,
    BuyMoney,
    Download,
    AddFriend,
    LoginNotice,
    Container,
    Normal_nobackbtn,
	NewGuide,
    LoadCar,
    Strengthen,
    Money,
    Comment,
    Normal_withBtnInfo,
    Max
}
