/*
 * Signs and sends chat-service HTTP requests, and flattens JSON replies into string maps. Every
 * public Request method follows the same path. It stops if the callback is null, takes the action
 * name from GetActionName and a millisecond timestamp from GetUnixTime, and puts those values in a
 * dictionary that GetSecurityCode hashes into a signature. It then posts them as form fields a, t
 * and s plus the action's own fields to _serverUrl, and BestHTTP invokes the callback when the
 * request finishes. GetJsonData is separate: it clears the two shared dictionaries, lets
 * analysisJson fill them, and returns a copy of the scalar one.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BestHTTP;

public class MiChatControl:ControlBase,EventManager.EventProcessInterface
{
    //the first data
    private Dictionary<string, string> m_Dicdata = new Dictionary<string, string>();
    //the complex data is in the first data,we named it the second data
    private Dictionary<string, JsonData> m_complexdata = new Dictionary<string, JsonData>();

    /// <summary>
    /// Picks both the action string sent in field a and the field order GetSecurityCode hashes;
    /// NONE gives an empty action and an empty signature.
    /// </summary>
    public  enum eMiChatAction
    {
        NONE,
        BIND_ACCOUNT,           
        ROOM_CREATE,         //创建房间     
        ROOM_JOIN,           //加入房间     
        ROOM_LEAVE,         //离开房间 
        ROOM_DESTROY,       //关闭房间 
        GROUP_CREATE,       //创建群组
        GROUP_JOIN,         //加入群组
        GROUP_LEAVE,        //离开群组
        GROUP_DESTROY,      //关闭群组
    }
    
    /// <summary>
    /// The member name itself is sent: roomType.ToString() turns NORMAL into the rtype value
    /// "NORMAL", so renaming a member changes both what is posted and what is signed.
    /// </summary>
    public  enum eMiChatRoomType
    {
        NONE,
        NORMAL,          //房间  
    }
         
    /// <summary>
    /// As with room types, the member name is posted and signed as gtype, so NORMAL is sent as the
    /// text "NORMAL".
    /// </summary>
    public  enum eMiChatGroupType
    {
        NONE,
        NORMAL,          //群组  
    }
    
    /// <summary>
    /// Posts a bind_account request with the player id as guid, signed over a, guid and t in that
    /// order; a null callback means nothing is built or sent.
    /// </summary>
    public void RequestBindAccount(string playerId,OnRequestFinishedDelegate callback)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.BIND_ACCOUNT);
        // Computed once so that the signed t and the posted t are the same string; two calls to
        // GetUnixTime could return different milliseconds.
        string unixTimeStr = GetUnixTime();
        string guid = playerId;
        // Holds only the values GetSecurityCode reads for this action; it looks them up by key, so
        // insertion order does not matter, but a missing key throws KeyNotFoundException.
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("guid", guid);
        string securityCode = GetSecurityCode(eMiChatAction.BIND_ACCOUNT, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("guid", guid);
        
        CAppLogPrint.InfoFormat("------------------>>>请求绑定账号参数：a = {0}, t = {1}, s = {2}, guid = {3}", actionStr, unixTimeStr, securityCode, guid);
        
        request.Send();
    }

    /// <summary>
    /// Posts create_room with rid and rtype, signed over a, rid, rtype and t; with the default room
    /// type, rtype is "NORMAL".
    /// </summary>
    public void RequestCreateRoom(string roomId, OnRequestFinishedDelegate callback, eMiChatRoomType roomType = eMiChatRoomType.NORMAL)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.ROOM_CREATE);
        string unixTimeStr = GetUnixTime();
        string rId = roomId;
        string rType = roomType.ToString();
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("rtype", rType);
        securityParams.Add("rid", rId);
        string securityCode = GetSecurityCode(eMiChatAction.ROOM_CREATE, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("rtype", rType);
        request.AddField("rid", rId);
        
        CAppLogPrint.InfoFormat("------------------>>>请求创建房间参数：a = {0}, t = {1}, s = {2}, rtype = {3}, rid = {4}", actionStr, unixTimeStr, securityCode, rType, rId);

        request.Send();
    }

    /// <summary>
    /// Posts join_room for one player, signed over a, guid, rid, rtype and t; only
    /// GetSecurityCode's order affects s, not the order in which the form fields are added.
    /// </summary>
    public void RequestJoinRoom(string roomId, string playerId, OnRequestFinishedDelegate callback, eMiChatRoomType roomType = eMiChatRoomType.NORMAL)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.ROOM_JOIN);
        string unixTimeStr = GetUnixTime();
        string rId = roomId;
        string rType = roomType.ToString();
        string guid = playerId;
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("rtype", rType);
        securityParams.Add("rid", rId);
        securityParams.Add("guid", guid);
        string securityCode = GetSecurityCode(eMiChatAction.ROOM_JOIN, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("rtype", rType);
        request.AddField("rid", rId);
        request.AddField("guid", guid);

        CAppLogPrint.InfoFormat("------------------>>>请求加入房间参数：a = {0}, t = {1}, s = {2}, rtype = {3}, rid = {4}, guid = {5}", actionStr, unixTimeStr, securityCode, rType, rId, guid);

        request.Send();
    }

    /// <summary>
    /// Same fields and signing order as RequestJoinRoom; only the leave_room action differs, which
    /// changes both a and the resulting hash.
    /// </summary>
    public void RequestLeaveRoom(string roomId, string playerId, OnRequestFinishedDelegate callback, eMiChatRoomType roomType = eMiChatRoomType.NORMAL)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.ROOM_LEAVE);
        string unixTimeStr = GetUnixTime();
        string rId = roomId;
        string rType = roomType.ToString();
        string guid = playerId;
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("rtype", rType);
        securityParams.Add("rid", rId);
        securityParams.Add("guid", guid);
        string securityCode = GetSecurityCode(eMiChatAction.ROOM_LEAVE, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("rtype", rType);
        request.AddField("rid", rId);
        request.AddField("guid", guid);

        CAppLogPrint.ErrorFormat("------------------>>>请求离开房间参数：a = {0}, t = {1}, s = {2}, rtype = {3}, rid = {4}, guid = {5}", actionStr, unixTimeStr, securityCode, rType, rId, guid);

        request.Send();
    }

    /// <summary>
    /// Posts destroy_room with only rid besides a, t and s; no player id or room type is sent or
    /// signed.
    /// </summary>
    public void RequestDestroyRoom(string roomId, OnRequestFinishedDelegate callback)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.ROOM_DESTROY);
        string unixTimeStr = GetUnixTime();
        string rId = roomId;
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("rid", rId);
        string securityCode = GetSecurityCode(eMiChatAction.ROOM_DESTROY, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("rid", rId);

        CAppLogPrint.ErrorFormat("------------------>>>请求关闭房间参数：a = {0}, t = {1}, s = {2}, rid = {3}", actionStr, unixTimeStr, securityCode, rId);

        request.Send();
    }

    /// <summary>
    /// Posts create_group with gid and gtype, signed over a, gid, gtype and t.
    /// </summary>
    public void RequestCreateGroup(string groupId, OnRequestFinishedDelegate callback, eMiChatGroupType groupType = eMiChatGroupType.NORMAL)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.GROUP_CREATE);
        string unixTimeStr = GetUnixTime();
        string gId = groupId;
        string gType = groupType.ToString();
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("gid", gId);
        securityParams.Add("gtype", gType);
        string securityCode = GetSecurityCode(eMiChatAction.GROUP_CREATE, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("gid", gId);
        request.AddField("gtype", gType);

        CAppLogPrint.ErrorFormat("------------------>>>请求创建群组参数：a = {0}, t = {1}, s = {2}, gtype = {3}, gid = {4}", actionStr, unixTimeStr, securityCode, gType, gId);

        request.Send();
    }

    /// <summary>
    /// Adds several players in one request: the ids are joined into one comma-separated guids
    /// value, which is both posted and signed after gid.
    /// </summary>
    public void RequestJoinGroup(string groupId, OnRequestFinishedDelegate callback, params object[] guids)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.GROUP_JOIN);
        string unixTimeStr = GetUnixTime();
        string gId = groupId;
        string guidsStr = string.Empty;
        // An entry is kept only if it is a non-empty string; as returns null for any other type,
        // so a numeric id is skipped rather than converted.
        for (int i = 0; i < guids.Length; i++)
        {
            if (string.IsNullOrEmpty(guids[i] as string))
            {
                continue;
            }

            // The comma is chosen by position i: ("a","b","c") gives "a,b,c", and an empty guids
            // array leaves guidsStr empty.
            if (i != 0)
            {
                guidsStr += "," + guids[i]; 
            }
            else
            {
                guidsStr += guids[i]; 
            }
        }
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("gid", gId);
        securityParams.Add("guids", guidsStr);
        string securityCode = GetSecurityCode(eMiChatAction.GROUP_JOIN, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("gid", gId);
        request.AddField("guids", guidsStr);

        CAppLogPrint.ErrorFormat("------------------>>>请求加入群组参数：a = {0}, t = {1}, s = {2}, gid = {3}, guids = {4}", actionStr, unixTimeStr, securityCode, gId, guidsStr);

        request.Send();
    }

    /// <summary>
    /// Same as RequestJoinGroup with the leave_group action: the guids are joined the same way and
    /// signed in the same a, gid, guids, t order.
    /// </summary>
    public void RequestLeaveGroup(string groupId, OnRequestFinishedDelegate callback, params object[] guids)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.GROUP_LEAVE);
        string unixTimeStr = GetUnixTime();
        string gId = groupId;
        string guidsStr = string.Empty;
        for (int i = 0; i < guids.Length; i++)
        {
            if (string.IsNullOrEmpty(guids[i] as string))
            {
                continue;
            }

            if (i != 0)
            {
                guidsStr += "," + guids[i]; 
            }
            else
            {
                guidsStr += guids[i]; 
            }
        }
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("gid", gId);
        securityParams.Add("guids", guidsStr);
        string securityCode = GetSecurityCode(eMiChatAction.GROUP_LEAVE, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("gid", gId);
        request.AddField("guids", guidsStr);

        CAppLogPrint.ErrorFormat("------------------>>>请求离开群组参数：a = {0}, t = {1}, s = {2}, gid = {3}, guids = {4}", actionStr, unixTimeStr, securityCode, gId, guidsStr);

        request.Send();
    }

    /// <summary>
    /// Posts destroy_group with only gid besides a, t and s.
    /// </summary>
    public void RequestDestroyGroup(string groupId, OnRequestFinishedDelegate callback)
    {
        if (callback == null)
        {
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(_serverUrl), HTTPMethods.Post, callback);
        string actionStr = GetActionName(eMiChatAction.GROUP_DESTROY);
        string unixTimeStr = GetUnixTime();
        string gId = groupId;
        Dictionary<string, string> securityParams = new Dictionary<string, string>();
        securityParams.Add("a", actionStr);
        securityParams.Add("t", unixTimeStr);
        securityParams.Add("gid", gId);
        string securityCode = GetSecurityCode(eMiChatAction.GROUP_DESTROY, securityParams);

        request.AddField("a", actionStr);
        request.AddField("t", unixTimeStr);
        request.AddField("s", securityCode);
        request.AddField("gid", gId);

        CAppLogPrint.ErrorFormat("------------------>>>请求关闭群组参数：a = {0}, t = {1}, s = {2}, gid = {3}", actionStr, unixTimeStr, securityCode, gId);

        request.Send();
    }

    /// <summary>
    /// Maps each action to the string posted as field a and hashed first in the signature; NONE and
    /// any unlisted value return an empty string.
    /// </summary>
    private string GetActionName(eMiChatAction actionType)
    {
        string actionStr = string.Empty;

        switch (actionType)
        {
            case eMiChatAction.NONE:
                {
                    
                }
                break;
            case eMiChatAction.BIND_ACCOUNT:
                {
                    actionStr = "bind_account";    
                }
                break;
            case eMiChatAction.ROOM_CREATE:
                {
                    actionStr = "create_room";    
                }
                break;
            case eMiChatAction.ROOM_JOIN:
                {
                    actionStr = "join_room";    
                }
                break;
            case eMiChatAction.ROOM_LEAVE:
                {
                    actionStr = "leave_room";    
                }
                break;
            case eMiChatAction.ROOM_DESTROY:
                {
                    actionStr = "destroy_room";    
                }
                break;
            case eMiChatAction.GROUP_CREATE:
                {
                    actionStr = "create_group";    
                }
                break;
            case eMiChatAction.GROUP_JOIN:
                {
                    actionStr = "join_group";    
                }
                break;
            case eMiChatAction.GROUP_LEAVE:
                {
                    actionStr = "leave_group";    
                }
                break;
            case eMiChatAction.GROUP_DESTROY:
                {
                    actionStr = "destroy_group";    
                }
                break;      
        }

        return actionStr;
    }

    /// <summary>
    /// Returns milliseconds (not seconds) since the Unix epoch in UTC, as a decimal string; 1.5
    /// seconds after the epoch gives "1500". ToUniversalTime makes the result independent of the
    /// device's time zone.
    /// </summary>
    private string GetUnixTime()
    {
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        Int64 retval = Convert.ToInt64((DateTime.Now.ToUniversalTime() - startTime).TotalMilliseconds);
        return retval.ToString();
    }

    /// <summary>
    /// Builds the s field. It joins the action's parameter values in a fixed order with no
    /// separators, appends ConfigData.securitySecretKey, and returns the lowercase MD5 hex of that
    /// text. For NONE every case is skipped and an empty string comes back.
    /// </summary>
    private string GetSecurityCode(eMiChatAction actionType, Dictionary<string, string> parameters)
    {
        string preStr = string.Empty;

        switch (actionType)
        {
            case eMiChatAction.NONE:
                {
                    
                }
                break;
            case eMiChatAction.BIND_ACCOUNT:
                {
                    // The hash depends on this order, a then guid then t, not on the order in
                    // which the caller added or posted the fields.
                    preStr += parameters["a"];
                    preStr += parameters["guid"];
                    preStr += parameters["t"];
                    preStr += ConfigData.securitySecretKey;
                    preStr = GetMD5(preStr);      
                }
                break;
            case eMiChatAction.ROOM_CREATE:
                {
                    preStr += parameters["a"];
                    preStr += parameters["rid"]; 
                    preStr += parameters["rtype"];
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;
            case eMiChatAction.ROOM_JOIN:
                {
                    preStr += parameters["a"];
                    preStr += parameters["guid"]; 
                    preStr += parameters["rid"];
                    preStr += parameters["rtype"]; 
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;
            // Identical to ROOM_JOIN; the two signatures differ only through the a value.
            case eMiChatAction.ROOM_LEAVE:
                {
                    preStr += parameters["a"];
                    preStr += parameters["guid"]; 
                    preStr += parameters["rid"];
                    preStr += parameters["rtype"]; 
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;
            case eMiChatAction.ROOM_DESTROY:
                {
                    preStr += parameters["a"];
                    preStr += parameters["rid"]; 
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;
            case eMiChatAction.GROUP_CREATE:
                {
                    preStr += parameters["a"];
                    preStr += parameters["gid"]; 
                    preStr += parameters["gtype"];
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;
            case eMiChatAction.GROUP_JOIN:
                {
                    preStr += parameters["a"];
                    preStr += parameters["gid"]; 
                    preStr += parameters["guids"];
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;
            case eMiChatAction.GROUP_LEAVE:
                {
                    preStr += parameters["a"];
                    preStr += parameters["gid"]; 
                    preStr += parameters["guids"];
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;
            case eMiChatAction.GROUP_DESTROY:
                {
                    preStr += parameters["a"];
                    preStr += parameters["gid"]; 
                    preStr += parameters["t"]; 
                    preStr += ConfigData.securitySecretKey; 
                    preStr = GetMD5(preStr);      
                }
                break;      
        }

        return preStr;   
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters; null or empty input
    /// returns an empty string instead of a hash.
    /// </summary>
    private string GetMD5(string oriStr)
    {
        if (!string.IsNullOrEmpty(oriStr))
        {
            string retval = string.Empty; 
            MD5 md5 = MD5.Create(); 
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(oriStr); 

            byte[] md5Val = md5.ComputeHash(byteArray); 
            for (int i = 0; i < md5Val.Length; i++) 
            {
                // x2 pads each byte to two lowercase hex digits, so byte 10 becomes "0a" and the
                // 16-byte hash gives 32 characters.
                retval += md5Val[i].ToString("x2"); 
            }

            return retval;     
        }

        return string.Empty;   
    }
        
    /// <summary>
    /// Parses jsonStr and returns its top-level scalar values as a new dictionary, so a later call
    /// that clears m_Dicdata does not change what an earlier caller holds. Nested objects and
    /// arrays are kept in m_complexdata only and are not returned.
    /// </summary>
    public Dictionary<string,string> GetJsonData(string jsonStr)
    {
       
        //init all the data
        m_Dicdata.Clear();
        // Both dictionaries must be emptied before parsing, because analysisJson fills them with
        // Add, which throws ArgumentException on a key left over from an earlier call.
        m_complexdata.Clear();
        JsonData analysisdata = JsonMapper.ToObject(jsonStr);
        analysisJson(analysisdata);
        Dictionary<string, string> createdic = new Dictionary<string, string>();
        foreach (var tempdic in m_Dicdata)
        {
            createdic.Add(tempdic.Key,tempdic.Value);
        }
        return createdic;
    }

    
    /// <summary>
    /// Sorts one level of parsed JSON into m_Dicdata (scalars as strings) and m_complexdata (nested
    /// values) without descending into nested values; only a JSON string is unwrapped, by reparsing
    /// its text.
    /// </summary>
    private void analysisJson(JsonData json)
    {
        if (json.IsObject)
        {
            foreach (KeyValuePair<string, JsonData> tempdic in json.Keys.Select(k => new KeyValuePair<string, JsonData>(k, json[k])))
            {
                //deal with the null data
                if (tempdic.Value == null)
                {
                    // A null value is stored as an empty string using the indexer, which
                    // overwrites instead of throwing on a repeated key.
                    m_Dicdata[tempdic.Key] = string.Empty;
                    continue;
                }
                //deal with the data which contains the first data and the second data note the second data may also contains the third data.
                if (tempdic.Value.IsArray || tempdic.Value.IsObject)
                {
                    m_complexdata.Add(tempdic.Key, tempdic.Value);
                    continue;
                }
                // A scalar whose text Utils.IsJson accepts is reparsed and stored with the complex
                // values instead of the scalar ones.
                if (Utils.IsJson(tempdic.Value.ToString()))
                {
                    JsonData tempdata = JsonMapper.ToObject(tempdic.Value.ToString());
                    m_complexdata.Add(tempdic.Key, tempdata);
                }
                else
                {
                    m_Dicdata.Add(tempdic.Key, tempdic.Value.ToString());
                }
            }
        }
        else if (json.IsArray)
        {
            // Array elements are keyed by their index as text: [5, {"x":1}] puts "0" → "5" in
            // m_Dicdata and "1" → the object in m_complexdata.
            int size = json.Count;
            for (int i = 0; i < size; i++)
            {
                JsonData jsonObject = json[i];
                if (jsonObject == null)
                {
                    m_Dicdata.Add(i.ToString(), string.Empty);
                    continue;
                }
                if (jsonObject.IsArray || jsonObject.IsObject)
                {
                    m_complexdata.Add(i.ToString(), jsonObject);
                    continue;
                }
                else
                {
                    m_Dicdata.Add(i.ToString(), jsonObject.ToString());
                }

            }
        }
        else if (json.IsString)
        {
            // A top-level JSON string is treated as encoded JSON: its content is parsed again and
            // analysed recursively, so the string "{\"k\":1}" yields k → "1".
            JsonData jsonObject = JsonMapper.ToObject(json.ToString());
            analysisJson(jsonObject);
        }

    }     
}
