/*
 * Marker components for spawn points and their manager; each spawn point stores a road lane index,
 * which defaults to zero.
 */
using UnityEngine;
namespace GALSATIX
{
    [AddComponentMenu("Racing Game Kit/SpawnPoints/SpawnPoint Manager")]
    [ExecuteInEditMode]
    public class SpawnPointManager : GALSATIXBaseItem
    {
    }

    [AddComponentMenu("Racing Game Kit/SpawnPoints/SpawnPoint")]
    [ExecuteInEditMode]
    public class SpawnPointItem : ItemBase
    {
        public int RoadLaneIndex = 0;
    }
}
