/// <summary>
/// 排行前5
/// </summary>
public class UIRankedPlayerHead:ComponentBase
{
    UILabel label_rank;
    UIScrollText label_name;
    UIPlayerHead playerHead;

    public UIRankedPlayerHead(UnityEngine.Transform tranf)
        : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_rank = null;
        label_name = null;
        if (playerHead != null)
        {
            playerHead.ClearDataComponent();
            playerHead = null;
        }
    }

    protected override void OnInit()
    {
        label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_rank");
        label_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "label_name");
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<UnityEngine.Transform>(transform, "head"));
    }

    public void Show(RankedGameInfo info)
    {
        // A null entry logs an error and leaves the slot as it was, which is hidden when called
        // from UIRankedGameRankHead.Show.
        if (info == null)
        {
            CAppLogPrint.ErrorFormat("排位赛 排行信息为空");
            return;
        }
        // This undoes the Hide applied by UIRankedGameRankHead before the fill.
        SetState(true);
        UIUtils.SetText(label_rank, info.iRank);
        // The name is wrapped in NGUI colour markup.
        UIUtils.SetText(label_name, "[f5cc70]{0}[-]", info.sPlayerName);
        playerHead.Show(info.ulPlayerId, info.sIcon, info.sHeadrim);
    }
}
