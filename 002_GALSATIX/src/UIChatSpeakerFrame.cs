/*
 * Fills in and shows the send box for speaker messages, for either the big or the small speaker
 * type. OnInit finds the two icons, five scroll texts, the input field and the panel under fixed
 * child paths, so it must run before Show. Show restyles every text against the panel and picks
 * the icon and texts by type. It then sets the shared tip, button and input texts, and activates
 * the object last. Send only opens a warning dialog, and ClearDataComponent drops the cached
 * references.
 */
using UnityEngine;

/// <summary>
/// 大喇叭信息框
/// </summary>
public class UIChatSpeakerFrame : ComponentBase
{
    private GameObject _obj_iconSmall;
    private GameObject _obj_iconBig;
    private UIScrollText _text_top;
    private UIScrollText _text_title;
    private UIScrollText _text_tip;
    private UIScrollText _text_spend;
    private UIScrollText _text_confirm;
    private UIInput _input;
    private UIPanel _panel;

    public UIChatSpeakerFrame(Transform tranf) : base(tranf)
    {
    }

    /// <summary>
    /// Show reads every one of these fields, so it must not be called after this cleanup unless
    /// OnInit has filled them again.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _obj_iconBig = null;
        _obj_iconSmall = null;
        _text_top = null;
        _text_title = null;
        _text_tip = null;
        _text_spend = null;
        _text_confirm = null;
        _panel = null;
    }

    protected override void OnInit()
    {
        _obj_iconBig = UIUtils.FindGameObectByChild(transform, "top/left/icon_big");
        _obj_iconSmall = UIUtils.FindGameObectByChild(transform, "top/left/icon_small");
        _text_top = UIUtils.FindComponentByChild<UIScrollText>(transform, "top/left/text");
        _text_title = UIUtils.FindComponentByChild<UIScrollText>(transform, "send/text_title");
        _text_tip = UIUtils.FindComponentByChild<UIScrollText>(transform, "send/text_tip");
        _text_spend = UIUtils.FindComponentByChild<UIScrollText>(transform, "send/text_spend");
        _text_confirm = UIUtils.FindComponentByChild<UIScrollText>(transform, "send/Btn_confirmSend/text");
        _input = UIUtils.FindComponentByChild<UIInput>(transform, "send/input");
        // The panel is taken from the component's own root, not from a child; Show passes it to
        // each scroll text.
        _panel = transform.GetComponent<UIPanel>();
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="_eChatSpeakerType"></param>
    public void Show(EChatSpeakerType _eChatSpeakerType)
    {
        // All five texts are given the panel and the gold type on every Show, before their content
        // is written.
        _text_top.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_title.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_tip.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_spend.SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _text_confirm.SetDepthAndTextType(_panel, EScrollTextType.Gold);

        // The two type checks are separate ifs, not an if/else: for any other type, the icons and
        // the top, title and spend texts keep whatever the previous Show left, while the tip,
        // button and input below are still reset.
        if (_eChatSpeakerType == EChatSpeakerType.BigSpeaker)
        {
            UIUtils.SetActive(_obj_iconBig, true);
            UIUtils.SetActive(_obj_iconSmall, false);
            _text_top.text = "大喇叭";
            _text_title.text = "全服大喇叭（拥有99）";
            // The owned count and the cost are literal text here; no inventory value is read.
            _text_spend.text = "消耗 99";
        }

        if (_eChatSpeakerType == EChatSpeakerType.SmallSpeaker)
        {
            UIUtils.SetActive(_obj_iconBig, false);
            UIUtils.SetActive(_obj_iconSmall, true);
            _text_top.text = "小喇叭";
            _text_title.text = "普通小喇叭（拥有99）";
            _text_spend.text = "消耗 99";
        }

        _text_tip.text = "优先消耗道具，道具不足可消耗所需货币发送";
        _text_confirm.text = Language.ValueForKey("Dialog_btn_ensure");
        // Each Show replaces the input with the localized default prompt, discarding anything
        // typed in an earlier showing.
        _input.value = Language.ValueForKey("ChatPanel_tip_inputDefaultText");
        UIUtils.SetActive(gameObject, true);
    }

    public override void OnClick(GameObject go)
    {

        base.OnClick(go);
    }

    /// <summary>
    /// 发送
    /// </summary>
    public void Send()
    {
        // The message is not read from _input; only a warning dialog opens.
        UIPublicManager.OpenDialogWarnText("暂未开发");
    }
}
