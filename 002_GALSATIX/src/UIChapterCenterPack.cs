/*
 * Runs the chapter carousel: a horizontally scrolling panel with one page per chapter, left and
 * right arrow buttons, and a row of toggles that act as page dots. OnInit builds a
 * UIChapterLevelBase page for every chapter the model knows, and Show and RefreshMenu then decide
 * which pages and toggles exist. Arrow clicks, drags and toggle clicks all end in SetToggle, which
 * turns a toggle on. OnChangeBox then reads the toggle's index, and ResetCheckBox springs the
 * panel there, updates curIndex, invokes the chapter-change callback and repaints the arrows, lock
 * icon and red dots. When _bIsLock is true, the newest open chapter (maxIndex) stays out of reach
 * and navigation stops at maxIndex - 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChapterCenterPack : ComponentBase
{
    /// <summary>
    /// The map type is stored before Init, because OnInit hands eMapType to every chapter page it
    /// creates.
    /// </summary>
    public UIChapterCenterPack(Transform tranf, EMapType mapType)
    {
        eMapType = mapType;
        Init(tranf);
    }

    //章节等级状态显示
    private UIScrollView scollView;
    private UIPanel uiPanel;
    private UIGrid uiGrid;
    private List<UIChapterLevelBase> arrLevel;

    //大小按钮
    private GameObject _obj_Left;
    private GameObject _obj_Right;
    private GameObject _obj_leftDot;
    private GameObject _obj_rightDot;

    private UISprite _icon_right;
    private UILabel _label_warn;

    //底部复选盒按钮
    private UIGrid _checkBoxParent;
    private GameObject _obj_checkbox;
    private List<UIToggle> arrToggle;
    private UIScrollViewExtend _extend;

    private GameObject _obj_chapter_prefab;
    public GameObject _obj_key_prefab { get; private set; }
    public GameObject _obj_normal_prefab { get; private set; }
    public GameObject _obj_boss_prefab { get; private set; }
    private UIPlayTween playTween;

    private int viewWidth = 0;
    private System.Action<bool, int> _actionChangeChapter;

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (arrLevel != null)
        {
            // Each page's own ClearDataComponent runs before its slot and then the list are
            // dropped.
            for (int i = arrLevel.Count, j = 0; j < i; j++)
            {
                if (arrLevel[j] != null)
                {
                    arrLevel[j].ClearDataComponent();
                    arrLevel[j] = null;
                }
            }
            arrLevel = null;
        }

    }
    /// <summary>
    /// curIndex and maxIndex are zero-based chapter positions; the 1-based chapter number is
    /// curIndex + 1.
    /// </summary>
    public int curIndex;
    public int maxIndex;

    private LevelManagerModel levelModel;

    private int moveSpeed = 15;
    /// <summary>
    /// changeMenuIcon sets _bCanMove to false when the view is locked and on the last reachable
    /// page, and OnClick_Right then shows a warning instead of moving.
    /// </summary>
    private bool _bIsLock = false;
    private bool _bCanMove = false;

    private EMapType eMapType;
    protected override void OnInit()
    {
        levelModel = ModelManager.GetModel<LevelManagerModel>();

        scollView = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
        uiPanel = scollView.GetComponent<UIPanel>();
        uiGrid = UIUtils.FindComponentByChild<UIGrid>(transform, "scroll_view/grid");

        _obj_Left = UIUtils.FindGameObectByChild(transform, "left/Btn_Left");
        _obj_Right = UIUtils.FindGameObectByChild(transform, "right/Btn_Right");
        _obj_leftDot = UIUtils.FindGameObectByChild(transform, "left/Btn_Left/icon_dot");
        _obj_rightDot = UIUtils.FindGameObectByChild(transform, "right/Btn_Right/icon_dot");

        _icon_right = UIUtils.FindComponentByChild<UISprite>(transform, "right/Btn_Right/icon_lock");
        _label_warn = UIUtils.FindComponentByChild<UILabel>(transform, "right/Btn_Right/label");

        _checkBoxParent = UIUtils.FindComponentByChild<UIGrid>(transform, "bottom/checkbox/grid");
        _obj_checkbox = UIUtils.FindGameObectByChild(transform, "bottom/checkbox/box");
        _extend = scollView.GetComponent<UIScrollViewExtend>();
        _extend.isMove = false;
        // The ends of drags are reported to OnDragFinish with a direction and a page count.
        _extend.onDragFinished = new System.Action<UIScrollViewExtend.MoveDriection, int>(OnDragFinish);

        playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);

        SpringPanel sp = UIUtils.GetCustomComponent<SpringPanel>(scollView.gameObject);
        // The spring that animates page changes reports completion to onSpringFinish, which
        // switches on the new page's effect.
        sp.onFinished = new SpringPanel.OnFinished(onSpringFinish);
        sp.enabled = false;
        sp.isOpenDisable = true;
        _obj_chapter_prefab = UIUtils.FindGameObectByChild(transform, "temp/chapter_prefab");
        _obj_key_prefab = UIUtils.FindGameObectByChild(transform, "temp/key_prefab");
        _obj_normal_prefab = UIUtils.FindGameObectByChild(transform, "temp/normal_prefab");
        _obj_boss_prefab = UIUtils.FindGameObectByChild(transform, "temp/boss_prefab");

        // The templates are hidden so that only their clones show; refreshShow, createCheckBox and
        // the page's icon builder switch the clones on.
        _obj_chapter_prefab.SetActive(false);
        _obj_key_prefab.SetActive(false);
        _obj_normal_prefab.SetActive(false);
        _obj_boss_prefab.SetActive(false);

        arrLevel = new List<UIChapterLevelBase>();
        GameObject go_chapter = null;
        UIChapterLevelBase levelBase = null;

        // A page exists for every chapter, opened or not. Page objects are named chapter_00,
        // chapter_01 and so on, and page i gets chapter id i + 1.
        for (int i = 0, max = levelModel.GetChapterTotal(); i < max; i++)
        {
            //章节item实例化
            go_chapter = NGUITools.AddChild(uiGrid.gameObject, _obj_chapter_prefab);
            go_chapter.name = "chapter_" + i.ToString("00");

            levelBase = new UIChapterLevelBase(this, go_chapter.transform, i + 1, eMapType);
            arrLevel.Add(levelBase);
        }
    }

    public void Show(int iTableId,bool isBlock, System.Action<bool, int> action)
    {
        _bIsLock = isBlock;

        uiPanel.depth = -1;
        _actionChangeChapter = action;
        //获取当前关卡
        int iIndex = TableInit.LevelData.GetChapterByLevelId(iTableId) - 1;

        curIndex = iIndex < 0 ? 0 : iIndex;
        maxIndex = levelModel.GetChapterOpenCount(eMapType) - 1;
        // The order matters: initAdapter sets viewWidth, which initMenu needs to place the panel
        // on curIndex, and createCheckBox builds the toggles that SetToggle reads.
        refreshShow();
        initAdapter();
        initMenu();
        createCheckBox();
    }

    public void OnClick_Left()
    {
        // Clicks are ignored while a drag is in progress. SetToggle drops any index below 0, so
        // the left arrow does nothing on the first page.
        if (_extend.bIsDraging)
            return;
        SetToggle(curIndex - 1);
    }

    public void OnClick_Right()
    {
        if (_extend.bIsDraging)
            return;
        if (!_bCanMove)
        {
            // The lock text comes from map group table id maxIndex + 1, which is the 1-based id of
            // the hidden chapter. With maxIndex 4 that is chapter 5, at page index 4.
            UIPublicManager.OpenDialogWarnText(TableInit.MapGroup.GetTableDataById(eMapType, maxIndex + 1).sLockText);
            return;
        }
        SetToggle(curIndex + 1);
    }
    public override void Refresh()
    {
        // Only the current page is refreshed, along with the arrow red dots.
        arrLevel[curIndex].Refresh();
        SetRewardNotice();
        
    }

    public void RefreshMenu(bool isBlock)
    {
        // The list is rebuilt only when the lock state actually changes. It then jumps to the
        // newest reachable chapter.
        if (_bIsLock == isBlock)
            return;

        _bIsLock = isBlock;
        if (!isBlock)
            _bCanMove = true;
        //  成功通关推图 刷新列表 定位到当前关卡
        maxIndex = levelModel.GetChapterOpenCount(eMapType) - 1;
        // With 5 open chapters maxIndex is 4, so unlocking lands on page 4 and locking lands on
        // page 3. A single open chapter while locked stays on page 0.
        curIndex = isBlock ? Mathf.Max(0, maxIndex - 1) : maxIndex;

        refreshShow();
        initAdapter();
        initMenu();
        createCheckBox();
        _extend.OnEnable();
    }
    public override void Hide()
    {
        // Removing the toggles leaves arrToggle empty, so SetToggle ignores every index until
        // createCheckBox runs again.
        if (arrToggle == null || arrToggle.Count <= 0)
            return;
        foreach (UIToggle toggle in arrToggle)
        {
            UIUtils.Destory(toggle.gameObject);
        }
        arrToggle.Clear();
    }

    public void PlayOpenAnim()
    {
        playTween.Play(1, true);
    }
    public void RefreshTitle()
    {
        SetToggle(curIndex);
    }

    public void PlayCloseAnim()
    {
        // Every page's effect is switched off before the whole carousel is hidden.
        for (int i = 0, max = arrLevel.Count; i < max; i++)
        {
            arrLevel[i].closeEffect();
        }
        UIUtils.SetActive(gameObject, false);
    }

    private void refreshShow()
    {
        maxIndex = levelModel.GetChapterOpenCount(eMapType) - 1;
        // When locked, the last open chapter is left hidden. With 5 open chapters maxIndex is 4,
        // so only pages 0 to 3 are shown and refreshed, and every later page is hidden.
        int maxOpenIndex = _bIsLock ? maxIndex - 1 : maxIndex;
        for (int i = 0, max = arrLevel.Count; i < max; i++)
        {
            if (i <= maxOpenIndex)
            {
                UIUtils.SetActive(arrLevel[i].gameObject, true);
                arrLevel[i].Refresh();
            }
            else
            {
                UIUtils.SetActive(arrLevel[i].gameObject, false);
            }
        }
    }

    /// <summary>
    /// 拖动视图改变界面
    /// </summary>
    private void OnDragFinish(UIScrollViewExtend.MoveDriection move, int pageCount)
    {
        // With one open chapter or none, there is nowhere to move.
        if (maxIndex < 1)
            return;
        int index = 0;
        if (move == UIScrollViewExtend.MoveDriection.Left)
        {
            // A left drag moves forward by pageCount, clamped to the open range: curIndex 2,
            // pageCount 3 and maxIndex 4 give 4. A right drag moves back in the same way. Any
            // other direction leaves index at 0 and selects the first page.
            index = Mathf.Clamp(curIndex + pageCount, 0, maxIndex);
            // While locked, a drag from maxIndex steps back one page, so the hidden chapter is not
            // selected.
            if (_bIsLock && curIndex == maxIndex)
            {
                index--;
            }
        }
        else if (move == UIScrollViewExtend.MoveDriection.Right)
        {
            index = Mathf.Clamp(curIndex - pageCount, 0, maxIndex);
        }
        SetToggle(index);
    }

    private void SetToggle(int i)
    {
        if (i < 0)
        {
            return;
        }

        // An index past the last toggle is ignored; this includes the hidden chapter while locked.
        if (arrToggle.Count <= i)
            return;
        // Setting a toggle that is already on to true raises no change event, so this branch calls
        // OnChangeBox by hand with UIToggle.current set to that toggle, then clears it.
        if (arrToggle[i].value)
        {
            UIToggle.current = arrToggle[i];
            OnChangeBox();
            UIToggle.current = null;
        }
        else
        {
            arrToggle[i].value = true;
        }

    }
    /// <summary>
    /// 设置UI位置
    /// </summary>
    private void initAdapter()
    {
        AdapterScale adapterScale = NGUITools.FindInParents<AdapterScale>(gameObject);
        float scale = 1.0f;
        // A fixed scale factor applies when an AdapterScale sits among the parents.
        if (adapterScale != null)
            scale = 1.687f;

        viewWidth = GlobalUI.CalClipRegion(uiPanel, scale);
        // Each grid cell is exactly one view wide, so page i starts at i * viewWidth;
        // initScrollViewPosition and ResetCheckBox rely on this.
        uiGrid.cellWidth = viewWidth;
        uiGrid.Reposition();
    }

    private void changeMenuIcon()
    {
        if (_bIsLock)
        {
            // On the last reachable page while locked, the right arrow stays visible but shows a
            // lock sprite and the next chapter's lock text, and _bCanMove turns false.
            if (curIndex == maxIndex - 1)
            {
                _bCanMove = false;
                UIUtils.SetActive(_obj_Right, true);
                UIUtils.SetActive(_label_warn, true);
                UIUtils.SetData(_icon_right, "general_lock01");
                UIUtils.SetData(_label_warn, TableInit.MapGroup.GetTableDataById(eMapType, maxIndex + 1).sLockText, true);
            }
            else
            {
                _bCanMove = true;
                UIUtils.SetActive(_obj_Right, true);
                UIUtils.SetActive(_label_warn, false);
                UIUtils.SetData(_icon_right, "vip_arrowicon02");
            }
        }
        else
        {
            // When unlocked, the right arrow's visibility is left to InitArrowState.
            _bCanMove = true;
            UIUtils.SetActive(_label_warn, false);
            UIUtils.SetData(_icon_right, "vip_arrowicon02");
        }
    }

    private void InitArrowState()
    {
        // The first page hides the left arrow and the last page hides the right one. A single open
        // chapter takes the first branch, and then the right arrow is hidden as well.
        if (curIndex == 0)
        {
            UIUtils.SetActive(_obj_Right, true);
            UIUtils.SetActive(_obj_Left, false);
        }
        else if (curIndex == maxIndex)
        {
            UIUtils.SetActive(_obj_Right, false);
            UIUtils.SetActive(_obj_Left, true);
        }
        else
        {
            UIUtils.SetActive(_obj_Right, true);
            UIUtils.SetActive(_obj_Left, true);
        }
        if (maxIndex == 0)
        {
            UIUtils.SetActive(_obj_Right, false);
        }
    }
    private void initMenu()
    {
        // Resetting to -1 makes the next onSpringFinish treat the current page as new and start
        // its effect.
        iCurSpringIndex = -1;
        // The panel jumps straight to curIndex with no spring animation.
        initScrollViewPosition(curIndex);
        _extend.Init();
    }
    private void createCheckBox()
    {
        for (int i = _checkBoxParent.transform.childCount - 1;i>=0;i--)
        {
            // Old toggles are destroyed before new ones are built; Object.Destroy takes effect at
            // the end of the frame.
            Object.Destroy(_checkBoxParent.transform.GetChild(i).gameObject);
        }
        _checkBoxParent.repositionNow = true;
        GameObject iobj = null;
        UIUtils.SetActive(_obj_checkbox, false);
        arrToggle = new List<UIToggle>();
        int maxBoxIndex = 0;
        // When locked, one toggle fewer is made, so the hidden chapter has no dot: maxIndex 4
        // gives toggles box_0 to box_3.
        if (_bIsLock)
            maxBoxIndex = maxIndex - 1;
        else
            maxBoxIndex = maxIndex;
        for (int i = 0; i <= maxBoxIndex; i++)
        {
            iobj = NGUITools.AddChild(_checkBoxParent.gameObject, _obj_checkbox);
            // The box_i name is the only link back to the page index, and OnChangeBox parses it.
            iobj.name = string.Format("box_{0}", i);
            iobj.SetActive(true);
            UIToggle iToggle = iobj.GetComponent<UIToggle>();
          
            iToggle.onChange.Add(new EventDelegate(OnChangeBox));
            arrToggle.Add(iToggle);
        }

        _checkBoxParent.Reposition();
    }

    private void initScrollViewPosition(int index)
    {
        // The panel moves left by the offset while the clip moves right by the same amount, which
        // keeps the clip over the page. A viewWidth of 1000 and index 2 give position -2000 and
        // clip offset 2000.
        int offset = viewWidth * index;
        scollView.transform.localPosition = new Vector3(-offset, 0, 0);
        uiPanel.clipOffset = new Vector2(offset, 0);
        
    }

    private int iCurSpringIndex;
    private void onSpringFinish()
    {
        // Acts only when the page has changed since the last finish, so repeated spring ends do
        // not restart the effect. A previous index of -1 means there is no effect to close.
        if (curIndex != iCurSpringIndex)
        {
            if (iCurSpringIndex >= 0)
            {
                arrLevel[iCurSpringIndex].closeEffect();
            }
            arrLevel[curIndex].PlayOpenAnim();
            iCurSpringIndex = curIndex;
            GuideStatic.checkOpenGuide();
        }
    }

    //奖励通知
    private void SetRewardNotice()
    {
        // With the ChapterBox function closed, both arrow dots are hidden.
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.ChapterBox, false))
        {
            UIUtils.SetActive(_obj_rightDot, false);
            UIUtils.SetActive(_obj_leftDot, false);
            return;      
        }
        // Only visible arrows get their dots updated, and a hidden arrow's dot keeps its last
        // state. The model receives the 1-based current chapter, with false for the right side and
        // true for the left.
        if (_obj_Right.activeSelf)
        {
            UIUtils.SetActive(_obj_rightDot, levelModel.CheckCanReward((curIndex + 1), false));
        }

        if (_obj_Left.activeSelf)
        {
            UIUtils.SetActive(_obj_leftDot, levelModel.CheckCanReward((curIndex + 1), true));
        }
    }

    private void OnChangeBox()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle == null)
        {
            return;
        }

        // Toggles also fire when they switch off; only the toggle turning on is handled.
        if (!toggle.value)
        {
            return;
        }
        string strIndex = toggle.name.Replace("box_", string.Empty);
        int newIndex = Utils.ToInt32(strIndex);
        // Selecting the hidden chapter while locked is redirected to the page before it.
        if (newIndex == maxIndex && _bIsLock)
        {
            SetToggle(newIndex - 1);
            return;
        }
        ResetCheckBox(newIndex);
    }

    private void ResetCheckBox(int targetIndex)
    {
        if (targetIndex != curIndex)
        {
            // The target lies one view width per page to the left, so page 3 with viewWidth 1000
            // springs to x = -3000.
            Vector3 move = -new Vector3(viewWidth, 0, 0) * targetIndex;
            SpringPanel.Begin(scollView.gameObject, move, moveSpeed);
            curIndex = targetIndex;
            if (_actionChangeChapter != null)
            {
                // The callback receives true and the 1-based chapter number.
                _actionChangeChapter(true, curIndex + 1);
            }
        }
        else
        {
            // With no page change no spring runs, so onSpringFinish is called directly to make
            // sure the page's effect is on.
            onSpringFinish();
        }

        // Arrow visibility is settled first. changeMenuIcon may then force the right arrow on
        // while locked, and SetRewardNotice reads the arrows' active state.
        InitArrowState();
        changeMenuIcon();
        SetRewardNotice();
    }
}
