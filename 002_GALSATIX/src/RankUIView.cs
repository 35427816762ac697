/*
 * Displays one cup reward tier. Show stores the reward info and the cup, then hides the mask. It
 * then fills the rank text, toggles the mask against the player's local rank and shows the item
 * icon.
 */
using UnityEngine;

public class RankUIView : ComponentBase
{
	private UILabel _label_rank;
	private GameObject  _obj_mask;
	private UIEquipIconBase _iconEquip;
	
	private CupRewardInfo cupRewardInfo = null;
	
	public RankUIView(Transform tranf) : base(tranf) 
	{

	}

	public GameCup gameCup { get; private set;}
	
	protected override void OnInit ()
	{
		_label_rank = UIUtils.FindComponentByChild<UILabel>( transform, "label_rank");
		_obj_mask = UIUtils.FindGameObectByChild(transform,"mask");
		_iconEquip = new UIEquipIconBase(transform);
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		_label_rank = null;
		_obj_mask = null;
		_iconEquip.ClearDataComponent();
		_iconEquip = null;
		cupRewardInfo = null;
		gameCup = null;
	}
	
	public void Show(CupRewardInfo info, GameCup cup)
	{
		gameCup = cup;
		cupRewardInfo = info;
		UIUtils.SetActive(_obj_mask, false);
		OnSetMatchInfo();
	}

	private void OnSetMatchInfo()
	{
		if(cupRewardInfo._iRank == int.MaxValue)
		{
			UIUtils.SetData(_label_rank, Language.ValueForKey("Trophy_tip_finishMatch"));
		}
		else
		{
			UIUtils.SetData(_label_rank, Language.ValueForKey("Trophy_tip_rankMing", cupRewardInfo._iRank));
		}
		
		// The mask shows when the player's positive local rank is at or above this tier. For
		// example, localRank 3 with _iRank 5 shows it. A localRank of 0 never qualifies, and any
		// positive rank matches the int.MaxValue tier.
		if(gameCup.localRank <= cupRewardInfo._iRank && gameCup.localRank > 0)
		{
			UIUtils.SetActive(_obj_mask, true);
		}
		
		SetEquipInfo();
	}
	
	private void SetEquipInfo()
	{
		if(cupRewardInfo._bIsGold)
		{
		}
		else
		{
			_iconEquip.ShowSmallIcon(cupRewardInfo._iItemId, cupRewardInfo._iCount, 16, false);
		}
	}
}
