namespace MiMsgSDK
{
    /// <summary>
    /// Voice download callbacks of the message SDK; result is the saved path or the error.
    /// </summary>
    public interface AudioDownloadListener
    {
        void onDownloadSuccess(string result);
        void onDownloadFailed(string result);
    }
}
