/*
 * Wraps one renderer of a car part at one LOD level, together with the material it draws with, and
 * applies shader, texture, cube map, decal and paint settings to that material. Release drops
 * references and destroys the node the item was found under. Dispose also destroys a material the
 * script created.
 */
using UnityEngine;
using System;

/// <summary>
/// Game LOD item.
/// </summary>
public class GameLODItem : IDisposable
{
    #region attributes
    private string _shaderName = string.Empty;
    public string LODGroupID = string.Empty;
    public string LODID = string.Empty;
    public int LODIndex;
    public float LODEnterDistance;
    public float LODExitDistance;
    public Transform ParentNodeTransform;
    public MeshFilter TheMeshFliter;
    public MeshRenderer TheMeshRender;
    public Material TheMaterial;
    /// <summary>
    /// Set when the material was created with new Material; only such materials are destroyed in
    /// Dispose.
    /// </summary>
    public bool IsMatCreatedByScript;
    public string PropertyKeyName = string.Empty;
    public Texture2D Tex2D;
    public bool KeepInMemory;



    /// <summary>
    /// 替换ShaderName同事，更新material
    /// </summary> 
    public string ShaderName
    {
        get
        {
            return _shaderName;
        }
        set
        {
            _shaderName = value;
            // Without a material, or with an empty name, the name is only stored.
            if (null != TheMaterial && !string.IsNullOrEmpty(_shaderName))
            {
                TheMaterial.shader = Shader.Find(_shaderName);
            }
        }
    }
    #endregion

    #region Functions
    public virtual void Release()
    {
        // A script-created material is kept here so that Dispose can still destroy it.
        if (!IsMatCreatedByScript)
        {
            TheMaterial = null;
        }
        this.TheMeshRender = null;
        if(null != this.ParentNodeTransform)
        {
            // Destroys the whole node the renderers hang under, not only this renderer.
            Utils.SafeDestroyGameObject(this.ParentNodeTransform.gameObject);
        }
        this.Tex2D = null;
    }
    
    // 载入颜色配置数据
    public virtual void DeserializeColorSetting(string colorKey, eGameCarPartModeType modeType)
    {
        // Works through TheMeshRender, which is null for items built from loaded meshes.
        TableInit.ColourConfig.DeserializeCarPaintSetting(this.TheMeshRender, colorKey, modeType);
    }
    
    // set texture
    public virtual void SetTextures(Texture2D baseTex,Texture2D maskTex,Texture2D normalTex)
    {
        if (null != this.TheMaterial)
        {
            // A null argument clears that texture slot on the material.
            this.TheMaterial.SetTexture("_MainTex", baseTex);
            this.TheMaterial.SetTexture("_MasksTex", maskTex);
            this.TheMaterial.SetTexture("_NormapTex",normalTex);
        }
    }

    public virtual void SetCubeMap(string nameInShader, Texture cubeMap)
    {
        if (null != this.TheMaterial)
        {
            this.TheMaterial.SetTexture(nameInShader, cubeMap);
        }
    }

    public virtual void SetDecalTexture(Texture2D decalTex)
    {
        if (null != this.TheMaterial)
        {
            this.TheMaterial.SetTexture("_DecalTex",decalTex);
        }
    }
    #endregion

    #region IDisposable Support
    private bool disposedValue = false; // 要检测冗余调用

    /// <summary>
    /// disposedValue makes repeated calls do nothing. From the finalizer (disposing false), only
    /// references are dropped.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                if (IsMatCreatedByScript)
                {
                    Utils.SafeDestroyGameObject(this.TheMaterial);
                }
            }
            this.ParentNodeTransform = null;
            this.TheMeshFliter = null;
            this.TheMeshRender = null;
            this.TheMaterial = null;
            this.Tex2D = null;
            disposedValue = true;
        }
    }

     ~GameLODItem() {
       // 不要更改此代码。    请在以上 Dispose (bool disposing) 中输入清理代码。
       Dispose(false);
     }

    // 添加此代码以正确实现可处置模式。
    public void Dispose()
    {
        // 不要更改此代码。     请在以上 Dispose(bool disposing) 中输入清理代码。
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
