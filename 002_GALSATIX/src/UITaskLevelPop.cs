/*
 * Drives the level-progress popup: a horizontal strip of level nodes grouped four per row, and a
 * task list for the selected level below it. The popup, its row items and their level nodes share
 * selection state through static fields on UITaskLevelPopTopItem (selectId, lv, list,
 * showEffectId). Nodes call back into the popup through the static instance, which Show sets. Show
 * lazily builds the top list, then shows a pending level-up animation, a requested task, a
 * claimable level or the player's current level. Each selection path sets the statics, refreshes
 * the top strip, rebuilds the bottom list and scrolls to the node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITaskLevelPop : ComponentBase {
	/// <summary>
	/// Set by Show and cleared by ClearDataComponent; level nodes rely on it while they are
	/// visible.
	/// </summary>
	public static UITaskLevelPop instance;
	public UIPlayTween playTween { get; private set; }


	private UIActivityWrapList topList;
	private UIActivityWrapList bottomList;
	private TaskManagerModel model;
	private TaskManagerControl control;
	private GameObject tipBtn;
	private GameObject tipeffect;
	private GameObject othereffect;

	private bool first = false;
	private Camera uicamera;

	public UITaskLevelPop(Transform tranf) : base(tranf) {}

	/// <summary>
	/// A one-shot request to open on the level holding this task id; it is consumed and reset to -1
	/// by ShowDefault or showEffectComplete.
	/// </summary>
	public static int targetTaskId = -1;

	protected override void OnInit() {
		playTween = UIUtils.GetCustomComponent<UIPlayTween>(this.gameObject);

		model = ModelManager.GetModel<TaskManagerModel>();
		control = ControlManager.GetControl<TaskManagerControl>();

		// init bottom
		bottomList = new UIActivityWrapList(UIUtils.FindComponentByChild<Transform>(transform, "bottom"), 100);
		bottomList.CreateItems(6, (t) => {
			return new UITaskLevelPopBottomTaskItem(t);
		});
		bottomList.onItemUpdate = onTaskItemUpdate;
		bottomList.autoResetPositionToZero = true;
		bottomList.scroll_view.boundsOffset = new Vector2(17, -17);

		first = true;

		tipBtn = UIUtils.FindGameObectByChild(transform, "top/other/tipBtn");
		tipeffect = UIUtils.FindGameObectByChild(transform, "top/other/tipBtn/tipBtn (1)");
		othereffect = UIUtils.FindGameObectByChild(transform, "top/other/GameObject (1)");

		UIEventListener.Get(tipBtn).onClick = onGoToRewardLevel;
		UIEventListener.Get(tipBtn).onPress = onTipPress;

		UIResizeWatcher watcher = transform.GetComponent<UIResizeWatcher>();
		if (watcher != null) {
			watcher.onResize = onResize;
		}
	}

	/// <summary>
	/// Scrolls the top strip only when the given world position falls outside 20%–90% of the
	/// viewport width. For example, a viewport x of 0.95 on a 1280-pixel screen gives dx = 576, and
	/// the strip springs 576 units left. The camera is cached so a later call with no current
	/// UICamera can still use it.
	/// </summary>
	public void AutoMove(Vector3 pos) {
		Camera cam = null;
		if (UICamera.current != null) cam = UICamera.current.GetComponent<Camera>();
		if (cam != null) {
			this.uicamera = cam;
		}
		if (cam == null) {
			cam = this.uicamera;
		}
		if (cam == null) return;
		float posPercent = cam.WorldToViewportPoint(pos).x;
		if (posPercent > 0.2f && posPercent < 0.9f) return;
		float dx = (posPercent - 0.5f) * Screen.width;
		Vector3 targetPos = topList.scroll_view.transform.localPosition - new Vector3(1, 0, 0) * dx;
		SpringPanel.Begin(topList.scroll_view.gameObject, targetPos, 65);
	}

	private void onTipPress(GameObject target, bool isPressed) {
		if (isPressed) {
			UIUtils.GetCustomComponent<UIPlayTween>(tipeffect).Play(true);
		}
	}

	/// <summary>
	/// After a resize, re-selects the level before nextId (clamped to 0), refreshes the reward
	/// button and re-centres the strip.
	/// </summary>
	private void onResize() {
		int closeIndex = model.levelMainModel.nextId - 1;
		if (closeIndex < 0) closeIndex = 0;
		SelectLevel(closeIndex);
		checkReward();
		MoveTo(closeIndex);
	}

	public override void ClearDataComponent() {
		base.ClearDataComponent();

		// Clearing the statics lets the next Show start with no selection, and topList is rebuilt
		// then because it is set to null.
		instance = null;

		topList.ClearDataComponent();
		topList = null;

		UITaskLevelPopTopItem.selectId = -1;
		UITaskLevelPopTopItem.list = null;

		bottomList.ClearDataComponent();
		bottomList = null;

		first = false;
	}

	public override void Hide() {
		base.Hide();
		first = true;
	}

	public void Show() {
		instance = this;
		playTween.Play(3, true);
		model.levelMainModel.Show();

		// Number of four-node rows, rounded up; for example, 10 levels give 3 rows.
		int lCount = Mathf.CeilToInt(model.levelMainModel.levels.Count / 4.0f);
		if (topList == null) {
			// init top
			topList = new UIActivityWrapList(UIUtils.FindComponentByChild<Transform>(transform, "top"), -1);
			topList.ignoreIndex = true;
			topList.scroll_view.boundsOffset = new Vector2(994, -994);
			topList.CreateItems(4, (t) => {
				return new UITaskLevelPopTopItem(t);
			});
			topList.onItemUpdate = this.onLevelItemUpdate;
			topList.autoResetPositionToZero = true;
			topList.autoResetPosition = true;
			topList.keepWithScrollBar = true;
			// Limits the scroll bar to one row's fraction in from each end; for example, 4 rows
			// give 0.25..0.75.
			topList.extends.minValue = 1f / lCount;
			topList.extends.maxValue = 1 - 1f / lCount;
		}

		checkReward();
		// A pending level-up animation takes over the display, except during a guide, where the
		// flag is cleared and the model re-read instead.
		if (model.levelMainModel.showLevelEffect) {
			if (!GuideStatic.IsGuiding()) {
				showLevelUpEffect();
				return;
			} else {
				model.levelMainModel.ClearShowLevelupEffect();
				model.levelMainModel.Show();
			}
		}

		ShowDefault();
	}

	/// <summary>
	/// Picks the level to open, in priority order: the requested targetTaskId, then the first
	/// claimable level (only when autoGotoReward is set), then the level just before nextId.
	/// </summary>
	private void ShowDefault(bool autoGotoReward = true) {
		checkReward();
		if (targetTaskId != -1) {
			int findLvl = model.levelMainModel.GetTargetTaskLevelIndex(targetTaskId, false);
			targetTaskId = -1;
			if (findLvl != -1) {
				int findIndex = model.levelMainModel.GetIndexByLevel(findLvl);
				forceSelect(findLvl);
				return;
			}
		}

		// auto reward level
		if (autoGotoReward) {
			int rewardLevel = model.levelMainModel.GetCanRewardTaskLevel(0);
			if (rewardLevel != -1) {
				onGoToRewardLevel(null);
				return;
			}
		}

		int closeIndex = model.levelMainModel.nextId - 1;
		forceSelect(closeIndex);
	}

	/// <summary>
	/// Two extra rows are configured beyond lCount because UITaskLevelPopTopItem.Update maps row id
	/// r to level indexes (r - 1) * 4 onward. Row 0 and the last row therefore resolve to
	/// out-of-range indexes and hide their nodes. For example, id 9 gives row 2 and a third
	/// argument of -3.
	/// </summary>
	private void forceSelect(int id) {
		int lCount = Mathf.CeilToInt(model.levelMainModel.levels.Count / 4.0f);
		if (id < 0) id = 0;
		float f_row = id / 4.0f;
		if (f_row < 0) f_row = 0;
		int row = (int)f_row;
		topList.Config(lCount + 2, false, -row - 1);
		SelectLevel(id);
		MoveTo(id);
	}

	/// <summary>
	/// Converts a node index to a scroll fraction that centres that node. Each row is 994 units
	/// wide, so a node is 248.5 units. For example, with 3 rows and a 994-unit view, the range is
	/// 2982 - 994 = 1988, and id 6 gives (1491 - 497) / 1988 = 0.5.
	/// </summary>
	private void MoveTo(int id) {
		// calc scroll point
		int lCount = Mathf.CeilToInt(model.levelMainModel.levels.Count / 4.0f);
		float scrollRange = lCount * 994;
		scrollRange -= topList.scroll_view.panel.GetViewSize().x;
		float itemWidth = 994 / 4f;
		float targetOffset = id * itemWidth - topList.scroll_view.panel.GetViewSize().x * 0.5f;
		float movePos = targetOffset / scrollRange;
		topList.MoveTo(movePos, -1f, 6);
	}

	public void Refresh() {
		model.levelMainModel.Show();
		if (model.levelMainModel.showLevelEffect) {
			showLevelUpEffect();
			return;
		}
		topList.Refresh();
		UITaskLevelPopTopItem.list = model.levelMainModel.GetTaskList(UITaskLevelPopTopItem.lv);
		ShowTasks();

		checkReward();
	}

	/// <summary>
	/// If the model's level already reaches the player's grade there is nothing to animate, so the
	/// flag is cleared and the default view opens without jumping to a reward. Otherwise
	/// showEffectId marks the node to animate. That node plays the effect when it is drawn, and
	/// showEffectComplete is called when the effect finishes.
	/// </summary>
	private void showLevelUpEffect() {
		int showTo = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
		if (model.levelMainModel.myLevel >= showTo) {
			model.levelMainModel.ClearShowLevelupEffect();
			ShowDefault(false);
			return;
		}
		UITaskLevelPopTopItem.showEffectId = model.levelMainModel.GetIndexByLevel(showTo);
		int lCount = Mathf.CeilToInt(model.levelMainModel.levels.Count / 4.0f);
		int index = model.levelMainModel.GetIndexByLevel(showTo);
		if (index < 0) index = 0;
		float f_row = index / 4.0f;
		if (f_row < 0) f_row = 0;
		int row = (int)f_row;
		topList.Config(lCount + 2, false, -row - 1);
		SelectLevel(index);
		MoveTo(index);
	}

	/// <summary>
	/// Runs when the level-up effect finishes. It selects a requested task's level or the level
	/// before nextId, without re-configuring the top list or jumping to a reward.
	/// </summary>
	public void showEffectComplete() {
		model.levelMainModel.ClearShowLevelupEffect();
		model.levelMainModel.Show();
		checkReward();

		if (targetTaskId != -1) {
			int findLvl = model.levelMainModel.GetTargetTaskLevelIndex(targetTaskId, false);
			targetTaskId = -1;
			if (findLvl != -1) {
				int findIndex = model.levelMainModel.GetIndexByLevel(findLvl);
				forceSelect(findLvl);
				return;
			}
		}


		int closeIndex = model.levelMainModel.nextId - 1;
		int lCount = Mathf.CeilToInt(model.levelMainModel.levels.Count / 4.0f);
		if (closeIndex < 0) closeIndex = 0;
		float f_row = closeIndex / 4.0f;
		if (f_row < 0) f_row = 0;
		int row = (int)f_row;

		UITaskLevelPopTopItem.selectId = closeIndex;
		// With no levels, selectId is still stored but nothing is drawn.
		if (model.levelMainModel.levels.Count < 1) return;
		int level = model.levelMainModel.levels[UITaskLevelPopTopItem.selectId];
		UITaskLevelPopTopItem.lv = level;
		UITaskLevelPopTopItem.list = model.levelMainModel.GetTaskList(level);
		topList.Refresh();
		ShowTasks();
		MoveTo(closeIndex);
		model.CheckFuncNews();
	}

	/// <summary>
	/// id indexes levels directly, so it must be below levels.Count. The top strip is refreshed
	/// before ShowTasks so the highlight and the task list follow the same selection.
	/// </summary>
	public void SelectLevel(int id) {
		model.levelMainModel.Show();
		UITaskLevelPopTopItem.selectId = id;
		if (model.levelMainModel.levels.Count < 1) return;
		int level = model.levelMainModel.levels[UITaskLevelPopTopItem.selectId];
		UITaskLevelPopTopItem.lv = level;
		UITaskLevelPopTopItem.list = model.levelMainModel.GetTaskList(level);
		topList.Refresh();
		ShowTasks();
	}

	public void ShowTasks() {
		if (UITaskLevelPopTopItem.list == null) {
			bottomList.Config(0, true, 0);
			return;
		}
		bottomList.Config(UITaskLevelPopTopItem.list.Count, false, 0);
	}

	private void onLevelItemUpdate(UIActivityRight_List_Item item) {
		int index = item.id;
		UITaskLevelPopTopItem _item = item as UITaskLevelPopTopItem;
		_item.Update(model, index);
	}

	private void onTaskItemUpdate(UIActivityRight_List_Item item) {
		int index = item.id;
		UITaskLevelPopBottomTaskItem _item = item as UITaskLevelPopBottomTaskItem;
		// The bottom list has six recycled items, and any beyond the selected level's task count
		// are hidden.
		if (index >= UITaskLevelPopTopItem.list.Count) {
			_item.Hide();
			return;
		}
		_item.Update(UITaskLevelPopTopItem.list[index]);
	}

	/// <summary>
	/// The reward button and the alternative effect are mutually exclusive, driven by rewardCount.
	/// </summary>
	private void checkReward() {
		if (model.levelMainModel.rewardCount > 0) {
			UIUtils.SetActive(tipBtn, true);
			UIUtils.SetActive(othereffect, false);
		} else {
			UIUtils.SetActive(othereffect, true);
			UIUtils.SetActive(tipBtn, false);
		}
	}

	private void onGoToRewardLevel(GameObject target) {
		// The search starts after the current selection, so repeated clicks step through claimable
		// levels; a negative result falls back to index 0.
		int lvl = model.levelMainModel.GetCanRewardTaskLevel(UITaskLevelPopTopItem.selectId + 1);
		if (lvl < 0) lvl = 0;
		float f_row = lvl / 4.0f;
		if (f_row < 0) f_row = 0;
		int row = (int)f_row;
		int lCount = Mathf.CeilToInt(model.levelMainModel.levels.Count / 4.0f);

		topList.Config(lCount + 2, false, -row - 1);
		SelectLevel(lvl);
		MoveTo(lvl);
	}
}

/// <summary>
/// One row of the top strip, holding four level nodes. Its statics carry the selection shared with
/// the popup and the nodes.
/// </summary>
class UITaskLevelPopTopItem : UIActivityRight_List_Item {
	public static List<Table_TaskData> list;
	public static int lv;

	private List<UITaskLevelPopTopLevelItem> items;

	public UITaskLevelPopTopItem(Transform tranf) : base(tranf) {}

	protected override void OnInit() {
		base.OnInit();
		items = new List<UITaskLevelPopTopLevelItem>();
		for (int i = 0; i < 4; i++) {
			Transform t_item = UIUtils.FindComponentByChild<Transform>(transform, "item{0}", i);
			items.Add(new UITaskLevelPopTopLevelItem(t_item));
		}
	}

	public override void ClearDataComponent() {
		base.ClearDataComponent();
		int count = items.Count;
		while (count-- > 0) {
			items[count].ClearDataComponent();
		}
		items = null;
	}

	public void Update(TaskManagerModel model, int id) {
		// Row id r covers level indexes (r - 1) * 4 to (r - 1) * 4 + 3. For example, row 1 covers
		// 0..3, and indexes outside 0..levels.Count - 1 hide that node.
		int index = (id - 1) * 4;
		int lCount = model.levelMainModel.levels.Count;
		UIUtils.SetActive(gameObject, true);
		for (int i = 0; i < 4; i++) {
			id = index + i;
			if (id < 0) {
				items[i].Hide();
				continue;
			}
			if (id >= lCount) {
				items[i].Hide();
				continue;
			}
			UITaskLevelPopTopLevelItem item = items[i];
			item.Show(model, id);
		}
	}

	public static int selectId = -1;
	public static int showEffectId = -1;
}

/// <summary>
/// One level node: it shows the level number, the locked, open or finished state, experience
/// progress, a connector to the next node, a red dot when rewards are claimable, and up to four
/// function-unlock icons.
/// </summary>
class UITaskLevelPopTopLevelItem : ComponentBase {
	private UILabel label_value;
	private UISprite progress;
	private UISprite open;
	private UISprite line;
	private UISprite line1;
	private GameObject select;
	private GameObject lockobj;
	private GameObject redDot;
	private GameObject finish;
	private GameObject effect;

	private List<UITaskLevelPopTopFunItem> funs;

	private int id;

	private bool hasOpen = false;

	public UITaskLevelPopTopLevelItem(Transform tranf) : base(tranf) {}

	public void Show(TaskManagerModel model, int id) {
		UIUtils.SetActive(this.gameObject, true);
		this.id = id;
		int myLevel = model.levelMainModel.myLevel;
		if (UITaskLevelPopTopItem.selectId == id) {
			UIUtils.SetActive(select, true);
			// The selected node asks the popup to scroll it on screen, except for the first two
			// indexes.
			if (id > 1) {
				UITaskLevelPop.instance.AutoMove(this.gameObject.transform.position);
			}
		} else {
			UIUtils.SetActive(select, false);
		}
		if (UITaskLevelPopTopItem.showEffectId == id) {
			showEffect();
		}
		int level = model.levelMainModel.levels[id];
		UIUtils.SetData(label_value, level);

		UIUtils.SetActive(line1, false);
		UIUtils.SetActive(line, false);
		// The last node gets no connector. Others use line1 when the level is at or above the
		// model's level, and line otherwise.
		if (id < model.levelMainModel.levels.Count - 1) {
			if (level >= myLevel) {
				UIUtils.SetActive(line1, true);
			} else {
				UIUtils.SetActive(line, true);
			}
		}
		if (model.levelMainModel.CanRewardByLevel(level) > 0) {
			UIUtils.SetActive(redDot, true);
		} else {
			UIUtils.SetActive(redDot, false);
		}

		bool locked = true;
		UIUtils.SetActive(finish, false);
		UIUtils.SetActive(lockobj, false);
		UIUtils.SetActive(label_value, true);
		hasOpen = myLevel >= level;
		if (hasOpen) {
			UIUtils.SetActive(open, true);
			progress.fillAmount = 1;
			locked = false;
			// An open level counts as finished once its completed count reaches its task count;
			// the number label is then swapped for the finish mark.
			if (model.levelMainModel.HasComplete(level) >= model.levelMainModel.GetTaskCount(level)) {
				UIUtils.SetActive(finish, true);
				UIUtils.SetActive(label_value, false);
			} else {
				UIUtils.SetActive(finish, false);
				UIUtils.SetActive(label_value, true);
			}

			int mLevel = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
			if (level == mLevel) {
				int currExp = ModelManager.GetModel<PlayerAttriModel>().m_baseInfo._iPlayerEXP;
				Table_ExpData expData = TableInit.Exp[level];
				if (expData != null) {
					float startPercent = 0.08f;
					float endPercent = 0.91f;
					float diffPercent = endPercent - startPercent;
					// Only the player's current grade shows partial progress, mapped into the
					// bar's 0.08–0.91 span. For example, 500 of 1000 exp gives 0.08 + 0.5 * 0.83 =
					// 0.495.
					float percent = (float)currExp / (float)expData.mExp;
					progress.fillAmount = startPercent + percent * diffPercent;
				}
			}
		} else {
			UIUtils.SetActive(open, false);
			progress.fillAmount = 0;
			UIUtils.SetActive(lockobj, true);
			UIUtils.SetActive(label_value, false);
		}

		int fCount = funs.Count;
		for (int i = 0; i < fCount; i++) {
			funs[i].Hide();
		}
		List<Table_FuncOpen> list = model.levelMainModel.GetFuns(level);
		if (list != null) {
			// Only the first fCount table entries are examined, and entries whose levelShow is not
			// True are skipped; k packs the shown entries into the leading slots.
			fCount = Mathf.Min(fCount, list.Count);
			int k = 0;
			for (int i = 0; i < fCount; i++) {
				Table_FuncOpen fun = list[i];
				if (fun.levelShow != (int)Func_levelShow.True) continue;
				funs[k++].Show(fun, locked);
			}
		}
	}

	protected override void OnInit() {
		label_value = UIUtils.FindComponentByChild<UILabel>(transform, "label");
		progress = UIUtils.FindComponentByChild<UISprite>(transform, "progress");
		open = UIUtils.FindComponentByChild<UISprite>(transform, "open");
		line = UIUtils.FindComponentByChild<UISprite>(transform, "line");
		line1 = UIUtils.FindComponentByChild<UISprite>(transform, "line1");
		select = UIUtils.FindGameObectByChild(transform, "select");
		lockobj = UIUtils.FindGameObectByChild(transform, "lock");
		redDot = UIUtils.FindGameObectByChild(transform, "sprite_new");
		finish = UIUtils.FindGameObectByChild(transform, "finish");

		effect = UIUtils.FindGameObectByChild(transform, "levelupEffect");
		UIUtils.SetActive(effect, false);

		funs = new List<UITaskLevelPopTopFunItem>();
		for (int i = 0; i < 4; i++) {
			Transform t_fun = UIUtils.FindComponentByChild<Transform>(transform, "f{0}", i);
			// Missing f{N} children are skipped, so funs may hold fewer than four slots.
			if (t_fun == null) continue;
			funs.Add(new UITaskLevelPopTopFunItem(t_fun));
		}

		GameObject go = UIUtils.FindGameObectByChild(transform, "normal");
		UIEventListener.Get(go).onClick = onSelectLevel;
	}

	public override void ClearDataComponent() {
		base.ClearDataComponent();
		int count = funs.Count;
		while (count-- > 0) {
			funs[count].ClearDataComponent();
		}
		funs = null;
	}

	private void onSelectLevel(GameObject target) {
		UITaskLevelPop.instance.SelectLevel(this.id);
	}

	private void showEffect() {
		// Resetting showEffectId first stops later redraws from replaying the effect. The tweeners
		// are disabled, then play as group 5 after 0.2 s, and when they finish the popup is told
		// the effect is complete.
		UITaskLevelPopTopItem.showEffectId = -1;
		UIUtils.SetActive(this.effect, true);
		UITweener[] tweeners = this.effect.GetComponentsInChildren<UITweener>(true);
		int count = tweeners.Length;
		while (count-- > 0) {
			tweeners[count].enabled = false;
		}
		vp_Timer.Handle handle = new vp_Timer.Handle();
		vp_Timer.In(0.2f, () => {
			UIUtils.GetCustomComponent<UIPlayTween>(this.effect).Play(5, true);
			UIUtils.GetCustomComponent<UIPlayTween>(this.effect).AddFinish(() => {
				UIUtils.SetActive(this.effect, false);
				UITaskLevelPop.instance.showEffectComplete();
			});
		}, handle);
	}
}

/// <summary>
/// One function-unlock icon on a level node, coloured and iconed by its locked flag. Clicking it
/// redirects to the function only when unlocked.
/// </summary>
class UITaskLevelPopTopFunItem : ComponentBase {
	private UILabel label_value;
	private UISprite lockIcon;
	private UISprite unlockIcon;
	private GameObject arrow;
	private Table_FuncOpen data;
	private bool locked;

	public UITaskLevelPopTopFunItem(Transform tranf) : base(tranf) {}

	protected override void OnInit() {
		label_value = UIUtils.FindComponentByChild<UILabel>(transform, "label");
		lockIcon = UIUtils.FindComponentByChild<UISprite>(transform, "lock");
		unlockIcon = UIUtils.FindComponentByChild<UISprite>(transform, "unlock");
		arrow = UIUtils.FindGameObectByChild(transform, "arrow");
		UIEventListener.Get(UIUtils.FindGameObectByChild(transform, "bg")).onClick = clickHandler;
	}

	public void Show(Table_FuncOpen data, bool locked) {
		this.data = data;
		this.locked = locked;

		UIUtils.SetActive(this.transform, true);
		UIUtils.SetActive(arrow, !locked);
		if (locked) {
			UIUtils.SetActive(lockIcon, true);
			UIUtils.SetActive(unlockIcon, false);
		} else {
			UIUtils.SetActive(lockIcon, false);
			UIUtils.SetActive(unlockIcon, true);
		}

		string valueFMT = locked ? "[898989]{0}[-]" : "[00F4FF]{0}[-]";
		string value = string.Format(valueFMT, Language.ValueForKey(data._sText));
		UIUtils.SetData(label_value, value);
	}

	private void clickHandler(GameObject target) {
		if (locked) return;
		UIRedirect.OnRedirectByEFuncOpen(data._iTableId);
	}
}
