/// <summary>
/// Kind of resource a car part loader fetches.
/// </summary>
public enum eGameCarLoaderType
{
    Common,
    ConfigTxt,
    Mesh,
    Texture2d,
    CubeMap,
}
