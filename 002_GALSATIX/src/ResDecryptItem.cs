/*
 * Restores textures on this object's renderer at Awake from raw texture bytes stored as TextAssets
 * under Resources. Each material entry in depenceList lists shader property names with a Resources
 * path, size and texture format. TryAddProperty fills that list beforehand, and LoadTexture
 * matches entries to the renderer's shared materials by name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ResDecryptItem : MonoBehaviour
{
    public List<MatDetail> depenceList = new List<MatDetail>();

    /// <summary>
    /// Material entries are matched by name. A property name that is already present has its data
    /// overwritten and an error logged, and a new PropertyDetail is appended for it either way.
    /// </summary>
    public void TryAddProperty(string matName, string pName, string pPath, string ext, int width, int height, int format)
    {
        foreach (var item in depenceList)
        {
            if (item.matName == matName)
            {
                foreach (var pDetail in item.propertyList)
                {
                    if (pName == pDetail.propertyName)
                    {
                        pDetail.texPath = pPath;
                        pDetail.extension = ext;
                        pDetail.width = width;
                        pDetail.height = height;
                        pDetail.format = format;
                        Debug.LogError(name + " More than one property name: " + pName + " for material " + matName);
                    }
                }
                item.propertyList.Add(new PropertyDetail(pName, pPath, ext, width, height, format));
                return;
            }
        }
        MatDetail mName = new MatDetail(matName);
        mName.propertyList.Add(new PropertyDetail(pName, pPath, ext, width, height, format));
        depenceList.Add(mName);
    }

    void Awake()
    {
        LoadTexture();
    }

    public void Clear()
    {
        depenceList.Clear();
    }

    void LoadTexture()
    {
        try
        {
            if (!Utils.IsListNullOrEmpty(depenceList))
            {
                Renderer render = GetComponent<Renderer>();
                // Setting textures on sharedMaterials changes the material assets themselves, so
                // every renderer that uses them sees the new textures.
                foreach (var mat in render.sharedMaterials)
                {
                    foreach (var matDetail in depenceList)
                    {
                        if (matDetail.matName == mat.name)
                        {
                            foreach (PropertyDetail pDetail in matDetail.propertyList)
                            {
                                // Width, height and format must match the stored bytes, including
                                // the mip chain requested by the true argument, for
                                // LoadRawTextureData to accept them.
                                Texture2D tex = new Texture2D(pDetail.width, pDetail.height, (TextureFormat)pDetail.format, true);
                                var fileData = Resources.Load<TextAsset>(pDetail.texPath);
                                tex.LoadRawTextureData(fileData.bytes);
                                tex.Apply();
                                mat.SetTexture(pDetail.propertyName, tex);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.StackTrace);
        }
    }
}
