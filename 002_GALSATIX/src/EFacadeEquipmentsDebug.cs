/// <summary>
/// Field positions from _iId at 0 to _iLockNum2 at 4; Max equals 5.
/// </summary>
public enum EFacadeEquipmentsDebug
{
    _iId,
    _eUseType,
    _iUseNum,
    _iLockNum1,
    _iLockNum2,
    Max
}
