/*
 * Pools utility cars. On Awake it creates, under a CarGroup child, InitPoolCount hidden idle cars
 * for each configured id, and it caches each loaded prefab by resource path. GetOneUtilityCar
 * hands out an idle car with the matching id, or builds a new one when none is free. Every created
 * car is kept in UtilityCarsList, with IsUsing marking whether it is taken.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
namespace GALSATIX
{
    public class GALSATIXUtilityCarPoolManager : GALSATIXBaseItem
    {
        public static GALSATIXUtilityCarPoolManager Instance = null;
        protected Transform _carGroup = null;
        /// <summary>
        /// Static counter shared by all pool managers. It is reset to zero in Awake and incremented
        /// on every create or hand-out, so each IndexId differs from the earlier ones since the
        /// last Awake.
        /// </summary>
        private static uint Index = 0;
        public List<GALSATIXUtilityCarPoolItem> PoolItems = new List<GALSATIXUtilityCarPoolItem>();
        //所有废弃的公共车辆
        public List<GALSATIXUtilityCarCharacter> UtilityCarsList = new List<GALSATIXUtilityCarCharacter>();
        /// <summary>
        /// Loaded prefabs are keyed by full resource path, so each car model is loaded once and
        /// after that only instantiated.
        /// </summary>
        private Dictionary <string, GameObject> cahceCar = new Dictionary <string, GameObject>();
        protected override void Awake()
        {
            base.Awake();
            Index = 0;
            _carGroup = GALSATIXUtils.CreateChildNodeIfNotExist(transform, "CarGroup");
            InitUtilityCarPools();
        }

        protected virtual void OnDestroy()
        {
            // With no parent the method returns here, so neither the trigger actions nor the
            // prefab cache are cleared.
            if (null == transform.parent)
            {
                return;
            }
            GALSATIXUtilityCarTrigger[] triggers =
                transform.parent.GetComponentsInChildren<GALSATIXUtilityCarTrigger>();
            if (!Utils.IsArrayNullOrEmpty(triggers))
            {
                foreach (GALSATIXUtilityCarTrigger trigger in triggers)
                {
                    if (null == trigger)
                    {
                        continue;
                    }
                    // The action is cleared so these triggers stop invoking a handler once this
                    // manager is gone.
                    trigger.UtilityCarTriggerAction = null;
                }
            }
            cahceCar.Clear (); 
        }

        //初始化所有的公共车辆
        private void InitUtilityCarPools()
        {
            //所有需要初始化的车辆
            foreach (GALSATIXUtilityCarPoolItem carItem in PoolItems)
            {
                // Entries with a non-positive id or count are skipped; for example, CarID 3 with
                // InitPoolCount 2 yields two cars.
                if (carItem.CarID <= 0 ||
                    carItem.InitPoolCount <= 0)
                {
                    continue;
                }
                //初始化设置数量的车辆
                for (int i = 0; i < carItem.InitPoolCount; ++i)
                {
                    GALSATIXUtilityCarCharacter uCarCT = InitOneUtilityCar(carItem.CarID, _carGroup);
                    if (null == uCarCT)
                    {
                        continue;
                    }
                    // InitOneUtilityCar marks every new car as in use, so the pooled spares are
                    // reset to idle and hidden here.
                    uCarCT.IsUsing = false;
                    uCarCT.gameObject.SetActive(false);
                }
            }
        }

        public GALSATIXUtilityCarCharacter InitOneUtilityCar(int uCarID, Transform parTransform)
        {
            GALSATIXUtilityCarCharacter uCarCT = null;
            Table_UtilityCar uTCar = TableInit.UtilityCar[uCarID];
            if (uTCar == null)
            {
                GALSATIXLogs.ThrowExceptionFormat("UtilityCar with id :{0} error!", uCarID);
            }
            //实例化一个car GameObject
            string carResPath = "CarData/Common/UtilityCars/" + uTCar._sResName; 
            GameObject carObj = null;
            // Only a successful load is cached, so a path that failed to load is tried again on
            // the next call.
            if (!cahceCar.TryGetValue (carResPath, out carObj)) 
            {
                carObj = Resource.ResourceManager.LoadResource<GameObject>(carResPath, LoadedAssetType.AssetType_CommonCar);
                if (null != carObj)
                {
                    cahceCar.Add (carResPath, carObj); 
                }
            }
            if (null != carObj)
            {
                GameObject uCar = Utils.InstantiateGameObjectToParentNode(carObj, parTransform);
                if (null != uCar)
                {
                    //获取公共车动作类
                    uCarCT = Utils.AddComponentIfNotExist<GALSATIXUtilityCarCharacter>(uCar);
                    if (null != uCarCT)
                    {
                        uCarCT.CarID = uCarID;
                        uCarCT.IsUsing = true;
                        // Index is raised before it is assigned, so the first car after Awake gets
                        // IndexId 1.
                        ++Index;
                        uCarCT.IndexId = Index;

                        //设置obj的Layer和标签
                        int carLayer = LayerMask.NameToLayer("cars");
                        PRKAIUtils.SetLayer(uCar, carLayer, true);
                        uCar.tag = "UtilityCar";
                        // The name comes from the list size before the add: the first car is
                        // UtilityCar_10000 and the third is UtilityCar_10002.
                        uCar.name = "UtilityCar_" + (10000 + UtilityCarsList.Count);
                        UtilityCarsList.Add(uCarCT);
                    }
                }
            }
            if (null == uCarCT)
            {
                CAppLogPrint.ErrorFormat("--------------------> is null is null is null is null is null is null");
            }
            return uCarCT;
        }

        //对外提供公共车辆
        public GALSATIXUtilityCarCharacter GetOneUtilityCar(int carID)
        {
            //现在优先在现有的需求中查找
            foreach (GALSATIXUtilityCarCharacter carCT in UtilityCarsList)
            {
                // Linear scan, where the first idle car with the same id wins.
                if (carCT.CarID != carID || carCT.IsUsing)
                {
                    continue;
                }
                carCT.IsUsing = true;
                // A reused car gets a fresh IndexId; its active state is not changed here.
                ++Index;
                carCT.IndexId = Index;
                return carCT;
            }
            CAppLogPrint.ErrorFormat("公共车辆没有提前加载，会导致游戏卡顿 Id: {0}", carID);
            // The fallback builds the car synchronously, and the new car is already marked in use.
            return InitOneUtilityCar(carID, _carGroup);
        }

        public void StopAllUtilityCars()
        {
            GALSATIXSimplePath[] sps = GetComponentsInChildren<GALSATIXSimplePath>();
            if (!Utils.IsArrayNullOrEmpty(sps))
            {
                foreach (GALSATIXSimplePath sp in sps)
                {
                    // Stops all coroutines on every GALSATIXSimplePath under this object before
                    // the cars are hidden.
                    sp.StopAllCoroutines();
                }
            }
            foreach (GALSATIXUtilityCarCharacter uC in UtilityCarsList)
            {
                uC.IsMoving = false;
                Utils.SetGameObjectActive(uC.gameObject, false);
            }
        }
    }

}
