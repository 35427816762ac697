/*
 * Holds one asset's name, local relative path, type, loading text and cache flag.
 */
using UnityEngine;

public class LoadingAssetConfig
{
    public string AssetName; //资源名称
    public string AssetPath; //本地相对路径
    public LoadedAssetType AssetType;
    public string LoadingContent;
    public bool isCache;
}
