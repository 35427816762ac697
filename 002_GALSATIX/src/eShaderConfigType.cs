/// <summary>
/// Kind of a shader config row (Table_ShaderConfigData).
/// </summary>
public enum eShaderConfigType
{
}
