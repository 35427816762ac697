/*
 * Holds one constant-parameter row with a type code and separate integer, float and string value
 * slots.
 */
using UnityEngine;

public class TableConstantData : Table_DataBase
{        
    public int                      _iId                        { get; set; }           //表ID        
    public int                      _iDataType                  { get; set; }						//参数类型
    public int                      _iIntValue                  { get; set; }						//整数参数值
    public float                    _fFloatValue                { get; set; }						//浮点参数值
    public string                   _strValue                   { get; set; }						//字符串参数值
}
