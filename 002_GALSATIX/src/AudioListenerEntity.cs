/*
 * Bridges the SDK's recording and playback callbacks to the shared MiMsgSdkMgr instance. Each
 * callback writes an info log, then forwards its arguments to the manager method of the same name.
 * Six callbacks (recording failure, start, finish, user stop, and playback begin and end) also
 * call setAudioStatus after forwarding, with a short English status string, so the manager's
 * status follows the latest of these events. The four initialization outcomes and the volume
 * updates leave the status unchanged.
 */
using System;
using UnityEngine;
using MiMsgSDK;

public class AudioListenerEntity : AudioRecordListener {
    /// <summary>
    /// Name of the scene object looked up by the constructor.
    /// </summary>
    public const String EntityObject = "AppChannelManagerCenter";
    public AudioListenerEntity()
    {
        GameObject audioEntity = GameObject.Find(EntityObject);
    }
    #region 开始PLAYER跳转

    /**
    * 该回调会在触发录音控件初始化时收到错误或取消类回调方式触发;
    * 录音控件初始化需要检测RECORD_AUDIO / WRITE_EXTERNAL_STORAGE /ACCESS_WIFI_STATE /READ_PHONE_STATE 
    * 权限是否全部授权,录音控件才可以正常初始化;
    * 主要检测有无"读取手机状态与身份-PHONE"权限,其他权限有无并不影响录音控件初始化,
    * 但可能会影响一些后续使用过程,在后续会单独说明;
    */
    public void onRecordInitializationFailed()
    {
        // The string exists only for the log line; the manager is notified without arguments.
        String str = "record init failed";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 录音控件初始化失败:: str:{0}", str);
        Singleton<MiMsgSdkMgr>.Instance.onRecordInitializationFailed();
    }

    /** 音频编码器初始化失败 */
    public void onAudioCoderInitializationFailed()
    {
        String str = "AudioCoder init failed";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 音频编码器初始化失败:: str:{0}", str);
        Singleton<MiMsgSdkMgr>.Instance.onAudioCoderInitializationFailed();
    }

    /** 成功：录音控件才可以正常初始化 */
    public void onRecordInitializationSucceed()
    {
        String str = "record init succeed";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 录音控件初始化成功:: str:{0}", str);
        Singleton<MiMsgSdkMgr>.Instance.onRecordInitializationSucceed();
    }

    /** 录音控件初始化被取消 */
    public void onRecordInitializationCancelled()
    {
        String str = "record init cancel";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 录音控件初始化取消:: str:{0}", str);
        Singleton<MiMsgSdkMgr>.Instance.onRecordInitializationCancelled();
    }

    /** 录音过程遇到失败,此时录音控件会停止录音并进行录音资源清理工作 */
    public void onRecordFailed()
    {
        String str = "record failed";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 录音过程遇到错误:: str:{0}", str);
        Singleton<MiMsgSdkMgr>.Instance.onRecordFailed();
        // The status is updated only after the manager's own handler returns.
        Singleton<MiMsgSdkMgr>.Instance.setAudioStatus(str);
    }

    /** 一般此时为PCM阶段,还未开始进行AudioCoder编码 */
    public void onRecordStart()
    {
        String str = "record start";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 准备开始录音:: str:{0}", str);
        Singleton<MiMsgSdkMgr>.Instance.onRecordStart();
        Singleton<MiMsgSdkMgr>.Instance.setAudioStatus(str);
    }

    /** 
     * length单位为毫秒 , 录音成功后本地可以直接调用playRecordAudioFile(localPath)进行完整播放录音文件,
     * 从onRecordSuccess()回调开始到playLocalAudio()播放成功之间,文件状态为不可直接进行本地播放的暂存状态
     */
    public void onRecordFinished(String localPath, Int64 length)
    {
        // Unlike the other status strings, this one embeds the recorded file's path, as "record
        // finish path: " followed by localPath; length, in milliseconds, goes to the manager but
        // not into the status.
        String str = "record finish path: " + localPath;
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 录音成功后本地路径:: str:{0}, length:{1}", localPath, length);
        Singleton<MiMsgSdkMgr>.Instance.onRecordFinished(localPath, length);
        Singleton<MiMsgSdkMgr>.Instance.setAudioStatus(str);
    }

    /** 用户主动停止录音 */
    public void onEndingRecord()
    {
        String str = "ending record";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 用户停止录音:: str:{0}", str);
        Singleton<MiMsgSdkMgr>.Instance.onEndingRecord();
        // Forwarded before the status changes to "ending record".
        Singleton<MiMsgSdkMgr>.Instance.setAudioStatus(str);
    }

    /** 某个audio正在播放 */
    public void onPlayBegin(String localPath)
    {
        String str = "play audio begin";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 某个audio正在播放:: str:{0}, localPath:{1}", str, localPath);
        Singleton<MiMsgSdkMgr>.Instance.onPlayBegin(localPath);
        Singleton<MiMsgSdkMgr>.Instance.setAudioStatus(str);
    }

    /** 某个audio播放完毕 */
    public void onPlayEnd(String localPath, Boolean isSuccess)
    {
        String str = "play audio end";
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 某个audio播放完毕:: str:{0}, localPath:{1}, isSuccess:{2}",  str, localPath, isSuccess);
        // isSuccess is forwarded, but the status string is the same for successful and failed
        // playback.
        Singleton<MiMsgSdkMgr>.Instance.onPlayEnd(localPath, isSuccess);
        Singleton<MiMsgSdkMgr>.Instance.setAudioStatus(str);
    }

    /** 在录音过程中会返回音量 */
    public void onRmsChanged(Int32 rms)
    {
        // Logged at info level for every volume sample reported during recording, before the Int32
        // value is forwarded.
        CAppLogPrint.InfoFormat("MiMsgSDK--->  audioentity 录音控件回调实体类: 在录音过程中会返回音量:: rms:{0}", rms);
        Singleton<MiMsgSdkMgr>.Instance.onRmsChanged(rms);
    }
    #endregion
}
