using System.Runtime.InteropServices;

/// <summary>
/// One player attribute: its index (EPlayerAttributeIndex or an array index), the array it
/// belongs to, and its value. The value is one slot read as the type the index implies; text
/// values go in m_strValue.
/// </summary>
public struct stAttrStruct
{
    /// <summary>
    /// The numeric value of an attribute; every field shares the same bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct stRealValue
    {
        [FieldOffset(0)] public int _ival;
        [FieldOffset(0)] public uint _uval;
        [FieldOffset(0)] public ulong _uLval;
        [FieldOffset(0)] public float _fval;
    }

    public long m_attrIdx;
    public int m_attrType;
    public stRealValue m_RealValue;
    public string m_strValue;
}
