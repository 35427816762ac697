/*
 * Holds one self-built part row: model, slot, the UV texture source and name, PR points, name key,
 * icons, and attribute data given both as a range per attribute type and as a single type and
 * value pair with a cap.
 */
using System.Collections.Generic;

public class TableFacadeEquipmentData : Table_DataBase
{
    public int                                          _iId { get; set; }                                                          //Key_Id
    public string                                       _strModel { get; set; }                                                     //模型资源名称
    public EEquipFacade_Slot                            _Slot { get; set; }                                                         //自建部件类型
    public int                                          _iUVTexLoadType { get; set; }                                               //改造件UV的贴图信息的资源读取类型  0-图; 1-UV
    public string                                       _strUVTexName { get; set; }                                                 //改造件UV的贴图信息的资源名称

    /// <summary>
    /// This field, _newPref and the attribute members below are plain fields, so
    /// Table_DataBase.ToString lists them in its field section, not the property section.
    /// </summary>
    public int                                          _iPrefPoint;                                                                //Pr 点
    public int                                          _newPref;                                            //新的配件的Pref点
    public string _strNameKey { get; set; }
    public string _strIconID { get; set; }                      //图标ID
    public string _strEquipIconID { get; set; }					//装备图片

    /// <summary>
    /// Created empty for each instance and keyed by attribute type, so each attribute type has at
    /// most one entry.
    /// </summary>
    public Dictionary<ECarAttributeType,float>          _dicMainAttr = new Dictionary<ECarAttributeType,float>();                   //自建部件属性范围
    public float                                        _fAttrMax;                                                                 //自建部件属性上限
    /// <summary>
    /// A default-constructed pair holds the enum's default key and 0, so it carries no real
    /// attribute until it is assigned.
    /// </summary>
    public KeyValuePair<ECarAttributeType, float>       _newAttrPair = new KeyValuePair<ECarAttributeType, float>();		        //自建部件属性范围
}
