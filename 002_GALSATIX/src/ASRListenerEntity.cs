/*
 * Relays speech-recognition callbacks from the MiMsgSDK listener interface to the shared
 * MiMsgSdkMgr instance obtained through Singleton<MiMsgSdkMgr>.Instance. Every method is a
 * one-line pass-through with no logging, filtering or state, so the manager sees these events in
 * exactly the order and on exactly the thread the SDK raises them. Android Bundle payloads arrive
 * as AndroidJavaObject handles and are passed on unread; any decoding happens in the manager.
 */
using MiMsgSDK;
using UnityEngine;

/**
 * Description: 处理ASR回调，转发给MiMsgSdkMgr
 */
public class ASRListenerEntity : MiASRListener
{
    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onRmsChanged(float)
     */
    public void onRmsChanged(float rms) {
        // Volume here is a float, while the recording listener's onRmsChanged receives an Int32;
        // the two values reach different manager methods (onASRRmsChanged versus onRmsChanged).
        Singleton<MiMsgSdkMgr>.Instance.onASRRmsChanged(rms);
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onResults(android.os.Bundle,
     *      boolean)
     */
    public void onResults(AndroidJavaObject results) {
        Singleton<MiMsgSdkMgr>.Instance.onResults(results);
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onRecordFinished(java.lang.String,
     *      long)
     */
    public void onRecordFinished(string path, long length) {
        // Routed to onASRRecordFinished rather than onRecordFinished, so ASR recordings stay apart
        // from the plain recorder's completion handler of the same name in AudioListenerEntity.
        Singleton<MiMsgSdkMgr>.Instance.onASRRecordFinished(path, length);
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onReadyForSpeech(android.os.Bundle)
     */
    public void onReadyForSpeech(AndroidJavaObject preparams) {
        Singleton<MiMsgSdkMgr>.Instance.onReadyForSpeech(preparams);
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onPartialResults(android.os.Bundle,
     *      boolean)
     */
    public void onPartialResults(AndroidJavaObject partialResults) {
        // Partial results go to their own manager method, separate from the final Bundle passed
        // through onResults.
        Singleton<MiMsgSdkMgr>.Instance.onPartialResults(partialResults);

    }

    /**
     * (non-Javadoc)
     *
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onError(int)
     */
    public void onError(int error) {
        Singleton<MiMsgSdkMgr>.Instance.onError(error);
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onEndOfSpeech()
     */
    public void onEndOfSpeech() {
        Singleton<MiMsgSdkMgr>.Instance.onEndOfSpeech();
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onBufferReceived(byte[])
     */
    public void onBufferReceived(byte[] buffer) {
        Singleton<MiMsgSdkMgr>.Instance.onBufferReceived(buffer);
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onBeginOfSpeech()
     */
    public void onBeginOfSpeech() {
        Singleton<MiMsgSdkMgr>.Instance.onBeginOfSpeech();
    }

    /**
     * (non-Javadoc)
     * 
     * @see com.xiaomi.ai.msgsdk.logic.speech.ASRListener#onEvent(int,
     *      android.os.Bundle)
     */
    public void onEvent(int eventType, AndroidJavaObject preparams) {
        Singleton<MiMsgSdkMgr>.Instance.onEvent(eventType, preparams);
    }
}
