/*
 * Shows in-race warning panels: a message strip that can carry a countdown, an elimination timer
 * in two variants (elim_other and elim_my), and an elimination warning that hides itself after a
 * delay. GameWarnInfo bundles one panel's root object and its three labels, found by child name.
 * UIEndGameTimer keeps five of these panels and hides all of them in OnInit and again in
 * CloseTimer. The warnType field gates the message strip so lower-priority calls are ignored until
 * CloseTimer resets it to None. The latestTime field is written by the countdown and elimination
 * methods and reset by Hide, and it decides when the countdown tick sound is posted.
 */
using UnityEngine;

public enum WarnType
{
    None,
    Normal,
    Terrible,
    // A later kind has priority over an earlier one (OpenTimerNotTimer).
    WrongWay1,
    WrongWay2,
    OverTime,
    PVPEnd
}

/// <summary>
/// A value type, so UIEndGameTimer calls Find and Clear directly on its fields, and the results are
/// written into those fields in place.
/// </summary>
public struct GameWarnInfo
{
    public GameObject gameObject;
    public UILabel label_warnText;
    public UILabel label_Timer;
    public UILabel label_count;
    /// <summary>
    /// Local position of the warn label, recorded by Find. onWarnTextChange always recomputes from
    /// this base rather than from the current position, so repeated text changes do not make the
    /// label drift.
    /// </summary>
    private Vector3 warnTextPos;

    public void Find(Transform tranf, bool bChangeWarnLabelPos=false)
    {
        if (tranf == null)
        {
            return;
        }
        gameObject = tranf.gameObject;
        label_warnText = UIUtils.FindComponentByChild<UILabel>(tranf, "label_warnText");
        label_Timer = UIUtils.FindComponentByChild<UILabel>(tranf, "label_Timer");
        label_count = UIUtils.FindComponentByChild<UILabel>(tranf, "label_count");
        // Only panels found with bChangeWarnLabelPos are re-positioned on text change. warnTextPos
        // must be stored before the handler is attached, because a delegate to a struct method
        // binds a boxed copy of the struct taken at assignment; later Clear calls on the field do
        // not reach that copy.
        if (label_warnText != null && bChangeWarnLabelPos)
        {
            warnTextPos = label_warnText.transform.localPosition;
            label_warnText.onChange = onWarnTextChange;
        }
    }

    void onWarnTextChange()
    {
        if (label_warnText == null)
        {
            return;
        }
        // The label is shifted left by half of how far its printed width exceeds twice the base
        // offset, scaled, then moved 15 units right. Example: base x -100, width 300, scale 1
        // gives (300 - 200) / 2 = 50, so x = -100 - 50 + 15 = -135.
        float xPos = warnTextPos.x - (label_warnText.printedSize.x - Mathf.Abs(warnTextPos.x) * 2) / 2 * label_warnText.transform.localScale.x + 15;
        UIUtils.SetLocalPosition(label_warnText.transform, new Vector3(xPos, warnTextPos.y, warnTextPos.z));
    }

    public void Clear()
    {
        gameObject = null;
        label_warnText = null;
        label_Timer = null;
        label_count = null;
    }
}

public class UIEndGameTimer : ComponentBase
{
    private GameWarnInfo warnText_0;
    private GameWarnInfo warnText_1;
    private GameWarnInfo elim_other;
    private GameWarnInfo elim_my;
    private GameWarnInfo elim_warn;
    private vp_Timer.Handle handle = null;
    private Color oldColor;
    private WarnType warnType;

    private int iOpenTimerElim_Other_Times = 0;

    public UIEndGameTimer(Transform tranf):base(tranf)
    {

    }
    protected override void OnInit()
    {
        warnText_0 = new GameWarnInfo();
        warnText_1 = new GameWarnInfo();
        elim_other = new GameWarnInfo();
        elim_my = new GameWarnInfo();
        elim_warn = new GameWarnInfo();

        warnText_0.Find(UIUtils.FindComponentByChild<Transform>(transform, "warn_0"), true);
        warnText_1.Find(UIUtils.FindComponentByChild<Transform>(transform, "warn_1"));
        elim_other.Find(UIUtils.FindComponentByChild<Transform>(transform, "elim_other"));
        elim_my.Find(UIUtils.FindComponentByChild<Transform>(transform, "elim_my"));
        elim_warn.Find(UIUtils.FindComponentByChild<Transform>(transform, "warn_2"), true);

        // The label's initial colour is kept so the message-only overload can restore it after the
        // timed overload has recoloured the label.
        if (warnText_0.label_warnText != null)
        {
            oldColor = warnText_0.label_warnText.color;
        }
        else
        {
            oldColor = Color.black;
        }
        warnType = WarnType.None;
        UIUtils.SetActive(warnText_0.gameObject, false);
        UIUtils.SetActive(warnText_1.gameObject, false);
        UIUtils.SetActive(elim_other.gameObject, false);
        UIUtils.SetActive(elim_my.gameObject, false);
        UIUtils.SetActive(elim_warn.gameObject, false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        warnText_0.Clear();
        warnText_1.Clear();
        elim_my.Clear();
        elim_warn.Clear();
        elim_other.Clear();
    }

    public override void Hide()
    {
        base.Hide();
        // Going back to -1 means the first countdown value shown after reopening posts no tick
        // sound.
        latestTime = -1;
    }

    ///<summary>
    /// 无倒计时的信息提示
    ///</summary>
    public void OpenTimerNotTimer(WarnType eType, string message)
    {
        // An equal priority is accepted, so a caller of the same kind can keep updating the text.
        if (eType < warnType)
        {
            return;
        }
        warnType = eType;
        UIUtils.SetActive(warnText_0.gameObject, true);
        // Only warnText_0 is touched here; its colour goes back to the one captured in OnInit.
        UIUtils.SetColor(warnText_0.label_warnText, oldColor);
        UIUtils.SetText(warnText_0.label_warnText, message);
    }

    ///<summary>
    /// 展示有倒计时的信息
    ///</summary>
    private int latestTime = -1;
    public void OpenTimerNotTimer(WarnType eType, int time, string message, Color color)
    {
        if (eType < warnType)
        {
            return;
        }

        warnType = eType;
        UIUtils.SetActive(warnText_0.gameObject, true);
        UIUtils.SetActive(warnText_1.gameObject, true);
        UIUtils.SetColor(warnText_0.label_warnText, color);
        UIUtils.SetText(warnText_0.label_warnText, message);
        // Negative times are shown as 0.
        UIUtils.SetText(warnText_1.label_Timer, time < 0 ? 0 : time);

        // A tick sound is posted only when a previous value exists and the value has changed. For
        // example, 5 then 4 posts the sound for 4; a second 4 posts nothing; the first call after
        // Hide posts nothing.
        if(latestTime != -1 && latestTime != time)
        {
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("倒计时"+time, 38, true));
        }

        latestTime = time;
    }

    public void CloseTimer()
    {
        // Cancels the pending delayed hide from OpenTimerElim_Warn, so it cannot fire after the
        // panels have been closed.
        if (handle != null)
        {
            handle.Cancel();
            handle = null;
        }
        warnType = WarnType.None;
        UIUtils.SetActive(warnText_0.gameObject, false);
        UIUtils.SetActive(warnText_1.gameObject, false);
        UIUtils.SetActive(elim_other.gameObject, false);
        UIUtils.SetActive(elim_my.gameObject, false);
        UIUtils.SetActive(elim_warn.gameObject, false);
    }

    ///<summary>
    /// 淘汰赛计时器 
    ///</summary>
    public void OpenTimerElim_Other(int time, int rank)
    {
        UIUtils.SetActive(elim_other.gameObject, true);
        UIUtils.SetActive(elim_my.gameObject, false);
        UIUtils.SetText(elim_other.label_warnText, "Fight_tip_WeedOut");
        UIUtils.SetText(elim_other.label_Timer, time < 0 ? 0 : time);
        UIUtils.SetText(elim_other.label_count, rank);

        // The counter grows on every call, so the rank label is placed only on the first two calls
        // (counter values 0 and 1) and keeps that position afterwards.
        if (iOpenTimerElim_Other_Times++ < 2)
        {

            // The rank label is placed at the first double space in the rendered text; if the text
            // has none, the label is left where it is.
            var index = elim_other.label_warnText.processedText.IndexOf("  ");
            if (index > -1)
            {
                int charNum = elim_other.label_warnText.processedText.Length;
                var aPoints = elim_other.label_warnText.worldCorners;

                // Example: a double space at index 20 in 40 characters gives (20 - 7.5) / 27 ≈
                // 0.46. Values above 1 are capped here.
                float ratio = (index - 7.5f) / (charNum - 13);
                if (ratio > 1)
                {
                    ratio = 1;
                }

                // Mathf.Lerp clamps its factor to the 0..1 range, so a negative ratio places the
                // label at the first world corner.
                elim_other.label_count.transform.position = new Vector3(Mathf.Lerp(aPoints[0].x, aPoints[3].x, ratio),
                        Mathf.Lerp(aPoints[0].y, aPoints[3].y, ratio), aPoints[0].z);

                // After placement in world space, the label is raised 15 local units.
                var tf =  elim_other.label_count.transform.localPosition;
                tf.y += 15;
                UIUtils.SetLocalPosition(elim_other.label_count.transform, tf);
            }
        }


        latestTime = time;
    }

    ///<summary>
    /// 展示我的排名
    ///</summary>
    public void OpenTimerElim_My(int time, int rank)
    {
        UIUtils.SetActive(elim_other.gameObject, false);
        UIUtils.SetActive(elim_my.gameObject, true);
        UIUtils.SetText(elim_my.label_warnText, "Fight_tip_My");
        UIUtils.SetText(elim_my.label_Timer, time < 0 ? 0 : time);
        UIUtils.SetText(elim_my.label_count, rank);

        latestTime = time;
    }

    ///<summary>
    /// 淘汰赛警告提示
    ///</summary>
    public void OpenTimerElim_Warn(string message)
    {
        UIUtils.SetActive(elim_warn.gameObject, true);
        UIUtils.SetText(elim_warn.label_warnText, message);
        // Each call replaces the stored handle, so CloseTimer can cancel only the most recent
        // delayed hide.
        handle = new vp_Timer.Handle();
        vp_Timer.In(3, () =>
        {
            UIUtils.SetActive(elim_warn.gameObject, false);
        }, handle);
    }

    public void CloseTimerElim()
    {
        UIUtils.SetActive(elim_other.gameObject, false);
        UIUtils.SetActive(elim_my.gameObject, false);
    }
}
