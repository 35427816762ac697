/// <summary>
/// Level of detail of a car part mesh.
/// </summary>
public enum eGameCarLOD
{
    LOD0,
    LOD1,
}
