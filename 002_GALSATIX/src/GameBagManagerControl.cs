/*
 * Runs the player's bag and car operations: strengthening, advancing and tuning ("Sophistication")
 * equipment, using, selling and buying items, and equipping car parts. When ConfigData.NetStatus
 * is StrongNetWorking, a public action opens a loading dialog and sends a named packet through
 * m_packet. The FromWeb and RetFromWeb handlers then close the dialog, apply the server's answer
 * to items held in GameBagManagerModel, and post an EventType_ItemMakeGameItem or
 * EventType_CarFacadeOperate event. When offline, several actions call the model directly and post
 * the same event types, so listeners see one shape of result on both paths. Item add, update and
 * delete pushes also feed the DCItem_ analytics and record newly gained cars in the model, which
 * OnShowCar reads and ClearCacheNewData empties.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// m_packet, _NetClientCall, OnNetActionCall, LogInfo and ClearCacheNewData are not declared in
/// this class, so they come from ControlBase. All item state lives in GameBagManagerModel; the only
/// field here is the cached model reference.
/// </summary>
public class GameBagManagerControl : ControlBase, EventManager.EventProcessInterface
{
    /// <summary>
    /// Stays null until PostInit runs. SendEquipAdvanced, every FromWeb handler, OnShowCar and
    /// ClearCacheNewData read it. Several other methods fetch the model through ModelManager on
    /// each call instead.
    /// </summary>
    private GameBagManagerModel _model;

    public GameBagManagerControl()
    {

    }
    /// <summary>
    /// Caches the bag model, so this must run before any handler that uses _model.
    /// </summary>
    public override void PostInit()
    {
        base.PostInit();
        _model = ModelManager.GetModel<GameBagManagerModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    /// <summary>
    /// Online, only the sophistication recipe sends a packet: ConfirmSophistication with the slot
    /// taken from the SophisticationParam. ConfirmSophisticationFromWeb reads the same carId and
    /// slot keys back. Offline, the recipe is run locally through ForgeConfirm and the result is
    /// posted at once.
    /// </summary>
    public void MakeGameItemConfirm(int iRecipeTableid, ulong iItemId, ForgeParamInterface forparam)
    {
        if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
        {
            if (iRecipeTableid == TableRecipeData.Recipe_INSTALL_Sophistication)
            {
                // forparam must really be a SophisticationParam for this recipe. The as cast gives
                // null for any other type, and reading eSlot would then throw.
                SophisticationParam sophistica = forparam as SophisticationParam;
                SendConfirmSophistication(iItemId, (int)sophistica.eSlot);
            }

            UIPublicManager.OpenDialogLoading("NetConnect_19");
        }
        else
        {
            // A fresh item is created from the recipe table id only to run its forge logic. If
            // that table id is not of recipe sort, nothing is posted at all.
            GameItem item = Singleton<ItemManager>.Instance.CreateNewItem(iRecipeTableid, EItem_CreateLog.EItemCreateLog_Recipe);
            if (item.GetItemSort() == EItem_Sort.EItem_Sort_Recipe)
            {
                GameItem targetItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(iItemId);
                MarkItemParam makeParam = new MarkItemParam();
                makeParam.iRecipeTableid = iRecipeTableid;
                // The stage code 2 is the same one ConfirmSophisticationFromWeb posts. Preview
                // uses 0 and the other server replies use 1, so listeners can tell which stage a
                // result belongs to.
                makeParam.iType = 2;        //GameItemForge
                makeParam.ulMakeItem = iItemId;
                // ForgeConfirm's integer result is cast straight to EErrorCode, so its values must
                // line up with that enum.
                makeParam.iRetCode = (EErrorCode)item.ForgeConfirm(targetItem, forparam);

                EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
            }
        }
    }
    /// <summary>
    /// GameItem_Forge
    /// 客户端制作道具逻辑处理：
    /// TableID：配方表ID
    /// ItemID：道具ID
    /// </summary>
    public void MakeGameItem(int iRecipeTableid, ulong iItemId, ForgeParamInterface forparam, string msg = "")
    {
        // Acts only when online; offline, the call does nothing. The switch picks the request by
        // recipe table id. The reply handlers below each close the loading dialog opened here.
        if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
        {
            UIPublicManager.OpenDialogLoading(msg);

            switch (iRecipeTableid)
            {
                case TableRecipeData.Recipe_INSTALL_EquipStrengthen:
                    StrengthenParam strengParam = forparam as StrengthenParam;
                    SendEquipStrengthen(iItemId, strengParam);
                    break;

                case TableRecipeData.Recipe_INSTALL_EquipAdvanced:
                    SendEquipAdvanced(iItemId);
                    break;

                case TableRecipeData.Recipe_INSTALL_Sophistication:
                    SophisticationParam sophistica = forparam as SophisticationParam;
                    SendEquipSophistication(iItemId, (int)sophistica.eSlot);
                    break;
            }
        }
    }

    /// <summary>
    /// 这个函数只是调用逻辑功能，计算属性信息，验证是否可以制作成功
    /// 主要用于客户端制作道具逻辑处理
    /// 参数功能同上，结果通过事件发出，Control层解析目标值
    /// </summary>
    public void MakeGameItemPreview(int iRecipeTableid, ulong iItemId, ForgeParamInterface forparam)
    {
        // Runs locally whatever the network status, so the UI can show the expected outcome before
        // the real request is sent.
        GameItem item = Singleton<ItemManager>.Instance.CreateNewItem(iRecipeTableid, EItem_CreateLog.EItemCreateLog_Recipe);
        if (item.GetItemSort() == EItem_Sort.EItem_Sort_Recipe)
        {
            GameItem targetItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(iItemId);
            MarkItemParam makeParam = new MarkItemParam();
            makeParam.iRecipeTableid = iRecipeTableid;
            makeParam.iType = 0;        //GameItemForge
            makeParam.ulMakeItem = iItemId;

            // Any preview failure is reported as TplNull, whatever the cause.
            makeParam.iRetCode = item.ForgePreview(targetItem, forparam) ? EErrorCode.ErrorCode_Success : EErrorCode.ErrorCode_TplNull;

            // The values are copied from forparam only after ForgePreview succeeds, because that
            // call received forparam and a failed preview leaves nothing to report. A failed
            // preview posts just the TplNull code.
            if (makeParam.iRetCode == EErrorCode.ErrorCode_Success)
            {
                // Sophistication has no case here, so its preview event carries only the return
                // code and the ids.
                switch (iRecipeTableid)
                {
                    case TableRecipeData.Recipe_INSTALL_EquipStrengthen:
                        StrengthenParam strengthenParam = forparam as StrengthenParam;
                        makeParam._ChangeValue = strengthenParam.ChangeValue;
                        makeParam._iAddExp = strengthenParam._iAddExp;
                        makeParam._iConsumeGameCoin = strengthenParam._iConsumeGameCoin;
                        break;

                    case TableRecipeData.Recipe_INSTALL_EquipAdvanced:
                        AdvancedParam advancedParam = forparam as AdvancedParam;
                        // Advancing hands back a preview item and the attribute values after the
                        // change, not exp or coin cost as strengthening does.
                        makeParam.perviewGameItem = advancedParam.perview;
                        makeParam._ChangeValue = advancedParam._ChangerAfter;
                        break;
                }
            }

            EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
        }
    }
    /// <summary>
    /// install_操作
    /// </summary>
    public void OnEquipParts(ulong itemId, int iType, int iIndex, EEquipFacade_Slot eFacadeSlot, EApplique_PosType ePosType, string msg)
    {
        // Online, the change is left to the server and applied in EquipPartRetFromWeb. Offline,
        // the model applies it at once and the same CarFacadeOperate event is posted.
        if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
        {
            UIPublicManager.OpenDialogLoading(msg);
            SendEquipPart(itemId, iType, iIndex, (int)eFacadeSlot);
        }
        else
        {
            CarFacadeOperateParam carOperate = new CarFacadeOperateParam();

            // Index 0 means take the part off; any other index equips that entry.
            // EquipPartRetFromWeb uses the same rule for the server reply.
            if (iIndex == 0)
            {
                carOperate.iOperationType = 2; //装备卸载 
            }
            else
            {
                carOperate.iOperationType = 1;//装备
            }

            carOperate.iType = iType;
            carOperate.ulOperateCarId = itemId;
            carOperate.iIndex = iIndex;
            carOperate.eRet = ModelManager.GetModel<GameBagManagerModel>().OnEquipParts(itemId, iType, iIndex, eFacadeSlot, ePosType);

            EventManager.PostEvent(eEventDefine.EventType_CarFacadeOperate, carOperate);
        }
    }

    /// <summary>
    /// Offline, the use is applied by the model and the result is posted under the UseItem recipe
    /// id, so listeners can treat it like a forge result.
    /// </summary>
    public void OnUse(ulong itemId, int iUseAmount, string msg = "")
    {
        if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
        {
            UIPublicManager.OpenDialogLoading(msg);
            SendUseItem(itemId, iUseAmount);
        }
        else
        {
            MarkItemParam MarkItemParam = new MarkItemParam();
            MarkItemParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_UseItem;
            MarkItemParam.ulMakeItem = itemId;
            MarkItemParam.iUseAmount = iUseAmount;
            MarkItemParam.iRetCode = ModelManager.GetModel<GameBagManagerModel>().OnUse(itemId, iUseAmount);
            EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, MarkItemParam);
            // Only the Gas attribute is refreshed after an offline use.
            List<EPlayerAttributeIndex> lstPlayerAttribute = new List<EPlayerAttributeIndex>();
            lstPlayerAttribute.Add(EPlayerAttributeIndex.eAttribute_Gas);
            PlayerAttriControl pac = ControlManager.GetControl<PlayerAttriControl>();
            pac.UpdatePlayerAttri(lstPlayerAttribute);
        }
    }

    /// <summary>
    /// Same pattern as OnUse, but it refreshes gold coin and always uses the NetConnect_11 loading
    /// text.
    /// </summary>
    public void OnSell(ulong itemId, int iUseAmount)
    {
        if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
        {
            UIPublicManager.OpenDialogLoading("NetConnect_11");
            SendSellItem(itemId, iUseAmount);
        }
        else
        {
            MarkItemParam MarkItemParam = new MarkItemParam();
            MarkItemParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_SellItem;
            MarkItemParam.ulMakeItem = itemId;
            MarkItemParam.iUseAmount = iUseAmount;
            MarkItemParam.iRetCode = ModelManager.GetModel<GameBagManagerModel>().OnSell(itemId, iUseAmount);
            EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, MarkItemParam);
            List<EPlayerAttributeIndex> lstPlayerAttribute = new List<EPlayerAttributeIndex>();
            lstPlayerAttribute.Add(EPlayerAttributeIndex.eAttribute_GoldCoin);
            PlayerAttriControl pac = ControlManager.GetControl<PlayerAttriControl>();
            pac.UpdatePlayerAttri(lstPlayerAttribute);
        }
    }

    /// <summary>
    /// Only works online; offline, nothing is sold. The dictionary is passed whole to
    /// SendSaleAllGold.
    /// </summary>
    public void OnSellAllGold(Dictionary<ulong, GameItem> dic)
    {
        if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
        {
            UIPublicManager.OpenDialogLoading("NetConnect_11");
            SendSaleAllGold(dic);
        }
    }

    /// <summary>
    /// Unlocks (buys) a colour, applique or facade weapon for a car. Offline, diamond and gold are
    /// refreshed only when the model reports success, because a failed unlock spends nothing the UI
    /// must redraw.
    /// </summary>
    public void BuyCarParts(ulong itemId, int iType, int iIndex, EEquipFacade_Slot eFacadeSlot, EApplique_PosType ePosType)
    {
        if (ConfigData.NetStatus == ENetStatus.StrongNetWorking)
        {
            UIPublicManager.OpenDialogLoading("NetConnect_14");
            SendBuyParts(itemId, iType, iIndex, (int)eFacadeSlot);
        }
        else
        {
            CarFacadeOperateParam carOperate = new CarFacadeOperateParam();

            carOperate.iOperationType = 0; //解锁
            carOperate.iType = iType;
            carOperate.ulOperateCarId = itemId;
            carOperate.iIndex = iIndex;
            carOperate.eRet = ModelManager.GetModel<GameBagManagerModel>().OnUnlock(itemId, iType, iIndex, eFacadeSlot, ePosType);

            EventManager.PostEvent(eEventDefine.EventType_CarFacadeOperate, carOperate);
            if (carOperate.eRet == EErrorCode.ErrorCode_Success)
            {
                List<EPlayerAttributeIndex> lstPlayerAttribute = new List<EPlayerAttributeIndex>();
                lstPlayerAttribute.Add(EPlayerAttributeIndex.eAttribute_Diamond);
                lstPlayerAttribute.Add(EPlayerAttributeIndex.eAttribute_GoldCoin);
                PlayerAttriControl pac = ControlManager.GetControl<PlayerAttriControl>();
                pac.UpdatePlayerAttri(lstPlayerAttribute);
            }
        }
    }

    /// <summary>
    /// Only the first entry of param.listInfo is sent, so the list must hold at least one material
    /// or the indexing throws.
    /// </summary>
    public void SendEquipStrengthen(ulong itemId, StrengthenParam param)
    {
        m_packet.AddPacket("itemId", itemId);
        int materialId = param.listInfo[0]._iItemId;
        int materialNum = param.listInfo[0]._iItemNum;
        // Builds the JSON by hand. For example, material 1001 with count 3 gives
        // {"item":1001,"num":3}.
        string paramJson = "{" + "\"item\"" + ":" + materialId.ToString() + "," + "\"num\"" + ":" + materialNum.ToString() + "}";
        m_packet.AddPacket("param", paramJson);
        m_packet.SendPacket("EquipStrengthen", false);
        // The item lookup here only feeds the log line; the packet has already been sent.
        var item = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(itemId);
        CAppLogPrint.InfoFormat("itemId: " + itemId + " 模板Id: " + item.GetItemTableId(), "装备强化: " + paramJson);
    }

    /// <summary>
    /// Cars send CarAdvance with just itemId. Everything else sends EquipAdvance with an extra
    /// AdvanceScheme value.
    /// </summary>
    public void SendEquipAdvanced(ulong itemId)
    {
        m_packet.AddPacket("itemId", itemId);

        GameItem item = _model.GetItemByUniqueID(itemId);
        CarItem carItem = item as CarItem;
        if (carItem != null)
        {
            m_packet.SendPacket("CarAdvance", false);
            CAppLogPrint.InfoFormat("itemId: " + itemId + " 模板Id " + carItem.GetItemTableId() + "赛车进阶: ");
        }
        else
        {
            // Defaults to 0 when the item is not an EquipItem, so the AdvanceScheme key is always
            // present in the packet.
            int schemeItemId = 0;
            EquipItem equipItem = item as EquipItem;
            if (equipItem != null)
            {
                schemeItemId = equipItem._iAdvancedUseItemId; //进阶之后在本地装备item中获取的数据，之前进阶时消耗的道具
            }
            m_packet.AddPacket("AdvanceScheme", schemeItemId);
            m_packet.SendPacket("EquipAdvance", false);
            CAppLogPrint.InfoFormat("itemId: " + itemId + " 模板Id " + item.GetItemTableId() + "装备进阶: ");
        }
    }

    public void SendUseItem(ulong itemId, int num)
    {
        m_packet.AddPacket("itemId", itemId);
        m_packet.AddPacket("num", num);
        m_packet.SendPacket("UseItem", false);
    }

    /// <summary>
    /// Requests a new tuning roll for one facade slot of a car; the reply is read by
    /// EquipSophisticationRetFromWeb. Like SendConfirmSophistication, it sends the id under "carId"
    /// rather than "itemId".
    /// </summary>
    public void SendEquipSophistication(ulong itemId, int slot)
    {
        m_packet.AddPacket("carId", itemId);
        m_packet.AddPacket("slot", slot);
        m_packet.SendPacket("Sophistication", false);
    }
    /// <summary>
    /// Accepts the rolled tuning for the slot. ConfirmSophisticationFromWeb then writes the
    /// attributes into the car.
    /// </summary>
    public void SendConfirmSophistication(ulong itemId, int slot)
    {
        m_packet.AddPacket("carId", itemId);
        m_packet.AddPacket("slot", slot);
        m_packet.SendPacket("ConfirmSophistication", false);
    }

    /// <summary>
    /// Same four fields as SendBuyParts; only the packet name differs. EquipPartRetFromWeb reads
    /// type, index, itemId and slot back.
    /// </summary>
    public void SendEquipPart(ulong itemId, int iType, int iIndex, int slot)
    {
        m_packet.AddPacket("itemId", itemId);
        m_packet.AddPacket("type", iType);
        m_packet.AddPacket("index", iIndex);
        m_packet.AddPacket("slot", slot);
        m_packet.SendPacket("EquipPart", false);
    }

    /// <summary>
    /// Unlocks a part rather than equipping it; BuyPartsRetFromWeb applies the reply.
    /// </summary>
    public void SendBuyParts(ulong itemId, int iType, int iIndex, int slot)
    {
        m_packet.AddPacket("itemId", itemId);
        m_packet.AddPacket("type", iType);
        m_packet.AddPacket("index", iIndex);
        m_packet.AddPacket("slot", slot);
        m_packet.SendPacket("BuyPart", false);
    }

    public void SendSellItem(ulong itemId, int num)
    {
        m_packet.AddPacket("itemId", itemId);
        m_packet.AddPacket("num", num);
        m_packet.SendPacket("SellItem", false);
    }

    /// <summary>
    /// Flattens the dictionary into numbered keys after a count. For example, two entries give
    /// count=2, goldId0/num0 and goldId1/num1. The numbering follows the dictionary's enumeration
    /// order. Each num is the item's whole OwnAmount, so full stacks are sold.
    /// </summary>
    public void SendSaleAllGold(Dictionary<ulong, GameItem> dic)
    {
        m_packet.AddPacket("count", dic.Count);
        int index = 0;
        foreach (var item in dic)
        {
            m_packet.AddPacket("goldId" + index, item.Key);
            m_packet.AddPacket("num" + index, item.Value.OwnAmount);
            ++index;
        }
        m_packet.SendPacket("SaleAllGold", false);
    }

    /// <summary>
    /// Sends a CarDebug request. The reply, read by AdjustFacadeEquipFromWeb, handles ActType 1
    /// (adjust), 2 (save) and 3 (discard). Unlike the other senders, this one opens the loading
    /// dialog after sending.
    /// </summary>
    public void AdjustFacadeEquip(int iActType, int iDebugType, ulong itemId, int iIndex, string sAttrId)
    {
        LogInfo("请求调试：type-{0}，debugtype-{1}，carId-{2}，facadeId-{3}，lockType-{4}", iActType, iDebugType, itemId, iIndex, sAttrId);
        m_packet.AddPacket("ActType", iActType);
        m_packet.AddPacket("DebugType", iDebugType);
        m_packet.AddPacket("ItemId", itemId);
        m_packet.AddPacket("SpareId", iIndex);
        m_packet.AddPacket("AttrId", sAttrId);
        m_packet.SendPacket("CarDebug", false);
        UIPublicManager.OpenDialogLoading();
    }

    /// <summary>
    /// Each entry in the message is one item. It is found by unique id, or created from its table
    /// id if the bag does not have it yet.
    /// </summary>
    public void AddNewItemFromWeb(RecvMessage mes)
    {
        LogInfo("接收-添加新道具 {0}", mes.LogInfo());

		foreach(var itemMes in mes.GetDataO())
        {
            ulong id = itemMes.GetDataUL("Id");
            GameItem item = _model.GetItemByUniqueID(id);
            //如果客户端没保存,则创建新实例
			if (item == null)
			{
				int itemId = itemMes.GetDataI(EItemDBKey.ItemDBKey_TableId.ToString());
                item = Singleton<ItemManager>.Instance.CreateNewItemFromNet(itemId, id);
			}
            // Creation from the net failed for this table id; the entry is logged and skipped, and
            // the rest of the message is still processed.
            if(item == null)
            {
                CAppLogPrint.ErrorFormat("严重bug111111111111111111！！！！！！！！！！！！！！！！！！！！！！！！！！！！");
                continue;
            }


            string key = itemMes.GetDataS("PointOrReason");

            // Cars and blueprints are recorded under the PointOrReason key, so OnShowCar can later
            // find cars that came from "activity".
            addNewCar(item, item.OwnAmount, key);
            // The analytics step must run before UpdateItemFromWeb. DCItem_BuyOrGet and
            // DCItem_Delete work out the change by comparing the message's new amount with the
            // item's current OwnAmount.
            DCItem_Operate(itemMes, item);
            item.UpdateItemFromWeb(itemMes);
            // Stores the item in the bag whether it was found or created.
            _model.SetBagGameItem(item);
        }
        // Runs once after the whole batch rather than once per item.
        _model.CheckFuncNews();
    }

    /// <summary>
    /// Items is read as a map from item table id (key) to count (value), turned into AddItemInfo
    /// entries for the reward dialog.
    /// </summary>
    public void ShowNewItemsFromWeb(RecvMessage msg)
    {
        LogInfo("接收-展示新道具 {0}", msg.LogInfo());
        int id = msg.GetDataI("Id");
        string source = msg.GetDataS("Source");
        RecvMessage items = msg.GetDataR("Items");
        List<AddItemInfo> dictItem = new List<AddItemInfo>();
        foreach (var item in items.GetDataA())
        {
            AddItemInfo info = new AddItemInfo();
            info._iItemTableId = Utils.ToInt32(item.Key);
            info._iNum = Convert.ToInt32(item.Value);
            dictItem.Add(info);
        }

        // Rewards from the "Enduro" source use a stamina-match dialog, picked by
        // StaminaControl.isPerfect. Every dialog here calls OnShowCar when it is done.
        if (source == "Enduro")
        {
            if (ControlManager.GetControl<StaminaControl>().isPerfect)
            {
                UIPublicManager.OpenDialogItem(OnShowCar, EDialogOK.StaminaMatchPectReward,
                    "Shop_title_Reward", dictItem);
            }
            else
            {
                UIPublicManager.OpenDialogItem(OnShowCar, EDialogOK.StaminaMatchReward,
                    "Shop_title_Reward", dictItem);
            }
        }
        else
        {
            ShownewItemsFromList(dictItem);
        }
    }

    public void ShownewItemsFromList(List<AddItemInfo> list)
    {
        UIPublicManager.OpenDialogItem(OnShowCar, EDialogOK.ItemReward, "Shop_title_Reward", list);
    }

    /// <summary>
    /// Runs after a reward dialog. If cars were recorded under "activity", it opens the advance
    /// panel for the first one, mapping its table id through GetMinCarIdByTableId. It then closes
    /// any open first-recharge panel, clears the car caches and posts ShowRewardFinish.
    /// </summary>
    protected void OnShowCar()
    {
        List<int> carList = null;
        _model.dicAddNewCar.TryGetValue("activity", out carList);
        if (carList != null && carList.Count>0)
        {
            int carTableId = TableInit.CarDataInfo.GetMinCarIdByTableId(carList[0])._iCarTableId;
            CarItem car = null;
            _model.TryGetPlayerByTableId(carTableId, out car);
            // The panel opens only if the player really owns a car with that table id.
            if (car != null)
            {
                Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(car, true);
            }
        }
        UIFirstRechargePanel pack= Singleton<GUIManager>.Instance.GetPanel<UIFirstRechargePanel>();
        if (pack)
        {
            Singleton<GUIManager>.Instance.RemovePanel<UIFirstRechargePanel>();
            EventManager.PostEvent(eEventDefine.EventType_ActivityUpdate,null);
        }
		// Clearing here means the recorded new cars apply to one reward display only.
		ClearCacheNewData();

        EventManager.PostEvent(eEventDefine.EventType_ShowRewardFinish,null);

    }

    /// <summary>
    /// Unlike AddNewItemFromWeb, this records new cars only for the "turn_debris" reason, and only
    /// when the amount went up.
    /// </summary>
    public void UpdateItemFromWeb(RecvMessage mes)
    {
        LogInfo("接收-更新道具 {0}", mes.LogInfo());
        foreach (var itemMes in mes.GetDataO())
        {
            ulong id = itemMes.GetDataUL("Id");
            GameItem item = _model.GetItemByUniqueID(id);

            // oldAmount stays 0 for items created here, so the whole new amount counts as the change
            // below.
            int oldAmount = 0;
            //如果客户端没保存,则创建新实例
            if (item  == null)
			{
				int itemId = itemMes.GetDataI(EItemDBKey.ItemDBKey_TableId.ToString());
                item = Singleton<ItemManager>.Instance.CreateNewItemFromNet(itemId, id);
				if (item == null)
				{
					CAppLogPrint.ErrorFormat("严重bug222222222222！！！！！！！！！！！！！！！！！！！！！！！！！！！！");
					continue;
				}
                DCItem_Operate(itemMes, item);
                item.UpdateItemFromWeb(itemMes);
                _model.SetBagGameItem(item);
            }
            else
            {
                // Read before the update so the change can be measured afterwards.
                oldAmount = item.OwnAmount;
                DCItem_Operate(itemMes, item);
                item.UpdateItemFromWeb(itemMes);
            }
            

			// Read back from the model, so a newly created item must have been stored by
			// SetBagGameItem above. For example, an existing stack of 3 updated to 5 gives a
			// change of 2; a new item arriving with 4 gives a change of 4.
			GameItem cacheItem = _model.GetItemByUniqueID(id);
            int currentChange = cacheItem.OwnAmount - oldAmount;
			if (currentChange > 0)
			{
				string key = itemMes.GetDataS("PointOrReason");

                if (key == "turn_debris")
                {
                    addNewCar(cacheItem, currentChange, key);
                }
			}
		}
        _model.CheckFuncNews();
    }
    /// <summary>
    /// Items are keyed by "itemId" here, not "Id" as in the add and update messages.
    /// </summary>
    public void DeleteItemFromWeb(RecvMessage mes)
    {
        LogInfo("接收-删除道具 {0}", mes.LogInfo());
        foreach (var data in mes.GetDataO())
        {
            ulong uniqueId = data.GetDataUL("itemId");
            GameItem item = _model.GetItemByUniqueID(uniqueId);
            if (item != null)
            {
                DCItem_Operate(data, item);
                // Removes the item's whole current amount.
                _model.DelItemByItemUniqueId(uniqueId, item.OwnAmount);
            }
            else
            {
                // When the unique id is not in the bag, the same number is used as an item table
                // id. A consumed material is then logged as one unit.
                ItemBaseData itemData = TableInit.ItemsInfo[(int)uniqueId];
                ENUM_ItemOpetate opType = (ENUM_ItemOpetate)data.GetDataI("OperateType");
                if (itemData != null && opType == ENUM_ItemOpetate.Consume)
                {
                    DCItem_deleteMaterial(data, itemData);
                }
            }
        }
        _model.CheckFuncNews();
    }

    /// <summary>
    /// Posted with stage code 1. When a car advances successfully, a quality-based event is posted
    /// too. For equipment, one best-quality event is posted for its slot.
    /// </summary>
    public void EquipAdvancedRetFromWeb(RecvMessage mes)
    {
        LogInfo("接收-装备进阶 {0}", mes.LogInfo());

        UIPublicManager.CloseDialogLoading(false);
        MarkItemParam makeParam = new MarkItemParam();
        makeParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_EquipAdvanced;
        makeParam.iType = 1;        //ItemModelFoeg
        makeParam.ulMakeItem = mes.GetDataUL("ItemId");
        makeParam.iRetCode = (EErrorCode)mes.GetDataI("ret");

        GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(makeParam.ulMakeItem);

        // 赛车成功获取
        if (item.GetItemSort() == EItem_Sort.EItem_Sort_Car && makeParam.iRetCode == EErrorCode.ErrorCode_Success)
        {
            var carItem = item as CarItem;
            if (carItem != null)
            {
                EItem_Quality quality = item.GetItemQuality();
                // The event id is an offset from EventType_CarLevelMustEqal_PinkEquipment by the
                // quality's integer value. For example, a quality of 2 posts the event two places
                // after that base.
                eEventDefine eventDefin = (eEventDefine)((int)eEventDefine.EventType_CarLevelMustEqal_PinkEquipment + (int)quality);
                EventManager.PostEvent(eventDefin, new TaskItemParam() { iAddParam = _model.GetNumByQuality(quality) });
            }
        }
        // 成功进阶事件
        if (item.GetItemSort() == EItem_Sort.EItem_Sort_Equip)
        {
            EquipItem equipItem = item as EquipItem;
            if (equipItem != null)
            {
                // Each slot posts the highest quality of that slot across all cars, plus one. For
                // example, a maximum quality enum value of 3 is sent as 4.
                switch (equipItem.GetItemSlot())
                {
                    case EEquip_Slot.ESlot_Engine:
                        EventManager.PostEvent(eEventDefine.EventType_EngineBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Engine) + 1 });
                        break;
                    case EEquip_Slot.ESlot_Tyre:
                        EventManager.PostEvent(eEventDefine.EventType_TyreBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Tyre) + 1 });
                        break;
                    case EEquip_Slot.ESlot_Chassis:
                        EventManager.PostEvent(eEventDefine.EventType_ChassissBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Chassis) + 1 });
                        break;
                    case EEquip_Slot.ESlot_ElectronicDevices:
                        EventManager.PostEvent(eEventDefine.EventType_ElectronicDevicesBestQulity,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_ElectronicDevices) + 1 });
                        break;
                    case EEquip_Slot.ESlot_N2O:
                        EventManager.PostEvent(eEventDefine.EventTyep_N2O2BestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_N2O) + 1 });
                        break;
                    case EEquip_Slot.ESlot_Transmission:
                        EventManager.PostEvent(eEventDefine.EventType_TransmissionBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Transmission) + 1 });
                        break;
                    case EEquip_Slot.ESlot_VGT:
                        EventManager.PostEvent(eEventDefine.EventType_VGTBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_VGT) + 1});
                        break;
                    case EEquip_Slot.Eslot_Drivetrain:
                        EventManager.PostEvent(eEventDefine.EventType_PowerBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_Drivetrain) + 1 });
                        break;
                    case EEquip_Slot.Eslot_FiringSystem:
                        EventManager.PostEvent(eEventDefine.EventType_FiringSystemBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_FiringSystem) + 1 });
                        break;
                    case EEquip_Slot.Eslot_VentSystem:
                        EventManager.PostEvent(eEventDefine.EventType_VentSystemBestQuality,
                            new TaskItemParam() { iAddParam = (int)_model.GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_VentSystem) + 1 });
                        break;
                }
            }
        }
        EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
        List<EPlayerAttributeIndex> lstPlayerAttribute = new List<EPlayerAttributeIndex>();

        PlayerAttriControl pac = ControlManager.GetControl<PlayerAttriControl>();
        pac.UpdatePlayerAttri(lstPlayerAttribute);
        _model.CheckFuncNews();

    }

    /// <summary>
    /// The install sound plays before the reply is even checked, so it is heard on failure too.
    /// Server replies never mark a critical result here.
    /// </summary>
    public void EquipStrengthenRetFromWeb(RecvMessage mes)
    {
		LogInfo("接收-装备强化 {0}", mes.LogInfo());
        // 播放声音效果
        SoundEventParam param = new SoundEventParam("event:/UISFX/install", true, false);
        EventManager.PostEvent(eEventDefine.EventType_SoundEvent, param);

        UIPublicManager.CloseDialogLoading(false);
        MarkItemParam makeParam = new MarkItemParam();
        makeParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_EquipStrengthen;
        makeParam.iType = 1;        //ItemModelFoeg
        makeParam._IsCrit = false;
        int iRet =  mes.GetDataI("ret");
        makeParam.iRetCode = (EErrorCode)iRet;
        // Zero is the success code. On failure, ulMakeItem, exp and cost keep their defaults, and
        // the event is still posted so the UI can report the error.
        if (iRet == 0)
        {
            makeParam.ulMakeItem = mes.GetDataUL("itemId"); 
            makeParam._iAddExp = mes.GetDataI("addexp");
            makeParam._iConsumeGameCoin = mes.GetDataI("cost");
			RecvMessage value = mes.GetDataR("value");
			if(value != null)
			{
				// Each key is a car attribute enum value as text, and each value is the float
				// change for that attribute.
				Dictionary<string, string> attrValue = value.GetDataA();
				foreach (var attrEntry in attrValue)
				{
					ECarAttributeType attr = (ECarAttributeType)Utils.ToInt32(attrEntry.Key);
					float val = Utils.ToFloat(attrEntry.Value);
					makeParam._ChangeValue.Add(attr, val);
				}
			}
        }
        else
        {
            CAppLogPrint.ErrorFormat("装备强化出错了: " + mes.MakeString());
        }

        EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
        List<EPlayerAttributeIndex> lstPlayerAttribute = new List<EPlayerAttributeIndex>();
        PlayerAttriControl pac = ControlManager.GetControl<PlayerAttriControl>();
        pac.UpdatePlayerAttri(lstPlayerAttribute);
        _model.CheckFuncNews();

        GlobalUI.CheckOpenTaskNotice();
    }

    public void UseItemRetFromWeb(RecvMessage mes)
    {
        LogInfo("接收-使用道具 {0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        MarkItemParam makeParam = new MarkItemParam();
        makeParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_UseItem;
        makeParam.ulMakeItem = mes.GetDataUL("itemId");
        makeParam.iUseAmount = mes.GetDataI("num");
        makeParam.iRetCode = (EErrorCode)mes.GetDataI("ret");
        EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
        _model.CheckFuncNews();
    }

    public void SellItemRetFromWeb(RecvMessage mes)
    {
        LogInfo("接收-出售道具 {0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        MarkItemParam makeParam = new MarkItemParam();
        makeParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_SellItem;
        makeParam.ulMakeItem = mes.GetDataUL("itemId");
        makeParam.iUseAmount = mes.GetDataI("num");
        makeParam.iRetCode = (EErrorCode)mes.GetDataI("ret");
        EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);

        List<EPlayerAttributeIndex> lstPlayerAttribute = new List<EPlayerAttributeIndex>();
        lstPlayerAttribute.Add(EPlayerAttributeIndex.eAttribute_GoldCoin);
        PlayerAttriControl pac = ControlManager.GetControl<PlayerAttriControl>();
        pac.UpdatePlayerAttri(lstPlayerAttribute);
        EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("道具出售成功", 61, true));
        _model.CheckFuncNews();
    }

    /// <summary>
    /// Reports a tuning roll without changing the car; ConfirmSophisticationFromWeb writes the
    /// values in. Attribute ids of 1000 and above are the main attribute, and lower ids are
    /// secondary properties.
    /// </summary>
    public void EquipSophisticationRetFromWeb(RecvMessage mes)
    {
        LogInfo("接收-装备调试 {0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        MarkItemParam makeParam = new MarkItemParam();
        makeParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_Sophistication;
        makeParam.iType = 1;        //ItemModelFoeg
        makeParam.ulMakeItem = mes.GetDataUL("carId");
        makeParam.iRetCode = (EErrorCode)mes.GetDataI("ret");

        RecvMessage attrMsg = mes.GetDataR("Attr");
        if (attrMsg != null)
        {
            Dictionary<string, string> attrDic = attrMsg.GetDataA();
            foreach (var item in attrDic)
            {
                int attrId = Utils.ToInt32(item.Key);
                float val = Utils.ToFloat(item.Value);
                if (attrId >= 1000)
                {
                    // The main attribute is the id minus 1000; for example, 1005 becomes attribute
                    // 5. If there are several such entries, the last one wins.
                    makeParam.carMainInfo.eCarAttri = (ECarAttributeType)(attrId - 1000);
                    makeParam.carMainInfo.fValue = val;
                }
                else
                {
                    CarSecondProperty property = new CarSecondProperty();
                    // A secondary property keeps only the last two digits; for example, 203
                    // becomes property 3.
                    property.eCarSecondProperty = (ECarSecondProperty)(attrId % 100);
                    property.fValue = val;
                    makeParam.listDecuChangeValue.Add(property);
                }
            }
        }
        EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
        _model.CheckFuncNews();
    }


    /// <summary>
    /// Reads the slot from the reply and writes the confirmed attributes into that facade slot of
    /// the car. The id encoding is the same as in EquipSophisticationRetFromWeb.
    /// </summary>
    public void ConfirmSophisticationFromWeb(RecvMessage mes)
    {
        LogInfo("接收-装备调试2 {0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        EEquipFacade_Slot eslot = (EEquipFacade_Slot)mes.GetDataI("slot");
        MarkItemParam makeParam = new MarkItemParam();
        makeParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_Sophistication;
        makeParam.iType = 2; //ItemModelFoeg
        makeParam.ulMakeItem = mes.GetDataUL("carId");
        makeParam.iRetCode = (EErrorCode)mes.GetDataI("ret");

        GameItem item = _model.GetItemByUniqueID(makeParam.ulMakeItem);
        var carItem = item as CarItem;

        // A missing or non-car item replaces the server's return code with GameItemIsNull, and no
        // attributes are applied.
        if (item == null)
        {
            makeParam.iRetCode = EErrorCode.ErrorCode_GameItemIsNull;
        }
        else if (item == null || carItem == null)
        {
            makeParam.iRetCode = EErrorCode.ErrorCode_GameItemIsNull;
        }
        else
        {
            RecvMessage attrMsg = mes.GetDataR("Attr");
            if (attrMsg != null)
            {
                Dictionary<string, string> attrDic = attrMsg.GetDataA();
                // true only for the first secondary property in the message; it is passed on to
                // FillFacadeSoltDecutAttribute.
                bool first = true;
                foreach (var attrEntry in attrDic)
                {
                    int attrId = Utils.ToInt32(attrEntry.Key);
                    float val = Utils.ToFloat(attrEntry.Value);
                    if (attrId >= 1000)
                    {
                        makeParam.carMainInfo.eCarAttri = (ECarAttributeType)(attrId - 1000);
                        makeParam.carMainInfo.fValue = val;

                        carItem.FillFacadeSoltMainAttribute(eslot, makeParam.carMainInfo.eCarAttri, makeParam.carMainInfo.fValue);
                    }
                    else
                    {
                        CarSecondProperty property = new CarSecondProperty();
                        property.eCarSecondProperty = (ECarSecondProperty)(attrId % 100);
                        property.fValue = val;
                        makeParam.listDecuChangeValue.Add(property);

                        carItem.FillFacadeSoltDecutAttribute(eslot, property.eCarSecondProperty, property.fValue, first);
                        first = false;
                    }
                }
            }

            // Run once after all slot attributes are written, so derived car data reflects the
            // whole confirmation.
            carItem.UpateExtraData();
        }
        EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
        _model.CheckFuncNews();
    }

    /// <summary>
    /// Applies the server's answer to a part change on a car held in the warehouse bag. Type 0 is
    /// colour, 1 is applique and 2 is a facade weapon in a slot.
    /// </summary>
    public void EquipPartRetFromWeb(RecvMessage mes)
    {
        LogInfo("接收-EquipPartRetFromWeb {0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        int index = mes.GetDataI("index");
        ulong itemId = mes.GetDataUL("itemId");
        int type = mes.GetDataI("type");
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");

        CarFacadeOperateParam carOperate = new CarFacadeOperateParam();
        carOperate.iOperationType = 0;
        carOperate.iType = type;
        carOperate.ulOperateCarId = itemId;
        carOperate.iIndex = index;

        // Same rule as offline OnEquipParts: index 0 unequips, any other index equips.
        if (index == 0)
        {
            carOperate.iOperationType = 2; //装备卸载 
        }
        else
        {
            carOperate.iOperationType = 1;//装备
        }

        if (ret == EErrorCode.ErrorCode_Success)
        {
            GameItem item = _model.GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Warehouse, itemId);
            if (item == null)
            {
                ret = EErrorCode.ErrorCode_GameItemIsNull;
            }
            else
            {
                CarItem carItem = item as CarItem;
                switch (type)
                {
                    case 0: //color
                        carItem.CurrentColorIndex = index;
                        break;
                    case 1: //applique
                        carItem.SetCurrentAppliqueID(EApplique_PosType.EApplique_CarAll, index);
                        break;
                    case 2: //weaponid
                        EEquipFacade_Slot slot = (EEquipFacade_Slot)mes.GetDataI("slot");
                        // Unequipping sets facade id 0. Otherwise the index is turned into the
                        // weapon's facade id through GetCarFacadeWeaponInfo.
                        if (index == 0)
                        {
                            carItem.SetCurrentFacadeID(slot, 0);
                        }
                        else
                        {
                            FacadeWeapon wp = carItem.GetCarFacadeWeaponInfo(slot, index);
                            carItem.SetCurrentFacadeID(slot, wp.iFacadeId);
                        }
                        break;
                }
                carItem.UpateExtraData();
            }
        }
        carOperate.eRet = ret;
        EventManager.PostEvent(eEventDefine.EventType_CarFacadeOperate, carOperate);
        _model.CheckFuncNews();
    }

    /// <summary>
    /// Same layout as EquipPartRetFromWeb, but it unlocks the colour, applique or weapon instead of
    /// equipping it. The purchase sound plays only for weapons.
    /// </summary>
    public void BuyPartsRetFromWeb(RecvMessage mes)
    {
        LogInfo("接收-购买部件 {0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        int index = mes.GetDataI("index");
        ulong itemId = mes.GetDataUL("itemId");
        int type = mes.GetDataI("type");
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");

        CarFacadeOperateParam carOperate = new CarFacadeOperateParam();

        carOperate.iOperationType = 0; //解锁
        carOperate.iType = type;
        carOperate.ulOperateCarId = itemId;
        carOperate.iIndex = index;

        if (ret == EErrorCode.ErrorCode_Success)
        {
            GameItem item = _model.GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Warehouse, itemId);
            if (item == null)
            {
                ret = EErrorCode.ErrorCode_GameItemIsNull;
            }
            else
            {
                CarItem carItem = item as CarItem;
                switch (type)
                {
                    case 0: //color
                        {
                            carItem.UnLockedCarColour(index);
                        }
                        break;
                    case 1: //applique
                        {
                            carItem.UnLockedCarApplique(EApplique_PosType.EApplique_CarAll, index);
                        }
                        break;
                    case 2: //weaponid
                        {
                            EEquipFacade_Slot slot = (EEquipFacade_Slot)mes.GetDataI("slot");
                            carItem.UnLockedCarFacadeWeapon(slot, index);
                            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("配件购买成功", 43, true));
                        }
                        break;
                }
                carItem.UpateExtraData();
            }
        }
        carOperate.eRet = ret;
        EventManager.PostEvent(eEventDefine.EventType_CarFacadeOperate, carOperate);
        _model.CheckFuncNews();
    }

    /// <summary>
    /// A ret of 1 stops at once, before the loading dialog is closed or any event is posted.
    /// </summary>
    public void SaleAllGoldFromWeb(RecvMessage mes)
    {
        LogInfo("接收-SaleAllGold {0}", mes.LogInfo());
        int retVal = mes.GetDataI("ret");
        if (retVal == 1)
        {
            return;
        }
        UIPublicManager.CloseDialogLoading(false);
        foreach (var entryMes in mes.GetDataO())
        {
            // Each entry maps an item unique id, as text, to the amount sold. One sell event is
            // posted per entry, each carrying the message's overall ret.
            foreach (var item in entryMes.GetDataA())
            {
                ulong itemId = Convert.ToUInt64(item.Key.ToString());
                int soldAmount = Utils.ToInt32(item.Value);
                MarkItemParam makeParam = new MarkItemParam();
                makeParam.iRecipeTableid = TableRecipeData.Recipe_INSTALL_SellItem;
                makeParam.ulMakeItem = itemId;
                makeParam.iUseAmount = soldAmount;
                makeParam.iRetCode = (EErrorCode)mes.GetDataI("ret");
                EventManager.PostEvent(eEventDefine.EventType_ItemMakeGameItem, makeParam);
            }
        }

        List<EPlayerAttributeIndex> lstPlayerAttribute = new List<EPlayerAttributeIndex>();
        lstPlayerAttribute.Add(EPlayerAttributeIndex.eAttribute_GoldCoin);
        PlayerAttriControl pac = ControlManager.GetControl<PlayerAttriControl>();
        pac.UpdatePlayerAttri(lstPlayerAttribute);
        _model.CheckFuncNews();
    }

    /// <summary>
    /// Its keys are capitalised ("Ret", "ItemId", "SpareId"), matching what AdjustFacadeEquip
    /// sends. The operation type is 3 and the type 2, so listeners treat the result as a facade
    /// adjustment.
    /// </summary>
    public void AdjustFacadeEquipFromWeb(RecvMessage mes)
    {
        LogInfo("接收-AdjustFacadeEquipFromWeb {0}", mes.LogInfo());
        UIPublicManager.CloseDialogLoading(false);
        EErrorCode ret = (EErrorCode)mes.GetDataI("Ret");

        CarFacadeOperateParam carOperate = new CarFacadeOperateParam();
        carOperate.iOperationType = 3;  //car adjust
        carOperate.ulOperateCarId = mes.GetDataUL("ItemId");
        carOperate.iIndex = mes.GetDataI("SpareId");
        carOperate.iType = 2;

        if (ret == EErrorCode.ErrorCode_Success)
        {
            GameItem item = _model.GetItemByBagTypeAndUniqueID(EGameBag_Type.EGameBagType_Warehouse, carOperate.ulOperateCarId);
            if (item == null)
            {
                ret = EErrorCode.ErrorCode_GameItemIsNull;
            }
            else
            {
                CarItem carItem = item as CarItem;
                // find the adjust-facade
                FacadeAttrInfo adjustInfo = carItem.GetFacadeAttrInfo(carOperate.iIndex);

                // ActType 1 applies the rolled values. For example, "3|7|12" becomes [3, 7, 12]
                // and is passed to Adjust. 2 saves the adjustment and 3 discards it.
                switch (mes.GetDataI("ActType"))
                {
                    case 1:
                        {
                            carOperate.listAdjustResult = Utils.ToList<int>(mes.GetDataS("Attribute"), '|');
                            adjustInfo.Adjust(carOperate.listAdjustResult);
                        }
                        break;
                    case 2:
                        {
                            carOperate.isSave = true;
                            adjustInfo.Save(true);
                        }
                        break;
                    case 3:
                        {
                            carOperate.isSave = false;
                            adjustInfo.Save(false);
                        }
                        break;
                }
                // Attributes are recalculated after the extra data is updated, so stats reflect
                // the adjusted facade.
                carItem.UpateExtraData();
                carItem.CalculateAttribute();
            }
        }
        carOperate.eRet = ret;
        EventManager.PostEvent(eEventDefine.EventType_CarFacadeOperate, carOperate);
    }



    #region for Fast level upgrade
    /// <summary>
    /// The callback is kept in _NetClientCall, and Recv_FastEquipLevelUp completes it with the
    /// return code. Entries go out as equipId0/iRecipeTableid0/posId0 and so on, with no count key.
    /// A null list sends only carId.
    /// </summary>
    public void FastEquipLevelUp(Action<ResponseBase> action, ulong carId, List<EquipQuickStrengthen> list)
    {
        LogInfo("发送-装备一键强化");
        this._NetClientCall = action;
        UIPublicManager.OpenDialogLoading();

        if (list != null)
        {
            for (int i = 0, length = list.Count; i < length; ++i)
            {
                m_packet.AddPacket("equipId" + i, list[i].equipId);
                m_packet.AddPacket("iRecipeTableid" + i, list[i].iRecipeTableid);
                m_packet.AddPacket("posId" + i, list[i].posId);
            }
        }
        m_packet.AddPacket("carId", carId);
        m_packet.SendPacket("FastEquipLevelUp", false);

    }
    public void Recv_FastEquipLevelUp(RecvMessage rmg)
    {
        LogInfo("接收 -装备一键强化 {0}", rmg.LogInfo());

        EErrorCode eCode = (EErrorCode)rmg.GetDataI("ret");
        OnNetActionCall(new ResponseBase(eCode));
    }
    #endregion

    /// <summary>
    /// Operate types outside 0 to Consume are logged and ignored. Updata does nothing; Get and Buy
    /// log a gain; Consume logs a use.
    /// </summary>
    public void DCItem_Operate(RecvMessage itemMes, GameItem item)
    {
        ENUM_ItemOpetate type = (ENUM_ItemOpetate)itemMes.GetDataI("OperateType");
        if((int)type > (int)ENUM_ItemOpetate.Consume || (int)type<0)
        {
            CAppLogPrint.DebugFormat("道具打点操作类型出错，类型---{0}",type);
            return;
        }
        switch (type)
        {
            case ENUM_ItemOpetate.Updata:
                DCItem_Update(itemMes, item);
                break;
            case ENUM_ItemOpetate.Get:
                DCItem_BuyOrGet(itemMes, item, type);
                break;
            case ENUM_ItemOpetate.Buy:
                DCItem_BuyOrGet(itemMes, item, type);
                break;
            case ENUM_ItemOpetate.Consume:
                DCItem_Delete(itemMes, item);
                break;
        }
    }

    private void DCItem_Update(RecvMessage itemMes, GameItem item)
    {
    }

    /// <summary>
    /// The gain is the message's new amount minus the current stack. For example, 2 held and Amount
    /// 7 gives 5. Equipment, an unknown item sort and a zero gain are not reported. Buy also needs
    /// a known money type.
    /// </summary>
    private void DCItem_BuyOrGet(RecvMessage itemMes, GameItem item, ENUM_ItemOpetate type)
    {
        int newAmount = itemMes.GetDataI(EItemDBKey.ItemDBKey_Amount.ToString());   //增加或减少后的余额
        int gainAmount = newAmount - item.OwnAmount;               //所获取的数额
        string des = GetItemDes(item.GetItemBaseData());
        string itemId = item.GetItemTableId().ToString();
        string key = itemMes.GetDataS("PointOrReason");                         //产出点
        string item_type = GlobalUI.GetItemSortName(item.GetItemSort());    //分类
        if(string.IsNullOrEmpty(item_type))
        {
            CAppLogPrint.ErrorFormat("道具打点BuyOrGet物品分类出错!：--{0}", des + item_type);
            return;
        }
        if(item.GetItemSort()== EItem_Sort.EItem_Sort_Equip )
        {
            return;
        }
        if(gainAmount == 0)
        {
            CAppLogPrint.ErrorFormat("道具打点BuyOrGet获得物品数量为0!:---{0}", des);
            return;
        }
        if (type == ENUM_ItemOpetate.Get)
        {
            
            string info_get = "Get道具描述：" + des + ",道具类型：" + item_type + ",Get数量" + gainAmount + ",产出点：" + key;
            StatisticsAnalysisManager.getInstance().ItemBonus(itemId, des, item_type, gainAmount, key);
            CAppLogPrint.DCInfoFormat("DCItem.Get--{0}", info_get);
        }
        else if (type == ENUM_ItemOpetate.Buy)
        {
            int cost = itemMes.GetDataI("Cost");                                //消耗
            string money_type = GlobalUI.GetEconomicName((EEconomic_Type)itemMes.GetDataI("MoneyType"));
            if(string.IsNullOrEmpty(money_type))
            {
                CAppLogPrint.ErrorFormat("道具打点Buy花费经济类型出错!---{0}",des);
                return;
            }
            string info_buy = string.Format("Buy道具ID：{0},道具类型：{1},道具数量:{2},花费:{3},经济类型:{4},产出点:{5}", des, item_type, gainAmount, cost, money_type, key);
            StatisticsAnalysisManager.getInstance().ItemBuy(itemId, des, item_type, gainAmount, cost, money_type, key);
            CAppLogPrint.DCInfoFormat("DCItem.buy--{0}", info_buy);
        }
    }

    /// <summary>
    /// The change is the current stack minus the new amount; for example, 10 held and Amount 4
    /// gives 6 used. A zero change is logged as an error and not reported.
    /// </summary>
    private void DCItem_Delete(RecvMessage itemMes, GameItem item)
    {
        string key = itemMes.GetDataS("PointOrReason");
        int newAmount = itemMes.GetDataI(EItemDBKey.ItemDBKey_Amount.ToString());
        int change_amount = item.OwnAmount - newAmount;
        string itemId = item.GetItemTableId().ToString();
        string des = GetItemDes(item.GetItemBaseData());
        string item_type = GlobalUI.GetItemSortName(item.GetItemSort());//Type
        if (string.IsNullOrEmpty(item_type))
        {
            CAppLogPrint.ErrorFormat("道具打点 物品消耗 物品分类出错！物品描述为：" + des);
            return;
        }
        if(change_amount == 0)
        {
            CAppLogPrint.ErrorFormat("道具打点 物品消耗 物品数量为0！物品描述为：" + des);
            return;
        }

        StatisticsAnalysisManager.getInstance().ItemUse(itemId ,des, item_type, change_amount, key);
        string info = string.Format("消耗道具模板ID:{0},道具类型:{1},道具数量:{2},消耗原因:{3}", des, item_type, change_amount, key);
        CAppLogPrint.DCInfoFormat("DCItem.Consume--{0}", info);
    }

    /// <summary>
    /// Always reports one unit, because there is no bag item to compare amounts against.
    /// </summary>
    private void DCItem_deleteMaterial(RecvMessage itemMes, ItemBaseData itemData)
    {
        string key = itemMes.GetDataS("PointOrReason");
        int useAmount = 1;
        string des = GetItemDes(itemData);
        string type = GlobalUI.GetItemSortName(itemData._ItemSort);
        string itemId = itemData._ItemId.ToString();
        if(string.IsNullOrEmpty(type))
        {
            CAppLogPrint.ErrorFormat("道具打点 物品消耗 物品分类出错！物品描述为：" + des);
            return;
        }
        
        StatisticsAnalysisManager.getInstance().ItemUse(itemId, des, type, useAmount, key);
        string info = string.Format("消耗道具模板ID:{0},道具类型:{1},道具数量:{2},消耗原因:{3}", des, type, useAmount, key);
        CAppLogPrint.DCInfoFormat("DCItem.Consume--{0}", info);
    }

	/// <summary>
	/// Empties both car caches so a later reward display does not show cars from an earlier one.
	/// </summary>
	public override void ClearCacheNewData()
	{
        base.ClearCacheNewData();
		if (_model.dicAddNewCar != null)
		{
			_model.dicAddNewCar.Clear();
		}
		if (_model.dicAddOldCar != null)
		{
			_model.dicAddOldCar.Clear();
		}
	}

    /// <summary>
    /// Car items record their table id with addNewCar. A blueprint records every car whose
    /// _iDebirsId equals the blueprint's table id with addOldCar. Other item sorts are ignored.
    /// </summary>
    private void addNewCar(GameItem gameItem,int count,string key)
    {
        if (gameItem == null) 
        {
			return;
        }

		if (gameItem.GetItemBaseData()._ItemSort == EItem_Sort.EItem_Sort_Car)
		{
			_model.addNewCar(key, gameItem.GetItemTableId());
			return;
		}

        if (gameItem.GetItemBaseData()._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
        {
            foreach (var item in TableInit.CarDataInfo.getAll())
            {
                if (item.Value._iDebirsId == gameItem.GetItemTableId())
                {
                    _model.addOldCar(key, item.Value._iCarTableId);
                }
            }
        }
    }

    /// <summary>
    /// Joins the table id and the localised name with no separator; for example, id 1001 and name N
    /// give "1001N".
    /// </summary>
    private string GetItemDes(ItemBaseData item)
    {
        string itemId = item._ItemId.ToString();
        string item_name = Language.ValueForKey(item._NameKey);
        return itemId +  item_name;
    }



    /// <summary>
    /// DCItem_Operate's range check treats Consume as the highest valid value, so new values
    /// appended after it would be rejected there.
    /// </summary>
    public enum ENUM_ItemOpetate
    {
        Updata = 0,
        Get,
        Buy,
        Consume
    }
}
