/*
 * Declares the speech recognition callbacks. UnityEngine is imported because results and
 * parameters arrive as AndroidJavaObject; the raw audio buffer arrives as a byte array.
 */
using UnityEngine;

namespace MiMsgSDK
{
    /// <summary>
    /// Speech recognition callbacks of the message SDK (com.mi.mimsgsdk.asr.MiASRListener).
    /// </summary>
    public interface MiASRListener
    {
        void onRmsChanged(float rms);
        void onResults(AndroidJavaObject results);
        void onRecordFinished(string path, long length);
        void onReadyForSpeech(AndroidJavaObject preparams);
        void onPartialResults(AndroidJavaObject partialResults);
        void onError(int error);
        void onEndOfSpeech();
        void onBufferReceived(byte[] buffer);
        void onBeginOfSpeech();
        void onEvent(int eventType, AndroidJavaObject preparams);
    }
}
