/*
 * Download progress dialog. OnShow hides both buttons and blanks the progress text, slider and
 * description. The caller then pushes each update through SetDownloadProgress.
 */
using UnityEngine;

public class UIDialog_Download: DialogBase
{
    UILabel label_progress;
    UISlider slider;
    UILabel label_des;
    GameObject btn_cancel;
    GameObject btn_ok;
 
    public UIDialog_Download(Transform tranf):base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();

        label_progress = UIUtils.FindComponentByChild<UILabel>(transform, "label_progress");
        slider = UIUtils.FindComponentByChild<UISlider>(transform, "Slider");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        btn_cancel = UIUtils.FindGameObectByChild(transform, "Btn_Cancel");
        btn_ok = UIUtils.FindGameObectByChild(transform, "Btn_OK");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // Both buttons start hidden, and nothing in this class shows them again.
        UIUtils.SetActive(btn_cancel, false);
        UIUtils.SetActive(btn_ok, false);
        UIUtils.SetText(label_progress, string.Empty);
        UIUtils.SetValue(slider, 0);
        UIUtils.SetText(label_des, string.Empty);
    }


    /// <summary>
    /// loadProgress goes straight to the slider value, loadFilesDesc to the progress label, and p
    /// to the description label.
    /// </summary>
    public void SetDownloadProgress(float loadProgress,string loadFilesDesc,string p)
    {
        UIUtils.SetValue(slider, loadProgress);
        UIUtils.SetText(label_progress, loadFilesDesc);
        UIUtils.SetText(label_des, p);
    }


}
