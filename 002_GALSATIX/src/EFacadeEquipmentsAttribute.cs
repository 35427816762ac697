/// <summary>
/// 表中的加载顺序，一般程序写死
/// </summary>
enum EFacadeEquipmentsAttribute
{
    _iId,
    _iGroupId,
    _iGroupNum,
    _eAttributeType,
    _fAttributeValue,
    _fAttriMax,
    _iPrompt,
	_iPr,
    /// <summary>
    /// Max is 8, one past _iPr, the count of fields listed above.
    /// </summary>
    Max
}
