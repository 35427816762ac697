/*
 * Shows a scrolling list of names on a pool of seven rows, and reports the row the user clicks.
 * OnInit caches each row's label and select sprite by the row's instance ID, hides the rows and
 * the panel, and hooks the wrap content's fill callback. Show stores the name list and callback,
 * re-sorts the rows and resets the scroll position. OnInitItem fills rows by index. Clicking a row
 * hides the panel and passes that row's text to the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SetHistory : ComponentBase {
    private UIScrollView _scrollView;
    private UIWrapContent _wrapContent;
    /// <summary>
    /// Keyed by the row GameObject's instance ID, so OnClick and OnInitItem can find the cached
    /// label of a row they receive.
    /// </summary>
    private Dictionary<int, HistoryItem> _dicHistory;

    private List<string> _listName;
    private Action<string> _actionCall;

    public SetHistory(Transform tranf) : base(tranf) {

    }

    protected override void OnInit() {
        _scrollView = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
        _wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scroll_view/uiwrap");

        _dicHistory = new Dictionary<int, HistoryItem>();
        for (int i = 0; i < 7; i++) {
            Transform tranf = UIUtils.FindComponentByChild<Transform>(transform, "scroll_view/uiwrap/item_" + i);
            HistoryItem item = new HistoryItem();
            item.labelName = UIUtils.FindComponentByChild<UILabel>(transform, "scroll_view/uiwrap/item_" + i + "/label_name");
            item.iconSelect = UIUtils.FindComponentByChild<UISprite>(transform, "scroll_view/uiwrap/item_" + i + "/select");
            tranf.gameObject.SetActive(false);
            UIEventListener.Get(tranf.gameObject).onClick = OnClick;
            _dicHistory.Add(tranf.gameObject.GetInstanceID(), item);
        }
        _wrapContent.onInitializeItem = OnInitItem;
        gameObject.SetActive(false);
    }

    public void Show(List<string> list, Action<string> action) {
        gameObject.SetActive(true);
        _listName = list;
        _actionCall = action;
        _wrapContent.SortAlphabetically();

        _scrollView.ResetPosition();
    }

    public override void OnClick(GameObject go) {
        base.OnClick(go);

        // The name is read from the row's label, so it is the entry OnInitItem last wrote there.
        var name = _dicHistory[go.GetInstanceID()].labelName.text;
        Hide();

        if (_actionCall != null) {
            _actionCall(name);
        }
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex) {
        // Abs makes a negative realIndex such as -2 read entry 2.
        int _index = Mathf.Abs(realIndex);

        if (_listName == null || _listName.Count <= 0) {
            go.SetActive(false);
            return;
        }

        // Rows past the list's end are hidden, for example index 5 when the list has three names.
        if (_index >= _listName.Count) {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);
        _dicHistory[go.GetInstanceID()].labelName.text = _listName[_index];
    }

    public class HistoryItem {
        public UILabel labelName;
        public UISprite iconSelect;
    }
}
