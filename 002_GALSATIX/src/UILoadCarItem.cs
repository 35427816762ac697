using UnityEngine;

/// <summary>
/// One racer row of the versus loading panel: head, name, level, car and loading progress. The
/// local row is driven by UpdateProgress; the other rows advance by speed per second on their own,
/// up to 0.95 until the racer has loaded (or speed is raised to let them finish).
/// </summary>
public class UILoadCarItem : ComponentBase
{
    private const float DefaultSpeed = 0.2f;
    private const float WaitProgress = 0.95f;

    private UIPlayerHead playerHead;
    private UILabel label_name;
    private UILabel label_level;
    private UILabel label_car;
    private UISlider slider;
    private UILabel label_progress;
    private PlayerInfoS playerInfo;
    private float fProgress;

    /// <summary>
    /// Progress per second of a remote row.
    /// </summary>
    public float speed;

    public UILoadCarItem(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "head"));
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        label_level = UIUtils.FindComponentByChild<UILabel>(transform, "label_level");
        label_car = UIUtils.FindComponentByChild<UILabel>(transform, "label_car");
        slider = UIUtils.FindComponentByChild<UISlider>(transform, "slider");
        label_progress = UIUtils.FindComponentByChild<UILabel>(transform, "slider/label_progress");
        SetState(false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        playerHead.ClearDataComponent();
        playerHead = null;
        playerInfo = null;
    }

    public void Show(PlayerInfoS info)
    {
        playerInfo = info;
        speed = DefaultSpeed;
        SetState(true);
        playerHead.Show(info.ulPlayerId, info.sPlayerIcon, info.sPlayerFrame, info.ivipLevel);
        UIUtils.SetText(label_name, info.sPlayerName);
        UIUtils.SetText(label_level, info.iPlayerLevel);
        UIUtils.SetText(label_car, Language.ValueForKey(info.sCarName));
        UpdateProgress(0);
    }

    public void Update()
    {
        if (playerInfo == null)
        {
            return;
        }
        float max = playerInfo.isLoadFinish || speed > DefaultSpeed ? 1f : WaitProgress;
        UpdateProgress(Mathf.Min(max, fProgress + speed * Time.deltaTime));
    }

    public void UpdateProgress(float value)
    {
        fProgress = Mathf.Clamp01(value);
        UIUtils.SetData(slider, fProgress);
        UIUtils.SetText(label_progress, string.Format("{0}%", Mathf.FloorToInt(fProgress * 100)));
    }
}
