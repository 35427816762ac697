/// <summary>
/// When a cut scene plays (column 2 of the cinematic table).
/// </summary>
public enum eCutScenesTriggerType
{
    LevelStart = 0,
    LevelEnd = 1,
}
