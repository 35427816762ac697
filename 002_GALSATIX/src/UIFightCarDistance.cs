/// <summary>
/// Shows one car's rank, distance and head icon as a marker. OnInit finds the child widgets and
/// records their starting depths; resetDepth then offsets every depth by rank times 10, so rank 2
/// draws 20 above its base. RefreshRank rewrites each label only when its value changes, truncating
/// distance to tenths, so 12.37 shows as 12.3m, and places the marker at posX times half the screen
/// width, e.g. 0.5 on a 1280-wide screen gives x 320. iRank starts at 0, so a first resetDepth(0)
/// returns early, leaving the base depths, which equal 0 times 10 plus base.
/// </summary>
public class UIFightCarDistance : ComponentBase {

    UISprite icon_bg;
    UISprite icon_bg_2;
    UISprite icon_head;
    UISprite icon_Arrow;
    UILabel label_rank;
    UILabel label_distance;

    int bgDepth;
    int bg_2Depth;
    int headDepth;
    int rankDepth;
    int distanceDepth;
    int arrowDepth;
    int iRank;

    public UIFightCarDistance(UnityEngine.Transform tranf) : base (tranf)
    {

    }

	protected override void OnInit ()
    {
        icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
        icon_bg_2 = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg_2");
        icon_head = UIUtils.FindComponentByChild<UISprite>(transform, "icon_head");
        icon_Arrow = UIUtils.FindComponentByChild<UISprite>(transform, "icon_arrow");
        label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_rank");
        label_distance = UIUtils.FindComponentByChild<UILabel>(transform, "label_distance");

        bgDepth = icon_bg.depth;
        bg_2Depth = icon_bg_2.depth;
        headDepth = icon_head.depth;
        arrowDepth = icon_Arrow.depth;
        rankDepth = label_rank.depth;
        distanceDepth = label_distance.depth;
	}

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        icon_bg = null;
        icon_head = null;
        icon_Arrow = null;
        label_rank = null;
        label_distance = null;
    }

    public void SetHeadIcon(string headIcon)
    {
        UIUtils.SetData(icon_head, headIcon);
    }

    int lateRank = -1;
    float lateDistance = -1f;

    public void RefreshRank(int rank, float distance, float posX)
    {
        if (lateRank != rank)
        {
            lateRank = rank;

            UIUtils.SetData(label_rank, rank);
        }
        if (lateDistance != distance)
        {
            lateDistance = distance;

            int distanceTenths = ((int)(distance * 10));
            float shownDistance = distanceTenths / 10f;
            UIUtils.SetData(label_distance, string.Format("{0}m", shownDistance));
        }

        posX = NGUITools.screenSize.x / 2 * posX;

        UIUtils.SetLocalPosition(transform, new UnityEngine.Vector3(posX, 0, 0));
    }

    public void resetDepth(int rank)
    {
        if (iRank == rank) { return; }

        iRank = rank;
        icon_bg.depth = rank * 10 + bgDepth;
        icon_bg_2.depth = rank * 10 + bg_2Depth;
        icon_head.depth = rank * 10 + headDepth;
        icon_Arrow.depth = rank * 10 + arrowDepth;
        label_rank.depth = rank * 10 + rankDepth;
        label_distance.depth = rank * 10 + distanceDepth;
    }
}
