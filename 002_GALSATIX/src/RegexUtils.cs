/*
 * String helpers built on Regex for node paths separated by '/' and for file paths. They recognise
 * names ending in _LOD plus digits, pull out the LOD number and the parent path, and strip
 * prefixes, suffixes and extensions. Each method works on its own, except that GetLODSubNodeName
 * builds on GetLODParentNodeName.
 */
using System;
using System.Text.RegularExpressions;

public static class RegexUtils
{
    public static bool IsMatchLODName(string name)
    {
        return Regex.IsMatch(name, @"[\s\S]*?(_LOD)\d{1,}$");
    }

    public static int GetLODIndex(string name)
    {
        // Removes the text through every _LOD so that only the digits are left to parse: Body_LOD2
        // gives 2, and a non-LOD name gives -1.
        return IsMatchLODName(name) ? ((int.Parse(Regex.Replace(name, @"[\s\S]*?(_LOD)", string.Empty)))) : (-1);
    }

    public static string GetLODParentNodeName(string name)
    {
        // Drops the last '/segment_LODn' part: Car/Body/Body_LOD0 gives Car/Body. If there is no
        // '/' before that segment, the name comes back unchanged.
        return IsMatchLODName(name) ? (Regex.Replace(name, "(/)[A-Za-z0-9\\_]+(_LOD)\\d{1,}$", string.Empty)) : (string.Empty);
    }

    public static string GetLODSubNodeName(string name)
    {
        return name.Replace(GetLODParentNodeName(name) + FileUtils.DirectorySeparatorString, string.Empty);
    }

    public static string GetPublicCarWheelGroupName(string name)
    {
        // Removes each B_L/, B_R/, F_L/ or F_R/ level, then the trailing LOD segment:
        // Wheels/F_L/Wheel_LOD0 gives Wheels.
        return Regex.Replace(Regex.Replace(name, "[BF](_)[LR](/)", string.Empty), @"(/)[A-Za-z0-9\_]+(_LOD)\d{1,}$", string.Empty);
    }

    public static bool IsEmptyNode(string name)
    {
        return Regex.IsMatch(name, @"[\s\S]*?(_)\d{1,}$");
    }

    public static bool IsWheelParentNode(string name)
    {
        return Regex.IsMatch(name, @"[\s\S]*?(Car_Wheel_)\d{1,}$");
    }

    public static string ReplaceErrorSuffix(string name)
    {
        return Regex.Replace(name, @"( )\d{1,}$", string.Empty);
    }

    public static bool CheckLetterNumChinese(string name)
    {
        // Accepts only a nonempty run of ASCII letters, digits, CJK unified ideographs and Hangul
        // syllables; spaces and punctuation fail.
        var pattern = "^[\\u4e00-\\u9fa5\\uAC00-\\uD7AFa-zA-Z0-9]+$";
        var isMatch = Regex.IsMatch(name, pattern);
        return isMatch;
    }

    public static string GetStaticName(string name)
    {
        if (Regex.IsMatch(name, @"[\s\S]*?(CarBody)[\s\S]*?(_LOD)\d{1,}$"))
        {
            return Regex.Replace(name, @"^[\s\S]*?(CarBody)", "CarBody");
        }
        else if (Regex.IsMatch(name, @"[\s\S]*?(CarWheelGroup)[\s\S]*?(_LOD)\d{1,}$"))
        {
            return Regex.Replace(name, @"^[\s\S]*?(CarWheelGroup)", "CarWheelGroup");
        }
        else
        {
            return name;
        }
    }

    public static string GetSimpleNodeName(this string name)
    {
        // The greedy match removes everything through the last '/': a/b/c gives c.
        return Regex.Replace(name, @"^([\s\S]*(/))*", string.Empty);
    }

    public static bool IsMatchSceneTexture(string path)
    {
        return Regex.IsMatch(path, @".*(textures/).*(\.).*$");
    }

    public static string GetSimpleFileName(string path)
    {
        // Drops everything through the last textures/ and the extension: x/textures/car/paint.png
        // gives car/paint.
        return Regex.Replace(Regex.Replace(path, @".*(textures/)", string.Empty), @"(\.)\w{1,}$", string.Empty);
    }

    public static string GetMD5(string path)
    {
        // Returns the last path segment as it is; no hashing is done.
        return Regex.Replace(path, @"^.*(/)", string.Empty);
    }

    public static string GetFileName(string path)
    {
        return Regex.Replace(Regex.Replace(path, @".*(/)", string.Empty), @"(\.)\w{1,}$", string.Empty);
    }
}
