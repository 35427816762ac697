/*
 * Shader config row built as a MonoBehaviour rather than a Table_DataBase: id, shader name, config
 * type, property key and data string.
 */
using UnityEngine;

public class Table_ShaderConfigData : MonoBehaviour
{
    #region Property
  	public int _iId{ get; set;}
    public string _strShaderName { get; set; }
    public eShaderConfigType _eShaderConfigType { get; set; }
    public string _strPropertyKey { get; set; }
    public string _strSeriableData { get; set; }
	#endregion

}
