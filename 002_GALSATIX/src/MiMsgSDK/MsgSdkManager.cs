/*
 * Connects Unity C# code to an Android messaging library, which also handles voice recording,
 * playback, real-time voice calls and speech recognition, through AndroidJavaObject wrappers.
 * Outgoing calls go from the public methods into one Java manager object built in the constructor,
 * or into a separate speech manager that only ASRMsgSdkInit creates. Incoming events travel the
 * other way. Each nested AndroidJavaProxy class implements a Java listener interface, copies Java
 * fields and getter results into C# types such as RetValue, MiMessage and the body classes, logs,
 * and forwards to the C# listener it wraps. The constructor must run first, and init,
 * audioMsgSdkInit, voipMsgSdkInit and ASRMsgSdkInit each install their own proxy before the
 * matching events can reach C#.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace MiMsgSDK
{
    public class MsgSdkManager
    {
        /// <summary>
        /// Java-side manager created in the constructor. Every message, recording, playback, call,
        /// log-upload and media method below goes through it, so it must exist before any of them
        /// runs.
        /// </summary>
        private AndroidJavaObject mMsgSDKManager;
        /// <summary>
        /// Speech recognition manager, left null until ASRMsgSdkInit creates it. The speech methods
        /// at the end check it for null and do nothing, or return an empty string, while it is
        /// unset.
        /// </summary>
        private AndroidJavaObject mMiASRManager;

        /// <summary>
        /// Proxies handed to Java as listeners, each stored by the method that creates it. A second
        /// call to the same init method replaces the stored proxy. playVoiceWithUrl replaces the
        /// download proxy on every call with a non-empty path, so that field holds only the most
        /// recent one.
        /// </summary>
        private MsgJavaListener mMsgJavaListener;
        private AudioJavaListener mAudioJavaListener;
        private AudioDownloadJavaListener mAudioDownloadJavaListener;
        private VoipJavaCallBack mVoipJavaCallBack;
        private ASRJavaListener mASRJavaListener;

        /// <summary>
        /// Builds the Java manager by passing the Android context to its constructor. Nothing else
        /// is set up here, so init and the engine init methods still have to be called before their
        /// callbacks can arrive.
        /// </summary>
        public MsgSdkManager(AndroidJavaObject context)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化MsgSdkManager");
            this.mMsgSDKManager = new AndroidJavaObject("com.mi.mimsgsdk.MsgSdkManager",
                                                           new object[]{
					                                      context
				                                              });
        }

        /// <summary> 消息sdk初始化. </summary>
        /// <param name="gUid">              全局唯一uid. </param>
        /// <param name="pSkey">             时效性.. </param>
        /// <param name="appId">             .. </param>
        /// <param name="b2Token">           milink的回话id. </param>
        /// <param name="pId">               parternerId. </param>
        /// <param name="listener">          监听. </param>
        /// <returns> True if it succeeds, false if it fails. </returns>
        public bool init(string gUid, string pSkey, string appId, string b2Token, string pId, IMXMsgCallback listener)
        {
            // Only these four values are checked, so an empty pId still goes on to Java. When any
            // checked value is null or empty, the failure is reported at once through
            // listener.onInitResult with retCode -1 and "wrong params", and the method returns
            // false without touching Java. listener must be non-null on this path, since it is
            // called directly.
            if (string.IsNullOrEmpty(gUid) || string.IsNullOrEmpty(pSkey) || string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(b2Token))
            {
                //返回一个非零错误码，具体指明请求失败的原因 及 错误描述
                RetValue ret = new RetValue();
                ret.retCode = -1;
                ret.retMsg = "wrong params";
                listener.onInitResult(ret);
                CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化milink资源失败, 关键参数为空或者null...");
                return false;
            }

            // Wrapping the listener in a proxy is what lets Java call back into C#. On this path
            // the bool returned is whatever the Java init returns. The init result reported by
            // Java arrives through MsgJavaListener.onInitResult.
            this.mMsgJavaListener = new MsgJavaListener(listener);
            CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化milink资源.");
            return this.mMsgSDKManager.Call<bool>("init", gUid, pSkey, appId, b2Token, pId, mMsgJavaListener);
        }

        public void audioMsgSdkInit(AudioRecordListener listener, AndroidJavaObject context)
        {
            // Installs the proxy for the recording and playback events handled in
            // AudioJavaListener. Without this call that proxy never exists, so none of those
            // events can reach the C# listener.
            this.mAudioJavaListener = new AudioJavaListener(listener);
            CAppLogPrint.InfoFormat("MiMsgSDK---> 语音录制、播放的引擎初始化.");
            this.mMsgSDKManager.Call("audioMsgSdkInit", context, mAudioJavaListener);
        }

        public void voipMsgSdkInit(MiVoipEngineCallback callback, AndroidJavaObject context)
        {
            this.mVoipJavaCallBack = new VoipJavaCallBack(callback);
            CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化实时通话引擎.");
            // The argument order is callback then context, the reverse of audioMsgSdkInit.
            // AndroidJavaObject.Call picks the Java method by name and argument types, so the
            // order has to match the Java signature.
            this.mMsgSDKManager.Call("voipMsgSdkInit", mVoipJavaCallBack, context);
        }

        public void ASRMsgSdkInit(MiASRListener listener, AndroidJavaObject context)
        {
            this.mASRJavaListener = new ASRJavaListener(listener);
            // Creates a second, separate Java object for speech recognition and passes the
            // listener proxy to its constructor. Calling this again replaces both the proxy and
            // the manager reference.
            this.mMiASRManager = new AndroidJavaObject("com.mi.mimsgsdk.asr.MiASRManager", context, mASRJavaListener);
        }

        /// <summary>
        /// Receives real-time call events from Java. AndroidJavaProxy dispatches Java calls by
        /// method name and arguments, so each method's name and parameter list must match the Java
        /// callback interface. The methods only convert Java arguments into C# types and forward
        /// them.
        /// </summary>
        private class VoipJavaCallBack : AndroidJavaProxy
        {
            private MiVoipEngineCallback callback;
            public VoipJavaCallBack(MiVoipEngineCallback callback)
                : base("com.mi.mimsgsdk.voip.MiEngineCallback")
            {
                this.callback = callback;
            }

            private void onJoinRes(AndroidJavaObject message)
            {
                MiObjMessage msg = new MiObjMessage();

                // String.valueOf turns whatever Java object sits in the message's obj field into
                // its Java string form, so the C# MiObjMessage always carries a string whatever
                // the concrete Java type.
                AndroidJavaClass java_lang_string = new AndroidJavaClass("java.lang.String");
                string s = java_lang_string.CallStatic<string>("valueOf", message.Get<AndroidJavaObject>("obj"));

                msg.setObj(s);

                CAppLogPrint.ErrorFormat("MiMsgSDK---> onJoinRes:: s:{0}", s);
                callback.onJoinRes(msg);
            }

            private void onWriteLog(AndroidJavaObject message)
            {
                // Converts the obj field in the same way as onJoinRes and passes the resulting
                // string to callback.onWriteLog.
                MiObjMessage msg = new MiObjMessage();

                AndroidJavaClass java_lang_string = new AndroidJavaClass("java.lang.String");
                string s = java_lang_string.CallStatic<string>("valueOf", message.Get<AndroidJavaObject>("obj"));

                msg.setObj(s);

                CAppLogPrint.ErrorFormat("MiMsgSDK---> onWriteLog:: s:{0}", s);
                callback.onWriteLog(msg);
            }

            private void onUserJoin(string gUid)
            {
                // From here on, each handler drops the event without logging when no callback was
                // supplied.
                if (null != callback)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> onUserJoin::{0}", gUid);
                    callback.onUserJoin(gUid);
                }
            }

            private void onUserLeave(string gUid)
            {
                if (null != callback)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> onUserLeave::{0}", gUid);
                    callback.onUserLeave(gUid);
                }
            }

            private void onSpeakers(AndroidJavaObject speakers)
            {
                if (null != callback)
                {
                    // The Java argument is a list read through size() and get(i). Each element's
                    // uid and volume are copied into a new Speaker. An empty Java list still
                    // produces an empty C# list, and that list is still forwarded.
                    int size = speakers.Call<int>("size");
                    List<Speaker> list = new List<Speaker>();
                    for (int i = 0; i < size; i++)
                    {
                        AndroidJavaObject javaSpeaker = speakers.Call<AndroidJavaObject>("get", i);
                        Speaker speaker = new Speaker();
                        speaker.setSpeakerUid(javaSpeaker.Call<string>("getSpeakerUid"));
                        speaker.setVolume(javaSpeaker.Call<long>("getVolume"));
                        list.Add(speaker);
                    }
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> onSpeakers:: size:{0}", size);

                    callback.onSpeakers(list);
                }
            }

            private void onUserMute(string gUid, bool isMute)
            {
                if (null != callback)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> onUserMute:: gUid:{0}, isMute:{1}", gUid, isMute);
                    callback.onUserMute(gUid, isMute);
                }
            }

            private void onJoinConferenceFailed(AndroidJavaObject retValue)
            {
                if (null != callback)
                {
                    // Copies retCode and retMsg from the Java result object's public fields into a
                    // C# RetValue. The message listener below repeats this pattern by hand.
                    RetValue ret = new RetValue();
                    ret.retCode = retValue.Get<int>("retCode");
                    ret.retMsg = retValue.Get<string>("retMsg");
                    CAppLogPrint.InfoFormat("MiMsgSDK---> onJoinConferenceFailed:: retCode:{0}, retMsg:{1}", ret.retCode, ret.retMsg);
                    callback.onJoinConferenceFailed(ret);
                }
            }
        }

        /// <summary>
        /// Receives message-engine events. Every handler checks mMsgListener first. Handlers that
        /// return bool answer false to Java when there is no listener, and otherwise pass back the
        /// listener's own answer.
        /// </summary>
        private class MsgJavaListener : AndroidJavaProxy
        {
            private IMXMsgCallback mMsgListener;

            public MsgJavaListener(IMXMsgCallback listener) : base("com.mi.mimsgsdk.IMXMsgCallback")
            {
                this.mMsgListener = listener;
            }

            private void onInitResult(AndroidJavaObject retValue)
            {
                if (null != mMsgListener)
                {
                    // The Java result object's fields are read only when a listener exists.
                    // Without one, the result is just logged as an error.
                    RetValue ret = new RetValue();
                    ret.retCode = retValue.Get<int>("retCode");
                    ret.retMsg = retValue.Get<string>("retMsg");
                    CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine初始化返回的结果:: retCode :{0}, retMsg:{1}", ret.retCode, ret.retMsg);
                    mMsgListener.onInitResult(ret);
                }
                else
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> msgEngine初始化返回的结果:: MsgListener 为空...");
                }
            }

            private bool onReceiveMessage(int channel, AndroidJavaObject message)
            {
                if (null != mMsgListener)
                {
                    // Builds a MiMessage from the Java object's public fields. The Java field is
                    // named sendTime while the C# one is sentTime, so each side's name must be
                    // kept as it is. The bool returned at the end goes back to Java unchanged.
                    MiMessage msg = new MiMessage();
                    msg.msgId = message.Get<long>("msgId");
                    msg.msgSeq = message.Get<long>("msgSeq");
                    msg.sentTime = message.Get<int>("sendTime");
                    msg.bodyType = message.Get<int>("bodyType");
                    msg.from = message.Get<string>("from");
                    msg.to = message.Get<string>("to");

                    // The body is rebuilt according to bodyType. TEXT copies text and content
                    // bytes. AUDIO copies url, a long length and content. CUSTOM copies only data.
                    // VIDEO copies url, thumbnail url, an int length, size and content. Any value
                    // outside these four falls into DefaultBody, which reads getTips and
                    // getContent, so the Java body must offer those getters or the call throws.
                    AndroidJavaObject tmpBody = message.Get<AndroidJavaObject>("body");
                    if (msg.bodyType == (int)MiMsgBody.BodyType.TEXT)
                    {
                        TextBody body = new TextBody();
                        body.setText(tmpBody.Call<string>("getText"));
                        body.setContent(tmpBody.Call<byte[]>("getContent"));
                        msg.body = body;
                    }
                    else if (msg.bodyType == (int)MiMsgBody.BodyType.AUDIO)
                    {
                        AudioBody body = new AudioBody();
                        body.setUrl(tmpBody.Call<string>("getUrl"));
                        body.setLength(tmpBody.Call<long>("getLength"));
                        body.setContent(tmpBody.Call<byte[]>("getContent"));
                        msg.body = body;
                    }
                    else if (msg.bodyType == (int)MiMsgBody.BodyType.CUSTOM)
                    {
                        CustomBody body = new CustomBody();
                        body.setData(tmpBody.Call<byte[]>("getData"));
                        msg.body = body;
                    }
                    else if (msg.bodyType == (int)MiMsgBody.BodyType.VIDEO)
                    {
                        VideoBody body = new VideoBody();
                        body.setUrl(tmpBody.Call<string>("getUrl"));
                        body.setThumbnailUrl(tmpBody.Call<string>("getThumbnailUrl"));
                        body.setLength(tmpBody.Call<int>("getLength"));
                        body.setSize(tmpBody.Call<int>("getSize"));
                        body.setContent(tmpBody.Call<byte[]>("getContent"));
                        msg.body = body;
                    }
                    else
                    {
                        CAppLogPrint.InfoFormat("onReceiveMessage msg can not recognize type=" + msg.bodyType);
                        DefaultBody body = new DefaultBody();
                        body.setTips(tmpBody.Call<string>("getTips"));
                        body.setContent(tmpBody.Call<byte[]>("getContent"));
                        msg.body = body;
                    }

                    CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine接收到消息:: msgId :{0}, msgSeq:{1}, semtTime:{2}, bodyType:{3}, from:{4}, to:{5}", msg.msgId, msg.msgSeq, msg.sentTime, msg.bodyType, msg.from, msg.to);
                    return mMsgListener.onReceiveMessage(channel, msg);
                }
                else
                {
                    return false;
                }
            }

            private void onConnectionStateChanged(int status)
            {
                if (null != mMsgListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine当前链接状态:{0}", status);
                    // The int is cast straight to ConnectionStatus. C# does not check enum casts,
                    // so a status with no matching member still gets through as its raw number.
                    mMsgListener.onConnectionStateChanged((ConnectionStatus)status);
                }
            }

            private bool onReceiveOldUserMessage(AndroidJavaObject messages)
            {
                if (null != mMsgListener)
                {
                    // Converts a Java list into a MiMessage array of the same length, using the
                    // same field reads and body dispatch as onReceiveMessage. Every entry is
                    // converted before the listener sees any of them. With zero entries, an empty
                    // array is still forwarded.
                    int size = messages.Call<int>("size");
                    MiMessage[] msgs = new MiMessage[size];
                    for (int i = 0; i < size; i++)
                    {
                        MiMessage tempMsg = new MiMessage();
                        AndroidJavaObject tmpMsg = messages.Call<AndroidJavaObject>("get", i);
                        tempMsg.msgId = tmpMsg.Get<long>("msgId");
                        tempMsg.msgSeq = tmpMsg.Get<long>("msgSeq");
                        tempMsg.sentTime = tmpMsg.Get<int>("sendTime");
                        tempMsg.bodyType = tmpMsg.Get<int>("bodyType");
                        tempMsg.from = tmpMsg.Get<string>("from");
                        tempMsg.to = tmpMsg.Get<string>("to");

                        AndroidJavaObject tmpBody = tmpMsg.Get<AndroidJavaObject>("body");
                        if (tempMsg.bodyType == (int)MiMsgBody.BodyType.TEXT)
                        {
                            TextBody body = new TextBody();
                            body.setText(tmpBody.Call<string>("getText"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        else if (tempMsg.bodyType == (int)MiMsgBody.BodyType.AUDIO)
                        {
                            AudioBody body = new AudioBody();
                            body.setUrl(tmpBody.Call<string>("getUrl"));
                            body.setLength(tmpBody.Call<long>("getLength"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        else if (tempMsg.bodyType == (int)MiMsgBody.BodyType.CUSTOM)
                        {
                            CustomBody body = new CustomBody();
                            body.setData(tmpBody.Call<byte[]>("getData"));
                            tempMsg.body = body;
                        }
                        else if (tempMsg.bodyType == (int)MiMsgBody.BodyType.VIDEO)
                        {
                            VideoBody body = new VideoBody();
                            body.setUrl(tmpBody.Call<string>("getUrl"));
                            body.setThumbnailUrl(tmpBody.Call<string>("getThumbnailUrl"));
                            body.setLength(tmpBody.Call<int>("getLength"));
                            body.setSize(tmpBody.Call<int>("getSize"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("onReceiveOldUserMessage msg can not recognize type=" + tempMsg.bodyType);
                            DefaultBody body = new DefaultBody();
                            body.setTips(tmpBody.Call<string>("getTips"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        // Slot i matches Java list index i, so the array keeps the order Java
                        // delivered.
                        msgs[i] = tempMsg;
                    }

                    CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine收到拉取单人历史消息:: size:{0}", size);
                    return mMsgListener.onReceiveOldUserMessage(msgs);
                }
                else
                {
                    return false;
                }
            }

            private bool onReceiveOldGroupMessage(string groupId, AndroidJavaObject messages)
            {
                if (null != mMsgListener)
                {
                    // Same conversion as onReceiveOldUserMessage. groupId is passed through
                    // untouched alongside the array.
                    int size = messages.Call<int>("size");
                    MiMessage[] msgs = new MiMessage[size];
                    for (int i = 0; i < size; i++)
                    {
                        MiMessage tempMsg = new MiMessage();
                        AndroidJavaObject tmpMsg = messages.Call<AndroidJavaObject>("get", i);
                        tempMsg.msgId = tmpMsg.Get<long>("msgId");
                        tempMsg.msgSeq = tmpMsg.Get<long>("msgSeq");
                        tempMsg.sentTime = tmpMsg.Get<int>("sendTime");
                        tempMsg.bodyType = tmpMsg.Get<int>("bodyType");
                        tempMsg.from = tmpMsg.Get<string>("from");
                        tempMsg.to = tmpMsg.Get<string>("to");

                        AndroidJavaObject tmpBody = tmpMsg.Get<AndroidJavaObject>("body");
                        if (tempMsg.bodyType == (int)MiMsgBody.BodyType.TEXT)
                        {
                            TextBody body = new TextBody();
                            body.setText(tmpBody.Call<string>("getText"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        else if (tempMsg.bodyType == (int)MiMsgBody.BodyType.AUDIO)
                        {
                            AudioBody body = new AudioBody();
                            body.setUrl(tmpBody.Call<string>("getUrl"));
                            body.setLength(tmpBody.Call<long>("getLength"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        else if (tempMsg.bodyType == (int)MiMsgBody.BodyType.CUSTOM)
                        {
                            CustomBody body = new CustomBody();
                            body.setData(tmpBody.Call<byte[]>("getData"));
                            tempMsg.body = body;
                        }
                        else if (tempMsg.bodyType == (int)MiMsgBody.BodyType.VIDEO)
                        {
                            VideoBody body = new VideoBody();
                            body.setUrl(tmpBody.Call<string>("getUrl"));
                            body.setThumbnailUrl(tmpBody.Call<string>("getThumbnailUrl"));
                            body.setLength(tmpBody.Call<int>("getLength"));
                            body.setSize(tmpBody.Call<int>("getSize"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("onReceiveOldGroupMessage msg can not recognize type=" + tempMsg.bodyType);
                            DefaultBody body = new DefaultBody();
                            body.setTips(tmpBody.Call<string>("getTips"));
                            body.setContent(tmpBody.Call<byte[]>("getContent"));
                            tempMsg.body = body;
                        }
                        msgs[i] = tempMsg;
                    }
                    CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine收到拉取群历史消息:: size:{0}", size);
                    return mMsgListener.onReceiveOldGroupMessage(groupId, msgs);
                }
                else
                {
                    return false;
                }
            }

            private void onDataSendResponse(int channel, AndroidJavaObject retValue, AndroidJavaObject message)
            {
                if (null != mMsgListener)
                {
                    // Pairs a result code with a message rebuilt from the Java copy. The fields
                    // are read as in onReceiveMessage, and the body is picked by the same bodyType
                    // branches, with DefaultBody for unknown types.
                    RetValue ret = new RetValue();
                    ret.retCode = retValue.Get<int>("retCode");
                    ret.retMsg = retValue.Get<string>("retMsg");
                    MiMessage msg = new MiMessage();
                    msg.msgId = message.Get<long>("msgId");
                    msg.msgSeq = message.Get<long>("msgSeq");
                    msg.sentTime = message.Get<int>("sendTime");
                    msg.bodyType = message.Get<int>("bodyType");
                    msg.from = message.Get<string>("from");
                    msg.to = message.Get<string>("to");

                    AndroidJavaObject tmpBody = message.Get<AndroidJavaObject>("body");
                    if (msg.bodyType == (int)MiMsgBody.BodyType.TEXT)
                    {
                        TextBody body = new TextBody();
                        body.setText(tmpBody.Call<string>("getText"));
                        msg.body = body;
                    }
                    else if (msg.bodyType == (int)MiMsgBody.BodyType.AUDIO)
                    {
                        AudioBody body = new AudioBody();
                        body.setUrl(tmpBody.Call<string>("getUrl"));
                        body.setLength(tmpBody.Call<long>("getLength"));
                        msg.body = body;
                    }
                    else if (msg.bodyType == (int)MiMsgBody.BodyType.CUSTOM)
                    {
                        CustomBody body = new CustomBody();
                        body.setData(tmpBody.Call<byte[]>("getData"));
                        msg.body = body;
                    }
                    else if (msg.bodyType == (int)MiMsgBody.BodyType.VIDEO)
                    {
                        VideoBody body = new VideoBody();
                        body.setUrl(tmpBody.Call<string>("getUrl"));
                        body.setThumbnailUrl(tmpBody.Call<string>("getThumbnailUrl"));
                        body.setLength(tmpBody.Call<int>("getLength"));
                        body.setSize(tmpBody.Call<int>("getSize"));
                        body.setContent(tmpBody.Call<byte[]>("getContent"));
                        msg.body = body;
                    }
                    else
                    {
                        Debug.Log("onDataSendResponse msg can not recognize type=" + msg.bodyType);
                        DefaultBody body = new DefaultBody();
                        body.setTips(tmpBody.Call<string>("getTips"));
                        body.setContent(tmpBody.Call<byte[]>("getContent"));
                        msg.body = body;
                    }
                    CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine发送消息的响应:: channel:{0}, retCode:{1}, retMsg:{2}, msgId:{3}, msgSeq:{4}, sentTime;{5}, bodyType:{6}, form:{7}, to:{8}", channel, ret.retCode, ret.retMsg, msg.msgId, msg.msgSeq, msg.sentTime, msg.bodyType, msg.from, msg.to);
                    mMsgListener.onDataSendResponse(channel, ret, msg);
                }
            }

            public void onUploadVideoResponse(AndroidJavaObject retValue, AndroidJavaObject videoBody)
            {
                // This log line is written before the listener check, so the event shows in the
                // log even when it is dropped.
                CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine  onUploadVideoResponse");

                if (null == mMsgListener)
                {
                    return;
                }

                RetValue ret = new RetValue();
                ret.retCode = retValue.Get<int>("retCode");
                ret.retMsg = retValue.Get<string>("retMsg");

                // The second argument is a wrapper whose body field holds the Java video body. The
                // five video properties are read from that inner object, not from videoBody
                // itself.
                AndroidJavaObject tmpBody = videoBody.Get<AndroidJavaObject>("body");
                VideoBody body = new VideoBody();
                body.setUrl(tmpBody.Call<string>("getUrl"));
                body.setThumbnailUrl(tmpBody.Call<string>("getThumbnailUrl"));
                body.setLength(tmpBody.Call<int>("getLength"));
                body.setSize(tmpBody.Call<int>("getSize"));
                body.setContent(tmpBody.Call<byte[]>("getContent"));

                mMsgListener.onUploadVideoResponse(ret, body);
            }

            public void onDownloadMediaFileResponse(int messageType, AndroidJavaObject retValue)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine  onDownloadMediaFileResponse");

                if (null == mMsgListener)
                {
                    return;
                }

                // Only the media type and the converted result are forwarded. No file path or data
                // comes back through this handler.
                RetValue ret = new RetValue();
                ret.retCode = retValue.Get<int>("retCode");
                ret.retMsg = retValue.Get<string>("retMsg");
                mMsgListener.onDownloadMediaFileResponse(messageType, ret);
            }

            public void onUploadLogsResponse(AndroidJavaObject retValue)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> msgEngine  onUploadLogsResponse");

                if (null == mMsgListener)
                {
                    return;
                }

                // Converts the Java result and forwards it. A missing listener means the event is
                // only logged.
                RetValue ret = new RetValue();
                ret.retCode = retValue.Get<int>("retCode");
                ret.retMsg = retValue.Get<string>("retMsg");
                mMsgListener.onUploadLogsResponse(ret);
            }
        }

        /// <summary>
        /// Forwards recording and playback events from Java to the AudioRecordListener. No handler
        /// keeps any state, so the order of events is whatever Java sends. Each handler checks the
        /// listener for null before forwarding.
        /// </summary>
        private class AudioJavaListener : AndroidJavaProxy
        {
            private AudioRecordListener mAudioListener;

            public AudioJavaListener(AudioRecordListener listener) : base("com.mi.mimsgsdk.AudioRecordListener")
            {
                this.mAudioListener = listener;
            }

            private void onRecordInitializationFailed()
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 录音控件初始化失败...");
                    mAudioListener.onRecordInitializationFailed();
                }
            }

            public void onAudioCoderInitializationFailed()
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioCoder 音频编码器初始化失败...");
                    mAudioListener.onAudioCoderInitializationFailed();
                }
            }

            private void onRecordInitializationSucceed()
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 录音控件初始化成功...");
                    mAudioListener.onRecordInitializationSucceed();
                }
            }

            private void onRecordInitializationCancelled()
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 录音控件初始化取消...");
                    mAudioListener.onRecordInitializationCancelled();
                }
            }

            private void onRecordFailed()
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 录音过程中遇到错误");
                    mAudioListener.onRecordFailed();
                }
            }

            private void onRecordStart()
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 准备开始录音");
                    mAudioListener.onRecordStart();
                }
            }

            public void onRecordFinished(string localPath, long length)
            {
                // Logging happens before the null check here, so a finished recording's path and
                // length are logged even when no listener is set.
                CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 录音成功结束:: localPath;{0}, length:{1}", localPath, length);
                if (null != mAudioListener)
                {
                    mAudioListener.onRecordFinished(localPath, length);
                }
            }

            private void onEndingRecord()
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 停止录音");
                    mAudioListener.onEndingRecord();
                }
            }

            public void onPlayBegin(string localPath)
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 某个audio正在播放:: localPath;{0}", localPath);
                    mAudioListener.onPlayBegin(localPath);
                }
            }

            public void onPlayEnd(string localPath, bool isSuccess)
            {
                if (null != mAudioListener)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 某个audio播放完毕:: localPath;{0}, isSuccess:{1}", localPath, isSuccess);
                    mAudioListener.onPlayEnd(localPath, isSuccess);
                }
            }

            public void onRmsChanged(int rms)
            {
                if (null != mAudioListener)
                {
                    // This logs on every volume update, so a recording in progress writes one log
                    // line per update.
                    CAppLogPrint.InfoFormat("MiMsgSDK---> audioEngine 回调告知，在录音过程中会返回音量:: rms;{0}", rms);
                    mAudioListener.onRmsChanged(rms);
                }
            }
        }

        /// <summary>
        /// Implements a Java callback interface declared inside another Java class; the $ in the
        /// name is Java's notation for such a nested type. playVoiceWithUrl creates a new instance
        /// for every playback request.
        /// </summary>
        private class AudioDownloadJavaListener : AndroidJavaProxy
        {
            private AudioDownloadListener mAudioDownloadListener;

            public AudioDownloadJavaListener(AudioDownloadListener listener) : base("com.xiaomi.channel.common.audio.CustomAudioManager$DownloadCallback")
            {
                this.mAudioDownloadListener = listener;
            }

            private void onDownloadSuccess(string result)
            {
                if (null != mAudioDownloadListener)
                {
                    // An empty result only adds an extra log line. It is still forwarded to the
                    // listener like any other value.
                    if (string.IsNullOrEmpty(result))
                    {
                        CAppLogPrint.InfoFormat("-----------------> 语音下载成功，但是result为空。。");
                    }
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 语音下载成功 result:{0}", result);
                    mAudioDownloadListener.onDownloadSuccess(result);
                }
            }

            private void onDownloadFailed(string result)
            {
                if (null != mAudioDownloadListener)
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        CAppLogPrint.InfoFormat("-----------------> 语音下载失败，result为空。。");
                    }
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 语音下载失败 result:{0}", result);
                    mAudioDownloadListener.onDownloadFailed(result);
                }
            }
        }

        /// <summary>
        /// Forwards speech-recognition events from the Java speech manager. Most arguments are
        /// passed on as raw AndroidJavaObject, so the C# listener has to read them itself. Only
        /// onRecordFinished and onBufferReceived turn them into plain C# values.
        /// </summary>
        private class ASRJavaListener : AndroidJavaProxy
        {
            private MiASRListener listener;
            public ASRJavaListener(MiASRListener listener) : base("com.mi.mimsgsdk.asr.MiASRListener")
            {
                this.listener = listener;
            }

            void onRmsChanged(float rms)
            {
                if (listener != null)
                {
                    listener.onRmsChanged(rms);
                }
            }

            void onResults(AndroidJavaObject results)
            {
                if (listener != null)
                {
                    listener.onResults(results);
                }
            }

            void onRecordFinished(AndroidJavaObject audioMsg)
            {
                // A null audioMsg is dropped, just as a missing listener is, because its getters
                // could not be called.
                if (listener != null && audioMsg != null)
                {
                    string localPath = audioMsg.Call<string>("getLocalPath");
                    long length = audioMsg.Call<long>("getLength");

                    listener.onRecordFinished(localPath, length);
                }
            }

            void onReadyForSpeech(AndroidJavaObject preparams)
            {
                if (listener != null)
                {
                    listener.onReadyForSpeech(preparams);
                }
            }

            void onPartialResults(AndroidJavaObject partialResults)
            {
                if (listener != null)
                {
                    listener.onPartialResults(partialResults);
                }
            }

            void onError(int error)
            {
                if (listener != null)
                {
                    listener.onError(error);
                }
            }

            void onEndOfSpeech()
            {
                if (listener != null)
                {
                    listener.onEndOfSpeech();
                }
            }

            void onBufferReceived(AndroidJavaObject buffer)
            {
                if (listener != null)
                {
                    // The Java buffer is read through its getBytes method, so the listener
                    // receives a C# byte array instead of a Java object.
                    byte[] bytes = buffer.Call<byte[]>("getBytes");
                    listener.onBufferReceived(bytes);
                }
            }

            void onBeginOfSpeech()
            {
                if (listener != null)
                {
                    listener.onBeginOfSpeech();
                }
            }

            void onEvent(int eventType, AndroidJavaObject preparams)
            {
                if (listener != null)
                {
                    listener.onEvent(eventType, preparams);
                }
            }
        }

        /// <summary> 开始发消息. </summary>
        /// <param name="channel">   通道号. </param>
        /// <param name="message">   消息. </param>
        /// <param name="timeout">   超时. </param>
        public void sendMessage(int channel, MiMessage message, int timeout)
        {
            // Builds a Java MiMessage through its no-argument constructor and sets its public
            // fields directly. The C# sentTime goes into the Java sendTime field.
            AndroidJavaObject tmmsg = new AndroidJavaObject("com.mi.mimsgsdk.service.aidl.MiMessage", new object[] { });
            tmmsg.Set<long>("msgId", message.msgId);
            tmmsg.Set<long>("msgSeq", message.msgSeq);
            tmmsg.Set<int>("sendTime", message.sentTime);
            tmmsg.Set<string>("from", message.from);
            tmmsg.Set<string>("to", message.to);

            // message.body must be the class that matches bodyType, because each branch casts it
            // and a mismatch throws InvalidCastException. Only TEXT, AUDIO and CUSTOM are
            // converted here. VIDEO or any other value logs and returns, so nothing reaches Java.
            if (message.bodyType == (int)MiMsgBody.BodyType.TEXT)
            {
                AndroidJavaObject body = new AndroidJavaObject("com.mi.mimsgsdk.message.TextBody", new object[] { });
                body.Call("setText", ((TextBody)message.body).getText());
                body.Call("setContent", ((TextBody)message.body).getContent());
                tmmsg.Call("setBody", body);
            }
            else if (message.bodyType == (int)MiMsgBody.BodyType.AUDIO)
            {
                AndroidJavaObject body = new AndroidJavaObject("com.mi.mimsgsdk.message.AudioBody", new object[] { });
                body.Call("setUrl", ((AudioBody)message.body).getUrl());
                body.Call("setLength", ((AudioBody)message.body).getLength());
                body.Call("setContent", ((AudioBody)message.body).getContent());
                tmmsg.Call("setBody", body);
            }
            else if (message.bodyType == (int)MiMsgBody.BodyType.CUSTOM)
            {
                AndroidJavaObject body = new AndroidJavaObject("com.mi.mimsgsdk.message.CustomBody", new object[] { });
                body.Call("setData", ((CustomBody)message.body).getData());
                tmmsg.Call("setBody", body);
            }
            else
            {
                CAppLogPrint.InfoFormat("send message faied because of bodyType can not match");
                return;
            }
            // bodyType is set only on the path that goes on to send, after a body has been
            // attached.
            tmmsg.Set<int>("bodyType", message.bodyType);

            // The log reads the connection status from the MiMsgSdkMgr singleton, so that instance
            // is accessed on every send.
            CAppLogPrint.InfoFormat("MiMsgSDK---> MsgSdkManager 发送消息： channel:{0}, msgId:{1}, msgSeq:{2}, sentTime:{3}, from:{4}, to{5}, bodyType:{6}, timeout:{7}, 当前客户端链接状态：{8}", channel, message.msgId, message.msgSeq, message.sentTime, message.from, message.to, message.bodyType, timeout, Singleton<MiMsgSdkMgr>.Instance.status.ToString());
            // Nothing is returned here. Whatever Java reports about this send comes back only
            // through the message listener's callbacks.
            this.mMsgSDKManager.Call("sendMessage", channel, tmmsg, timeout);
        }

        /// <summary> 同步群消息. </summary>
        /// <param name="groupId">   群ID. </param>
        /// <returns> True if it succeeds, false if it fails. </returns>
        public bool syncGroupMessage(string groupId)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> MsgSdkManager 同步最新群消息,群id:{0}", groupId);
            // The bool is the Java return value. No group messages are returned by this method
            // itself.
            return this.mMsgSDKManager.Call<bool>("syncGroupMessage", groupId);
        }

        /// <summary> 设置最大消息同步数量. </summary>
        /// <param name="limit"> 最大条数. </param>
        /// <returns> True if it succeeds, false if it fails. </returns>
        public bool setSyncLimit(int limit)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> MsgSdkManager 设置最大同步条数:{0}", limit);
            return this.mMsgSDKManager.Call<bool>("setSyncLimit", limit);
        }

        /// <summary> 拉取某条消息之后的消息. </summary>
        /// <param name="msgSeq"> 某条的id. </param>
        /// <param name="limit">  数量. </param>
        /// <returns> True if it succeeds, false if it fails. </returns>
        public bool pullOldUserMessage(long msgSeq, int limit)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> MsgSdkManager 拉取单人历史消息,msgSeq:{0}, limit:{1}", msgSeq, limit);
            // Only Java's bool comes back here. Pulled single-user messages are delivered as an
            // array through MsgJavaListener.onReceiveOldUserMessage.
            return this.mMsgSDKManager.Call<bool>("pullOldUserMessage", msgSeq, limit);
        }

        public bool pullOldGroupMessage(string groupId, long msgSeq, int limit)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> MsgSdkManager 拉取群历史消息,groupId:{0}, msgSeq:{1}, limit:{2}", groupId, msgSeq, limit);
            // Same as pullOldUserMessage but for a group. The resulting array arrives through
            // onReceiveOldGroupMessage together with the group id.
            return this.mMsgSDKManager.Call<bool>("pullOldGroupMessage", groupId, msgSeq, limit);
        }

        /// <summary> 开始录制(仅限android). </summary>
        public void startRecord()
        {
            // Only on Android does this reach Java; on other platforms it logs and does nothing.
            // Most other methods call Java with no platform check.
            if (Application.platform == RuntimePlatform.Android)
            {
                this.mMsgSDKManager.Call("startRecord");
            }
            else
            {
                CAppLogPrint.InfoFormat("非android平台");
            }
        }

        /// <summary> 结束录制(仅限android). </summary>
        public void stopRecord()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                this.mMsgSDKManager.Call("stopRecord");
            }
            else
            {
                CAppLogPrint.InfoFormat("非android平台");
            }
        }

        /// <summary> 设置录音播放扬声器. </summary>
        /// <param name="on"> on为true表示使用扬声器，otherwise false. </param>
        public void setSpeakerphoneOn(bool on)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 设置切换听筒和扬声器... 扬声器开关:{0}", on);
            this.mMsgSDKManager.Call("setSpeakerphoneOn", on);
        }

        /// <summary> 播放语音. </summary>
        /// <param name="urlSaved">   播放的语音的本地路径. </param>
        /// <param name="listener">   下载的回调. </param>
        public void playVoiceWithUrl(string urlSaved, AudioDownloadListener listener)
        {
            // A null or empty path logs and returns without creating a download proxy. Otherwise a
            // new proxy replaces the stored one before Java is called.
            if (!string.IsNullOrEmpty(urlSaved))
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> 播放录音地址:{0}", urlSaved);
                this.mAudioDownloadJavaListener = new AudioDownloadJavaListener(listener);
                this.mMsgSDKManager.Call("playVoiceWithUrl", urlSaved, mAudioDownloadJavaListener);
            }
            else
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> 播放录音地址为空.");
            }
        }

        /// <summary> 结束播放语音. </summary>
        public void stopPlayVoice()
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 停止播放音频.");
            this.mMsgSDKManager.Call("stopPlayVoice");
        }

        /// <summary>
        /// The call methods from here to exitConference forward straight to the Java manager with
        /// no checks. Their events come back through VoipJavaCallBack, which exists only after
        /// voipMsgSdkInit.
        /// </summary>
        public void enterConference(long conferenceId, string uid)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 加入房间：conferenceId:{0}, uid:{1}", conferenceId, uid);
            this.mMsgSDKManager.Call("enterConference", conferenceId, uid);
        }

        public void muteUser(string gUid, bool muted)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 静音特定用户: 用户ID：{0}, 是否静音:{1}", gUid, muted);
            this.mMsgSDKManager.Call("muteUser", gUid, muted);
        }

        public void enableAudioVolumeIndication(int interval, int smooth)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 定期返回当前谁在说话以及说话者的音量: 提示时间间隔：{0}, 平滑系数:{1}", interval, smooth);
            // interval and smooth are passed unchanged. Speaker lists produced by this setting
            // reach C# through VoipJavaCallBack.onSpeakers.
            this.mMsgSDKManager.Call("enableAudioVolumeIndication", interval, smooth);
        }

        public void startAudio()
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 开始voip...");
            this.mMsgSDKManager.Call("startAudio");
        }

        public void stopAudio()
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 停止voip...");
            this.mMsgSDKManager.Call("stopAudio");
        }

        public void openMic()
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 开启本地麦克风.");
            this.mMsgSDKManager.Call("openMic");
        }

        public void closeMic()
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 关闭本地麦克风.");
            this.mMsgSDKManager.Call("closeMic");
        }

        public void exitConference()
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 离开房间.");
            this.mMsgSDKManager.Call("exitConference");
        }

        /// <summary> 销毁Voip消息. </summary>
        /// <returns> True if it succeeds, false if it fails. </returns>
        public bool VoipDestroy()
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 销毁sdk的引用...");
            // Calls destroy on the main Java manager, the same object used for messages, recording
            // and calls. The speech manager is a separate object, and ASRDestroy destroys it.
            return this.mMsgSDKManager.Call<bool>("destroy");
        }

        public string getVersion(AndroidJavaObject context)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 获得当前sdk的版本号...");
            // The context is passed through to Java, and the version string is returned as Java
            // gives it.
            return this.mMsgSDKManager.Call<string>("getVersion", context);
        }

        public void adjustPlaybackSignalVolume(int volume)
        {
            // This and the following pass-through methods forward their arguments unchanged and
            // write no log.
            mMsgSDKManager.Call("adjustPlaybackSignalVolume", volume);
        }


        public void downloadMediaFile(int mediaType, string url)
        {
            // The outcome of a download is reported through
            // MsgJavaListener.onDownloadMediaFileResponse.
            mMsgSDKManager.Call("downloadMediaFile", mediaType, url);
        }

        public void enableLowBitrateMode(bool enable)
        {
            mMsgSDKManager.Call("enableLowBitrateMode", enable);
        }

        public bool requireGameSoundCancellation()
        {
            return mMsgSDKManager.Call<bool>("requireGameSoundCancellation");
        }

        public void uploadLogs(string subPath, int limit, long maxLength, bool stillUploadWithoutWifi, string message)
        {
            // All five arguments go to Java unchanged. The upload result is reported through
            // MsgJavaListener.onUploadLogsResponse.
            mMsgSDKManager.Call("uploadLogs", subPath, limit, maxLength, stillUploadWithoutWifi, message);
        }

        /// <summary>
        /// 上传视频(会以视频消息的形式显示发送),仅处理视频上传，不处理视频消息发送
        /// </summary>
        /// <param name="body"></param>
        public void uploadVideo(VideoBody body)
        {
            // The VideoBody is converted by its own toJavaObject method. The upload result arrives
            // through MsgJavaListener.onUploadVideoResponse, and this call sends no message.
            mMsgSDKManager.Call("uploadVideo", body.toJavaObject());
        }

        /// <summary>
        /// 上传图片 callback中的url在发送图片消息时使用
        /// </summary>
        /// <returns><c>true</c>, if image was uploaded, <c>false</c> otherwise.</returns>
        /// <param name="localPath">Local path.</param>
        /// <param name="callback">Callback.</param>
        public bool uploadImage(string localPath, UploadImageCallback callback)
        {
            // A new callback proxy is built on every call and handed straight to Java without
            // being stored in a field. The bool returned is Java's.
            return mMsgSDKManager.Call<bool>("uploadImage", localPath, new UploadImageJavaCallback(callback));
        }

        private class UploadImageJavaCallback : AndroidJavaProxy
        {
            private UploadImageCallback callback;

            public UploadImageJavaCallback(UploadImageCallback callback)
                : base("com.mi.mimsgsdk.callback.UploadImageCallback")
            {
                this.callback = callback;
            }

            public void onResponse(AndroidJavaObject retValue)
            {
                Debug.Log("UploadImageCallback.onResponse");
                if (null == callback)
                {
                    return;
                }

                // RetValue.fromJavaObject does the retCode and retMsg conversion that the other
                // handlers do by hand.
                callback.onResponse(RetValue.fromJavaObject(retValue));
            }
        }

        public void setRealTimeOutput(bool realTime)
        {
            // This and the speech methods below do nothing until ASRMsgSdkInit has created the
            // speech manager.
            if (mMiASRManager != null)
            {
                mMiASRManager.Call("setRealTimeOutput", realTime);
            }
        }

        public void startListening()
        {
            if (mMiASRManager != null)
            {
                mMiASRManager.Call("startListening");
            }
        }

        public void stopListening()
        {
            if (mMiASRManager != null)
            {
                mMiASRManager.Call("stopListening");
            }
        }

        public void ASRCancel()
        {
            if (mMiASRManager != null)
            {
                mMiASRManager.Call("cancel");
            }
        }

        public void ASRDestroy()
        {
            if (mMiASRManager != null)
            {
                mMiASRManager.Call("destroy");
            }
        }

        public string getAudioDir()
        {
            if (mMiASRManager != null)
            {
                return mMiASRManager.Call<string>("getAudioDir");
            }
            // An empty string is returned when the speech manager does not exist yet.
            return string.Empty;
        }
    }
}
