/*
 * Data holder for one speaker in a voice call: an id string and an input volume, set and read
 * through paired accessors. Lists of these reach the manager through onSpeakers.
 */
using System;


namespace MiMsgSDK
{
    public class Speaker
    {
        // 说话人的uid
        public string speakerGuid;

        // 说话者的声音输入大小
        public long speakerVolume;

        public Speaker() { }

        public void setSpeakerUid(String gUid)
        {
            this.speakerGuid = gUid;
        }

        public void setVolume(long volume)
        {
            this.speakerVolume = volume;
        }

        public string getSpeakerUid()
        {
            return speakerGuid;
        }

        public long getVolume()
        {
            return speakerVolume;
        }

    }
}
