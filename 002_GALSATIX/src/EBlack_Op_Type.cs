/// <summary>
/// Blacklist operation.
/// </summary>
public enum EBlack_Op_Type
{
    Op_Add = 1,
    Op_Del,
}
