/// <summary>
/// Table row of tuning values for one AI driving level, covering nitro use, slowing down, speeding
/// up, evasion, nitro grabbing and scraping.
/// </summary>
public class Table_AIBrainLevelData
{
    public int _iId { get; set; }                                   //表格属性：ID
    public string _strDebug { get; set; }                           //表格属性：Debug标示
    public float _fUsingNitroMinValue { get; set; }
    public float _fNitroCheckInterval { get; set; }
    public float _fUsingNitroPossibility { get; set; }
    public float _fMustUsingNitroBehindDistance { get; set; }
    /// <summary>
    /// Deceleration and acceleration each take a start distance, stop distance, percentage and
    /// possibility; no range is checked here.
    /// </summary>
    public float _fDecStratDistance { get; set; }
    public float _fDecStopDistance { get; set; }
    public float _fDecPercentage { get; set; }
    public float _fDecPossibility { get; set; }
    public float _fAccStratDistance { get; set; }
    public float _fAccStopDistance { get; set; }
    public float _fAccPercentage { get; set; }
    public float _fAccPossibility { get; set; }
    public float _fEvasionPossibility { get; set; }
    public float _fGrabNitroPossibility { get; set; }
    public float _fScrapePossibility { get; set; }
}
