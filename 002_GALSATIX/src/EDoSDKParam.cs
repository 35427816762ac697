/// <summary>
/// SDK parameter keys implicitly numbered 0 to 7 in declaration order.
/// </summary>
public enum EDoSDKParam
{
	type_id,//类型ID
	event_id,//事件ID
    status,
    value,
    action_id,
    source_from,
    userstep_id,
    active_id
}
