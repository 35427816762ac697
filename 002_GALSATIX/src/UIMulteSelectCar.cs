/*
 * Pop-up for picking several cars that must together reach a pref target. OnShow reads five
 * positional arguments and hands the item template and count cap to a UIMulSelectCarGrid. The grid
 * keeps the picked cars in listPrevCar and their summed pref in allPref. Refresh reads those two
 * values to update the labels and enable the OK button. OnOK_Click checks the same two limits.
 * OnHide passes whatever cars are picked at that moment to the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMulteSelectCar : UIPopBase
{
    private GameObject obj_prefab;
    private UIButton btn_start;
    private UIRichText label_title;
    private UIMulSelectCarGrid centerPack;
    private UILabel label_Pref;
    private UILabel label_Pref2;

    private bool bCanEnter = false;

    private Dictionary<int, int> dicLimit = null;
    private Action<List<CarItem>> actionOK;

    private int maxCount;
    private int targetPref;
    private int pefectPref;


    public UIMulteSelectCar()
        : base()
    {
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        centerPack.ClearDataComponent();
        centerPack = null;
        obj_prefab=null;
        btn_start = null;
        label_title = null;
        label_Pref = null;
        label_Pref2 = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        // The template item is hidden once found and is only passed to the grid in OnShow.
        obj_prefab = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/content/item00");
        btn_start = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/content/Btn_OK");
        label_title = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/label_title");

        label_Pref = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_pref");
        label_Pref2 = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_pref2");

        centerPack = new UIMulSelectCarGrid(UIUtils.FindComponentByChild<UnityEngine.Transform>(mTransform, "adapter/frame"));

        UIUtils.SetActive(obj_prefab, false);
    }

   protected override void OnShow(params object[] args)
   {
       // The arguments must arrive in this order: limit dictionary, result callback, max count,
       // target pref, perfect pref. Indexes 2 to 4 are unboxed with casts, so a missing or non-int
       // value throws here.
       dicLimit = args[0] as Dictionary<int, int>;
       actionOK =args[1] as Action<List<CarItem>>;
       maxCount = (int)args[2];
       targetPref =(int) args[3];
       pefectPref = (int)args[4];
       // The title always starts at zero picked out of maxCount; Refresh rewrites it as the
       // selection changes.
       UIUtils.SetText(label_title, "multeSwitchCar_tip_title", 0,maxCount);

       UIUtils.SetText(label_Pref, "multeCarPref", centerPack.allPref, targetPref);
       UIUtils.SetText(label_Pref2, "multeCarPefectPref", pefectPref);
       centerPack.Show(obj_prefab,maxCount);
   }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        GuideStatic.checkOpenGuide();
    }

    protected override void OnHide()
    {
        base.OnHide();
        Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_changeCar);
        
        centerPack.Hide();

        // With no list there is nothing to report, so the callback is skipped entirely.
        if (centerPack.listPrevCar == null)
        {
            return;
        }
        // The callback receives the cars in listPrevCar order. If the list was emptied before
        // hiding, the callback gets an empty list.
        List<CarItem> list = new List<CarItem>();
        foreach (UILevelSelectCarItem carView in centerPack.listPrevCar )
        {
            list.Add(carView.carItem);
        }
        if (actionOK != null)
        {
            actionOK.Invoke(list);
        }
     
    }
    protected override void OnEmpty_Click()
    {
        centerPack.listPrevCar.Clear();
        base.OnEmpty_Click();
    }

    protected override void OnOK_Click()
    {
        // Pref is checked before count. For example, allPref 80 against a target of 100 gives the
        // pref warning even when too few cars are picked.
        if (centerPack.allPref < targetPref)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_Pref_MulteCar");
        }
        else if (centerPack.listPrevCar.Count < maxCount)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_Pref_MulteCount");
        }
        else
        {
            base.OnOK_Click();
        }
    }

    public  void Refresh()
    {
        if (centerPack.listPrevCar == null)
        {
            return;
        }
        int pickedCount = centerPack.listPrevCar.Count;
        // The text key switches once the target is reached. For example, 100 of 100 uses
        // "multeCarPref2", while 99 still uses "multeCarPref".
        if (centerPack.allPref >= targetPref)
        {
            UIUtils.SetText(label_Pref, "multeCarPref2", centerPack.allPref, targetPref);
        }
        else
        {
            UIUtils.SetText(label_Pref, "multeCarPref", centerPack.allPref, targetPref);
        }
        if (pickedCount >= maxCount)
        {
            UIUtils.SetText(label_title, "multeSwitchCar_tip_title2", pickedCount, maxCount);
        }
        else
        {
            UIUtils.SetText(label_title, "multeSwitchCar_tip_title", pickedCount, maxCount);
        }
        // This mirrors the OnOK_Click checks. For example, 3 of 3 picked with allPref 120 against
        // 100 enables the button, but 2 of 3 leaves it disabled whatever the pref.
        if (centerPack.allPref < targetPref || pickedCount < maxCount)
        {
            btn_start.isEnabled = false;
        }
        else
        {
            btn_start.isEnabled = true;
        }
    }


}
