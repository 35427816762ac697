/// <summary>
/// Event parameter with an update result code and a description string.
/// </summary>
public class UpdateParam : EventManager.HashtableParams
{
	public EUpdateType _eRetCode;

	public string strDes;
}
