/// <summary>
/// Kind of camera path played in a race scene; Max marks none.
/// </summary>
public enum eCamPathType
{
    SceneryCamPath,
    // The scenery path that a network race plays before its countdown: the end of its first clip
    // tells the race server that the scene is loaded.
    CountDownFirstCamPath = SceneryCamPath,
    CountDownCamPath,
    Max,
}
