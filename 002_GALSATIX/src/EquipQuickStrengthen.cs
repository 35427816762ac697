/*
 * Holds plain public data: an unsigned id, four ints and two int-to-int dictionaries, with no
 * behavior.
 */
using System.Collections.Generic;

public class EquipQuickStrengthen
{
	public ulong equipId;

	public int iRecipeTableid;

	public int posId;

	public int gold;

	public int diamond;

	/// <summary>
	/// Both dictionaries start empty per instance, so callers can add entries without a null check.
	/// </summary>
	public Dictionary<int, int> dicNeed = new Dictionary<int, int>();

	public Dictionary<int, int> dicNeedBuy = new Dictionary<int, int>();
}
