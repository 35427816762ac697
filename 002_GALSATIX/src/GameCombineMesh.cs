/*
 * Builds combined car meshes and packed car textures. GameMeshCombineItem collects the MeshFilters
 * for one LOD level, turns each submesh into a world-space CombineInstance, and merges them into
 * one mesh on a new GameObject with a new material. GameTexturePackerSubItem loads a base texture
 * and its "_Mask" partner for one slot. It then either draws them at the slot's normalized
 * rectangle into the current render target, or copies pixel blocks into caller-supplied packed
 * textures using the slot's UV table. Both classes use the dispose pattern, guarded so cleanup
 * runs once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameMeshCombineItem : System.IDisposable
{
    #region dispose interface implement

    /// <summary>
    /// Guards Dispose so its cleanup runs at most once.
    /// </summary>
    private bool disposedValue = false;

    /// <summary>
    /// Entries that are null or have no sharedMesh are skipped when combining.
    /// </summary>
    public List<MeshFilter> ToCombinedMeshFilters = new List<MeshFilter>();

    /// <summary>
    /// Becomes the combined GameObject's name and is copied into the resulting GameLODItem.
    /// </summary>
    public int LODIndex;

    #endregion

    #region Mrthod

    public GameMeshCombineItem()
    {

    }

    /// <summary>
    /// Yields one instance per submesh, so a mesh with 3 submeshes adds 3 entries.
    /// </summary>
    public List<CombineInstance> PrepareCombineInstances()
    {
        List<CombineInstance> listCombinedMeshInstances = new List<CombineInstance>();

        foreach (var filter in ToCombinedMeshFilters)
        {
            if (null == filter || null == filter.sharedMesh)
            {
                continue;
            }

            int subMeshCount = filter.sharedMesh.subMeshCount;
            for (int j = 0; j < subMeshCount; j++)
            {
                CombineInstance comInst = new CombineInstance();
                // Using localToWorldMatrix bakes each part's world placement into the merged
                // vertices.
                comInst.transform = filter.transform.localToWorldMatrix;
                comInst.subMeshIndex = j;
                comInst.mesh = filter.sharedMesh;

                Mesh tMesh = comInst.mesh;
                // A mesh without a second UV set gets a zero-filled one sized to its vertex count,
                // so every source carries uv2 before combining. This writes to the shared mesh, so
                // every user of that mesh sees the new channel.
                if (tMesh.uv2.Length <= 0)
                {
                    Vector2[] uv2 = new Vector2[tMesh.vertexCount];
                    tMesh.uv2 = uv2;
                }

                listCombinedMeshInstances.Add(comInst);
            }
        }

        return listCombinedMeshInstances;
    }

    public GameLODItem CreateCombinedGameObject()
    {
        GameObject combinedMeshGo = new GameObject(LODIndex.ToString());
        GameLODItem gameLODItem = new GameLODItem();
        gameLODItem.LODIndex = LODIndex;

        MeshFilter meshFilter = Utils.AddComponentIfNotExist<MeshFilter>(combinedMeshGo);
        gameLODItem.TheMeshFliter = meshFilter;

        MeshRenderer meshRender = Utils.AddComponentIfNotExist<MeshRenderer>(combinedMeshGo);
        gameLODItem.TheMeshRender = meshRender;

        // A fresh material is created on every call and flagged as script-created in the result.
        gameLODItem.TheMaterial = new Material(Shader.Find(CarDataConfig.CarBodyShader()));
        gameLODItem.TheMeshRender.material = gameLODItem.TheMaterial;
        gameLODItem.IsMatCreatedByScript = true;

        meshFilter.mesh = new Mesh();
        meshFilter.mesh.Clear();
        List<CombineInstance> combineInstanceList = this.PrepareCombineInstances();
        // mergeSubMeshes is true, so all parts end up in a single submesh drawn with the one
        // material; useMatrices applies the transforms set above.
        meshFilter.mesh.CombineMeshes(combineInstanceList.ToArray(), true, true);
        meshFilter.mesh.RecalculateBounds();

        return gameLODItem;
    }

    #region dispose interface implement

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {

            }

            // The filter list is cleared on both the Dispose and finalizer paths; the mesh and
            // material created earlier are not touched here.
            if (null != ToCombinedMeshFilters)
            {
                ToCombinedMeshFilters.Clear();
            }
            

            disposedValue = true;
        }
    }

    ~GameMeshCombineItem() {
        Dispose(false);
    }

    // 添加此代码以正确实现可处置模式。
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion

    #endregion
}


public class GameTexturePackerSubItem : System.IDisposable
{
    #region Public and Private Member

    public Texture2D BaseTex2D;

    public Texture2D MaskTex2D;

    public Table_CarUVData TabCarUVData;

    private bool disposedValue = false;

    #endregion

    #region Method

    public GameTexturePackerSubItem(int type)
    {
        // The slot type picks this item's UV table once, at construction.
        TabCarUVData = TableInit.CarUV.CarUVDataWithSlotType(type);
    }

    public void LoadTexture(string basePath)
    {
        // An empty path leaves both textures null; otherwise the mask is loaded from basePath with
        // "_Mask" appended.
        BaseTex2D = string.IsNullOrEmpty(basePath) ? null : GameCarPartItem.LoadCarTexure(basePath);
        MaskTex2D = string.IsNullOrEmpty(basePath) ? null : GameCarPartItem.LoadCarTexure(basePath + "_Mask");
    }

    public void DrawTexture(Vector2 packerTexSize, Material rMat, bool isBaseTex)
    {
        Texture2D sourceTex = isBaseTex ? BaseTex2D : MaskTex2D;

        if(null == sourceTex){
            CAppLogPrint.InfoFormat("GameTexturePackerSubItem  DrawTexture 为空 ");
            return;
        }

        try{
            Rect sourceRect = TabCarUVData._renderRect;
            // Normalized rectangle to pixels, e.g. x 0.25 and width 0.5 on a 1024-wide target give
            // x 256 and width 512.
            int x = Mathf.RoundToInt(sourceRect.x * packerTexSize.x);
            int y = Mathf.RoundToInt(sourceRect.y * packerTexSize.y);
            int width = Mathf.RoundToInt(sourceRect.width * packerTexSize.x);
            int height = Mathf.RoundToInt(sourceRect.height * packerTexSize.y);

            // Draws through rMat into whatever render target is active at call time; exceptions
            // are logged, not rethrown.
            Graphics.DrawTexture(new Rect(x, y, width, height), sourceTex, rMat);
        }catch(System.Exception ex){
            CAppLogPrint.logicAnomalyFormatToNet(ex, "Copy Texture data error!");
        }
    }
    public void CopyTextureData(Texture2D baseTex2d, Texture2D maskTex2d, Vector2 packerTexSize)
    {
        try
        {
            // Destination rectangles and source offsets are paired by index, and the loop stops at
            // the shorter list.
            for (int i = 0; i < TabCarUVData._rectDestTexNormalizedList.Count && i < TabCarUVData._vec2SourceTexNormalizedOffsetList.Count; i++)
            {
                Rect destTextureUVRect = TabCarUVData._rectDestTexNormalizedList[i];
                Vector2 srcTextureOffsetCoord = TabCarUVData._vec2SourceTexNormalizedOffsetList[i];

                // E.g. destination rect (0.5, 0, 0.25, 0.25) on a 1024×1024 packer gives offset
                // (512, 0) and size (256, 256).
                Vector2 blitOffset = new Vector2(packerTexSize.x * destTextureUVRect.x, packerTexSize.y * destTextureUVRect.y);
                Vector2 blitSize = new Vector2(packerTexSize.x * destTextureUVRect.width, packerTexSize.y * destTextureUVRect.height);
                // The source offset is scaled by the size of this slot's own texture.
                Texture2D srcTex = null != BaseTex2D ? BaseTex2D : MaskTex2D;
                if (null == srcTex)
                {
                    // With both textures null this ends the whole copy, not just this entry.
                    return;
                }
                Vector2 srcTextureCropSize = new Vector2(srcTex.width * srcTextureOffsetCoord.x, srcTex.height * srcTextureOffsetCoord.y);

                // The same block size, measured in packed-texture pixels, is used for both the
                // read and the write. The mask copy reuses the crop position computed from the
                // base texture when one exists.
                CopyRGBA32(BaseTex2D, srcTextureCropSize, baseTex2d, blitOffset, blitSize);
                CopyRGBA32(MaskTex2D, srcTextureCropSize, maskTex2d, blitOffset, blitSize);
            }
        }
        catch (System.Exception exp)
        {
            CAppLogPrint.logicAnomalyFormatToNet(exp, "Copy Texture data error!");
        }
    }

    public void CopyRGBA32(Texture2D source, Vector2 sourceOffset, Texture2D destination, Vector2 destOffset, Vector2 copySize)
    {
        try
        {
            if (null == source || null == destination)
            {
                return;
            }
            // GetPixels and SetPixels throw if the block leaves either texture or the texture is
            // not readable; the catch below logs this.
            Color[] cols = source.GetPixels((int)sourceOffset.x, (int)sourceOffset.y, (int)copySize.x, (int)copySize.y);
            destination.SetPixels((int)destOffset.x, (int)destOffset.y, (int)copySize.x, (int)copySize.y, cols);
            if (!Utils.IsArrayNullOrEmpty(cols))
            {
                System.Array.Clear(cols, 0, cols.Length);
            }
            cols = null;
            source = null;
        }
        catch (System.Exception exp)
        {
            CAppLogPrint.logicAnomalyFormatToNet(exp, "Copy RGBA data error!");
        }
    }

    #region dispose interface implement

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // Only an explicit Dispose unloads the textures; the finalizer path just drops the
            // references.
            if (disposing)
            {
                Resources.UnloadAsset(this.BaseTex2D);
                Resources.UnloadAsset(this.MaskTex2D);
            }

            this.BaseTex2D = null;
            this.MaskTex2D = null;
            this.TabCarUVData = null;

            disposedValue = true;
        }
    }

    ~GameTexturePackerSubItem()
    {
        Dispose(false);
    }

    // 添加此代码以正确实现可处置模式。
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
    #endregion
}
