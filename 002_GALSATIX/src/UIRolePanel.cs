/*
 * Fills a popup with text from a string map passed as args[0]. The keys "title" and "noticeTitle"
 * set the two scroll titles, and "context" sets the body. With a missing key, the dictionary
 * indexer throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRolePanel : UIPopBase
{
    private UIScrollText text_title;
    private UIScrollText text_titleUp;
    private UILabel label_content;

    protected override void CreateComponent ()
	{
        base.CreateComponent();
        // The window's collider mode is set to WithBg.
        this.eColliderMode = UIWindowColliderMode.WithBg;
        text_titleUp = UIUtils.FindComponentByChild<UIScrollText>(this.mTransform,"adapter/frame/top/text_title");
        text_title = UIUtils.FindComponentByChild<UIScrollText>(this.mTransform, "adapter/frame/content/text_title");
        label_content = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/right/scroll_view/label_content");      
    }

    protected override void OnShow(params object[] args)
    {
        Dictionary<string , string> data = args[0] as Dictionary<string, string>;

        UIUtils.SetText(text_title, data["title"]);

        UIUtils.SetText(text_titleUp, data["noticeTitle"]);
        // '$' in the body text marks a line break and is replaced with a newline before display.
        UIUtils.SetText(label_content, data["context"].Replace('$','\n'));
    }
}
