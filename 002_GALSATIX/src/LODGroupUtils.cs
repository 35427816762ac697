/*
 * Groups names from treeNameList that contain both "LOD" and "Static", and whose node under
 * parNode has a parent. Each is keyed by the text before its last '/', e.g. "Body/LOD0/Static" is
 * filed under "Body/LOD0".
 */
using UnityEngine;
using System.Collections.Generic;

public class LODGroupUtils {
    public static Dictionary<string, List<string>> GetCarStaticLODInfoDic(Transform parNode, List<string> treeNameList)
    {
        Dictionary<string, List<string>> carStaticDic = new Dictionary<string, List<string>>();

        foreach (string name in treeNameList)
        {
            if (name.Contains("LOD") && name.Contains("Static") && null != parNode.Find(name).parent)
            {
                string matchStr = name.Substring(0, name.LastIndexOf('/'));

                if (!carStaticDic.ContainsKey(matchStr))
                {
                    carStaticDic.Add(matchStr, new List<string>());
                }

                carStaticDic[matchStr].Add(name);
            }
        }
        return carStaticDic;
    }
}
