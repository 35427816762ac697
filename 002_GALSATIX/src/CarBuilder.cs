/*
 * Car items' extra data is converted to and from a text record. CheckObject gates every other
 * method: the item must be car-sorted and also be a CarItem. The one-argument InitExtraData fills
 * a car that has no saved record, using only its definition data. The string overload reads a
 * saved record as alternating key and value sections split on '|', and splits list values further
 * on '-'. SerializeExtraData writes these keys back in a fixed order, so its output can be fed to
 * the string overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

//this is indispensable
using ItemPackName = System.UInt32;
using ItemUniqueID = System.UInt32;
using ItemTableID = System.UInt64;

public class CarBuilder : BaseLogic_ItemBuilder
{
    public  CarBuilder(string name) : base(name)
    {
    }

    /// <summary>
    /// Both checks are needed because every other method casts with (CarItem) right after this
    /// call, and that cast would throw for an item of the wrong type.
    /// </summary>
    public  override bool CheckObject(GameItem item)
    {
        if (item == null || item.GetItemSort() != EItem_Sort.EItem_Sort_Car)
        {
            return false;
        }

        var car = item as CarItem;
        if(car == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Always false, whatever the two items are.
    /// </summary>
    public override bool CheckIdentity(GameItem item, GameItem other)
    {
        return false;
    }

    /// <summary>
    /// Returns false only when CheckObject rejects the item. It still returns true after logging
    /// either of the two error cases at the end.
    /// </summary>
    public override bool InitExtraData(GameItem item)
    {
        if(!CheckObject(item))
        {
            return false;
        }

        CarItem car = (CarItem)item;

        //初始化整车下外装武器可换列表
        car.InitHaveFacadeWeaponList();
        car.CreateCarEquipParts(true);
        car.InitHaveCarColourList();
        // The default colour is the first entry of the definition's colour collection, so that
        // collection must hold at least one entry or the indexing throws.
        car._iCurrentColorID = car.CarDefineData._CarColourCollection[0].iColourTableID;
        car.InitHaveAppliqueList(); 
        car.InitFacadeSoltAttri();

        // For each facade slot only the first listed facade is checked, so each list must be
        // non-empty. When that entry is marked as the default it becomes the slot's current
        // facade; otherwise this loop sets nothing for the slot.
        foreach (var itr in car._dicCarFacadeEquipment)
        {
            if (itr.Value[0].bIsDefaultEquip)
            {
                car.SetCurrentFacadeID(itr.Key, itr.Value[0].iFacadeId, true);
            }
        }

        //开车下的车辆统一定义为当前车辆状态为闲置，以免没有主车时crash
        car._eCarState = ECarState_Type.ECarState_Unused;
        // Runs after the parts, colour, facades and state above are set, so the calculation sees
        // all of them.
        car.CalculateAttribute();

        // These checks only log. An empty slot map or a zero colour index does not make the method
        // fail.
        if (car.DicEquipSlot.Count == 0)
        {
            CAppLogPrint.ErrorFormat("车辆性能装备居然是空！！！  InitExtraData  InitExtraData InitExtraData ");
        }

        if (car.CurrentColorIndex == 0)
        {
            CAppLogPrint.ErrorFormat("车辆颜色居然是空！！！  InitExtraData  InitExtraData InitExtraData ");
        }

        return true;
    }

    /// <summary>
    /// Restores a car from a saved record such as
    /// CurCarState|1|ESlot_Engine|1001|ColourList|3-0-5-1. Sections are read in pairs, so that
    /// example sets state 1, links unique id 1001 to the engine slot, adds colours 3 and 5, and
    /// makes 5 current. Keys that match no branch are skipped without error.
    /// </summary>
    public  override bool InitExtraData(GameItem item, String strEtr)
    {
        if (!CheckObject(item))
        {
            return false;
        }

        CarItem car = (CarItem)item;
        // The record is split on '|' only. Nested lists inside a value use '-' and are split again
        // inside their own branch.
        String[] sectionList = strEtr.SplitByChar('|');
        // A null split result counts as success with nothing loaded. It also skips the
        // re-initialisation and the checks at the end.
        if (sectionList == null)
        {
            return true;
        }
            
        // The index steps by two: each even entry is a key and the entry after it is that key's
        // value.
        for (int index = 0, size = sectionList.Length; index < size; index += 2)
        {
            // The equip-slot keys are the enum member names that SerializeExtraData writes through
            // ToString. Each value is parsed as a 64-bit unique id and linked to its slot.
            if (sectionList[index].CompareTo("ESlot_Engine") == 0)        
            {
                car.RelationEquipUniqueId(EEquip_Slot.ESlot_Engine, Convert.ToUInt64(sectionList[index + 1]));
            }  
            else if (sectionList[index].CompareTo("ESlot_Tyre") == 0)        
            {
                car.RelationEquipUniqueId(EEquip_Slot.ESlot_Tyre, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("ESlot_Chassis") == 0)        
            {
                car.RelationEquipUniqueId(EEquip_Slot.ESlot_Chassis, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("ESlot_ElectronicDevices") == 0)    
            {                                               
                car.RelationEquipUniqueId(EEquip_Slot.ESlot_ElectronicDevices, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("ESlot_N2O") == 0)       
            {                                               
                car.RelationEquipUniqueId(EEquip_Slot.ESlot_N2O, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("ESlot_Transmission") == 0)      
            {                                                
                car.RelationEquipUniqueId(EEquip_Slot.ESlot_Transmission, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("ESlot_VGT") == 0)           
            {                                            
                car.RelationEquipUniqueId(EEquip_Slot.ESlot_VGT, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("Eslot_Drivetrain") == 0)      
            {                                               
                car.RelationEquipUniqueId(EEquip_Slot.Eslot_Drivetrain, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("Eslot_FiringSystem") == 0)     
            {                                                
                car.RelationEquipUniqueId(EEquip_Slot.Eslot_FiringSystem, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("Eslot_VentSystem") == 0)      
            {                                           
                car.RelationEquipUniqueId(EEquip_Slot.Eslot_VentSystem, Convert.ToUInt64(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("CurCarState") == 0)   //车辆当前状态 
            {
                // The saved integer is cast straight to the state enum with no range check.
                car._eCarState = (ECarState_Type)Convert.ToInt32(sectionList[index + 1]);
            }
            else if (sectionList[index].CompareTo("ColourList") == 0)     // 当前拥有的颜色
            {
                string str = sectionList[index + 1];
                // The colour value is a flat list of id and flag pairs. For 3-0-5-1 the loop adds
                // colour 3, then colour 5, and the flag 1 on the second pair makes 5 the current
                // colour id.
                String[] colorSectionList  = sectionList[index + 1].SplitByChar('-');
                for (int iCorlor = colorSectionList.Length, j = 0; j < iCorlor; j += 2)
                {
                    ColourInfo colorInfo = new ColourInfo();
                    colorInfo.iColourTableID = Convert.ToInt32(colorSectionList[j]);
                    // Loaded colours get gold coin type and zero value. Zero economic value is the
                    // filter SerializeExtraData applies, so every colour loaded here is written
                    // back on save.
                    colorInfo.eEconomicType = EEconomic_Type.EconomicType_GoldCoin;
                    colorInfo.iEconomicValue = 0;
                    car.AddCarColourList(colorInfo);

                    // If more than one pair carries flag 1, the last one wins, because each match
                    // overwrites the current colour id.
                    if (Convert.ToInt32(colorSectionList[j + 1]) == 1)
                    {
                        //设置当前颜色
                        car._iCurrentColorID = colorInfo.iColourTableID;
                    }
                }
            }
            else if (sectionList[index].CompareTo("EApplique_CarAll") == 0)    // 整车贴花
            {
                String str = sectionList[index + 1];
                // Uses the same id and flag pairing as colours, stored under the whole-car
                // applique position. A flag of 1 makes that applique current for the position.
                String[] appliqueSectionList = sectionList[index + 1].SplitByChar('-');
                for (int iApplique = appliqueSectionList.Length, j = 0; j < iApplique; j += 2)
                {
                    CApplique appliqueInfo = new CApplique();
                    appliqueInfo.iApplique = Convert.ToInt32(appliqueSectionList[j]);
                    // Zero economic value again matches the save filter, so these appliques are
                    // written back on save.
                    appliqueInfo.eEconomicType = EEconomic_Type.EconomicType_GoldCoin;
                    appliqueInfo.iEconomicValue = 0;
                    car.AddAppliqueList(EApplique_PosType.EApplique_CarAll, appliqueInfo);

                    if (Convert.ToInt32(appliqueSectionList[j + 1]) == 1)
                    {
                        //设置当前铭文
                        car.SetCurrentAppliqueID(EApplique_PosType.EApplique_CarAll, appliqueInfo.iApplique, true);
                    }
                }
            }          
            else if (sectionList[index].CompareTo("EFacadeSlot_BodyKit") == 0)       //套件
            {
                string str = sectionList[index + 1];
                // The first part of each pair goes to FacadeWeapon.Init as text rather than being
                // converted here. Forms such as 12_0, which SerializeExtraData writes, therefore
                // reach Init unchanged, because splitting on '-' keeps the underscore part in one
                // piece.
                String[] vecsspec = sectionList[index + 1].SplitByChar('-');
                for (int ispec = vecsspec.Length, j = 0; j < ispec; j += 2)
                {
                    FacadeWeapon facadeInfo = new FacadeWeapon();
                    facadeInfo.Init(vecsspec[j]);
                    car.AddFacadeEquipmentList(EEquipFacade_Slot.EFacadeSlot_BodyKit, facadeInfo);

                    if (Convert.ToInt32(vecsspec[j + 1]) == 1)
                    {
                        // A flag of 1 makes this facade current for the slot. The four facade slot
                        // branches below repeat the same pattern, each with its own slot.
                        car.SetCurrentFacadeID(EEquipFacade_Slot.EFacadeSlot_BodyKit, facadeInfo.iFacadeId, true);
                    }
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_AirInlet") == 0)       //进气
            {
                string str = sectionList[index + 1];
                String[] vecsspec = sectionList[index + 1].SplitByChar('-');
                for (int ispec = vecsspec.Length, j = 0; j < ispec; j += 2)
                {
                    FacadeWeapon facadeInfo =new FacadeWeapon();
                    facadeInfo.Init(vecsspec[j]);
                    car.AddFacadeEquipmentList(EEquipFacade_Slot.EFacadeSlot_AirInlet, facadeInfo);

                    if (Convert.ToInt32(vecsspec[j + 1]) == 1)
                    {
                        car.SetCurrentFacadeID(EEquipFacade_Slot.EFacadeSlot_AirInlet, facadeInfo.iFacadeId, true);
                    }
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_Empennage") == 0)     //尾翼
            {
                string str = sectionList[index + 1];
                String[] vecsspec = sectionList[index + 1].SplitByChar('-');
                for (int ispec = vecsspec.Length, j = 0; j < ispec; j += 2)
                {
                    FacadeWeapon facadeInfo = new FacadeWeapon();
                    facadeInfo.Init(vecsspec[j]);

                    car.AddFacadeEquipmentList(EEquipFacade_Slot.EFacadeSlot_Empennage, facadeInfo);

                    if (Convert.ToInt32(vecsspec[j + 1]) == 1)
                    {
                        car.SetCurrentFacadeID(EEquipFacade_Slot.EFacadeSlot_Empennage, facadeInfo.iFacadeId, true);
                    }
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_WheelHub") == 0)       //轮毂
            {
                string str = sectionList[index + 1];
                String[] vecsspec = sectionList[index + 1].SplitByChar('-');
                for (int ispec = vecsspec.Length, j = 0; j < ispec; j += 2)
                {
                    FacadeWeapon facadeInfo = new FacadeWeapon();
                    facadeInfo.Init(vecsspec[j]);

                    car.AddFacadeEquipmentList(EEquipFacade_Slot.EFacadeSlot_WheelHub, facadeInfo);

                    if (Convert.ToInt32(vecsspec[j + 1]) == 1)
                    {
                        car.SetCurrentFacadeID(EEquipFacade_Slot.EFacadeSlot_WheelHub, facadeInfo.iFacadeId, true);
                    }
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_CarFrontPanel") == 0)    //前脸
            {
                string str = sectionList[index + 1];
                String[] vecsspec = sectionList[index + 1].SplitByChar('-');
                for (int ispec = vecsspec.Length, j = 0; j < ispec; j += 2)
                {
                    FacadeWeapon facadeInfo = new FacadeWeapon();
                    facadeInfo.Init(vecsspec[j]);

                    car.AddFacadeEquipmentList(EEquipFacade_Slot.EFacadeSlot_CarFrontPanel, facadeInfo);

                    if (Convert.ToInt32(vecsspec[j + 1]) == 1)
                    {
                        car.SetCurrentFacadeID(EEquipFacade_Slot.EFacadeSlot_CarFrontPanel, facadeInfo.iFacadeId, true);
                    }
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_BodyKitMainAttr") == 0)    //套件主属性
            {
                string str = sectionList[index + 1];
                // Reads pairs of attribute enum value and float. SerializeExtraData writes one
                // pair per slot, but this loop accepts any even number of parts.
                var strAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltMainAttribute(EEquipFacade_Slot.EFacadeSlot_BodyKit, (ECarAttributeType)Convert.ToInt32(strAttris[i]), Convert.ToSingle(strAttris[i + 1]));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_AirInletMainAttr") == 0)    // 进气主属性
            {
                string str = sectionList[index + 1];
                var strAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strAttris.Length; i < attrSize;i+=2)
                {
                    car.FillFacadeSoltMainAttribute(EEquipFacade_Slot.EFacadeSlot_AirInlet, (ECarAttributeType)Convert.ToInt32(strAttris[i]), Convert.ToSingle(strAttris[i + 1]));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_EmpennageMainAttr") == 0)   // 尾翼主属性
            {
                string str = sectionList[index + 1];
                var strAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltMainAttribute(EEquipFacade_Slot.EFacadeSlot_Empennage, (ECarAttributeType)Convert.ToInt32(strAttris[i]), Convert.ToSingle(strAttris[i + 1]));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_WheelHubMainAttr") == 0)    // 轮毂主属性
            {
                string str = sectionList[index + 1];
                var strAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltMainAttribute(EEquipFacade_Slot.EFacadeSlot_WheelHub, (ECarAttributeType)Convert.ToInt32(strAttris[i]), Convert.ToSingle(strAttris[i + 1]));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_CarFrontPanelMainAttr") == 0)    // 前脸主属性
            {
                string str = sectionList[index + 1];
                var strAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltMainAttribute(EEquipFacade_Slot.EFacadeSlot_CarFrontPanel, (ECarAttributeType)Convert.ToInt32(strAttris[i]), Convert.ToSingle(strAttris[i + 1]));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_BodyKitDeputyAttr") == 0)    // 套件副属性
            {
                string str = sectionList[index + 1];
                // Secondary attributes come as property and value pairs. The last argument is true
                // only for the first pair; for example, 1-0.5-4-2 calls with (1, 0.5, true) and
                // then (4, 2, false).
                var strDeputyAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strDeputyAttris.Length; i < attrSize; i+=2)
                {
                    car.FillFacadeSoltDecutAttribute(EEquipFacade_Slot.EFacadeSlot_BodyKit, (ECarSecondProperty)Convert.ToInt32(strDeputyAttris[i]), Convert.ToSingle(strDeputyAttris[i + 1]), (i == 0));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_AirInletDeputyAttr") == 0)    // 进气副属性
            {
                string str = sectionList[index + 1];
                var strDeputyAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strDeputyAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltDecutAttribute(EEquipFacade_Slot.EFacadeSlot_AirInlet, (ECarSecondProperty)Convert.ToInt32(strDeputyAttris[i]), Convert.ToSingle(strDeputyAttris[i + 1]), (i == 0));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_EmpennageDeputyAttr") == 0)    // 尾翼副属性
            {
                string str = sectionList[index + 1];
                var strDeputyAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strDeputyAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltDecutAttribute(EEquipFacade_Slot.EFacadeSlot_Empennage, (ECarSecondProperty)Convert.ToInt32(strDeputyAttris[i]), Convert.ToSingle(strDeputyAttris[i + 1]), (i == 0));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_WheelHubDeputyAttr") == 0)    // 轮毂副属性
            {
                string str = sectionList[index + 1];
                var strDeputyAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strDeputyAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltDecutAttribute(EEquipFacade_Slot.EFacadeSlot_WheelHub, (ECarSecondProperty)Convert.ToInt32(strDeputyAttris[i]), Convert.ToSingle(strDeputyAttris[i + 1]), (i == 0));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_CarFrontPanelDeputyAttr") == 0)    // 前脸副属性
            {
                string str = sectionList[index + 1];
                var strDeputyAttris = sectionList[index + 1].SplitByChar('-');

                for (int i = 0, attrSize = strDeputyAttris.Length; i < attrSize; i += 2)
                {
                    car.FillFacadeSoltDecutAttribute(EEquipFacade_Slot.EFacadeSlot_CarFrontPanel, (ECarSecondProperty)Convert.ToInt32(strDeputyAttris[i]), Convert.ToSingle(strDeputyAttris[i + 1]), (i == 0));
                }
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_BodyKitXiLianCount") == 0) //套件洗练属性次数
            {
                // Each refine-count key carries a single integer for its slot, not a list.
                car.SetXiLianCountByFacadeSolt(EEquipFacade_Slot.EFacadeSlot_BodyKit, Convert.ToInt32(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_AirInletXiLianCount") == 0) //进气洗练属性次数
            {
                car.SetXiLianCountByFacadeSolt(EEquipFacade_Slot.EFacadeSlot_AirInlet, Convert.ToInt32(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_EmpennageXiLianCount") == 0) //尾翼洗练属性次数
            {
                car.SetXiLianCountByFacadeSolt(EEquipFacade_Slot.EFacadeSlot_Empennage, Convert.ToInt32(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_WheelHubXiLianCount") == 0) //轮毂洗练属性次数
            {
                car.SetXiLianCountByFacadeSolt(EEquipFacade_Slot.EFacadeSlot_WheelHub, Convert.ToInt32(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("EFacadeSlot_CarFrontPanelXiLianCount") == 0) //前脸洗练属性次数
            {
                car.SetXiLianCountByFacadeSolt(EEquipFacade_Slot.EFacadeSlot_CarFrontPanel,Convert.ToInt32(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("CarUseCount") == 0) //车辆使用次数
            {
                // The use count and the performance point are single integers handed straight to
                // their init methods.
                car.InitCarCount(Convert.ToInt32(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("PREF") == 0) //车辆性能值
            {
                car.InitCarPrefPoint(Convert.ToInt32(sectionList[index + 1]));
            }
            else if (sectionList[index].CompareTo("DebugAttr") == 0)
            {
                string str = sectionList[index + 1];
                // The DebugAttr value is a '-' list of ints read in groups of seven: a facade id
                // followed by six attribute values. For example, 8-1-2-3-4-5-6 builds one
                // FacadeAttrInfo for id 8 and passes it the values 1 to 6.
                var dataList = Utils.ToList<int>(str, '-');

                // A count that is not a multiple of seven is logged together with the car's unique
                // id, but the loop below still runs.
                if ((dataList.Count % 7) != 0)
                {
                    CAppLogPrint.ErrorFormat("外观调试数据不对,id:" + car.UniqueID + "调试数据：" + str);
                }

                for (int i = 0; i < dataList.Count; i += 7)
                {
                    FacadeAttrInfo attrInfo = new FacadeAttrInfo(dataList[i], false);
                    // A group is dropped if its id has no facade definition data, or if InitAttr
                    // returns false for it.
                    if (null != attrInfo.FacadeEquipmentDefineData)
                    {
                        bool isInitOk = attrInfo.InitAttr(new int[] { dataList[i + 1],
                                                                      dataList[i + 2],
                                                                      dataList[i + 3],
                                                                      dataList[i + 4],
                                                                      dataList[i + 5],
                                                                      dataList[i + 6] });
                        if (isInitOk)
                        {
                            car.AddFacadeEquipAdjust(attrInfo);
                        }
                    }
                }
            }
        }

        //有可能玩家现在所拥有的车辆颜色，配件可能与最终定义的不同，所以要重新初始化，确保与表格的一致性。
        car.InitHaveCarColourList();
        car.InitHaveAppliqueList();
        car.InitHaveFacadeWeaponList();

        // As in the other overload, these checks only log. The method returns true whenever
        // CheckObject passed and the split was not null.
        if (car.DicEquipSlot.Count == 0)
        {
            CAppLogPrint.ErrorFormat("车辆性能装备居然是空！！！  InitExtraData 222222222222 2222222222222 ");
        }

        if (car.CurrentColorIndex == 0)
        {
            CAppLogPrint.ErrorFormat("车辆颜色居然是空！！！  InitExtraData 222222222222 2222222222222 ");
        }

        return true;
    }

    /// <summary>
    /// Builds the record that InitExtraData(item, string) reads, and returns an empty string for
    /// items that CheckObject rejects. Sections follow a fixed order: state, equip slots, colours,
    /// applique, facades, main and secondary attributes, refine counts, PREF, and then DebugAttr
    /// when any entry qualifies.
    /// </summary>
    public  override String SerializeExtraData(GameItem item)
    {
        if (!CheckObject(item))
        {                                                       
            return String.Empty;
        }

        // iSlot is reused by each list below as a running count, so a '-' separator is written
        // only before the second and later entries.
        int iSlot = 0;

        CarItem car = (CarItem)item;
        // The record begins with the state key and no leading '|'. Every later section adds its
        // own leading '|', which keeps keys and values alternating for the parser.
        StringBuilder builder = new StringBuilder(String.Empty);
        
        //车辆当前状态
        builder.AppendFormat("CurCarState|{0}", (int)car.CurCarState);

        // Probes slot enum values 0 to 9 by casting the loop index, so slots with other values are
        // not saved. Each slot found writes its enum name and stored value, for example
        // |ESlot_Engine|1001.
        for (int index = 0, size = 10; index < size; index++)
        {
            if (car.DicEquipSlot.ContainsKey((EEquip_Slot)index))
            {    
                builder.AppendFormat(@"|{0}|{1}", ((EEquip_Slot)index).ToString(), car.DicEquipSlot[(EEquip_Slot)index]);
                iSlot++;
            }
        }

        //拥有的颜色列表
        StringBuilder colorStrBuilder = new StringBuilder(String.Empty);
        iSlot = 0;
        // Saves only colours with zero economic value. The flag is 1 where CurrentColorIndex
        // equals the colour id, so a car on colour 5 that owns colours 3 and 5 writes 3-0-5-1.
        foreach (var itrColor in car._CarColourList)
        {
            if (itrColor.iEconomicValue == 0) //存储系统颜色
            {
                if (iSlot != 0)
                {
                    colorStrBuilder.AppendFormat("-");
                }

                int defaultColor = 0;
                if (car.CurrentColorIndex == itrColor.iColourTableID)
                {
                    defaultColor = 1;
                }

                colorStrBuilder.AppendFormat(@"{0}-{1}", itrColor.iColourTableID, defaultColor);
                iSlot++;
            }
        }
        // The ColourList section is appended even when no colour qualifies, which leaves its value
        // empty.
        builder.AppendFormat(@"|ColourList|" + colorStrBuilder.ToString());


        //铭文
        for (int i = 0, size = 1; i < size;i++ )
        {
            // The loop bound of 1 means only applique position 0 is saved. A position is written
            // only when at least one zero-value applique produced text.
            if (car._dicCarAppliqueList.ContainsKey((EApplique_PosType)i))
            {
                StringBuilder AppliqueStrBuilder = new StringBuilder(String.Empty);
                iSlot = 0;
                foreach (var itr in car._dicCarAppliqueList[(EApplique_PosType)i])
                {
                    if (itr.iEconomicValue == 0) //存储的以铜钱形式购买的
                    {
                        if (iSlot != 0)
                        {
                            AppliqueStrBuilder.AppendFormat("-");
                        }
                       
                        int defaultApplique = 0;
                        // The ContainsKey test comes first so the dictionary is never indexed with
                        // a missing position, which would throw.
                        if (car.DicCurrentAppliqueID.ContainsKey((EApplique_PosType)i) && car.DicCurrentAppliqueID[(EApplique_PosType)i] == itr.iApplique)
                        {
                            defaultApplique = 1;
                        }

                        AppliqueStrBuilder.AppendFormat(@"{0}-{1}", itr.iApplique, defaultApplique);
                        iSlot++;
                    }
                }

                if(AppliqueStrBuilder.Length > 0)
                {
                    builder.AppendFormat(@"|" + ((EApplique_PosType)i).ToString() + @"|" + AppliqueStrBuilder.ToString());
                }
            }
        }

        //外装武器
        for (int i = 0, size = 5; i < size; i++)
        {
            // Saves facade slots 0 to 4. The current facade id is read once per slot and compared
            // with each zero-value entry to set that entry's flag.
            if (car._dicCarFacadeEquipment.ContainsKey((EEquipFacade_Slot)i))
            {
                StringBuilder FacadeEquipWeapon = new StringBuilder(String.Empty);
                int curIdx = car.GetFacadeWeaponIDBySlot((EEquipFacade_Slot)i);
                iSlot = 0;
                foreach (var itr in car._dicCarFacadeEquipment[(EEquipFacade_Slot)i])
                {
                    if (itr.iEconomicValue == 0) //存储的以铜钱形式购买的
                    {
                        if (iSlot != 0)
                        {
                            FacadeEquipWeapon.AppendFormat("-");
                        }

                        int defaultEquip = 0;
                        if (curIdx == itr.iFacadeId)
                        {
                            defaultEquip = 1;
                        }

                        // Entries marked as old data keep the bare id, while others get a _0
                        // suffix. A current facade 12 is therefore written as 12-1 or as 12_0-1,
                        // and the parser passes either form to FacadeWeapon.Init.
                        if(itr.bIsOldData)
                        {
                            FacadeEquipWeapon.AppendFormat(@"{0}-{1}", itr.iFacadeId, defaultEquip);
                        }
                        else
                        {
                            FacadeEquipWeapon.AppendFormat(@"{0}_0-{1}", itr.iFacadeId, defaultEquip);
                        }

                        iSlot++;
                    }
                }

                if (FacadeEquipWeapon.Length > 0)
                {
                    builder.AppendFormat(@"|" + ((EEquipFacade_Slot)i).ToString() + @"|" + FacadeEquipWeapon.ToString());
                }
            }
        }

        //主属性
        for(int index = 0, size = 5; index < size; index++)
        {
            // Each slot's main attribute is written as a single enum and value pair, converted
            // through ItemManager. The key is the slot name plus MainAttr, which gives keys such
            // as EFacadeSlot_BodyKitMainAttr that the parser recognises.
            if (car.DicFacadeSoltMainAttribute.ContainsKey((EEquipFacade_Slot)index))
            {
                builder.AppendFormat(@"|{0}MainAttr|", ((EEquipFacade_Slot)index).ToString());
                builder.AppendFormat(@"{0}-{1}", ItemManager.Instance.SwitchCarAttriEnumToInt(car.DicFacadeSoltMainAttribute[(EEquipFacade_Slot)index].eCarAttri),
                                     car.DicFacadeSoltMainAttribute[(EEquipFacade_Slot)index].fValue);
            }


            // Secondary attributes are joined as property and value pairs with '-', under the slot
            // name plus DeputyAttr. The key is written even when the list is empty.
            if (car.DicFacadeSoltDeputyAttribute.ContainsKey((EEquipFacade_Slot)index))
            {
                iSlot = 0;
                builder.AppendFormat(@"|{0}DeputyAttr|", ((EEquipFacade_Slot)index).ToString());
                foreach (var itrAttri in car.DicFacadeSoltDeputyAttribute[(EEquipFacade_Slot)index])
                {
                    if (iSlot != 0)
                    {
                        builder.AppendFormat("-");
                    }
                    builder.AppendFormat(@"{0}-{1}", ItemManager.Instance.SwitchCarSecondPropertyEnumToInt(itrAttri.eCarSecondProperty), itrAttri.fValue);
                    iSlot++;
                }
            }
        }

        for (int index = 0, size = 5; index < size; index++)
        {
            // Refine counts are saved per slot as a single value, under the slot name plus
            // XiLianCount.
            if (car.DicFacadeSoltXiLianCount.ContainsKey((EEquipFacade_Slot)index))
            {
                builder.AppendFormat(@"|{0}XiLianCount|{1}", ((EEquipFacade_Slot)index).ToString(),
                                     car.DicFacadeSoltXiLianCount[(EEquipFacade_Slot)index]);
            }
        }


        // PREF is always written. CarUseCount is not written by this method.
        builder.AppendFormat(@"|PREF|{0}", car._iCarPrefPoint);

        iSlot = 0;
        // Keys above zero are first copied into a list, and the dictionary is then read again by
        // key.
        List<int> listId = new List<int>();
        foreach (var itrAttr in car.GetDicFacadeAttrInfo())
        {
            if (itrAttr.Key > 0)
            {
                listId.Add(itrAttr.Key);
            }
        }

        foreach (var itrAttr in listId)
        {
            FacadeAttrInfo attrInfo = car.GetDicFacadeAttrInfo()[itrAttr];
            // Only entries without define data are saved. The first one writes the |DebugAttr| key
            // and each later one is appended after a '-'.
            if (!attrInfo.isDefineData)
            {
                if (iSlot == 0)
                {
                    builder.AppendFormat(@"|DebugAttr|{0}", attrInfo.ToString());
                }
                else
                {
                    builder.AppendFormat(@"-{0}", attrInfo.ToString());
                }
                iSlot++;
            }
        }
        return builder.ToString();
    }
}
