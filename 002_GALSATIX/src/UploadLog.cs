/*
 * Uploads a local file to an HTTP endpoint in resumable chunks. UpLoadFile first asks the server,
 * through GetWebFileLength, how many bytes it holds for the same file name, then seeks past them
 * and posts the rest in 4 KB pieces through PostData, each tagged with its offset. Init must run
 * first, because both requests go to the stored URL.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Collections;

public class UploadLog
{
    private string _logURL;

    public UploadLog()
    {

    }

    public void Init(string url)
    {
        _logURL = url;
    }

    public bool UpLoadFile(string filePath, out string msg)
    {
        msg = string.Empty;
        // Keeps the text after the last '/': "logs/a.txt" gives "a.txt", and with no '/' the index
        // is -1 + 1 = 0, so the whole path is used.
        string fileName = filePath.Substring(filePath.LastIndexOf('/') + 1);
        int bufferSize = (1024 * 4);  
        bool isSuccess = true;

        long nPos;
        try
        {
            // Any failure here, including a reply that is not a number, returns false with the
            // exception text in msg.
            nPos = GetWebFileLength(fileName);
        }
        catch (Exception ex)
        {
            msg = ex.ToString();
            return false;
        }

        FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(fs);
        long nLength = fs.Length;
        // If the server already holds at least the file's length, nothing is sent and the call
        // returns true.
        if (nLength <= nPos)
        {
            reader.Close();
            fs.Close();
            return true;
        }
        try
        {
            if (nPos > 0)
                fs.Seek(nPos, SeekOrigin.Begin);
            // Example: a 10000-byte file with 4096 bytes already on the server sends bytes 4096 to
            // 8191, then a final 1808-byte piece at offset 8192; nPos then becomes 12288 and the
            // loop ends.
            while (nPos <= nLength)
            {
                byte[] buffer;
                if (nPos + bufferSize > nLength)
                {
                    buffer = new byte[Convert.ToInt64(nLength - nPos)];
                    reader.Read(buffer, 0, Convert.ToInt32(nLength - nPos));
                }
                else
                {
                    buffer = new byte[bufferSize];
                    reader.Read(buffer, 0, bufferSize);
                }

                try
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable.Add("type", "sendData");
                    hashtable.Add("fileName", fileName);
                    hashtable.Add("npos", nPos.ToString());
                    string result = PostData(_logURL, buffer, hashtable);
                    long nLastPos = 0;
                    try
                    {
                        nLastPos = Convert.ToInt64(result);
                    }
                    catch (Exception e)
                    {

                    }
                    // A reply that parses to a nonzero number stops the upload as a failure and
                    // puts the reply in msg; a reply of 0, or one that does not parse, lets the
                    // next chunk go.
                    if (nLastPos != 0)
                    {
                        msg = result;
                        isSuccess = false;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    msg = ex.ToString();
                    isSuccess = false;
                    break;
                }

                nPos = nPos + bufferSize;
            }
        }
        catch (Exception e)
        {
            isSuccess = false;
        }
        finally
        {
            reader.Close();
            fs.Close();
        }
        return isSuccess;
    }

    /// <summary>
    /// Appends each key=value pair, each followed by '&amp;', as a query string, posts the data
    /// with WebClient.UploadData and decodes the reply with Encoding.Default.
    /// </summary>
    private string PostData(string serverURL, byte[] data, Hashtable parms)
    {
        WebClient client = new WebClient();
        if (parms != null)
        {
            serverURL += "?";
            foreach (string key in parms.Keys)
            {
                serverURL += key + "=" + parms[key].ToString() + "&";
            }
            serverURL.TrimEnd('&');
        }

        byte[] buffer = client.UploadData(serverURL, "POST", data);
        string resultStr = Encoding.Default.GetString(buffer);

        return resultStr;
    }

    private long GetWebFileLength(string fileName)
    {
        // Posts an empty body with type=getLength and returns the reply parsed as a long; if
        // parsing fails, the exception goes to the caller.
        Hashtable hashtable = new Hashtable();
        hashtable.Add("type", "getLength");
        hashtable.Add("fileName", fileName);
        long nLen = 0;
        byte[] buffer = new byte[0];

        string result = PostData(_logURL, buffer, hashtable);
        nLen = Convert.ToInt64(result);
        return nLen;
    }
}
