using UnityEngine;

/// <summary>
/// Resizes a readable texture in place with bilinear filtering. The pixel buffers are kept
/// between calls; Release frees them.
/// </summary>
public static class TextureScale
{
    private static Color[] m_srcColors;
    private static Color[] m_dstColors;

    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        if (tex == null || newWidth <= 0 || newHeight <= 0)
        {
            return;
        }
        int srcWidth = tex.width;
        int srcHeight = tex.height;
        m_srcColors = tex.GetPixels();
        int count = newWidth * newHeight;
        if (m_dstColors == null || m_dstColors.Length != count)
        {
            m_dstColors = new Color[count];
        }
        // Maps each target pixel back onto the source grid, so the corners stay on the corners.
        float ratioX = newWidth > 1 ? (srcWidth - 1) / (float)(newWidth - 1) : 0f;
        float ratioY = newHeight > 1 ? (srcHeight - 1) / (float)(newHeight - 1) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = (int)fy;
            int y1 = Mathf.Min(y0 + 1, srcHeight - 1);
            float ty = fy - y0;
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = (int)fx;
                int x1 = Mathf.Min(x0 + 1, srcWidth - 1);
                float tx = fx - x0;
                Color bottom = Color.Lerp(m_srcColors[y0 * srcWidth + x0], m_srcColors[y0 * srcWidth + x1], tx);
                Color top = Color.Lerp(m_srcColors[y1 * srcWidth + x0], m_srcColors[y1 * srcWidth + x1], tx);
                m_dstColors[y * newWidth + x] = Color.Lerp(bottom, top, ty);
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(m_dstColors);
        tex.Apply();
    }

    public static void Release()
    {
        m_srcColors = null;
        m_dstColors = null;
    }
}
