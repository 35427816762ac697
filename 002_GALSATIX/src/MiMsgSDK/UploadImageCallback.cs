namespace MiMsgSDK
{
    /// <summary>
    /// Image upload callback of the message SDK (com.mi.mimsgsdk.callback.UploadImageCallback).
    /// </summary>
    public interface UploadImageCallback
    {
        void onResponse(RetValue retValue);
    }
}
