/*
 * Video message body: cloud file URL, optional thumbnail URL, length, size and inline bytes. init
 * and ToJson map these to JSON under the keys mUrl, thumbnailUrl, content, mLength and mSize, with
 * content as UTF-8 text. toJavaObject copies the same fields into an Android
 * com.mi.mimsgsdk.video.VideoBody through its setters.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

namespace MiMsgSDK
{
    public class VideoBody : MiMsgBody
    {

        private string mUrl;// 云端文件地址
        private string thumbnailUrl;// 视频文件缩略图，可空
        private int mLength;// 视频时长
        private int mSize;// 视频文件大小
        private byte[] content;

        public VideoBody()
        {
        }

        public void setUrl(string url)
        {
            mUrl = url;
        }

        public string getUrl()
        {
            return mUrl;
        }

        public void setLength(int length)
        {
            mLength = length;
        }

        public int getLength()
        {
            return mLength;
        }

        public void setSize(int size)
        {
            mSize = size;
        }

        public int getSize()
        {
            return mSize;
        }

        public void setContent(byte[] bytes)
        {
            content = bytes;
        }

        public byte[] getContent()
        {
            return content;
        }

        public void setThumbnailUrl(string thumbnailUrl)
        {
            this.thumbnailUrl = thumbnailUrl;
        }

        public string getThumbnailUrl()
        {
            return thumbnailUrl;
        }

        /// <summary>
        /// Reads the keys in field order: mUrl, thumbnailUrl, content, mLength, mSize. A missing
        /// key, or a length or size that is not an integer or is outside Int32 range, throws; the
        /// failure is logged and the fields read before it stay updated.
        /// </summary>
        public void init(string jsonStr)
        {
            try
            {
                Dictionary<string, string> objDict = Singleton<MiMsgSdkMgr>.Instance.AnalysisJson(jsonStr);
                this.mUrl = objDict["mUrl"];
                this.thumbnailUrl = objDict["thumbnailUrl"];
                this.content = System.Text.Encoding.UTF8.GetBytes(objDict["content"]);
                this.mLength = Convert.ToInt32(objDict["mLength"]);
                this.mSize = Convert.ToInt32(objDict["mSize"]);
            }
            catch (Exception e)
            {
                CAppLogPrint.ErrorFormat("VideoBody ----初始化错误：{0}", e.Message);
            }
        }

        /// <summary>
        /// content must be non-null, since GetString throws on a null array.
        /// </summary>
        public string ToJson()
        {
            Dictionary<string, object> objDict = new Dictionary<string, object>();
            objDict.Add("mUrl", mUrl);
            objDict.Add("thumbnailUrl", thumbnailUrl);
            objDict.Add("content", System.Text.Encoding.UTF8.GetString(content));
            objDict.Add("mLength", mLength);
            objDict.Add("mSize", mSize);

            return JsonMapper.ToJson(objDict);

        }

        /// <summary>
        /// Creates the Java object through JNI, so it needs an Android runtime where that class is
        /// loaded. Length and size are passed as Java ints and content as a byte array.
        /// </summary>
        public AndroidJavaObject toJavaObject()
        {
            AndroidJavaObject obj_org = new AndroidJavaObject("com.mi.mimsgsdk.video.VideoBody");
            obj_org.Call("setUrl", mUrl);
            obj_org.Call("setThumbnailUrl", thumbnailUrl);
            obj_org.Call("setLength", mLength);
            obj_org.Call("setSize", mSize);
            obj_org.Call("setContent", content);
            return obj_org;
        }
    }
}
