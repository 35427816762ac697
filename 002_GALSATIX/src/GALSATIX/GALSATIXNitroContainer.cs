/*
 * Loads a per-scene table of nitro pickups from a text config and looks entries up by the full
 * hierarchy path of the pickup GameObject. The instance is exposed through the static Instance,
 * set in Awake. Init must run before TryGetNitroCapacity can find anything. Each entry holds the
 * capacity taken from a SceneProp row, the nearest waypoint name, road side widths and lane index.
 */
using System;
using System.Collections.Generic;
using GALSATIX;
using Resource;
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXNitroContainer : MonoBehaviour
    {
        /// <summary>
        /// Set by whichever instance ran Awake most recently.
        /// </summary>
        public static GALSATIXNitroContainer Instance = null;

        private Dictionary<string, GALSATIXNitroData> NitroDic = new Dictionary<string, GALSATIXNitroData>();

        /// <summary>
        /// Number of '$'-separated fields per line; lines with any other count are skipped.
        /// </summary>
        private const int TOTAL_ARRAY_LENGTH = 6;

        private void Awake()
        {
            Instance = this;
        }

        /*
         * Init nitro info from config file
         */

        public void Init(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // A bad number or a missing SceneProp row stops the remaining lines and is reported by
            // the catch, but entries already added are kept.
            try
            {
                NitroDic.Clear();

                // Format: FullPathInScene$NearestWayPointName$NitroCapacity$AcceptedWidthFromWpToLeftRoadSide$AcceptedWidthFromWpToRightRoadSide$RoadLaneIndex
                string content = ResourceManager.LoadConfigResource("nitroconfig", fileName, LoadedAssetType.AssetType_ConfigText);

                if (string.IsNullOrEmpty(content))
                {
                    CAppLogPrint.ErrorFormat("Init nitro container with file: {0} error!", fileName);
                    return;
                }

                // Trailing newlines, CRs and NULs are stripped before splitting on '\n'. A '\r'
                // left at the end of an inner line falls in the last field, which float.Parse
                // accepts as trailing white space.
                content = content.TrimEnd(new char[] { '\n', '\r', '\0' });
                string[] splitStrArray = GALSATIXUtils.SplitByChar(content, '\n');

                foreach (string splitStr in splitStrArray)
                {
                    if (string.IsNullOrEmpty(splitStr))
                    {
                        continue;
                    }

                    string[] contentArray = GALSATIXUtils.SplitByChar(splitStr, '$');

                    if (null == contentArray || contentArray.Length != TOTAL_ARRAY_LENGTH)
                    {
                        continue;
                    }
                    // If a path appears more than once, its first line wins.
                    if (!NitroDic.ContainsKey(contentArray[0]))
                    {
                        GALSATIXNitroData nitroInfo = new GALSATIXNitroData();
                        nitroInfo.NitroFullName = contentArray[0];
                        nitroInfo.NearestWpFullName = contentArray[1];
                        // Field 2 is a SceneProp row ID, and the capacity is that row's iPropNum.
                        // For example, "…$12$…" reads TableInit.SceneProp[12].iPropNum.
                        nitroInfo.NitroCapacity = TableInit.SceneProp[int.Parse(contentArray[2])].iPropNum;
                        nitroInfo.ToLeftSideLength = float.Parse(contentArray[3]);
                        nitroInfo.ToRightSideLength = float.Parse(contentArray[4]);
                        nitroInfo.RoadLaneIndex = float.Parse(contentArray[5]);
                        NitroDic.Add(nitroInfo.NitroFullName, nitroInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                CAppLogPrint.logicAnomalyFormatToNet(ex, "Init nitro container with file: {0} error!", fileName);
            }
        }

        /// <summary>
        /// Returns the whole record for the object's hierarchy path, or null for a null object or
        /// an unknown path.
        /// </summary>
        public GALSATIXNitroData TryGetNitroCapacity(GameObject obj)
        {
            if (null == obj)
            {
                return null;
            }

            string fullName = TraverseChildren.GetHierarchyFullName(obj.transform);

            if (NitroDic.ContainsKey(fullName))
            {
                return NitroDic[fullName];
            }

            return null;
        }
    }

    public class GALSATIXNitroData
    {
        public string NitroFullName { get; set; }

        public string NearestWpFullName { get; set; }

        public float NitroCapacity { get; set; }

        public float ToLeftSideLength { get; set; }

        public float ToRightSideLength { get; set; }

        public float RoadLaneIndex { get; set; }
    }
}
