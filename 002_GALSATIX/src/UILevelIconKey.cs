/*
 * Icon for key levels, also the base of the boss icon. It has three state children, a three-star
 * row and an optional name label. Refresh resolves the level id and ends in one hook: locked,
 * highest opened, or opened; the focus hook can run before the last two. Each hook sets bCanClick,
 * shows one state child through SetCurState, fills the stars and sets the match sprite.
 * SetCurState must come first because the sprite index is icurState.
 */
using UnityEngine;
using System.Collections.Generic;
public class UILevelIconKey : UILevelIconBase
{ 
    protected Dictionary<int, GameObject> dicState;
    protected List<UISprite> listStar;
    protected List<UISprite> listIcon;
    protected List<UISprite> listStage;
    protected UILabel label_name;
    protected GameObject obj_prev;
    protected EUILevelKeyStatus eStatus;
    protected int icurState;
    protected bool bIsBoss = false;
	public UILevelIconKey(Transform tranf) : base(tranf)
	{

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // listIcon and listStage are both built with three entries in OnInit, so one loop clears
        // both.
        for (int i = 0, max = listIcon.Count; i < max; i++)
        {
            listIcon[i] = null;
            listStage[i] = null;
        }
        listIcon = null;
        listStage = null;

        dicState.Clear();
        dicState = null;

        for (int i = 0, max = listStar.Count; i < max; i++)
        {
            listStar[i] = null;
        }
        listStar = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        dicState = new Dictionary<int, GameObject>();
        GameObject go = null;
        listIcon = new List<UISprite>();
        listStage = new List<UISprite>();
        // state_0 to state_2 start hidden and are keyed 0 to 2. SetCurState casts EUILevelKeyState
        // to int, so the values used must fall in that range.
        for (int i = 0; i < 3; i++)
        {
            go = UIUtils.FindGameObectByChild(transform, "state_" + i.ToString());
            listIcon.Add(UIUtils.FindComponentByChild<UISprite>(transform, "state_" + i.ToString() + "/icon"));
            listStage.Add(UIUtils.FindComponentByChild<UISprite>(transform, "state_" + i.ToString() + "/stage"));
            go.SetActive(false);
            dicState.Add(i, go);
        }

        listStar = new List<UISprite>();
        // Children star_1 to star_3 map to indices 0 to 2.
        for (int i = 1; i < 4; i++)
        {
            listStar.Add(UIUtils.FindComponentByChild<UISprite>(transform, "star/star_" + i.ToString()));
        }

        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Every hook in this class sets eStatus to Open, so after any refresh this opens the ready
        // panel.
        if (eStatus == EUILevelKeyStatus.Open)
        {


            Singleton<GUIManager>.Instance.ShowPanel<UILevelReadyPanel>(levelData._iLevelId);
        }
    }

    
    public override void Refresh()
    {

        base.Refresh();

        int levelId = levelData._iLevelId;
        if (levelData._eLevelType == ELevelType.Level_Boss)
        {
            bIsBoss = true;
            levelId = levelModel.GetCurrentBossLevelId(levelId);
        }
        else
        {
            bIsBoss = false;
        }

        levelData = TableInit.LevelData[levelId];
        // The name is hidden only when the trimmed value is "0"; any other value is shown as the
        // label text.
        if (levelData.isShowName.Trim() == "0")
        {
            UIUtils.SetActive(label_name, false);
        }
        else
        {
            UIUtils.SetActive(label_name, true);
            UIUtils.SetData(label_name, levelData.isShowName);
        }
        //关卡未开启
        if (!levelModel.CheckIsOpenByLevelId(levelId))
        {
            NoHasNormalLevel();
            return;
        }
        //查找关卡数据
        gameLevel = levelModel.GetGameLevelByTableId(levelId);



        //当前在哪一个关卡上
        if (levelModel.CheckIsFocusLevel(levelId))
        {
            OnSet_CurLevel();
        }

        //开启的最高一关
        if (levelModel.CheckIsMaxLevel(levelId))
        {
            OnOpenMaxLevel();
            return;
        }

        //已经开启的普通关卡
        OnSet_OpenedLevel();

    }

    protected override void NoHasNormalLevel()
    {
        base.NoHasNormalLevel();
        bCanClick = false;
        SetCurState((int)EUILevelKeyState.Lock);
        SetShowStar(0); //未开启
        SetMatchTypeIcon(levelData._eMatchType, false);
        eStatus = EUILevelKeyStatus.Open;
    }

    protected override void OnSet_OpenedLevel()
    {
        base.OnSet_OpenedLevel();
        bCanClick = true;
        SetCurState((int)EUILevelKeyState.Open);
        SetShowStar(gameLevel._iCurStarNum);
        SetMatchTypeIcon(levelData._eMatchType, false);
        eStatus = EUILevelKeyStatus.Open;
    }

    protected override void OnOpenMaxLevel()
    {
        base.OnOpenMaxLevel();
        bCanClick = true;
        SetCurState((int)EUILevelKeyState.CurLevel);
        // The highest opened level may have no record yet; it then shows zero stars.
        if (gameLevel == null)
        {
            SetShowStar(0); //未开启
        }
        else
        {
            SetShowStar(gameLevel._iCurStarNum);
        }
        SetMatchTypeIcon(levelData._eMatchType, true);
        eStatus = EUILevelKeyStatus.Open;
    }

    protected virtual void SetMatchTypeIcon(EMatchType type, bool state)
    {
        //关卡类型图标
        if (listIcon[icurState] == null)
        {
            return;
        }
        switch (type)
        {
            case EMatchType.Match_Racing:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s02");
                break;
            case EMatchType.Match_Elimination:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s01");
                break;
            case EMatchType.Match_Quick:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s05");
                break;
            case EMatchType.Match_Timer:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s03");
                break;

        }

    }

    void SetShowStar(int star)
    {
        // Index i is filled when i < star. For example, star 2 fills indices 0 and 1 and leaves 2
        // with the other sprite. Values of 3 or more fill all three, and 0 or less fills none.
        for (int i = 0, max = listStar.Count; i < max; i++)
        {
            if (i < star)
            {
                UIUtils.SetSprite(listStar[i], "ui-tongyong-xing05");
            }
            else
            {
                UIUtils.SetSprite(listStar[i], "ui-tongyong-xing05a");
            }
        }

    }

    void SetCurState(int state)
    {
        // Hides the previously shown child and records the new one and its index; SetMatchTypeIcon
        // reads that index.
        UIUtils.SetActive(obj_prev, false);
        UIUtils.SetActive(dicState[state], true);
        obj_prev = dicState[state];
        icurState = state;
    }

}
