/// <summary>
/// What a time buff scales; the number is the key in the constant table's maps.
/// </summary>
public enum TimeBuffEffectTarget
{
    ContainerOpen = 1,
    ShouChongEffect1 = 2,
}
