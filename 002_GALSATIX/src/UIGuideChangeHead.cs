/*
 * Lets a new player set a name and pick a head icon and frame, then sends all three in one
 * request. CreateComponent finds the widgets and clones seven reusable rows. OnShow loads the
 * current icon and frame from the avatar table and turns on the head tab; the tab's onChange runs
 * Refresh, which loads the ids GetFreeHeadOrFrame returns into _listid and sets the wrap range.
 * Ensure checks the trimmed name, sends it with only the changed ids, and uses _bSend to stop
 * double sends. Hiding the panel prepares the first level and advances the guide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UIGuideChangeHead : UITipBase {

	UISprite _icon_head;
	UISprite _icon_frame;
	UIInput _input_name;
	UILabel _label_notice;
	UILabel _label_head;
	UILabel _label_frame;
	UILabel _label_btnEnsure;
	UIToggle _toggle_head;
	UIToggle _toggle_frame;
	UIScrollView _scroll_view;
	UIWrapContent _uiWrap;
	GameObject _obj_item;

	List<UIPlayerHead> _listHead;
	/// <summary>
	/// Shift added to a wrap realIndex to get the matching position in _listid; only Refresh sets
	/// it.
	/// </summary>
	int _iOffset;
	/// <summary>
	/// Head id when the panel opened. SendPlayerChoice sends 0 when the selected id equals it, and
	/// the frame id below works the same way.
	/// </summary>
	int _iCurPlayerHeadId;
	int _iCuePlayerFrameId;
	bool _bHead;
	/// <summary>
	/// True from the ChangeHeadIconAndName call until OnBack_Action runs, so repeated ensure clicks
	/// send one request.
	/// </summary>
	bool _bSend;

	UIPlayerHead _preHead;
	Table_Avatar _selectHead;
	Table_Avatar _selectFrame;
	List<int> _listid;
	PlayerAttriModel _playerModel;
	PlayerAttriControl _playerControl;

	protected override void CreateComponent() {
		base.CreateComponent();

		_playerModel = ModelManager.GetModel<PlayerAttriModel>();
		_playerControl = ControlManager.GetControl<PlayerAttriControl>();

		_icon_head = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/frame/top/showhead/icon_head");
		_icon_frame = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/frame/top/showhead/icon_frame");
		_input_name = UIUtils.FindComponentByChild<UIInput>(transform, "adapter/frame/top/input");
		_label_notice = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/top/label_notice");
		_label_head = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/top/toggle_head/Label");
		_label_frame = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/top/toggle_frame/Label");
		_label_btnEnsure = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/top/Btn_ensure/Label");
		_toggle_head = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/frame/top/toggle_head");
		_toggle_frame = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/frame/top/toggle_frame");

		_scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/frame/bottom/ScrollView");
		_uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "adapter/frame/bottom/ScrollView/uiwrap");
		_obj_item = UIUtils.FindGameObectByChild(transform, "adapter/frame/bottom/item");

		_toggle_head.onChange.Add(new EventDelegate(this.OnToggleClick));
		_toggle_frame.onChange.Add(new EventDelegate(this.OnToggleClick));
		_input_name.onChange.Add(new EventDelegate(this.OnInputChange));

		// Needs _uiWrap and _obj_item, so it must run after the lookups above.
		OnAddChild();
	}

	public override void ClearUIData() {
		base.ClearUIData();

		_icon_head = null;
		_icon_frame = null;
		_input_name = null;
		_label_notice = null;
		_label_head = null;
		_label_frame = null;
		_label_btnEnsure = null;
		_toggle_head = null;
		_toggle_frame = null;
		_scroll_view = null;
		_uiWrap = null;
		_obj_item = null;

		for (int i = 0; i < _listHead.Count; i++) {
			_listHead[i].ClearDataComponent();
			_listHead[i] = null;
		}
		_listHead = null;

		_preHead = null;
		_selectHead = null;
		_selectFrame = null;
		_playerModel = null;
		_playerControl = null;

		_listid.Clear();
		_listid = null;
	}

	protected override void OnShow(params object[] args) {
		base.OnShow(args);

		_iCurPlayerHeadId = _playerModel.GetPlayerIconId();
		_iCuePlayerFrameId = _playerModel.GetPlayerFrameId();
		// If either lookup gives null, the matching sprite is left as it was.
		_selectHead = TableInit.Avatar[_iCurPlayerHeadId];
		_selectFrame = TableInit.Avatar[_iCuePlayerFrameId];

		if (_selectHead != null) {
			UIUtils.SetData(_icon_head, _selectHead.sAvatarPicName);
		}
		if (_selectFrame != null) {
			UIUtils.SetData(_icon_frame, _selectFrame.sAvatarPicName);
		}

		// Turning the head toggle on fires OnToggleClick, which calls Refresh(true). If the toggle
		// is already on, nothing fires here.
		if (!_toggle_head.value) {
			_toggle_head.value = true;
		}

		UIUtils.SetData(_label_notice, Language.ValueForKey("ChangeHead_btn_Notice"));
		UIUtils.SetData(_label_head, Language.ValueForKey("ChangeHead_btn_head"));
		UIUtils.SetData(_label_frame, Language.ValueForKey("ChangeHead_btn_frame"));
		UIUtils.SetData(_label_btnEnsure, Language.ValueForKey("Dialog_btn_ensure"));
		_input_name.defaultText = Language.ValueForKey("PlayerInput_tip_inputName");
	}

	protected override void OnClicked(GameObject go) {
		switch (go.name) {
		case "Btn_random": {
			OnRandomNameClick();
			break;
		}
		case "Btn_ensure": {
			OnEnsureClick();
			break;
		}
		}
	}

	protected override void OnHide() {
		base.OnHide();

		// Readies the first level as a normal PvE match, then looks up the current guide step.
		Singleton<SceneManager>.Instance.InitBattleSceneData(CUrlManager.FirstLevel, EGameMatchType.NormalPVE);
		int guideid = GuideStatic.GetGuideNo();
		Table_Guide table_guide = TableInit.Guide[guideid];
		// A missing guide row is logged and stops here, so the guide step is not advanced.
		if (table_guide == null) {
			CAppLogPrint.ErrorFormat("新手关引导配置错误!");
			return;
		}
		// Only with guides enabled does it move to iNextId and pass iRollBack to SetWantNextGuide.
		if (ConfigData.bGuideOpen) {
			GuideStatic.SetGuideNo(table_guide.iNextId, string.Empty);
			GuideStatic.SetWantNextGuide(table_guide.iRollBack);
		}
	}

	#region UI
	void OnRandomNameClick() {
		// The reply goes to OnRefreshInput, which reads the name back from the model, not from the
		// response.
		_playerControl.RandomName(OnRefreshInput);
	}

	void OnRefreshInput(ResponseBase response) {
		// A failure shows the raw error code name and leaves the input untouched.
		if (response.errorCode != EErrorCode.ErrorCode_Success) {
			UIPublicManager.OpenDialogOK(response.errorCode.ToString());
			return;
		}

		string name = _playerModel.GetPlayerRandomName();
		if (!string.IsNullOrEmpty(name)) {
			_input_name.value = name;
		}
	}

	void OnEnsureClick() {
		// Ignores clicks while a request is pending, and sends only when the name passes
		// validation.
		if (_bSend) {
			return;
		}

		if (!CheckModifyName()) {
			return;
		}

		SendPlayerChoice();
	}

	bool CheckModifyName() {
		// Checks the trimmed name in order: empty, then characters other than letters, digits and
		// Chinese, then sensitive words. The first failure shows its warning and returns false.
		string newText = _input_name.value.Trim();
		if (string.IsNullOrEmpty(newText)) {
			UIPublicManager.OpenDialogWarnText("PlayerInput_tip_newNameCantNone");
			return false;
		}
		if (!RegexUtils.CheckLetterNumChinese(newText)) {
			UIPublicManager.OpenDialogWarnText("PlayerInput_tip_haveSpecificSymbol");
			return false;
		}
		if (WordFilter.IsSensitive(newText)) {
			UIPublicManager.OpenDialogWarnText("PlayerInput_tip_haveSensitive");
			return false;
		}
		return true;
	}

	void SendPlayerChoice() {
		// 0 means unchanged. With a current head of 1001, selecting 1001 sends "0" while selecting
		// 1002 sends "1002".
		int iHeadId = 0;
		if (_selectHead.iTableId != _iCurPlayerHeadId) {
			iHeadId = _selectHead.iTableId;
		}
		int iFrameId = 0;
		if (_selectFrame.iTableId != _iCuePlayerFrameId) {
			iFrameId = _selectFrame.iTableId;
		}

		_bSend = true;
		_playerControl.ChangeHeadIconAndName(iHeadId.ToString(), iFrameId.ToString(), _input_name.value.Trim(), OnBack_Action);
	}

	void OnBack_Action(ResponseBase response) {
		// Cleared before the result is checked, so the user can retry after a failure. Success
		// closes the panel through GUIManager.OnBack.
		_bSend = false;
		if (response.errorCode != EErrorCode.ErrorCode_Success) {
			UIPublicManager.OpenDialogOK(Language.ValueForKey(response.errorCode.ToString()));
			return;
		}

		Singleton<GUIManager>.Instance.OnBack();
	}

	void OnToggleClick() {
		UIToggle toggle = UIToggle.current;
		// Both toggles call this. The toggle that switches off is ignored, so each tab change
		// refreshes once.
		if (!toggle.value) {
			return;
		}
		if (toggle.name == "toggle_head") {
			_bHead = true;
		}
		else if (toggle.name == "toggle_frame") {
			_bHead = false;
		}

		Refresh(_bHead);
	}

	void Refresh(bool bHead) {
		// Finds the selected id's position. If the id isn't in the list, index stays 0 and the
		// list starts at the top.
		_listid = TableInit.Avatar.GetFreeHeadOrFrame(bHead);
		int selectid = bHead ? _selectHead.iTableId : _selectFrame.iTableId;
		int index = 0;
		for (int i = 0; i < _listid.Count; i++) {
			if (_listid[i] == selectid) {
				index = i;
				break;
			}
		}

		_iOffset = 0;
		// A short list, or a selection among the first five, needs no shift. For example, Count 3
		// gives minIndex 0 and maxIndex 2.
		if (_listid.Count < 5 || index < 5) {
			_iOffset = 0;
			_uiWrap.minIndex = 0;
			_uiWrap.maxIndex = _listid.Count - 1;
		}
		else if ((_listid.Count - index) <= 5) {
			_iOffset = _listid.Count - 6;
			_uiWrap.minIndex = -_iOffset;
			_uiWrap.maxIndex = 5;
		}
		else {
			_iOffset = index;
			_uiWrap.minIndex = -_iOffset;
			_uiWrap.maxIndex = _listid.Count - _iOffset - 1;
		}

		// Resets the scroll and sorts the rows again so they are laid out for the new range.
		_scroll_view.ResetPosition();
		_uiWrap.SortAlphabetically();
	}

	void OnAvatarClick(UIPlayerHead head) {
	}

	void OnSelectItem(Table_Avatar avatar) {
	}
	#endregion

	#region event
	void OnAddChild() {
		// The template stays hidden. The seven clones, named item_0 to item_6, are the pooled rows
		// the wrap recycles.
		UIUtils.SetActive(_obj_item, false);
		UIPlayerHead head = null;
		_listHead = new List<UIPlayerHead>();
		for (int i = 0; i < 7; i++) {
			GameObject obj = NGUITools.AddChild(_uiWrap.gameObject, _obj_item);
			obj.name = string.Format("item_{0}", i);

			head = new UIPlayerHead(obj.transform);
			_listHead.Add(head);
		}
		_uiWrap.onInitializeItem = OnInitializeItem;
	}

	void OnInitializeItem(GameObject go, int wrapIndex, int realIndex) {
		// Maps a row to its list entry using the Refresh offset. Rows past the end of _listid are
		// hidden.
		int index = Mathf.Abs(realIndex + _iOffset);
		if (index >= _listid.Count) {
			UIUtils.SetActive(go, false);
			return;
		}

		UIUtils.SetActive(go, true);
	}
	#endregion

	//player input change
	public void OnInputChange() {
		string inputName = _input_name.value;
		// Removes every disallowed character; each pass replaces from the unchanged inputName, so with
		// several bad characters only the last one's removal is kept.
		if (!string.IsNullOrEmpty(inputName) && (!RegexUtils.CheckLetterNumChinese(inputName))) {
			char[] values = inputName.ToCharArray();
			List<char> listbad = new List<char>();
			for (int i = 0; i < values.Length; i++) {
				// Tests each character alone with the same check CheckModifyName uses, and
				// collects every one that fails.
				if (!RegexUtils.CheckLetterNumChinese(values[i].ToString())) {
					listbad.Add(values[i]);
				}
			}
			if (listbad.Count > 0) {
				for (int i = 0; i < listbad.Count; i++) {
					_input_name.value = inputName.Replace(listbad[i].ToString(), string.Empty);
				}
			}
		}
	}
}
