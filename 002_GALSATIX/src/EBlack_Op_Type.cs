/// <summary>
/// Blacklist operation.
/// </summary>
public enum EBlack_Op_Type
{
    Op_Add,
    Op_Del,
}
