// Stand-in for NGUI's UILabel: holds its text, colour, font and size, and lays the text out in
// lines from an estimate of each character's width (CJK a full font size, others half). Nothing
// is drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Crispness
    {
        Never,
        OnDesktop,
        Always,
    }

    public delegate void OnChange();

    // Colour and style codes of NGUI's markup: [ff0000], [-], [b], [/b]...
    static readonly Regex s_markup = new Regex(@"\G\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?url(=[^\]]*)?)\]");

    string m_text = "";
    Object m_font;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
    public int spacingX;
    public int spacingY;
    public OnChange onChange;

    public string text
    {
        get { return m_text; }
        set
        {
            value = value ?? "";
            if (value == m_text)
            {
                return;
            }
            m_text = value;
            MarkAsChanged();
            if (onChange != null)
            {
                onChange();
            }
        }
    }

    // The font (bitmap or dynamic) that the label names; fonts are blank placeholders.
    public Object ambigiousFont
    {
        get { return m_font; }
        set { m_font = value; }
    }

    public string processedText
    {
        get { return string.Join("\n", Layout().ToArray()); }
    }

    public Vector2 printedSize
    {
        get
        {
            List<string> lines = Layout();
            float w = 0f;
            foreach (string line in lines)
            {
                w = Mathf.Max(w, LineWidth(line));
            }
            return new Vector2(w, lines.Count * fontSize + (lines.Count - 1) * spacingY);
        }
    }

    // Fonts are placeholders: changing the font leaves the layout as it is.
    public void ChangeFont()
    {
        MarkAsChanged();
    }

    public override void MarkAsChanged()
    {
        if (overflowMethod == Overflow.ResizeFreely || overflowMethod == Overflow.ResizeHeight)
        {
            Vector2 size = printedSize;
            if (overflowMethod == Overflow.ResizeFreely)
            {
                width = Mathf.CeilToInt(size.x);
            }
            height = Mathf.CeilToInt(size.y);
        }
        base.MarkAsChanged();
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Vector2 size = printedSize;
        width = Mathf.CeilToInt(size.x);
        height = Mathf.CeilToInt(size.y);
    }

    float CharWidth(char c)
    {
        return (c >= 0x2E80 ? fontSize : fontSize * 0.5f) + spacingX;
    }

    // The width of a line; markup takes no room.
    float LineWidth(string line)
    {
        float w = 0f;
        for (int i = 0; i < line.Length; ++i)
        {
            Match m = s_markup.Match(line, i);
            if (m.Success)
            {
                i += m.Length - 1;
                continue;
            }
            w += CharWidth(line[i]);
        }
        return w;
    }

    // The text split at line breaks and, unless the label grows freely, where a line gets wider
    // than the label; unless it grows, only the lines that fit in its height are kept.
    List<string> Layout()
    {
        List<string> lines = new List<string>();
        bool wrap = overflowMethod != Overflow.ResizeFreely;
        foreach (string para in m_text.Split('\n'))
        {
            int start = 0;
            float w = 0f;
            for (int i = 0; i < para.Length; ++i)
            {
                Match m = s_markup.Match(para, i);
                if (m.Success)
                {
                    i += m.Length - 1;
                    continue;
                }
                float cw = CharWidth(para[i]);
                if (wrap && i > start && w + cw > width)
                {
                    lines.Add(para.Substring(start, i - start));
                    start = i;
                    w = 0f;
                }
                w += cw;
            }
            lines.Add(para.Substring(start));
        }
        if (overflowMethod == Overflow.ShrinkContent || overflowMethod == Overflow.ClampContent)
        {
            int fit = Mathf.Max(1, (height + spacingY) / Mathf.Max(1, fontSize + spacingY));
            if (lines.Count > fit)
            {
                lines.RemoveRange(fit, lines.Count - fit);
            }
        }
        return lines;
    }
}
