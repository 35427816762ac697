/*
 * Shows the full view of one selected email: title, body text, up to three attachment item icons
 * and a claim button. OnInit binds three money slots and three item slots by indexed child paths,
 * then blanks the view. Each Show blanks it again and refills the fixed captions. For a non-null
 * email it then fills title, body and items. The claim button's visibility depends on a flag that
 * SetRewardBtnState must set before Show is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEmailDetails : ComponentBase
{
	private UILabel _label_content;
	private UIScrollText _text_file;
	private UIScrollText _text_title;
	private UIScrollText _text_reward;
	
	private GameObject  _btn_reward;
	
	private UIScrollView _scroll_view;
	
	private List<UIMoneyView> _listMoney;
	
	private List<UIEquipIconBase> _listEquip;
	
	/// <summary>
	/// clipPanel and icon_bg are used only by Start, which sizes the scroll view's clip region to
	/// the background width.
	/// </summary>
	private UIPanel clipPanel;
	private UIWidget icon_bg;
	
	private List<UILabel> _listLabelNum;
	private GameEmail _curEmail;
	
	/// <summary>
	/// Gate for the claim button, set by SetRewardBtnState. It is false until then, so Show keeps
	/// the button hidden.
	/// </summary>
	private bool _bBtnState = false;
	
	public UIEmailDetails(Transform tranf) : base(tranf) 
	{
		
	}

	protected override void OnInit ()
	{
		_text_title = UIUtils.FindComponentByChild<UIScrollText>( transform, "title/left/text_title");
		_scroll_view = UIUtils.FindComponentByChild<UIScrollView>( transform, "content/scroll_view");
		_text_file = UIUtils.FindComponentByChild<UIScrollText>( transform, "down/title/text");
		_label_content = UIUtils.FindComponentByChild<UILabel>( transform, "content/scroll_view/label_content");
		clipPanel = UIUtils.FindComponentByChild<UIPanel>( transform, "content/scroll_view" );
		icon_bg = UIUtils.FindComponentByChild<UIWidget>( transform, "content/Blue_bg" );

		_listMoney = new List<UIMoneyView>();
		for( int i = 0; i < 3; i++ )
		{
			UIMoneyView view = new UIMoneyView();
			view.icon_bg = UIUtils.FindComponentByChild<UISprite>( transform, "down/reward/icon_up/money_bg_" + i.ToString());
			view.label_money = UIUtils.FindComponentByChild<UIRichText>( transform, "down/reward/icon_up/label_money_" + i.ToString());
			_listMoney.Add(view);
		}
		
		_listEquip = new List<UIEquipIconBase>();
		_listLabelNum = new List<UILabel>();
		for( int j = 0; j < 3; j++ )
		{
			Transform tranf = UIUtils.FindComponentByChild<Transform>( transform, "down/reward/icon_down/item_" + j.ToString());
			UIEquipIconBase equip = new UIEquipIconBase(tranf);
			_listEquip.Add(equip);
			
			UILabel label = UIUtils.FindComponentByChild<UILabel>( transform, string.Format("down/reward/icon_down/item_{0}/label_count", j.ToString()));
			_listLabelNum.Add(label);
		}
		
		_btn_reward = UIUtils.FindGameObectByChild(transform, "Btn_reward");
		_text_reward = UIUtils.FindComponentByChild<UIScrollText>( transform, "Btn_reward/text");
		
		// ShowEmpty iterates both lists, so it has to run after they are built.
		ShowEmpty();
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		_label_content = null;
		_text_file = null;
		_text_title = null;
		_text_reward = null;
		_scroll_view = null;
		
		if(_listMoney != null)
		{
			for( int i=0; i<_listMoney.Count; i++)
			{
				_listMoney[i].ClearComponent();
			}
			_listMoney = null;
		}

		if(_listEquip != null)
		{
			for(int i=0; i<_listEquip.Count; i++)
			{
				_listEquip[i].ClearDataComponent();
			}
			_listEquip = null;
		}
		
		if(_listLabelNum != null)
		{
			for(int i=0; i<_listLabelNum.Count; i++)
			{
				_listLabelNum[i] = null;
			}
			_listLabelNum = null;
		}
		
		_btn_reward = null;
		_curEmail = null;
	}

	public void Start(){
		// Keeps the current clip height (w) and sets the width to the background width minus 10; a
		// 500-wide background gives 490. The x and y offsets become 0.
		clipPanel.baseClipRegion = new Vector4 ( 0, 0, icon_bg.width-10, clipPanel.baseClipRegion.w ); 
	}

	public void Show(GameEmail email)
	{
		// Clearing first means items and the button from a previously shown email never linger,
		// including when email is null.
		ShowEmpty();
		SetScrollText();
		if( email == null )
		{
			return;
		}
		_curEmail = email;
		UIUtils.SetData(_text_title, "[f5cc70]" + Language.ValueForKey(_curEmail.m_title) + "[-]");
		
		//邮件内容的换行符是转义字符，需要特殊代码将其变为换行，所有判为会将转义后替换回行
		if( !string.IsNullOrEmpty( _curEmail.m_context )) 
		{
			UIUtils.SetData(_label_content, "[bad6e3]" + Language.ValueForKey(_curEmail.m_context).Replace('&','\n') + "[-]");
		} 
		else 
		{
			UIUtils.SetData(_label_content, string.Empty);
		}
		
		_scroll_view.ResetPosition();
		if(_curEmail.listItem.Count > 0)
		{
			// At most as many items as there are slots (three) are shown, and extra attachments
			// are left out. For example, five items fill slots 0 to 2.
			for(int i=0, count = Mathf.Min(_curEmail.listItem.Count, _listEquip.Count); i<count; i++ )
			{
				UIUtils.SetActive(_listEquip[i].gameObject, true);
				stItemInfo info = _curEmail.listItem[i];
				_listEquip[i].ShowSmallIcon(info._iItemId, info._iItemNum, 16, false);
				_listEquip[i].SetShowDetails(true);
			}
		}

		// The button appears only when the email is not already in Reward status, has an
		// attachment and the gate flag is true. Otherwise it stays hidden from ShowEmpty.
		if( _curEmail.m_status != EEmailStatus.Reward )
		{
			bool bHasAttachement = _curEmail.CheckCurEmailAttachMent();
			if( bHasAttachement && _bBtnState )
			{
				UIUtils.SetActive(_btn_reward, true);
			}
		}
	}

	public void SetRewardBtnState( bool state )
	{
		_bBtnState = state;
	}
	
	private void ShowEmpty()
	{
		UIUtils.SetData(_text_title, string.Empty);
		UIUtils.SetData(_label_content, string.Empty);
		UIUtils.SetActive(_btn_reward, false);
		foreach(UIMoneyView item in _listMoney)
		{
			UIUtils.SetData(item.label_money, string.Empty);
			UIUtils.SetActive(item.icon_bg, false);
		}
		foreach(UIEquipIconBase item in _listEquip)
		{
			item.Hide();
		}
	}
	
	private void SetScrollText()
	{		
		UIUtils.SetData(_text_file, Language.ValueForKey("Email_tip_annex"));
		UIUtils.SetData(_text_reward, Language.ValueForKey("Email_btn_get"));
	}
}

/// <summary>
/// Plain holder pairing a money background sprite with its rich-text amount label; ClearComponent
/// drops both references.
/// </summary>
public class UIMoneyView
{
	public UISprite icon_bg;
	public UIRichText label_money;
	
	public UIMoneyView()
	{
		
	}
	
	public void ClearComponent()
	{
		icon_bg = null;
		label_money = null;
	}
}
