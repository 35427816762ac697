/*
 * Icon for normal levels with three state children, each holding one match-type sprite, and no
 * stars. Refresh asks the model whether the level is open, focused and the highest opened, then
 * checks the level record, and ends in one visual hook. A click opens the ready panel only when
 * bCanClick is set. Match types map to different sprite names than in the key icon.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 通关图标信息显示
/// </summary>
public class UILevelIconNormal : UILevelIconBase
{
    protected Dictionary<int, GameObject> dicState;  //用于控制显示的dictionary
    protected List<UISprite> listIcon;

    protected GameObject obj_prev;
    protected int icurState;

    public UILevelIconNormal(Transform tranf) : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        dicState.Clear();
        dicState = null;

        for (int i = 0, max = listIcon.Count; i < max; i++)
        {
            listIcon[i] = null;
        }
        listIcon = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        dicState = new Dictionary<int, GameObject>();
        listIcon = new List<UISprite>();
        GameObject go = null;
        for (int i = 0; i < 3; i++)
        {
            go = UIUtils.FindGameObectByChild(transform, "state_" + i.ToString());
            listIcon.Add(UIUtils.FindComponentByChild<UISprite>(transform, "state_" + i.ToString() + "/icon"));
            go.SetActive(false);
            dicState.Add(i, go);
        }
    }
    public override void Refresh()
    {
        base.Refresh();
        // Nothing is drawn before SetData has supplied a row.
        if (levelData == null)
            return;
        // 判断关卡是否开启 
        bool bIsLock = levelModel.CheckIsOpenByLevelId(levelData._iLevelId);
        //关卡是否开启
        if (!bIsLock)
        {
            NoHasNormalLevel();
            return;
        }

        //当前在哪一个关卡上
        if (levelModel.CheckIsFocusLevel(levelData._iLevelId))
        {
            OnSet_CurLevel();
        }

        //开启的最高一关
        if (levelModel.CheckIsMaxLevel(levelData._iLevelId))
        {
            OnOpenMaxLevel();
            return;
        }
        //查找关卡数据
        gameLevel = levelModel.GetGameLevelByTableId(levelData._iLevelId);

        //关卡不被开启
        if (gameLevel == null || gameLevel._eLevelStatus == ENUM_LevelStatus.UnOpen)
        {
            UnLock();
            return;
        }
        //已经开启的普通关卡
        OnSet_OpenedLevel();
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Click already refuses when bCanClick is false; this repeats the check for direct calls.
        if (!bCanClick)
        {
            return;
        }


        Singleton<GUIManager>.Instance.ShowPanel<UILevelReadyPanel>(levelData._iLevelId);

    }


    protected override void NoHasNormalLevel()
    {
        base.NoHasNormalLevel();
        bCanClick = false;
        SetCurState((int)EUILevelState.Lock);
        SetMatchTypeIcon(levelData._eMatchType, false);
    }

    protected override void OnSet_CurLevel()
    {
        base.OnSet_CurLevel();
        bCanClick = true;
        SetCurState((int)EUILevelState.CurLevel);
        SetMatchTypeIcon(levelData._eMatchType, true);
    }

    protected override void OnSet_OpenedLevel()
    {
        base.OnSet_OpenedLevel();
        // Opened levels can be clicked.
        bCanClick = true;
        SetCurState((int)EUILevelState.Open);
        SetMatchTypeIcon(levelData._eMatchType, false);
    }

    protected override void OnOpenMaxLevel()
    {
        base.OnOpenMaxLevel();
        bCanClick = true;
        SetCurState((int)EUILevelState.CurLevel);
        SetMatchTypeIcon(levelData._eMatchType, true);
    }

    void UnLock()
    {
        OnSet_CurLevel();
        SetMatchTypeIcon(levelData._eMatchType, false);
    }

    void SetCurState(int state)
    {
        UIUtils.SetActive(obj_prev, false);
        // EUILevelState values are used as dictionary keys, so they must be 0 to 2 or the lookup
        // throws.
        dicState[state].SetActive(true);
        obj_prev = dicState[state];
        icurState = state;

    }

    void SetMatchTypeIcon(EMatchType type, bool state)
    {
        //关卡类型图标
        if (listIcon[icurState] == null)
        {
            return;
        }
        // Match types not listed leave the sprite unchanged.
        switch (type)
        {
            case EMatchType.Match_Racing:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s02a");
                break;
            case EMatchType.Match_Elimination:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s01a");
                break;
            case EMatchType.Match_Quick:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s05a");
                break;
            case EMatchType.Match_Timer:
                UIUtils.SetSprite(listIcon[icurState], "stage_stage_s03a");
                break;
        }
    }

}
