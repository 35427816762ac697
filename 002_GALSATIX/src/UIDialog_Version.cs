/*
 * New-version dialog. With more than four arguments, OnShow sets the title, shifts the version
 * label to half the title's lastXX plus 5, shows ConfigData.NewVersion, and puts argument 4 in the
 * content. Btn_OK calls GUIManager.OnHideNotShow with false.
 */
using UnityEngine;

public class UIDialog_Version:DialogBase
{
    UIRichText label_title;
    UILabel label_version;
    UILabel label_content;

    public UIDialog_Version(Transform tranf):base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_title = null;
        label_version = null;
        label_content = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        label_title = UIUtils.FindComponentByChild<UIRichText>(transform, "label_title");
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        label_version = UIUtils.FindComponentByChild<UILabel>(transform, "label_version");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        if (args.Length>4)
        {
            UIUtils.SetText(label_title, "NewVersion_title");
            if (label_title != null && label_version != null)
            {
                // The position depends on the title text just set, so the title must be set first.
                // The y and z values are kept.
                label_version.transform.localPosition = new Vector3(label_title.lastXX / 2 + 5, label_version.transform.localPosition.y, label_version.transform.localPosition.z);
            }
            UIUtils.SetText(label_version, "NewVersion_version",ConfigData.NewVersion);
            UIUtils.SetText(label_content, args[4].ToString());
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "Btn_OK":
               Singleton<GUIManager>.Instance.OnHideNotShow(false);
                break;
        }
    }
}
