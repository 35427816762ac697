/*
 * Shows short pop-up notices on a tip-layer panel, each built by cloning a hidden template
 * ("normal" or "guide") and tweening it out. OnShow reads the notice type from args[0] and its
 * payload from args[1], then routes to one of the Show* helpers. Each helper goes through ShowMsg,
 * which clones the template, points the shared widget fields at the clone, sizes the background to
 * the text and queues the clone in queueList. PlayTween registers DestorySelf as the tween's
 * finish callback, so clones are destroyed oldest first, and the panel hides once the queue is
 * empty and bHide is set. List payloads are fed one entry at a time by the ShowListInfo coroutine
 * through queueMsg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UINoticeMsg : UIBase
{
    /// <summary>
    /// Panel depth is fixed at 700 in CreateComponent so notices draw above lower UI.
    /// </summary>
    UIPanel uiPanel;
    UISprite icon_bg;
    UISprite icon_light_ef;
    /// <summary>
    /// These widget fields always refer to the most recent clone; FindComponent overwrites them on
    /// every ShowMsg call.
    /// </summary>
    UIRichText label_content;

    GameObject obj_normal;
    GameObject obj_guide;

    /// <summary>
    /// Live notice clones in creation order; DestorySelf removes from the front, so it assumes
    /// tweens finish in the same order they started.
    /// </summary>
    Queue<GameObject> queueList;
    /// <summary>
    /// Pending list messages not yet shown; a non-empty queue also tells OnShow that ShowListInfo
    /// is still running, so new entries are appended instead of starting a second coroutine.
    /// </summary>
    Queue<string> queueMsg;

    NoticeMsgType type;

    /// <summary>
    /// Set once the last notice of a batch is on screen, so the panel hides only after that
    /// notice's tween ends and not between list entries.
    /// </summary>
    bool bHide = false;

    public UINoticeMsg()
    {

    }

    protected override void CreateComponent()
    {
        eViewType = EUIViewType.TipUI;
        queueList = new Queue<GameObject>();
        queueMsg = new Queue<string>();
        uiPanel = mTransform.GetComponent<UIPanel>();
        uiPanel.depth = 700;

        obj_normal = UIUtils.FindGameObectByChild(mTransform, "normal");
        obj_guide = UIUtils.FindGameObectByChild(mTransform, "guide");
    }

    /// <summary>
    /// Tears down every clone still on screen and drops pending list messages, so a later show
    /// starts with empty queues.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        while (queueList.Count > 0)
        {
            GameObject obj = queueList.Dequeue();
            Destroy(obj);
        }

        if (null != queueMsg)
        {
            queueMsg.Clear();
        }
    }

    /// <summary>
    /// args[0] must be a NoticeMsgType; args[1] is a string for FunctionMsg, LevelNotice and
    /// Reward, a List&lt;string&gt; for EmailEconomicMsg and TaskReward, an int for GuideNoticeMsg,
    /// and is not read for GuideMsg.
    /// </summary>
    protected override void OnShow(params object[] args)
    {
        //模板总是隐藏
        UIUtils.SetActive(obj_normal, false);
        UIUtils.SetActive(obj_guide, false);

        // Types outside 0..MaxCount-1 leave the templates hidden and show nothing.
        type = (NoticeMsgType)(args[0]);
        if (type >= NoticeMsgType.MaxCount || type < 0)
        {
            return;
        }

        switch (type)
        {
            case NoticeMsgType.FunctionMsg:
                {   //红色弹板 : 不断生成上移
                    string info = args[1] as string;
                    if (!string.IsNullOrEmpty(info))
                    {
                        ShowNormalData(info, obj_normal);
                    }
                }
                break;
            case NoticeMsgType.EmailEconomicMsg:
                {   //红色弹板 : 不断生成上移
                    List<string> content = args[1] as List<string>;
                    if (null != content && content.Count > 0)
                    {
                        // A batch is already being shown, so the new lines join its queue and
                        // appear after the current ones.
                        if (queueMsg.Count > 0)
                        {
                            for (int i = 0; i < content.Count; i++)
                            {
                                queueMsg.Enqueue(content[i]);
                            }
                        }
                        else
                        {
                            StartCoroutine(ShowListInfo(content, obj_normal));
                        }
                    }
                }
                break;
            case NoticeMsgType.TaskReward:
                {   //任务奖励
                    List<string> content = args[1] as List<string>;
                    if (null != content && content.Count > 0)
                    {
                        if (queueMsg.Count > 0)
                        {
                            for (int i = 0; i < content.Count; i++)
                            {
                                queueMsg.Enqueue(content[i]);
                            }
                        }
                        else
                        {
                            StartCoroutine(ShowListInfo(content, obj_normal));
                        }
                    }
                }
                break;
            case NoticeMsgType.GuideMsg:
                ShowGuideMsg();
                break;
            case NoticeMsgType.GuideNoticeMsg:
                {   //操作提示
                    // The int selects the guide tip text in ShowGuideNoticeMsg; a value matching
                    // none of its cases produces no notice.
                    int iMark = (int)(args[1]);
                    ShowGuideNoticeMsg(iMark);
                }
                break;
            case NoticeMsgType.LevelNotice:
                {   //达到等级的提示
                    string info = args[1] as string;
                    if (!string.IsNullOrEmpty(info))
                    {
                        ShowNormalData(info, obj_normal);
                    }
                }
                break;
            case NoticeMsgType.Reward:
                {   //奖励的提示
                    string info = args[1] as string;
                    if (!string.IsNullOrEmpty(info))
                    {
                        ShowRewardData(info, obj_normal);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Must run right after a clone is created, because ShowMsg and ResetDepth read the fields it
    /// sets. The background sprite depends on the current type: GuideMsg gets its own sprite, every
    /// other listed type shares one.
    /// </summary>
    protected void FindComponent(Transform tf)
    {
        label_content = UIUtils.FindComponentByChild<UIRichText>(tf, "label_content");
        icon_bg = UIUtils.FindComponentByChild<UISprite>(tf, "icon_bg");
        icon_light_ef = UIUtils.FindComponentByChild<UISprite>(tf, "icon_light_ef");

        switch (type)
        {
            case NoticeMsgType.FunctionMsg:
            case NoticeMsgType.EmailEconomicMsg:
            case NoticeMsgType.TaskReward:
            case NoticeMsgType.GuideNoticeMsg: 
            case NoticeMsgType.LevelNotice:
            case NoticeMsgType.Reward:
                {
                    UIUtils.SetSprite(icon_bg, "getinfo_icon01a", true);
                }
                break;
            case NoticeMsgType.GuideMsg:
                {
                    UIUtils.SetSprite(icon_bg, "ui-caozuowanmeidiban01", true);
                }
                break;
        }
    }

    /// <summary>
    ///  显示提示信息， @_prefab 提示信息需要显示在那些预制体上
    /// 预制体内容有差异性
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="prefab"></param>
    GameObject ShowMsg(string msg, string iconW, GameObject prefab, int depth = 0)
    {
        // The clone becomes a child of this panel and is activated, since the template itself
        // stays hidden.
        GameObject msgGo = NGUITools.AddChild(gameObject, prefab);
        UIUtils.SetActive(msgGo, true);
        queueList.Enqueue(msgGo);

        FindComponent(msgGo.transform);

        ResetDepth(depth);

        // iconW is prepended directly to the message text, e.g. "#getinfo_icon01b#" + msg; an
        // empty prefix leaves the text unchanged.
        UIUtils.SetText(label_content, iconW + msg);

        //防止由于多语言内容设定导致 背景无法同 文字 同步变化
        if (null != icon_bg)
        {
            // Width follows the rendered text end plus 20 pixels, e.g. lastXX 180.4 gives width
            // 200, so translated text of any length keeps a fitting background.
            icon_bg.width = (int)label_content.lastXX + 20;
        }

        if (null!=icon_light_ef)
        {
            icon_light_ef.width = (int)label_content.lastXX + 20;
        }
        
        return msgGo;
    }

    void ShowNormalData(string msg, GameObject prefab)
    {
        GameObject obj = ShowMsg(msg, "#getinfo_icon01b#", prefab);
        bHide = true;
        PlayTween(obj);
    }

    void ShowRewardData(string msg, GameObject prefab)
    {
        GameObject obj = ShowMsg(msg, "#getinfo_icon01c#", prefab);
        bHide = true;
        PlayTween(obj);
    }

    /// <summary>
    /// Shows list messages one by one: each stays 0.8 seconds, then starts its tween, then 0.8 more
    /// seconds pass before the next, so a new notice appears every 1.6 seconds. depth starts at 1
    /// and increases per message so later notices draw over earlier ones.
    /// </summary>
    IEnumerator ShowListInfo(List<string> list, GameObject prefab)
    {
        GameObject msgItem = null;
        string msg = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            queueMsg.Enqueue(list[i]);
        }

        int depth = 0;
        while (queueMsg.Count > 0)
        {
            msg = queueMsg.Dequeue();
            msgItem = ShowMsg(msg, "#getinfo_icon01c#", prefab, ++depth);
            UIUtils.SetActive(msgItem, true);

            // Only the final message sets bHide; earlier tweens finishing empty queueList without
            // closing the panel.
            if (queueMsg.Count == 0)
            {
                bHide = true;
            }

            yield return new WaitForSeconds(0.8f);
            PlayTween(msgItem);
            yield return new WaitForSeconds(0.8f);
        }
    }

    void ShowGuideMsg()
    {
        GameObject obj = ShowMsg(Language.ValueForKey("Dialog_notice_doWell"), string.Empty, obj_guide);
        // The guide notice is placed 80 units above the panel origin.
        obj.transform.localPosition = new Vector3(0, 80, 0);
        bHide = true;
        PlayTween(obj);
    }

    void ShowGuideNoticeMsg(int iMark)
    {
        GameObject obj = null;
        switch (iMark)
        {
            case (int)EClientData.TipsMark_Rotation:
                obj = ShowMsg(Language.ValueForKey("NoticeMsg_tip_Rotation"), string.Empty, obj_normal);
                break;
            case (int)EClientData.TipsMark_DanQiShiFang:
                obj = ShowMsg(Language.ValueForKey("NoticeMsg_tip_DanQiShiFang"), string.Empty, obj_normal);
                break;
            case (int)EClientData.TipsMark_Drifing:
                obj = ShowMsg(Language.ValueForKey("NoticeMsg_tip_Drifing"), string.Empty, obj_normal);
                break;
        }
        // PlayTween returns at once on a null object, which is the case when iMark matched no tip.
        bHide = true;
        PlayTween(obj);
    }

    /// <summary>
    /// Multiplies each widget's template depth by i and puts the label 2 above the background, e.g.
    /// template depth 5 with i = 3 gives background 15 and label 17. With the default i of 0 all
    /// three depths become 0.
    /// </summary>
    void ResetDepth(int i)
    {
        if (null != icon_bg)
        {
            UIUtils.SetDepth(icon_bg, icon_bg.depth * i);
        }

        if (null != label_content && null != icon_bg)
        {
            label_content.SetDepth(icon_bg.depth * i + 2);
        }
        if (null != icon_light_ef)
        {
            UIUtils.SetDepth(icon_light_ef, icon_light_ef.depth * i);
        }
    }

    /// <summary>
    /// Finish callback of every notice tween: destroys the oldest clone, and when none remain and a
    /// batch has finished, clears bHide and hides the panel.
    /// </summary>
    void DestorySelf()
    {
        if (queueList.Count <= 0)
        {
            return;
        }

        GameObject obj = queueList.Dequeue();
        Destroy(obj);

        if (queueList.Count <= 0 && bHide)
        {
            bHide = false;
            Hide();
        }
    }

    /// <summary>
    /// 播放 透明度 和位置改变
    /// </summary>
    /// <param name="go"></param>
    void PlayTween(GameObject go)
    {
        if (null == go)
        {
            return;
        }

        // The finish callback is added each time a clone's tween is started, so every finished
        // tween destroys exactly one queued clone.
        UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(go);
        tween.AddFinish(DestorySelf);
        tween.Play(5, true);
    }
}
