/*
 * Holds data for one checkpoint as an edit-mode component: time limit, bonus, whether icons show,
 * and item kind, all hidden from the Inspector.
 */
using UnityEngine;

namespace GALSATIX
{
    [AddComponentMenu ("Racing Game Kit/CheckPoints/CheckPoint Item")]
    [ExecuteInEditMode]
    public class CheckPointItem : ItemBase
    {       
        [HideInInspector]
        public float CheckpointTime;    //是0的话表示检查点永远不会过期		
    	[HideInInspector]
     	public float CheckpointBonus;   
        [HideInInspector]
        public bool  ShowIcons = true;
        [HideInInspector]
        public eCheckpointItemType   ItemType = eCheckpointItemType.Checkpoint ;  
    }
}
