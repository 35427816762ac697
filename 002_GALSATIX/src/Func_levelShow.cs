/// <summary>
/// Func table levelShow column.
/// </summary>
public enum Func_levelShow
{
    False = 0,
    True = 1,
}
