/*
 * Shows one line of guide text: Show looks up the dialog rows for iTextId, uses only the first,
 * starts its sound and writes its localized text wrapped in an NGUI colour tag; Clear hides the
 * object and stops that sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Guide_SimpleText : ComponentBase
{
    private UILabel label_text;
    private Table_Dialog _preDialog;
    public Guide_SimpleText(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_text = null;
    }

    protected override void OnInit()
    {
        label_text = UIUtils.FindComponentByChild<UILabel>(transform, "text/label_text");
    }

    public void Show(Table_Guide guide)
    {
        // A null step is logged and nothing is shown.
        if (guide == null)
        {
            CAppLogPrint.ErrorFormat("引导的信息为空");
            return;
        }

        List<Table_Dialog> listDialog = TableInit.Dialog.GetListDialog(guide.iTextId);
        // With no dialog rows it sets GuideStatic._eGuideError and leaves the label unchanged.
        if (listDialog == null || listDialog.Count < 1)
        {
            GuideStatic._eGuideError = EGuideError.GuideText;
            return;
        }

        // Kept so Clear can stop the sound it started.
        _preDialog = listDialog[0];
        TableInit.Dialog.PlayDialogSound(_preDialog, true);
        UIUtils.SetText(label_text, string.Format("[bed4de]{0}[-]", Language.ValueForKey(listDialog[0].sDialogId)));
    }

    /// <summary>
    /// Clear nulls label_text, and only OnInit looks it up again.
    /// </summary>
    public void Clear()
    {
        UIUtils.SetActive(gameObject, false);
        label_text = null;
        if (_preDialog != null)
            TableInit.Dialog.PlayDialogSound(_preDialog, false);
        _preDialog = null;
    }
}
