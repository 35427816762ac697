// Stand-in for NGUI's UIToggle: a check box or a tab of a group. A click turns it over (a tab of a
// group only turns on); an enabled tab turned on turns the enabled others of its group off. Each
// change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    // The enabled toggles.
    static readonly List<UIToggle> s_list = new List<UIToggle>();

    public static UIToggle current;

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool m_value;

    public bool value
    {
        get { return m_value; }
        set
        {
            if (m_value == value)
            {
                return;
            }
            if (value && group != 0 && s_list.Contains(this))
            {
                foreach (UIToggle other in s_list.ToArray())
                {
                    if (other != this && other.group == group && other.m_value)
                    {
                        other.value = false;
                    }
                }
            }
            m_value = value;
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    void OnEnable()
    {
        s_list.Add(this);
    }

    void OnDisable()
    {
        s_list.Remove(this);
    }

    void OnClick()
    {
        if (enabled && (!m_value || group == 0))
        {
            value = !m_value;
        }
    }
}
