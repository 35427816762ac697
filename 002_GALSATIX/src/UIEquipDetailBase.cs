/*
 * Shows an item's detail popup. OnShow takes a table id and a count, looks up the item in
 * TableInit.ItemsInfo and fills in the colored name, the sort value, the description and a large
 * icon.
 */
using System;
using UnityEngine;

/// <summary>
/// 道具显示(物品，装备)
/// </summary>
public class UIEquipDetailBase : UIPopBase
{
	protected UIEquipIconBase iconBase;
	protected UIScrollText text_name;
	protected UILabel label_des;
	protected UILabel label_quality;

	protected int iTableId;
	protected ItemBaseData baseData;

	protected override void CreateComponent()
	{
		base.CreateComponent();
		iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center/item"));
		text_name = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/center/top/text_name");
		label_quality = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/top/label_qua");
		label_des = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/label_des");

		iconBase.SetStyle(EEquipStyle.Normal, 6000, 1, false);
		iconBase.KeepNamePos();
	}

	public override void ClearUIData()
	{
		base.ClearUIData();

		iconBase.ClearDataComponent();
		iconBase = null;
		text_name = null;
		label_des = null;
		label_quality = null;
		baseData = null;
	}

	protected override void OnShow(params object[] args)
	{
		// Both arguments are unboxed directly, so each must be a boxed int.
		iTableId = (int)args[0];
		int itemCount = (int)args[1];

		//-------界面显示
		if (text_name != null)
		{
			// The scrolling name is drawn one depth above this panel.
			text_name.SetDepth(uiPanel.depth + 1);
		}

		baseData = TableInit.ItemsInfo[iTableId];
		// When the lookup yields null, the labels and icon keep whatever the previous show left.
		if (baseData == null)
		{
			return;
		}
		UIUtils.SetData(text_name, "[c8dff8]" + Language.ValueForKey(baseData._NameKey) + "[-]");
		UIUtils.SetText(label_quality, baseData._ItemSort.ToString());
		string _tmpDes = Language.ValueForKey(baseData._DescKey);
		// '&' in the description marks line breaks. The [rrggbb]...[-] wrapping is NGUI color
		// markup.
		_tmpDes = _tmpDes.Replace('&', '\n');
		UIUtils.SetData(label_des, "[7db2cd]" + _tmpDes + "[-]");

		iconBase.ShowBigBK(iTableId, itemCount);
	}
}
