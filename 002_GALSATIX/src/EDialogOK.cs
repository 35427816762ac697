/// <summary>
/// OK-dialog variants numbered 0 to 12 with no gaps, and there is no Max entry.
/// </summary>
public enum EDialogOK
{
    Normal = 0,
    Version,
    Timer,
    NetError,
    ItemLook,
    ItemReward,
	TorphyRank,
    EmailReward,
    RankedLevelUp,
	RankedLevelUp2,
	RankedTip,
	StaminaMatchReward,
	StaminaMatchPectReward,
}
