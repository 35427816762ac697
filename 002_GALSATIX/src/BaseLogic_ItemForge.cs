/*
 * Base forge logic whose constructor passes itself and its name to a new BaseGameLogic tagged with
 * the item-forge logic type, keeping no reference to that object. Compound and ConfirmCompound
 * default to success, and PerviewCompound defaults to true. LoadAllLogic builds five named forge
 * logic objects and discards them, so any effect comes from their constructors. AdvancedParam
 * carries options for an advanced forge call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GameEventID =  System.UInt32;
        public class BaseLogic_ItemForge : IItemForge 
        {
           public  BaseLogic_ItemForge( string name) 
           {
			new BaseGameLogic<IItemForge>(EGameLogicType.GameLogicType_Item_Forge,name, this);
           }

            virtual public EErrorCode Compound(GameItem item, ForgeParamInterface param)
            {
                return EErrorCode.ErrorCode_Success;
            }

            virtual public EErrorCode ConfirmCompound(GameItem item, ForgeParamInterface param)
            {
                return EErrorCode.ErrorCode_Success;
            }

            virtual public bool PerviewCompound(GameItem item, ForgeParamInterface param)
            {
                return true;
            }

            public static void LoadAllLogic()
            {
                new ItemAdvanced("Advanced");
                new ItemCompound("Compound");
                new ItemDecompose("Decompose");
                new ItemStrengthen("Strengthen");
                new ItemSophistication("Sophistication");
            }
		}
class AdvancedParam : ForgeParamInterface
        {
            public GameItem perview;
            /// <summary>
            /// Holds attribute values after the change, keyed by attribute type; each instance
            /// starts with an empty dictionary.
            /// </summary>
            public Dictionary<ECarAttributeType, float> _ChangerAfter = new Dictionary<ECarAttributeType,float>();
            public bool bisAddRate;
            public bool bisAutoDiamond;
            public bool bisOnlyDiamondOperation;
        }
