/// <summary>
/// Type of a sign-in table row.
/// </summary>
public enum ePolicyType
{
    Sign = 1,
}
