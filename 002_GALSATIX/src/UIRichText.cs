/*
 * Lays out a string as NGUI labels and atlas sprites, created as children of a template UILabel on
 * the same object and wrapped at that label's width. Setting text runs FindFace, which splits the
 * string on '#' into pieces tagged as sprite, same-line text or new-line text. CreateStr then
 * places those pieces while lastXX and lastYY track the pen position. Every placed widget goes
 * into list_widget, whose extent GetWidth reports; SetText uses that width to shift the object for
 * its pivot and to shrink it to iMaxLength.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRichText : MonoBehaviour {
    public UIAtlas uiAtlas;
    public float fOffsetY;
    public int iconDepth = 5;

    public int iMaxLength;
    float lineSpacing = 0;
    bool isUp = false;
    UILabel templateLabel;
    float lastYY = 0;
    int iWidth = 0,iHeight = 0;
    Vector3 oldPos;
    string srcText;
    XUIRenererQueue rendererQueue = null;

    bool isAwake = false;
    public string originStr;

    List<UIWidget> list_widget;

    // 缓存 findItems 和 findItemTypes
    List<string> findItems = new List<string>();
    List<int> findItemTypes = new List<int>();

	void Awake () 
    {
        // The guard lets SetText run this before Unity does, and keeps oldPos, the anchor for
        // pivot shifts, from being read a second time.
        if (isAwake)
        {
            return;
        }
        isAwake = true;
        oldPos = transform.localPosition;

    }

    void Start()
    {

    }

    /// <summary>
    /// Pen x for the next piece; after layout it is the right edge of the last piece placed.
    /// </summary>
    public float lastXX
    {
        get; private set;
    }

    public string text
    {
        get
        {
            return srcText;
        }
        set
        {
            SetText(value);
        }
    }

    public void SetDepth(int depth)
    {
        if(templateLabel!=null)
            templateLabel.depth = depth;
    }

    void SetText(string text)
    {
        Awake();
        //计算z值
        rendererQueue = GetComponent<XUIRenererQueue>();
        // Unchanged text skips the rebuild and keeps the existing pieces.
        if (srcText == text) return;

        srcText = text;
        if (templateLabel == null)
        {
            templateLabel = UIUtils.GetCustomComponent<UILabel>(this.gameObject);
            templateLabel.ChangeFont();

            // The template's width and height are read once as the wrap width and line step. Its
            // own text is then cleared so only the child pieces show.
            iWidth = getLabelWidth();
            iHeight = templateLabel.height;
            templateLabel.text = string.Empty;
        }

        list_widget = new List<UIWidget>();

        //解析字符中的图片
        FindFace(text);
        //重新创新文字和图片
        CreateStr(findItems, templateLabel, uiAtlas);
        if (iMaxLength > 0)
        {
            // GetWidth multiplies by the scale, so the scale is reset to measure the unscaled
            // layout.
            transform.localScale = Vector3.one;
        }

        //对中心点处理
        if (isCenter())
        {
            transform.localPosition =
            oldPos - new Vector3(GetWidth() / 2, 0, 0);
        }

        if (isRight())
        {
            transform.localPosition =
            oldPos - new Vector3(GetWidth(), 0, 0);
        }

        // 处理缩放
        if (iMaxLength > 0 && GetWidth() > iMaxLength)
        {
            // Example: a 300-wide layout with iMaxLength 200 gives scale 2/3. A centred pivot has
            // already shifted left by 150, but GetWidth now returns 200, so the correction adds
            // (1/3 * 200 / 2) / (2/3) = 50, leaving the left edge at oldPos - 100.
            float scale = transform.localScale.x * iMaxLength / GetWidth();
            transform.localScale = Vector3.one * scale;

            if (isCenter())
            {
                transform.localPosition += Vector3.right * ((1 - scale) * GetWidth() / 2) / transform.localScale.x;
            }
        }
    }

    void CreateStr(List<string> strList, UILabel paLb, UIAtlas atlas)
    {
        //先清掉之前的所有节点
        for (int i = 0; i < paLb.transform.childCount; i++)
        {
            Destroy(paLb.transform.GetChild(i).gameObject);
        }

        lastXX = leftPosX();
        lastYY = 0;

        for (int i = 0; i < strList.Count; i++)
        {
            string str = strList[i];
            // findItemTypes is read by the same index, so both lists must stay aligned: 0 is a
            // sprite, 1 is text on the current line and 2 is text starting a new line.
            if (findItemTypes[i] == 0)
            {
                createSprite(paLb.gameObject, uiAtlas, str);
            }
            else
            {
                createLabel(str, string.Empty, findItemTypes[i] == 2, paLb);
            }
        }
    }

    void createLabel(string str,string lastStr,bool isHuanHang,UILabel label)
    {
        if (string.IsNullOrEmpty(str))
            return;

        string bbcodeStr = string.Empty;

        // A continuation gets the previous piece's unclosed colour tag prepended so the wrapped
        // text keeps its colour.
        if (!string.IsNullOrEmpty(lastStr))
        {
            bbcodeStr = GetLastBBcode(lastStr);
            if (bbcodeStr != string.Empty)
                str = bbcodeStr + str;
        }
        //计算下一行的坐标方法
        if (isHuanHang)
        {
            calNextLinePos();
        }

        UILabel partLabel = NGUITools.AddLabel(label.gameObject, label.ambigiousFont, label.fontSize);
        partLabel.spacingX = label.spacingX;
        partLabel.spacingY = label.spacingY;

        // The piece first gets all the space left on the line. processedText then holds the part
        // that fit, and the label is shrunk to its printed width plus 2.
        partLabel.width = (int)(iWidth - lastXX);
        partLabel.height = iHeight;

        // 必须先设置宽度才改
        UIUtils.SetText(partLabel, str);
        string fittedText = partLabel.processedText;

        partLabel.text = fittedText;
        
        partLabel.width = Mathf.FloorToInt(partLabel.printedSize.x) + 2;
        partLabel.overflowMethod = UILabel.Overflow.ShrinkContent;

        // Positions are centres, so the piece starts at lastXX and the pen moves to its right
        // edge.
        partLabel.transform.localPosition = new Vector3(lastXX + partLabel.width / 2, lastYY);
        lastXX = partLabel.transform.localPosition.x + partLabel.width / 2;
        partLabel.fontStyle = label.fontStyle;

        // The rest recurses onto a new line. Pieces enter list_widget after their continuations,
        // so that list is not in reading order.
        str = str.Remove(0, fittedText.Length);
        if (str.Length >= 1)
        {
            createLabel(str, partLabel.text, true,label);
        }

        if(rendererQueue!=null)
        {
            XUIRenererQueue controller = UIUtils.GetCustomComponent<XUIRenererQueue>(partLabel.gameObject);
            controller.renderQueue = rendererQueue.renderQueue;
            controller.Reset(rendererQueue.renderQueue);
        }

        list_widget.Add(partLabel);
    }

    void createSprite(GameObject parent,UIAtlas atlas,string icon)
    {
        if (atlas == null)
        {
            return;
        }
        UISprite sprite = NGUITools.AddSprite(parent, atlas, icon);
        sprite.MakePixelPerfect();
        // A non-positive iconDepth puts the sprite one above the template label's depth at the
        // time it is created.
        if (iconDepth <= 0)
        {
            sprite.depth = templateLabel.depth + 1;
        }
        else
        {
            sprite.depth = iconDepth;
        }

        Vector3 v = new Vector3(lastXX + sprite.width / 2, lastYY + fOffsetY);
        sprite.gameObject.SetActive(true);
        // A sprite that would cross the wrap width starts the next line, stepping up or down
        // according to isUp. lastXX then advances from the line start by the sprite width.
        if (v.x + sprite.width / 2 > rightPosX())
        {
            if (isUp)
            {
                v = new Vector3(leftPosX() + sprite.width / 2, lastYY + iHeight + lineSpacing + fOffsetY);
            }
            else
            {
                v = new Vector3(leftPosX() + sprite.width / 2, lastYY - iHeight - lineSpacing + fOffsetY);
            }
            calNextLinePos();
        }
        lastXX = lastXX + sprite.width;
        sprite.transform.localPosition = v;

        if (rendererQueue != null)
        {
            XUIRenererQueue controller = UIUtils.GetCustomComponent<XUIRenererQueue>(sprite.gameObject);
            controller.renderQueue = rendererQueue.renderQueue;
            controller.Reset(rendererQueue.renderQueue);
        }

        list_widget.Add(sprite);
    }

    void FindFace(string str)
    {
        findItemTypes.Clear();
        findItems.Clear();
        string[] parts = str.Split(new char[]
        {
            '#' 
        });
        for (int i = 0,length = parts.Length; i < length; i++)
        {
            if (string.IsNullOrEmpty(parts[i]))
            {
                continue;
            }
            // Non-sprite text after a '#' is rejoined, with the '#' restored, onto the preceding
            // same-line text, but only when that item is at index 1 or later. Example:
            // "#smile#hi#there" with smile in the atlas gives a sprite, then a single piece
            // "hi#there".
            int count = findItems.Count - 1;
            if (isHasIcon(parts[i]))
            {
                findItems.Add(parts[i]);
                findItemTypes.Add(0);
            }
            else if (count > 0 && findItemTypes[count] == 1)
            {
                findItems[count] += "#" + parts[i];
            }
            else
            {
                splitStr(parts[i]);
            }
        }
    }

    void calNextLinePos()
    {
        lastXX = leftPosX();
        if (isUp)
        {
            lastYY += iHeight + lineSpacing;
        }
        else
        {
            lastYY -= iHeight + lineSpacing;
        }
    }

    //根据换行符分割字符决议换行
    void splitStr(string str)
    {
        string[] lines = str.Split(new char[]
        {
            '\n'
        });
        // Empty lines are kept as new-line items, but createLabel returns before stepping to a new
        // line, so "a\n\nb" breaks only once.
        findItems.Add(lines[0]);
        findItemTypes.Add(1);
        for (int j = 1; j < lines.Length; j++)
        {
            findItems.Add(lines[j]);
            findItemTypes.Add(2);
        }
    }

    int getLabelWidth()
    {
        int length = 0;
        switch (templateLabel.overflowMethod)
        {
            case UILabel.Overflow.ShrinkContent:
            case UILabel.Overflow.ClampContent:
            case UILabel.Overflow.ResizeHeight:
                length = templateLabel.width;
                break;
            case UILabel.Overflow.ResizeFreely:
                // ResizeFreely gets a 10000-unit wrap width.
                length = 10000;
                break;
        }
        // A zero template width falls back to 100.
        if (length <= 0)
        {
            length = 100;
        }
        return length;
    }

    bool isHasIcon(string iconName)
    {
        if (uiAtlas == null)
            return false;
        if (uiAtlas.spriteList == null)
        {
            return false;
        }
        foreach (UISpriteData spriteInfo in uiAtlas.spriteList)
        {
            if (spriteInfo.name == iconName)
            {
                return true;
            }
        }
        return false;
    }

    bool isCenter()
    {
        // These are the horizontally centred pivots. SetText shifts them left by half the width,
        // and shifts right pivots by the whole width.
        if (templateLabel.pivot == UIWidget.Pivot.Center ||
            templateLabel.pivot == UIWidget.Pivot.Top ||
            templateLabel.pivot == UIWidget.Pivot.Bottom)
            return true;

        return false;
    }

    bool isRight()
    {
        if (templateLabel.pivot == UIWidget.Pivot.Right ||
            templateLabel.pivot == UIWidget.Pivot.BottomRight ||
            templateLabel.pivot == UIWidget.Pivot.TopRight)
            return true;

        return false;
    }

    int leftPosX()
    {
        return 0;
    }

    int rightPosX()
    {
        return iWidth;
    }

    int centerPosX()
    {
        return iWidth / 2;
    }

    //bbcode标签
    static List<string> bbcodeChars = new List<string> { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f" };

    string GetLastBBcode(string str)
    {
        string result = string.Empty;
        int tagEnd = -1;
        int resetIndex = -1;
        // Scans backwards for an 8-character hex colour tag, with '[' (91) at i and ']' (93) at i
        // + 7, and accepts it once the characters at offsets 1 to 5 are hex digits. The tag is
        // returned only if the string has no "[-]" anywhere; strings shorter than 8 give empty.
        for (int i = str.Length - 8; i > -1; i--)
        {
            if (result != string.Empty)
            {
                break;
            }
            if (str[i] == 91 && str[i + 7] == 93)
            {
                for (int j = i + 1; j < i + 7; j++)
                {
                    if (!bbcodeChars.Contains(str[j].ToString().ToLower()))
                    {
                        break;
                    }
                    if (j - i == 5)
                    {
                        result = str.Substring(i, 8);
                        tagEnd = i + 7;
                        break;
                    }
                }
            }
        }
        if (tagEnd != -1)
        {
            resetIndex = str.LastIndexOf("[-]");
            if (resetIndex == -1)
            {
                return result;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 从 Awake 之后开始计算
    /// </summary>
    public float GetWidth()
    {
        // Returns the rightmost piece edge times the x scale, or 0 before any text is set.
        float result = 0f;
        if (list_widget != null)
		{
            for (int i = 0; i < list_widget.Count; i++)
            {
                result = Mathf.Max(result, list_widget[i].transform.localPosition.x + list_widget[i].width / 2);
            }
        }
        result *= transform.localScale.x;

        return result;
    }
}
