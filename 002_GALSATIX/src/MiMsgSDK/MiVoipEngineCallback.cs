using System.Collections.Generic;

namespace MiMsgSDK
{
    /// <summary>
    /// Voice chat room callbacks of the message SDK's VoIP engine.
    /// </summary>
    public interface MiVoipEngineCallback
    {
        void onJoinRes(MiObjMessage msg);
        void onWriteLog(MiObjMessage msg);
        void onUserJoin(string gUid);
        void onUserLeave(string gUid);
        void onSpeakers(List<Speaker> speakers);
        void onUserMute(string gUid, bool isMute);
        void onJoinConferenceFailed(RetValue retValue);
    }
}
