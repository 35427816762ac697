/*
 * Renders one row of the email list and its selection highlight. Show records the email and raises
 * the two scroll texts above the given panel. It then sets the title, sender and time colors from
 * the email status, updates the envelope and attachment icons, and always ends deselected. Refresh
 * and UpdateLabelColor read _curEmail, so Show must run before either.
 */
using UnityEngine;

public class UIEmailItemPack : ComponentBase
{
	private UISprite _icon_emial;
	private UIScrollText _text_title;
	private UIScrollText _text_sender;
	private UILabel _label_send_time;
	private UISprite _icon_select;
	private UISprite _icon_file;
	private UISprite _icon_extend;
	private UISprite _icon_select2;

	public UIEmailItemPack(Transform tranf) : base(tranf) 
	{

	}
	
	public GameEmail _curEmail { get; private set; }
	public bool _bSelect{get; private set; }
	
	protected override void OnInit ()
	{
		_icon_emial = UIUtils.FindComponentByChild<UISprite>( transform, "left/icon_bg");
		_text_title = UIUtils.FindComponentByChild<UIScrollText>( transform, "left/text_title");
		_text_sender = UIUtils.FindComponentByChild<UIScrollText>( transform, "left/text_sender");
		_label_send_time = UIUtils.FindComponentByChild<UILabel>( transform, "left/label_time");
		_icon_select = UIUtils.FindComponentByChild<UISprite>( transform, "icon_select");
		_icon_file = UIUtils.FindComponentByChild<UISprite>( transform, "right/icon_file");
		_icon_extend = UIUtils.FindComponentByChild<UISprite>( transform, "right/icon_extend");
		_icon_select2 = UIUtils.FindComponentByChild<UISprite>( transform, "left/icon_select2");
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		_icon_emial = null;
		_text_title = null;
		_text_sender = null;
		_label_send_time = null;
		_icon_select = null;
		_icon_file = null;
		_icon_extend = null;
		_curEmail = null;
		_icon_select2 = null;
	}

	public override void Refresh ()
	{
		base.Refresh();
		// Only Process, Finish and Reward change the envelope sprite; any other status keeps
		// whatever sprite was last set.
		switch(_curEmail.m_status)
		{
		case EEmailStatus.Process:
			_icon_emial.spriteName = "ui-youjina-tubiao03";
			break;
		case EEmailStatus.Finish:
		case EEmailStatus.Reward:
			_icon_emial.spriteName = "ui-youjina-tubiao04";
			break;
		}
		bool bCanReward = _curEmail.CheckCanReward();
		// The attachment icon is tinted by claimability: 136,196,31 when claimable and 160,160,160
		// otherwise. It is shown only when the email has an attachment at all.
		UIUtils.SetColor( _icon_file, bCanReward?GlobalParams.GetColor(136, 196, 31, 255):GlobalParams.GetColor(160, 160, 160, 255));
		UIUtils.SetActive(_icon_file, _curEmail.CheckCurEmailAttachMent());
	}
	
	public void Show(GameEmail email, UIPanel _panel)
	{
		_curEmail = email;

		if(_panel != null)
		{
			UIUtils.SetDepth( _text_title, _panel.depth+2 );
			UIUtils.SetDepth( _text_sender, _panel.depth+2 );
		}
		UpdateLabelColor();
		Refresh();
		SetSelect(false);
	}

	public void UpdateLabelColor()
	{
		// Finish and Reward gray the texts, but a still-claimable email is switched back to the
		// normal colors. So SetLabelGray can run twice in one call.
		switch(_curEmail.m_status)
		{
		case EEmailStatus.Process:
			SetLabelGray(false);
			break;
		case EEmailStatus.Finish:
			SetLabelGray(true);
			break;
		case EEmailStatus.Reward:
			SetLabelGray(true);
			break;
		default:
			break;
		}
		
		if (_curEmail.CheckCanReward())
		{
			SetLabelGray(false);
		}
	}
	
	private void SetLabelGray(bool bIsGray)
	{
		// The normal and gray variants differ in colors and in the sender text key. Both format
		// the send time the same way.
		if(bIsGray == false)
		{
			UIUtils.SetData(_text_title, "[f5cc70]" + Language.ValueForKey(_curEmail.m_title) + "[-]");
			UIUtils.SetData(_text_sender, "[5da7bf]" + Language.ValueForKey("Email_tip_sender", Language.ValueForKey("Email_tip_system")) + "[-]");
			_label_send_time.text = "[9e9e9e]" + NetTime.ToConvertTimeYMDHMS(_curEmail.m_sendtime) + "[-]";
		}
		else
		{
			UIUtils.SetData(_text_title, "[a0a0a0]" + Language.ValueForKey(_curEmail.m_title) + "[-]");
			UIUtils.SetData(_text_sender, "[a0a0a0]" + Language.ValueForKey("Email_tip_sender_readed", Language.ValueForKey("Email_tip_system"))+"[-]");
			_label_send_time.text = "[a0a0a0]" + NetTime.ToConvertTimeYMDHMS(_curEmail.m_sendtime) +"[-]";
		}
	}

	public void SetSelect(bool state)
	{
		// _bSelect mirrors the three selection icons, which are always toggled together.
		_bSelect = state;
		UIUtils.SetActive( _icon_select, state );
		UIUtils.SetActive( _icon_extend, state );
		UIUtils.SetActive( _icon_select2, state );
	}
}
