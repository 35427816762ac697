/*
 * Shows the entry screen for ranked play. Each show loads the season's background and logo
 * textures and attaches a UI effect, and OnDisable destroys that effect. Btn_Rule opens the rule
 * panel with rule entry 6; Btn_Start removes this panel and then shows UIRankedGamePanel.
 */
using UnityEngine;

/// <summary>
/// 开启进阶赛界面
/// </summary>
public class UIRankedGameFirst : UIPanelBase
{
    LoadTextureUI loadBG;
    LoadTextureUI loadLogo;

    InGamingControl inControl;
    RankedGameModel rankedModel;

    GameObject obj_lg_ef;

    public UIRankedGameFirst()
    {
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        // Each texture loader is cleared through its own ClearDataComponent before its reference
        // is dropped.
        if (loadBG != null) { loadBG.ClearDataComponent(); loadBG = null; }
        if (loadLogo != null) { loadLogo.ClearDataComponent(); loadLogo = null; }
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        inControl = ControlManager.GetControl<InGamingControl>();
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        loadBG = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "background"));
        loadLogo = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "frame/right/logo"));

        _topPack.SetModeName("InterfaceName_RankedGame");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // The paths come from the current season, so they are loaded again on every show.
        loadBG.Show(rankedModel.rankedGame.rankedSeason.backgroundPath);
        loadLogo.Show(rankedModel.rankedGame.rankedSeason.logoPath);

        LoadBgEff();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_Rule": Singleton<GUIManager>.Instance.ShowPanel<UIRolePanel>(TableInit.Rule[6].dicRule); break;
            case "Btn_Start":
                Singleton<GUIManager>.Instance.RemovePanel<UIRankedGameFirst>();
                Singleton<GUIManager>.Instance.ShowPanel<UIRankedGamePanel>();
                break;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Each show attaches a new effect through LoadBgEff, so destroying it here pairs every
        // load with a removal.
        UIUtils.Destory(obj_lg_ef);
    }

    void LoadBgEff()
    {
        // The returned effect is kept in obj_lg_ef so OnDisable can destroy it later.
        obj_lg_ef = GlobalUI.LoadUIFX(this.gameObject, "lizi-lingqu01");
        UIUtils.SetActive(obj_lg_ef, true);
    }
}
