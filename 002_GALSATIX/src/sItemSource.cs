/*
 * String constants naming where an item or currency change came from, held as public const fields
 * on a class with no other members.
 */
using UnityEngine;

public class sItemSource
{
	/// <summary>
	/// 自动获得
	/// </summary>
	public const string autorun = "autorun";
	/// <summary>
	/// PVP自动获得
	/// </summary>
	public const string pvp = "pvp";
	/// <summary>
	/// 战团互相完成任务
	/// </summary>
	public const string teamtask = "teamtask";
	/// <summary>
	/// 战团互相捐赠
	/// </summary>
	public const string teamdonate = "teamdonate";
	/// <summary>
	/// 恢复获得
	/// </summary>
	public const string recovery = "recovery";
	/// <summary>
	/// 等级升级
	/// </summary>
	public const string levelup = "levelup";
	/// <summary>
	/// 瞬间到达
	/// </summary>
	public const string refill = "refill";
	
	/// <summary>
	/// Constants without a summary are known only by their text. Each value must stay unique, or
	/// two sources could not be told apart.
	/// </summary>
	public const string fromfriend = "fromfriend";

	public const string item = "item";
	/// <summary>
	/// 购物
	/// </summary>
	public const string shopping = "shopping";
	public const string refresh = "refresh";
	/// <summary>
	/// refill_level begins with refill, so only an exact comparison keeps the two sources apart.
	/// </summary>
	public const string refill_level = "refill_level";
	public const string buy_odd = "buy_odd";
	public const string buy_paint = "buy_paint";
	public const string buy_applique = "buy_applique";
	public const string buy_facade = "buy_facade";
	public const string xilian = "xilian";
	public const string finish_autorun = "finish_autorun";
	public const string buqian = "buqian";
	public const string strengthen = "strengthen"; //装备强化
	public const string equip_upgrade = "equip_upgrade";
	public const string level = "level";
	/// <summary>
	/// Achievement and friend_Help are the only values with capital letters. String equality in C#
	/// is case-sensitive, so their exact casing matters.
	/// </summary>
	public const string Achievement = "Achievement";
	public const string combine = "combine";
	public const string charge = "charge";
	public const string task = "task";
	public const string trophy = "trophy";
	public const string activity = "activity";
	public const string system = "system";
	public const string chapter = "chapter";
	public const string monthcard = "monthcard";
	public const string leveldrop = "leveldrop";
	public const string exchange = "exchange";
	public const string gacha = "gacha";
	public const string sellitem = "sellitem";
	public const string reslevel = "reslevel";
	public const string turn_debris = "turn_debris";
	public const string car_upgrade = "car_upgrade";
	public const string friend_Help = "friend_Help"; 			// 之前所有的在线赠送改为 现在的好友助力
}
