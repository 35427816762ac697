/*
 * Holds a conference id, a user id and a token in a process-wide singleton through plain getters
 * and setters. Nothing is validated, and until set the strings are null and the id is 0.
 */
using System;


public class MiMsgAccount : Singleton<MiMsgAccount>
{
    private Int64 conferenceId;
    private string uid;
    private string token;

    public void setConferenceId(Int64 conferenceId)
    {
        this.conferenceId = conferenceId;
    }

    public void setUid(string uid)
    {
        this.uid = uid;
    }

    public void setToken(string token)
    {
        this.token = token;
    }

    public Int64 getConferenceId()
    {
        return this.conferenceId;
    }

    public string getUid()
    {
        return this.uid;
    }

    public string getToken()
    {
        return this.token;
    }
}
