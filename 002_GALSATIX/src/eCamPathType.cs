/// <summary>
/// Kind of camera path played in a race scene; Max marks none.
/// </summary>
public enum eCamPathType
{
    SceneryCamPath,
    CountDownFirstCamPath,
    CountDownCamPath,
    Max,
}
