/*
 * Plain data holders. DepenciesDetail pairs an old and a new path with the GameObjects linked to
 * them. MatDetail names a material and lists its PropertyDetail entries. Each PropertyDetail
 * records a texture property's name, texture path, extension, size and format code. MatDetail and
 * PropertyDetail are marked Serializable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


#region 依赖信息的结构体
public class DepenciesDetail
{
    public string oldPath = string.Empty;
    public string newPath = string.Empty;

    public List<GameObject> attachedList = new List<GameObject>();
}
#endregion

#region 材质信息的结构体
[Serializable]
public class MatDetail
{
    public string matName = string.Empty;

    public List<PropertyDetail> propertyList = new List<PropertyDetail>();

    public MatDetail(string _name)
    {
        matName = _name;
    }
}

[Serializable]
public class PropertyDetail
{
    public string propertyName = string.Empty;
   
    public string extension = string.Empty;
    
    public string texPath = string.Empty;

    public int width = 0;

    public int height = 0;

    public int format = -100;

    /// <summary>
    /// The parameter order puts the texture path before the extension, which differs from the order
    /// the fields are declared in.
    /// </summary>
    public PropertyDetail(string pName, string tPath, string ext, int wid, int hgt, int fmt)
    {
        propertyName = pName;
        texPath = tPath;
        extension = ext;
        width = wid;
        height = hgt;
        format = fmt;
    }
}
#endregion
