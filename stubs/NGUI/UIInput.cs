// Stand-in for NGUI's UIInput: a text field. Its value shows in its label (the default text when
// empty), is cut to the character limit, and each change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string m_value = "";
    string m_defaultText = "";

    public string defaultText
    {
        get { return m_defaultText; }
        set
        {
            m_defaultText = value ?? "";
            UpdateLabel();
        }
    }

    public string value
    {
        get { return m_value; }
        set
        {
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit)
            {
                value = value.Substring(0, characterLimit);
            }
            if (value == m_value)
            {
                return;
            }
            m_value = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    void UpdateLabel()
    {
        if (label != null)
        {
            label.text = m_value.Length == 0 ? m_defaultText : m_value;
        }
    }
}
