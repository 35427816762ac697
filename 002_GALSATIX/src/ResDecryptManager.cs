/*
 * Turns an asset path into a path relative to GameResData whose file name is replaced by
 * Utils.GetMd5Str of that relative path, with the extension returned separately.
 */
using UnityEngine;
public class ResDecryptManager : MonoBehaviour
{
    public static string ReplacedDirName = "GameResData/";
    public static string AssetOldDirName = "Assets/GameResData/";

    public static string GetMD5PathFromAssetPath(string oldPath, out string extension)
    {
        string tempName = oldPath.Replace(AssetOldDirName, string.Empty);
        tempName = FileUtils.SplitFileInfo(tempName, out extension);
        string fileName = RegexUtils.GetSimpleFileName(oldPath);
        string md5FileName = Utils.GetMd5Str(tempName);
        return tempName.Replace(fileName, md5FileName);
    }
}
