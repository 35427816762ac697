/*
 * Builds and shows one chapter page of the carousel. It clones a level icon for each of the
 * chapter's table levels at that level's anchor position. It loads a background and route effect
 * that alternate between odd and even chapter ids, and the owning UIChapterCenterPack switches
 * that effect on and off. Refresh calls Show on every icon the page built.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChapterLevelBase : ComponentBase
{
    public UIChapterLevelBase(UIChapterCenterPack centerPack, Transform tranf, int chapterId, EMapType mapType)
    {
        // The owner, chapter id and map type are stored before Init; OnInit's icon building reads
        // all three, and GetLevelIcon clones the templates exposed by centerPack.
        this.centerPack = centerPack;
        iChapterId = chapterId;
        eMapType = mapType;
        Init(tranf);
    }

    private UIChapterCenterPack centerPack;

    private UITexture icon_background;
    private GameObject normal_level;
    private int iChapterId;

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        centerPack = null;
        // Each icon is cleared before the lists and the model reference are dropped.
        for(int i=0,max = listLevelIcon.Count;i<max;i++)
        {
            listLevelIcon[i].ClearDataComponent();
            listLevelIcon[i] = null;
        }
        listlLevel = null;
        listLevelIcon = null;
        levelModel = null;
    }

    private List<UILevelIconBase> listLevelIcon;
    private List<Table_LevelData> listlLevel;

    private LevelManagerModel levelModel;

    private GameObject obj_luxian_eff;
    private EMapType eMapType;
    protected override void OnInit()
    {
        levelModel = ModelManager.GetModel<LevelManagerModel>();

        icon_background = UIUtils.FindComponentByChild<UITexture>(transform, "background");
        normal_level = UIUtils.FindGameObectByChild(transform, "level");

        InitChapter();

        // Odd chapter ids get the first background and effect, and even ids get the second:
        // chapter 3 uses levelbg_001 and chapter 4 uses levelbg_002. The effect starts hidden
        // until PlayOpenAnim.
        if (iChapterId % 2 == 1)
        {
            GlobalUI.LoadUITexture(icon_background, "levelbg_001");
            obj_luxian_eff = GlobalUI.LoadUIFX(icon_background.gameObject, "fx_luxian_ef");
        }
        else
        {
            GlobalUI.LoadUITexture(icon_background, "levelbg_002");
            obj_luxian_eff = GlobalUI.LoadUIFX(icon_background.gameObject, "fx_luxian_ef_2");
        }
        UIUtils.SetActive(obj_luxian_eff, false);

        if (icon_background != null)
        {
            // The background material's render queue is forced to a fixed value on every render.
            icon_background.onRender = delegate (Material mat)
             {
                 mat.renderQueue = 2900;
             };
        }
    }



    public override void Refresh()
    {
        foreach (UILevelIconBase lvBase in listLevelIcon)
        {
            lvBase.Show();
        }
    }

    public void PlayOpenAnim()
    {
        UIUtils.SetActive(obj_luxian_eff, true);
    }

    public void closeEffect()
    {
        UIUtils.SetActive(obj_luxian_eff, false);
    }


    //初始化当前章节关卡
    private void InitChapter()
    {
        listLevelIcon = new List<UILevelIconBase>();
        listlLevel = levelModel.GetAllLevelByChapterNum(iChapterId, eMapType);

        // A chapter with no table levels gets an empty icon list, so Refresh shows nothing.
        if (listlLevel == null || listlLevel.Count < 1)
            return;

        Table_LevelData levelData = null;
        UILevelIconBase iconBase = null;

        for (int i = 0, max = listlLevel.Count; i < max; i++)
        {
            levelData = listlLevel[i];

            //检查坐标的有效行。。
            if (levelData == null || levelData._vecAnchorPointName == GlobalUI.maxVextor3)
            {
                // Null rows and rows whose anchor equals GlobalUI.maxVextor3 get no icon.
                continue;
            }

            iconBase = GetLevelIcon(levelData, normal_level);
            if (iconBase != null)
            {
                // Names use the table index, so a skipped row leaves a gap, such as item_00
                // followed by item_02.
                iconBase.gameObject.name = "item_" + i.ToString("00");
                listLevelIcon.Add(iconBase);
            }
        }
    }

    //获取对应的图标
    private UILevelIconBase GetLevelIcon(Table_LevelData levelData, GameObject parent)
    {
        if (levelData == null)
        {
            return null;
        }

        GameObject go = null;
        UILevelIconBase iconBase = null;

        // The level type picks both the template and the wrapper class. Any other type creates
        // nothing and returns null, and the caller then skips it.
        switch (levelData._eLevelType)
        {
            case ELevelType.Level_Normal:
                go = NGUITools.AddChild(parent, centerPack._obj_normal_prefab);
                iconBase = new UILevelIconNormal(go.transform);
                break;
            case ELevelType.Level_Key:  //钥匙章节
                go = NGUITools.AddChild(parent, centerPack._obj_key_prefab);
                iconBase = new UILevelIconKey(go.transform);
                break;
            case ELevelType.Level_Boss:
                go = NGUITools.AddChild(parent, centerPack._obj_boss_prefab);
                iconBase = new UILevelIconBoss(go.transform);
                break;

        }

        if (go != null && iconBase != null)
        {
            go.transform.localPosition = levelData._vecAnchorPointName;
            // Clones of the hidden templates have to be switched on explicitly.
            go.SetActive(true);
            iconBase.SetData(levelData);
        }
        return iconBase;
    }

}
