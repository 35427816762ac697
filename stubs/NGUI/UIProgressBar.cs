// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1, each change
// running onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float m_value = 1f;

    public float value
    {
        get { return m_value; }
        set
        {
            value = Mathf.Clamp01(value);
            if (value != m_value)
            {
                m_value = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class UISlider : UIProgressBar
{
}

// A scroll bar's value is the position of its thumb, and barSize the thumb's part of the bar.
public class UIScrollBar : UIProgressBar
{
    float m_size = 1f;

    public float barSize
    {
        get { return m_size; }
        set { m_size = Mathf.Clamp01(value); }
    }
}
