/*
 * Shows one row of up to five sign-in reward icons, item_0 to item_4. Show asks SignInModel for
 * entry index * 5 + n for slot n, so index 2 covers entries 10 to 14. A missing first entry hides
 * the whole row and stops, while a missing later entry hides only its slot. OnUpdate is forwarded
 * to every icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActivitySignInItemPack : ComponentBase
{
    List<UISignInEquipIcon> listIcon;

    TableSignIn _signIn;
    SignInModel _signInModel;
    System.Action _action;


    public UIActivitySignInItemPack(Transform tranf)
        : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        foreach (var item in listIcon)
        {
            item.ClearDataComponent();
        }
        listIcon.Clear();

        _signIn = null;
        _signInModel = null;
        _action = null;
    }

    protected override void OnInit()
    {
        listIcon = new List<UISignInEquipIcon>();
        for (int i = 0; i < 5; i++)
        {
            UISignInEquipIcon itemUI = new UISignInEquipIcon(UIUtils.FindComponentByChild<Transform>(transform, "item_" + i));
            listIcon.Add(itemUI);
        }

        _signInModel = ModelManager.GetModel<SignInModel>();
    }

    public void Show(int index, System.Action action)
    {
        _action = action;
        TableSignIn tableSignIn = null;
        // i is listIcon.Count, so the row's entry numbers step by the icon count.
        for (int i = listIcon.Count, n = 0; n < i; n++)
        {
            tableSignIn = _signInModel.GetSignInItem(1, index * i + n);
            if (tableSignIn == null)
            {
                UIUtils.SetActive(listIcon[n].gameObject, false);
                // The whole row is hidden only when its first entry is missing; a gap further
                // along leaves the row visible.
                if (n == 0) 
                {
                    UIUtils.SetActive(gameObject, false);
                    break;
                }
                else
                {
                    UIUtils.SetActive(gameObject, true);
                }
            }
            else
            {
                UIUtils.SetActive(listIcon[n].gameObject, true);
                listIcon[n].Show(tableSignIn, _action);
            }
            
        }
    }

    public void OnUpdate()
    {
        foreach (var item in listIcon)
        {
            item.OnUpdate();
        }
    }
}
