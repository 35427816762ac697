/*
 * Drives one row of the hang-up result list: a title label, five item icon slots and one hidden
 * particle effect per icon shown. Show fills the row from a reward entry and queues the effects in
 * efList. PlayEff later reveals them and, after two chained one-second timers, destroys them and
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHangUpResultItem:ComponentBase{
    
	UILabel label_count;
	List<UIEquipIconBase> listEquip;
	List<GameObject> efList;

	public UIHangUpResultItem(Transform tranf)
		:base(tranf){

	}
	
	public override void ClearDataComponent(){
		base.ClearDataComponent();

		// Must run after OnInit, since both lists are dereferenced without a null check.
		for(int i=0,max=listEquip.Count; i<max;i++){
			listEquip[i].ClearDataComponent();
			listEquip[i] = null;
		}
		listEquip = null;

		for(int i=0,max=efList.Count; i<max;i++){
			efList[i] = null;
		}
		efList = null;
	}

	protected override void OnInit(){
		listEquip = new List<UIEquipIconBase>();

		label_count = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
		for(int i=0;i<5;i++)
		{
			listEquip.Add( new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "item/item_{0}", i)));
		}

		efList = new List<GameObject>();
	}

	/// <summary>
    ///  显示每一项可获得的物品
    /// </summary>
    /// <param name="info"></param>
	public void Show(LevelRewardInfo info, int iMaterialId)
	{
		// Every slot is hidden first so icons from a previous, longer reward do not stay visible.
		foreach (UIEquipIconBase item in listEquip)
		{
			UIUtils.SetActive(item.gameObject, false);
		}
		if (info != null)
		{
			UIUtils.SetText(label_count, "LevelHanguping_tip_timeGet", GlobalUI.GetNumText(info.index));
		}
		
		if (info == null || info.listItem == null) { return; }
		if (info.listItem.Count <= 0) { return; }
		
		GameObject ui = null;
		int max = info.listItem == null ? 0 : info.listItem.Count;
		// Only five slots exist, so a reward with seven items shows just its first five.
		if (max > 5) { max = 5; }
		for (int i = 0; i < max; i++)
		{
			listEquip[i].SetState(true);
			// The effect is parented under the slot and kept inactive until PlayEff.
			ui = GlobalUI.LoadUIFX(listEquip[i].gameObject, "lizi-nengliang021");
			efList.Add(ui);
			UIUtils.SetActive(ui, false);

			listEquip[i].ShowSmallIcon(info.listItem[i]._iItemTableId, info.listItem[i]._iNum,16);
			//是否已经获得强化材料
			if (iMaterialId > 0 && iMaterialId == info.listItem[i]._iItemTableId)
			{
				// The red dot appears only when a positive material id equals this item's table
				// id.
				listEquip[i].ShowRedDot(true);
			}
			listEquip[i].SetShowDetails(true);
		}

	}

	/// <summary>
    ///  播放物品动画
    /// </summary>
	public  void PlayEff()
	{
		if (efList == null) { CAppLogPrint.DebugFormat("子物体特效为空"); return; }

		foreach (GameObject item in efList)
		{
			UIUtils.SetActive(item, true);
		}
		// Destruction lands about two seconds after PlayEff: one second here plus one more inside
		// DestoryEf.
		AddTimer(1, DestoryEf);
	}
	private void DestoryEf()
	{
		GlobalUI.OpenTimer(1, () =>
		{
			if (efList == null) { return; }
			if (efList.Count <= 0) { return; }

			for (int i = efList.Count - 1; i >= 0; i--)
			{
				Object.Destroy(efList[i]);
			}
			efList.Clear();
		});
	}
}
