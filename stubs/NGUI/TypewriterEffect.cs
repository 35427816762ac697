// Stand-in for NGUI's TypewriterEffect: types its label's text a few characters a frame
// (charsPerSecond), markup at once, then runs the calls added for the end of the typing.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    static readonly Regex s_markup = new Regex(@"\G\[[^\[\]]*\]");

    public int charsPerSecond = 20;
    readonly List<Action> m_finishCalls = new List<Action>();
    UILabel m_label;
    string m_fullText;
    int m_offset;
    float m_progress;
    bool m_active;

    // A call run once when the text has been typed.
    public void AddFinishCall(Action call)
    {
        m_finishCalls.Add(call);
    }

    // Starts typing the label's text from the first character, or shows it all at once when
    // finished is true.
    public void ResetToBeginning(bool finished)
    {
        m_label = GetComponent<UILabel>();
        if (m_label == null)
        {
            return;
        }
        m_fullText = m_label.text;
        m_offset = 0;
        m_progress = 0f;
        m_active = true;
        if (finished)
        {
            Type(m_fullText.Length);
        }
        else
        {
            m_label.text = "";
        }
    }

    void Update()
    {
        if (m_active)
        {
            m_progress += Time.deltaTime * charsPerSecond;
            int count = Mathf.FloorToInt(m_progress);
            m_progress -= count;
            Type(count);
        }
    }

    void Type(int count)
    {
        while (m_offset < m_fullText.Length && count > 0)
        {
            Match m = s_markup.Match(m_fullText, m_offset);
            if (m.Success)
            {
                m_offset += m.Length;
                continue;
            }
            ++m_offset;
            --count;
        }
        m_label.text = m_fullText.Substring(0, m_offset);
        if (m_offset >= m_fullText.Length)
        {
            m_active = false;
            Action[] calls = m_finishCalls.ToArray();
            m_finishCalls.Clear();
            foreach (Action call in calls)
            {
                call();
            }
        }
    }
}
