/*
 * Upgrade dialog. The nested array at argument index 5 gives two content values, a gold cost and a
 * diamond cost. Gold always shows with its currency icon and color. The diamond line is blank when
 * the cost is zero or less; otherwise it is formatted with MoneyFormat and the diamond icon.
 */
using UnityEngine;


public class UIDialog_Strengthen : DialogBase
{
    UILabel label_content;
    UIRichText label_gold;
    UIRichText label_diamond;

    public UIDialog_Strengthen(Transform tranf)
        : base(tranf)
    {
    }

    /// <summary>
    /// Clears the cached labels along with the base cleanup.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_content = null;
        label_gold = null;
        label_diamond = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        // label_gold reads the child named label_diamond, and label_diamond reads the child named
        // label_count. The field names follow what each label shows, not the child names.
        label_gold = UIUtils.FindComponentByChild<UIRichText>(transform, "label_diamond");
        label_diamond = UIUtils.FindComponentByChild<UIRichText>(transform, "label_count");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        UIUtils.SetText(label_content, "dialog2_strengthen_content", GetArgs(5, 0),GetArgs(5,1));
        UIUtils.SetText(label_gold, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, GetArgs(5, 2), true));

        // The slot must hold a boxed int for this unboxing cast.
        int diamond =(int)GetArgs(5, 3);
        if (diamond <= 0)
        {
            UIUtils.SetText(label_diamond,string.Empty);
        }
        else
        {
            UIUtils.SetText(label_diamond, GlobalUI.MoneyIconAndColor( EEconomic_Type.EconomicType_Diamond, Utils.MoneyFormat(diamond), true));
        }
    }

}
