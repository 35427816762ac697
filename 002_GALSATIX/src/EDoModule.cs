/// <summary>
/// Module targets implicitly numbered 0 to 12, so their order fixes each value.
/// </summary>
public enum EDoModule
{
    activity,
    recharge_page,
	dayTask,
    Container,
    Track,
    Level,
    PVP,
    newuser_guide,
    active_show,
    reward_page,
    chat,
	wharf,
	wharf_show,
}
