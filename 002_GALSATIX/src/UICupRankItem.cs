/*
 * Fills one row of a cup leaderboard from a PlayerRankInfo. OnInit looks up the row's labels,
 * sprites and scroll texts by child path. Show writes rank, avatar, frame, car logo, names, the
 * iPrefPonints value and the formatted time into them. Show then lifts the scroll texts above the
 * given panel's depth.
 */
using UnityEngine;

public class UICupRankItem : ComponentBase
{
	private UILabel _label_rank;
	private UILabel _label_pre;
	private UILabel _label_time;
	private UISprite _icon_head;
	private UISprite _icon_frame;
	private UISprite _icon_carLogo;
	private UIScrollText _text_pre;
	private UIScrollText _text_name;
	private UIScrollText _text_carName;
	
	private UIPanel _uiPanel;
	
	public UICupRankItem(Transform tranf) : base(tranf) 
	{
		
	}

	protected override void OnInit ()
	{
		_label_rank = UIUtils.FindComponentByChild<UILabel>( transform, "rank_bg/label_rank");
		_label_time = UIUtils.FindComponentByChild<UILabel>( transform, "label_time");
		_label_pre = UIUtils.FindComponentByChild<UILabel>( transform, "PR_bg/label_per");
		_icon_head = UIUtils.FindComponentByChild<UISprite>( transform, "playerHead/icon_head");
		_icon_frame = UIUtils.FindComponentByChild<UISprite>( transform, "playerHead/img_frame");
		_icon_carLogo = UIUtils.FindComponentByChild<UISprite>( transform, "playerHead/icon_carLogo");
		_text_pre = UIUtils.FindComponentByChild<UIScrollText>( transform, "PR_bg/text_per");
		_text_name = UIUtils.FindComponentByChild<UIScrollText>( transform, "playerHead/text_name");
		_text_carName = UIUtils.FindComponentByChild<UIScrollText>( transform, "playerHead/text_carName");
	}

	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		_label_rank = null;
		_label_pre = null;
		_label_time = null;
		_icon_head = null;
		_icon_frame = null;
		_icon_carLogo = null;
		_text_pre = null;
		_text_name = null;
		_text_carName = null;
		_uiPanel = null;
	}

	public void Show(PlayerRankInfo info, UIPanel uiPanel)
	{
		// The panel is stored before the null check. A null info still updates the panel reference
		// but leaves the row's previous contents in place.
		_uiPanel = uiPanel;
		if( info == null )
		{
			return ;
		}
		
		// Rank 1 shows the tilde text and sits higher, at y 27. Every other rank shows its number
		// at y 12. Both use x -15.
		if( info.iRank == 1 )
		{
			UIUtils.SetData(_label_rank, "~");
			_label_rank.transform.localPosition = new Vector3(-15.0f,27f,0);
		}
		else
		{
			UIUtils.SetData(_label_rank, info.iRank);
			_label_rank.transform.localPosition = new Vector3(-15.0f,12f,0);
		}
		UIUtils.SetData(_icon_head, info.sIcon);
		UIUtils.SetData(_icon_frame, info.sFrame);
		UIUtils.SetData(_icon_carLogo, info.sCarLogo);
		UIUtils.SetData(_text_pre, Language.ValueForKey("RankPanel_tip_carPre"));
		UIUtils.SetData(_text_name, Language.ValueForKey("[ebca72]{0}[-]", info.sName));
		UIUtils.SetData(_text_carName, Language.ValueForKey("[d7eff1]{0}[-]", info.sCarName));
		UIUtils.SetData(_label_pre, info.iPrefPonints);
		UIUtils.SetData(_label_time, Language.ValueForKey("[cadee2]{0}[-]",Utils.ToTimeFormat(info.fTime)));

		SetScrollText();
	}
	
	
	private void SetScrollText()
	{
		// Each scroll text goes two depth steps above the panel, so panel depth 10 gives 12. With
		// no panel the depths stay as they were.
		if(_uiPanel != null)
		{
			UIUtils.SetDepth( _text_pre, _uiPanel.depth+2 );
			UIUtils.SetDepth( _text_name, _uiPanel.depth+2 );
			UIUtils.SetDepth( _text_carName, _uiPanel.depth+2 );
		}	
	}
}
