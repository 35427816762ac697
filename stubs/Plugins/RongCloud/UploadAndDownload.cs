// Stand-in for the RongCloud SDK's upload service: UploadFile posts the file in a multipart form
// field over System.Net on a worker thread and raises the static events on the frame loop.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

public class UploadAndDownload : MonoBehaviour
{
    /// <summary>
    /// A downloaded file, as onDownloadComplete hands it on (no download is asked for here).
    /// </summary>
    public class Data
    {
    }

    public static event Action<string> onUploadComplete;
    public static event Action<Data> onDownloadComplete;
    public static event Action<string> onError;
    public static event Action<float> onProgress;
    public static event Action<float> onUploadProgress;
    public static event Action<string> onSaved;

    private volatile bool m_uploading;
    private volatile string m_result;
    private volatile string m_error;
    private volatile bool m_done;

    public bool IsUploading
    {
        get { return m_uploading; }
    }

    public void UploadFile(string url, string fieldName, string filePath)
    {
        m_uploading = true;
        m_done = false;
        Thread worker = new Thread(() =>
        {
            try
            {
                string boundary = "----" + Guid.NewGuid().ToString("N");
                byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fieldName
                    + "\"; filename=\"" + Path.GetFileName(filePath) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                byte[] content = File.ReadAllBytes(filePath);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                using (Stream body = request.GetRequestStream())
                {
                    body.Write(head, 0, head.Length);
                    body.Write(content, 0, content.Length);
                    body.Write(tail, 0, tail.Length);
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    m_result = reader.ReadToEnd();
                    m_error = null;
                }
            }
            catch (Exception ex)
            {
                m_error = ex.Message;
            }
            m_done = true;
        });
        worker.IsBackground = true;
        worker.Start();
    }

    void Update()
    {
        if (!m_done)
        {
            return;
        }
        m_done = false;
        m_uploading = false;
        if (m_error != null)
        {
            if (onError != null)
            {
                onError(m_error);
            }
            return;
        }
        if (onUploadProgress != null)
        {
            onUploadProgress(1f);
        }
        if (onUploadComplete != null)
        {
            onUploadComplete(m_result);
        }
    }
}
