/*
 * Declares the voice recording and playback callbacks. An implementer must supply every one,
 * including the failure and cancel cases, because each is a separate interface member.
 */
namespace MiMsgSDK
{
    /// <summary>
    /// Voice record and play callbacks of the message SDK (com.mi.mimsgsdk.AudioRecordListener).
    /// </summary>
    public interface AudioRecordListener
    {
        void onRecordInitializationFailed();
        void onAudioCoderInitializationFailed();
        void onRecordInitializationSucceed();
        void onRecordInitializationCancelled();
        void onRecordFailed();
        void onRecordStart();
        void onRecordFinished(string localPath, long length);
        void onEndingRecord();
        void onPlayBegin(string localPath);
        void onPlayEnd(string localPath, bool isSuccess);
        void onRmsChanged(int rms);
    }
}
