/*
 * Plain class for one shader property: id, shader name, property key and data string.
 */
using UnityEngine;

public class Table_ShaderProperties 
{
    public Table_ShaderProperties() {}
    
    #region Property
    public int _iId { get; set; }
  	public string _strShaderName { get; set; }
	public string _strPropertyKey { get; set; }
	public string _strSeriableData { get; set; }
	#endregion
}
