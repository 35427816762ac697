/// <summary>
/// Switch sent to a car's effect components.
/// </summary>
public enum eCarComponentOperationType
{
    Active,
    Inactive,
}
