/*
 * Base for a chapter-map level icon. SetData stores the level row and sets eMapType to AlamLevel
 * or NormalLevel. Refresh clears the focus and max flags, and subclass Refresh overrides then call
 * the hooks below to set bCanClick and the visuals. A click is refused while bCanClick is false;
 * otherwise it fetches gameLevel, then runs OnClick either at once or after the pre-level story
 * popup.
 */
using UnityEngine;

public class UILevelIconBase : ComponentBase
{
    protected Table_LevelData levelData;
    protected bool bCanClick;
    /// <summary>
    /// Filled by Click before OnClick runs, and also by subclasses during Refresh; OnClick
    /// dereferences it.
    /// </summary>
    protected GameLevel  gameLevel;
    protected LevelManagerModel levelModel;
    protected LevelManagerControl levelControl;
    protected bool bFocus = false;
    protected UIChapterPanel chapterPanel;
    protected EMapType eMapType;
    protected bool bMaxLevel = false;
    protected float fRotationSpeed = 2.0f;   //转动关卡Icon 的速度
	public UILevelIconBase(Transform tranf) : base(tranf)
	{

	}

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        levelData = null;
        gameLevel = null;
        levelModel = null;
        chapterPanel = null;
    }

    #region IComponentInit implementation

    protected override void OnInit()
    {
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        chapterPanel = Singleton<GUIManager>.Instance.GetPanel<UIChapterPanel>();
        levelControl = ControlManager.GetControl<LevelManagerControl>();
        // Under an AdapterScale ancestor the icon is shrunk by 1.687, so a unit scale becomes
        // about 0.593 on each axis.
        AdapterScale adapter = NGUITools.FindInParents<AdapterScale>(gameObject);
        if (adapter != null)
        {
            transform.localScale = Vector3.one / 1.687f;
        }

        UIEventListener.Get(gameObject).onClick = Click;
    }

    #endregion

    public void SetData(Table_LevelData levelData)
    {
        this.levelData = levelData;
        // eMapType is used later as a key for table lookups, such as the boss icon's map group
        // row.
        if(GlobalUI.CheckIsAlamLevel(levelData._iLevelId))
        {
            eMapType = EMapType.AlamLevel;
        }
        else
        {
            eMapType = EMapType.NormalLevel;
        }
    }

    public void Show()
    {
        Refresh();
    }
    public override void Refresh()
    {
        // Both flags are cleared before the base refresh, so only the hooks called during this
        // refresh can set them again.
        bFocus = false;
        bMaxLevel = false;
        base.Refresh();
    }

    protected virtual void OnClick()
    {
		gameLevel.SetTalkPrevFinish();
    }

    /// <summary>
    /// 当前在哪一个关卡上
    /// </summary>
    protected virtual void OnSet_CurLevel()
    {
        bFocus = true;
    }

    /// <summary>
    /// 已经开启的普通关卡
    /// </summary>
    protected virtual void OnSet_OpenedLevel()
    {
    }
    /// <summary>
    /// 没有开启的普通关卡
    /// </summary>
    protected virtual void NoHasNormalLevel()
    {
    }

    /// <summary>
    /// 开启的最高一关
    /// </summary>
    protected virtual void OnOpenMaxLevel()
    {
        bMaxLevel = true;
    }

    void Click(GameObject go)
    {
        if (!bCanClick)
        {
            // A locked icon ends any running guide with code -10 and a message naming the level
            // id.
            if (GuideStatic.IsGuiding())
            {
                GuideStatic.ClearGuide(-10, levelData._iLevelId + " - 关卡未开启或不能点击");
            }
            return;
        }

        gameLevel = levelModel.GetGameLevelByTableId(levelData._iLevelId);

        // A pre-level dialog id above 0 that is not yet marked as told shows the story popup with
        // OnClick as its callback. Otherwise OnClick runs directly.
        if (levelData._iDialogBefore > 0 && !gameLevel._bTalkPrev)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UILevelStoryPop>(levelData._iDialogBefore, new System.Action(OnClick));
        }
        else
        {
            OnClick();
        }

    }
}
