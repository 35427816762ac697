/*
 * Card for one PVP entrance row. Show fills the texts, loads the picture "Picture/quick/" plus the
 * row's path and applies the lock look. A click checks the entry rule and the function-open rule,
 * then acts on the row's model value: 1, 4 and 5 start a learn battle through CheckContainer, 3
 * opens the room list, and other values do nothing. CheckContainer runs the action at once when
 * CheckContainerFull returns true; otherwise a confirm dialog runs it.
 */
using UnityEngine;

public class UIQuickItemPack : ComponentBase
{
    UILabel label_state;
    UILabel label_name;
    UILabel label_descr;

    LoadTextureUI loadUI;
    UISprite icon_bg;
    UISprite icon_lock;
    UILabel label_lock;

    Table_PvpEntrance pvpEntrance;
    ContainerModel containerModel;

    public UIQuickItemPack(Transform tranf) : base(tranf)
    {

    }

    #region IComponentInit implementation

    protected override void OnInit()
    {
        containerModel = ModelManager.GetModel<ContainerModel>(); 

        label_state = UIUtils.FindComponentByChild<UILabel>(transform, "label_state");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        label_descr = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        loadUI = new LoadTextureUI(transform);

        icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
        icon_lock = UIUtils.FindComponentByChild<UISprite>(transform, "icon_lock");
        label_lock = UIUtils.FindComponentByChild<UILabel>(transform, "icon_lock/icon_tip/Label");

        UIEventListener.Get(gameObject).onClick = OnClick;
    }

    #endregion

    public void Show(Table_PvpEntrance tableData)
    {
        pvpEntrance = tableData;
        UIUtils.SetText(label_state, pvpEntrance.stateText);
        UIUtils.SetText(label_name, pvpEntrance.name);
        UIUtils.SetText(label_descr, 22, pvpEntrance.titleText);
        loadUI.Show("Picture/quick/" + pvpEntrance.imgPath, true);
        CheckLock();
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // Clicks before Show has set a row are ignored.
        if (pvpEntrance == null)
            return;

        if (!TableInit.pvpEntrance.isEnter(pvpEntrance))
        {
            UIPublicManager.OpenDialogWarnText("WarnText_PVP_UnLock");
            return;
        }

        if (!GlobalUI.CheckIsFuncOpen(pvpEntrance.funcType))
            return;

        switch (pvpEntrance.model)
        {
            case 1:
                {
                    // Each case builds a closure that starts battle scene data with 0 and its own
                    // match type. The closure runs only after the container check.
                    System.Action action =
                        () =>
                    {
                        Singleton<SceneManager>.Instance.InitBattleSceneData(0, EGameMatchType.LearnPVP);
                    };
                    CheckContainer(action);
                }
                break;
            case 3:
                Singleton<GUIManager>.Instance.ShowPanel<UIRoomListPanel>();
                break;
            case 4:
                {
                    System.Action action =
                        () =>
                    {
                        Singleton<SceneManager>.Instance.InitBattleSceneData(0, EGameMatchType.LearnEPVP);
                    };
                    CheckContainer(action);
                }
                break;
            case 5:
                {
                    System.Action action = 
                        () => 
                    {
                        Singleton<SceneManager>.Instance.InitBattleSceneData(0, EGameMatchType.LearnTPVP);
                    };
                    CheckContainer(action);
                }
                break;
        }
    }

    void CheckContainer(System.Action action)
    {
        if (containerModel.CheckContainerFull())
        {
            action();
        }
        else
        {
            UIPublicManager.OpenDialogOKAndCancel(
                () => {
                // Confirming clears the model's bRemindContainerFull flag before starting the
                // battle. Cancel has no callback.
                containerModel.bRemindContainerFull = false;
                action();
            },
                null,
                EDialog2.Normal_withBtnInfo,
                Language.ValueForKey("Dialog_normalOk_containerFullTitle"),
                Language.ValueForKey("Dialog_normalOk_containerFull"),
                Language.ValueForKey("PvpEntrance_noTip"));
        }
    }

    void CheckLock()
    {
        // When the entry rule fails, the lock icon, background, state label and alpha keep their
        // previous settings.
        if (!TableInit.pvpEntrance.isEnter(pvpEntrance))
            return;

        // Open entrances show the background and state label at full alpha. Closed ones show the
        // lock with the function's name and drop the picture to 0.5 alpha.
        if (GlobalUI.CheckIsFuncOpen(pvpEntrance.funcType, false))
        {
            UIUtils.SetActive(icon_lock, false);
            UIUtils.SetActive(icon_bg, true);
            UIUtils.SetActive(label_state, true);
            loadUI.SetAlpha(1.0f);
           
        }
        else 
        {
            // The FuncOpen table is indexed by funcType cast to int, and its name field is a
            // language key.
            label_lock.text = Language.ValueForKey(TableInit.FuncOpen[(int)pvpEntrance.funcType]._sFuncName);
            UIUtils.SetActive(icon_lock, true);
            UIUtils.SetActive(icon_bg, false);
            UIUtils.SetActive(label_state, false);
            loadUI.SetAlpha(0.5f);
        }

        
    }

}
