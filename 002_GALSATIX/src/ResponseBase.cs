/// <summary>
/// net恢复： 错误码，负载
/// </summary>
public class ResponseBase
{
    public EErrorCode errorCode { get; set; }
    public RecvMessage rmg { get; private set; }

    /// <summary>
    /// Defaults to success, so a response built with no arguments reports success. rmg stays null
    /// unless the three-argument constructor is used.
    /// </summary>
    public ResponseBase()
    {
        errorCode = EErrorCode.ErrorCode_Success;
    }

    public ResponseBase(EErrorCode errorCode)
    {
        this.errorCode = errorCode;
    }

    public ResponseBase(EErrorCode errorCode, RecvMessage rmg)
    {
        this.errorCode = errorCode;
        this.rmg = rmg;
    }
}
