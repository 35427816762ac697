public enum EEmailDBKey
{
	/// <summary>
	/// Field indexes of a saved mail record. Max equals the field count, 9.
	/// </summary>
	Id=0,				//id
	Type,                //邮件类型
	Title,               //邮件标题
	Context,             //邮件内容
	SendTime,            //邮件发送时间
	OutTime,             //邮件截至时间
	Status,              //邮件状态
	Attachment,          //金币
	GiftInfo,          //物品列表
	Max


}
