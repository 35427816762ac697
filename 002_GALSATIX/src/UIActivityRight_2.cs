/*
 * Builds a general activity page with a header and six UIActivityRight_2Item rows sorted by
 * status. For Reward-style activities whose first child has logic id 34, the header value becomes
 * the highest of styleBase.extendValue and each car's GetZHScorePoint value.
 */
using UnityEngine;

public class UIActivityRight_2 : UIActivityRight_Base {
	protected UIActivityRight_Top top;
	protected UIActivityRight_List list;

	public UIActivityRight_2(Transform tranf) : base(tranf) { }
	
	protected override void OnInit() {
		base.OnInit();
		top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "top"));
		list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(transform, "center"));
		list.CreateItems(6, (t)=>new UIActivityRight_2Item(t));
	}

	public override void ClearDataComponent() {
		base.ClearDataComponent();
		top.ClearDataComponent();
		top=null;
		list.ClearDataComponent();
		list=null;
	}

	public override void Hide() {
		base.Hide();
		list.Hide();
	}

	protected override void OnShow() {
		base.OnShow();
		styleBase.SortByStatus();
		top.Show(styleBase);
		list.Show(styleBase, true);

        if (styleBase.activityData.activityStyle == ActivityStyle.Reward) {
            ActivityDataBase acData = DataCenter.activityDataModel.GetData(styleBase.listChildId[0]);
            // For example, extendValue 500 with cars scoring 420 and 610 sets the header value to
            // 610.
            if (acData != null && acData.tableData.logicId == 34) {
                float score = styleBase.extendValue;
                GameBagManagerModel gameBagManageData = ModelManager.GetModel<GameBagManagerModel>();
                CarItem[] carArray = gameBagManageData.GetCarList();
                int carCount = carArray.Length;
                while (carCount-- > 0) {
                    CarItem item = carArray[carCount];
                    int zhscore = item.GetZHScorePoint();
                    if (zhscore > score) {
                        score = zhscore;
                    }
                }

                top.SetDesValue(score);
            }
        }

	}

}
