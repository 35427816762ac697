// Stand-in for NGUI's UIPopupList: a choice among its items; each change of value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string m_value;

    public string value
    {
        get { return m_value; }
        set
        {
            if (value == m_value)
            {
                return;
            }
            m_value = value;
            UIPopupList previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}
