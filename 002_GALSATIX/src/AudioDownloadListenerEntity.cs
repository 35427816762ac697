/*
 * Receives the SDK's audio download outcome, logs it with the result string, and passes that
 * string to the matching success or failure handler on the shared MiMsgSdkMgr instance.
 */
using System;
using UnityEngine;
using MiMsgSDK;

/**
* 
* 实现AudioDownloadListener接口的两个方法
*/
public class AudioDownloadListenerEntity : AudioDownloadListener
{
    /// <summary>
    /// Name of the scene object looked up when an instance is created.
    /// </summary>
    public const String EntityObject = "AppChannelManagerCenter";

    public AudioDownloadListenerEntity()
    {
        GameObject audioEntity = GameObject.Find(EntityObject);
    }

    /* 
    * 方法：OnDownloadSuccess
    * 参数：string result
    * 备注：开发者调用完SDK提供的downloadAudio()后,根据downloadAudio()的返回值来判断是否下载成功,
    *       再通过实现AudioDownloadListener接口的OnDownloadSuccess()获取Path
    */
    public void onDownloadSuccess(String result)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioDownloadEntity 语音下载成功:{0}", result);
        Singleton<MiMsgSdkMgr>.Instance.onDownloadSuccess(result);
    }

    /* 
    * 方法: onDownloadFailed
    * 参数：string result
    * 备注：开发者调用完SDK提供的downloadAudio()后,根据downloadAudio()的返回值来判断是否下载成功,
    *       再实现AudioDownloadListener接口的OnDownloadFailed()得知下载失败
    */
    public void onDownloadFailed(String result)
    {
        // The failure result is forwarded unchanged, and nothing here retries the download.
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioDownloadEntity 语音下载失败:{0}", result);
        Singleton<MiMsgSdkMgr>.Instance.onDownloadFailed(result);
    }


}
