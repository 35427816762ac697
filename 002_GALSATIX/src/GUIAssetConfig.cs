/// <summary>
/// Data record for one GUI asset: IDs, name, load path, asset type, loading text and pool count and
/// priority settings.
/// </summary>
public class GUIAssetConfig
{
    public string AssetID;
    public string Name;
    public string Path;
    public bool IsDefault;
    public bool DontDestory;
    public string LoadingContent;
    public LoadedAssetType AssetType;
    public bool IsAddToPool;
    public int AddPoolCount;
    public int AddPoolPriority;
    public bool IsMemoryGameObject;
}
