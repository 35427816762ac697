/// <summary>
/// Marks of the guide's operation tips (Table_Guide iExtraMark) that UINoticeMsg shows.
/// </summary>
public enum EClientData
{
    TipsMark_Rotation = 1,
    TipsMark_DanQiShiFang,
    TipsMark_Drifing,
}
