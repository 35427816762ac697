/*
 * Shows localized text on a UILabel, or on a UIScrollText when there is no label, and switches to
 * a second key when selected. Keys are looked up with Language.ValueForKey, and every & becomes a
 * line break.
 */
using UnityEngine;

public class UITextAuto : MonoBehaviour
{
    public string textL;
    public string textIOS;
    public string selectedTextL;
    public string selectedTextIOS;
    public bool IsEnableRefresh;        //是否重载OnEnable刷新文本

    UILabel label_text;
    UIScrollText scrollText;

	void Start ()
    {
        label_text = GetComponent<UILabel>();
        scrollText = GetComponent<UIScrollText>();

        UpdateText();
	}

    void OnEnable()
    {
        // Start always shows the text once; re-enabling refreshes it only when IsEnableRefresh is
        // set.
        if (IsEnableRefresh)
        {
            UpdateText();
        }
    }

    public void UpdateText()
    {
        // 空串值处理
        if (string.IsNullOrEmpty(textIOS))
        {
            textIOS = textL;
        }
        if (string.IsNullOrEmpty(selectedTextIOS))
        {
            selectedTextIOS = selectedTextL;
        }

        string shownText = string.Empty;
        shownText = Language.ValueForKey(textL.Trim()).Replace("&", "\n");

        if (label_text != null)
        {
            UIUtils.SetText(label_text, shownText);
        }
        else
        {
            UIUtils.SetText(scrollText, shownText);
        }
    }

    public void OnSelected(bool bSelected)
    {
        string shownText = string.Empty;
        // The selected state uses selectedTextL and the normal state textL, each trimmed before
        // lookup.
        shownText = Language.ValueForKey(bSelected ? selectedTextL.Trim() : textL.Trim()).Replace("&", "\n");
        if (label_text != null)
        {
            UIUtils.SetText(label_text, shownText);
        }
        else
        {
            UIUtils.SetText(scrollText, shownText);
        }
    }
}
