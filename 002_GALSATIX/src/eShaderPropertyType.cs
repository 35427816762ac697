/// <summary>
/// Type of a shader property; parsed by name from the shader config text.
/// </summary>
public enum eShaderPropertyType
{
    Color,
    Vector4,
    Float,
    Int,
    Matrix4x4,
}
