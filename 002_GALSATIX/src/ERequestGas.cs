/// <summary>
/// A friend's gas state, as the server sends it (eGasStatus) and as the gas request type.
/// </summary>
public enum ERequestGas
{
    None = 0,
    Help,
    CanLingQu,
    HaveLingQu,
}
