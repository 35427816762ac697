/*
 * MakeScreenShot builds the file name from the base name, an optional timestamp and an optional
 * random number, plus the folder. It then starts the TakeShot coroutine and returns the path
 * before any pixel is read. TakeShot picks the size and captures either the main camera alone or
 * the whole frame once it ends. It then forces alpha to 1 unless told not to, encodes and writes
 * the file, and reports the path, or an empty string if writing failed. The setters only change
 * fields that TakeShot reads, so they must be called before MakeScreenShot.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Takes a screenshot into a file. Without the UI the main camera is rendered alone into a
/// texture; with it the finished frame is read back. MakeScreenShot returns the file's path at
/// once and calls back with it when the file is written.
/// </summary>
public class proScreenShot : MonoBehaviour
{
    /// <summary>
    /// When true, the screen size is used and SetShotResolution has no effect.
    /// </summary>
    public bool _useScreenResolution = true;
    public bool _addDateFileName = false;
    public bool _addRandomNumberToName = false;

    private string m_strName = "screenshot";
    private string m_strExtension = ".png";
    private string m_strFolder = string.Empty;
    private string m_strEncode = "PNG";
    private string m_strBlend = "Opaque";
    private TextureFormat m_eTextureFormat = TextureFormat.RGB24;
    private int m_iWidth = 0;
    private int m_iHeight = 0;
    private bool m_bRenderUI = true;

    public void SetName(string name)
    {
        m_strName = name;
    }

    public void SetExtension(string extension)
    {
        // Example: both "jpg" and ".jpg" give ".jpg".
        m_strExtension = extension.StartsWith(".") ? extension : "." + extension;
    }

    public void SetShotResolution(int width, int height)
    {
        m_iWidth = width;
        m_iHeight = height;
    }

    /// <summary>
    /// "Transparent" keeps the alpha of the shot; anything else makes it opaque.
    /// </summary>
    public void SetBlendFormat(string blend)
    {
        m_strBlend = blend;
    }

    /// <summary>
    /// "JPG" or "PNG".
    /// </summary>
    public void SetEncodeFormat(string encode)
    {
        m_strEncode = encode;
    }

    /// <summary>
    /// A TextureFormat name such as "ARGB32"; an unknown name keeps the current format.
    /// </summary>
    public void SetTextureFormat(string format)
    {
        try
        {
            m_eTextureFormat = (TextureFormat)Enum.Parse(typeof(TextureFormat), format, true);
        }
        catch (ArgumentException)
        {
            CAppLogPrint.WarnFormat("proScreenShot: unknown texture format {0}", format);
        }
    }

    public void IsRenderUI(bool bRenderUI)
    {
        m_bRenderUI = bRenderUI;
    }

    public void ForceFullCustomPath(string folder)
    {
        m_strFolder = folder;
    }

    public string MakeScreenShot(Action<string> onFinish)
    {
        string fileName = m_strName;
        if (_addDateFileName)
        {
            // The timestamp has 14 digits, from year to second, so two shots in the same second
            // get the same name unless the random number is added too.
            fileName += "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
        }
        if (_addRandomNumberToName)
        {
            fileName += "_" + Utils.GetRandom(0, 100000);
        }
        // An empty folder falls back to Application.persistentDataPath.
        string folder = string.IsNullOrEmpty(m_strFolder) ? Application.persistentDataPath : m_strFolder;
        string path = Path.Combine(folder, fileName + m_strExtension);
        StartCoroutine(TakeShot(path, onFinish));
        // The file does not exist yet when this returns. onFinish is the signal that it was
        // written.
        return path;
    }

    private IEnumerator TakeShot(string path, Action<string> onFinish)
    {
        // A width or height of 0 or less also falls back to the screen. Example:
        // SetShotResolution(512, 0) with _useScreenResolution false gives 512 by Screen.height.
        int width = _useScreenResolution || m_iWidth <= 0 ? Screen.width : m_iWidth;
        int height = _useScreenResolution || m_iHeight <= 0 ? Screen.height : m_iHeight;
        Texture2D tex = new Texture2D(width, height, m_eTextureFormat, false);
        Camera cam = Camera.main;
        // Rendering the main camera alone leaves out whatever other cameras draw. With no main
        // camera, the whole frame is read instead, even when the UI was meant to be left out.
        if (!m_bRenderUI && cam != null)
        {
            RenderTexture rt = new RenderTexture(width, height, 24);
            RenderTexture oldTarget = cam.targetTexture;
            cam.targetTexture = rt;
            cam.Render();
            RenderTexture.active = rt;
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            // The camera's own target and the active render texture are put back before the
            // temporary texture is destroyed.
            cam.targetTexture = oldTarget;
            RenderTexture.active = null;
            Destroy(rt);
        }
        else
        {
            // The frame buffer holds the finished frame only after rendering ends, so the read
            // waits for the end of the frame.
            yield return new WaitForEndOfFrame();
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        }
        // Any blend other than exactly "Transparent" sets every pixel's alpha to 1.
        if (m_strBlend != "Transparent")
        {
            Color[] pixels = tex.GetPixels();
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i].a = 1f;
            }
            tex.SetPixels(pixels);
        }
        tex.Apply();
        // Any encode value other than JPG, in any letter case, gives PNG. The extension is set
        // separately and is not matched to this.
        byte[] bytes = string.Equals(m_strEncode, "JPG", StringComparison.OrdinalIgnoreCase) ? tex.EncodeToJPG() : tex.EncodeToPNG();
        Destroy(tex);
        try
        {
            // Creates the folder if it is missing. A failure here or while writing is logged and
            // reaches onFinish as an empty path.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("proScreenShot: writing {0} failed: {1}", path, e.Message);
            path = string.Empty;
        }
        if (onFinish != null)
        {
            onFinish(path);
        }
    }
}
