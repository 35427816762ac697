using UnityEngine;

/// <summary>
/// Asset bundle helpers.
/// </summary>
public static class ABHelp
{
    /// <summary>
    /// The folder that holds the bundles built for a platform.
    /// </summary>
    public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
    {
        switch (platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return "OSX";
            default:
                return "Windows";
        }
    }
}
