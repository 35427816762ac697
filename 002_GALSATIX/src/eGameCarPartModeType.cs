/// <summary>
/// How a car is built: garage prefab, combined mesh for the race, or garage mode; MaxValue marks none.
/// </summary>
public enum eGameCarPartModeType
{
    PrefabMode,
    CombineMode,
    GarageMode,
    MaxValue,
}
