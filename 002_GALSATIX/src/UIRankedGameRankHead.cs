/*
 * Fills five head slots with the first entries of the cached local ranked list. OnInit binds the
 * slots to item_0 through item_4. Show logs and stops when the ranked game data or its list is
 * missing. Otherwise it hides every slot, then reveals one for each available entry.
 */
using System.Collections.Generic;

/// <summary>
/// 排位赛排行榜前5
/// </summary>
public class UIRankedGameRankHead:ComponentBase
{
    List<UIRankedPlayerHead> listRank;
    RankedGameModel rankedModel;
    List<RankBaseInfo> listRank1;
    RankManagerModel rankModel;
    UIPlayTween playTween;

    public UIRankedGameRankHead(UnityEngine.Transform tranf)
        : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (listRank != null)
        {
            for (int i =0,max=listRank.Count;i<max;i++)
            {
                listRank[i].ClearDataComponent();
                listRank[i] = null;
            }
            listRank = null;
        }
    }

    protected override void OnInit()
    {
        listRank = new List<UIRankedPlayerHead>();
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        rankModel = ModelManager.GetModel<RankManagerModel>();
        for (int i =0;i<5;i++)
        {
            listRank.Add(new UIRankedPlayerHead(UIUtils.FindComponentByChild<UnityEngine.Transform>(transform, "left/frame/frame2/wrapcontent/item_{0}",i)));
        }
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
    }

    /// <summary>
    /// The first two checks guard rankedGame's own list; the rows are filled from the rank manager's
    /// local list, which is checked on its own.
    /// </summary>
    public void Show()
    {
        if (rankedModel.rankedGame == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame 数据为空!");
            return;
        }

        if (rankedModel.rankedGame.listRank == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame.listRank 数据为空!");
            return;
        }
        // Hiding first clears entries left over from an earlier Show when the new list is shorter.
        for (int i =0;i<5;i++)
        {
            listRank[i].Hide();
        }
        listRank1 = rankModel.GetListRank(ERankType.ERankedGameLocalS);
        if (listRank1 == null)
        {
            return;
        }
        // With three cached entries, slots 0 to 2 are filled and slots 3 and 4 stay hidden.
        int count = UnityEngine.Mathf.Min(listRank1.Count, listRank.Count);
        for (int i =0;i<count;i++)
        {
            listRank[i].Show(listRank1[i] as RankedGameInfo);
        }
    }
}
