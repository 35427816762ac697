/*
 * Plays a group of story dialog lines with a left and a right speaker panel and typewriter text,
 * then closes and calls an optional callback. OnShow loads the lines for a group id and shows
 * index 0. Each Btn_next click first speeds up text that is still printing and only advances the
 * index when printing has finished. A change of speaker side runs tweens on both panels and keeps
 * the previous speaker's picture on the back image. Ending disables the view collider, runs the
 * closing tweens and, when they finish, hides both panels, removes this panel and calls the
 * callback.
 */
using System;
using System.Collections.Generic;
using Resource;
using UnityEngine;

public class UILevelStoryPop : UIBase
{
    #region 字段

    #region UI

    private UILabel _label_Overlap;
    private UILabel _label_left_down;
    private UILabel _label_right_down;

    private GameObject _obj_left;
    private UITexture _img_left_front;
    private UITexture _img_left_back;
    private TalkUI _left_talk;
    private Transform _left;
    private UIPlayTween _playTween_left;

    private GameObject _obj_right;
    private UITexture _img_right_front;
    private UITexture _img_right_back;
    private TalkUI _right_talk;
    private Transform _right;
    private UIPlayTween _playTween_right;

    private UIPanel _uiPanel;
    private GameObject _obj_overLap;
    #endregion

    /// <summary>
    /// Characters per second: printing at the fast speed is five times quicker than at the normal
    /// speed.
    /// </summary>
    private int _iNormal = 10;//字体打印速度（正常速度）
    private int _iFast = 50;//字体打印速度（快速）
    private int _iGroupId;//一组台词对应的Id
    private List<Table_Dialog> _listDialog;//一组台词内容
    private int _iCurIndex = 0;//当前台词索引

    private Action _actionCall;//回调函数

    /// <summary>
    /// Set when a line starts printing and cleared by the typewriter finish callback. It decides
    /// whether Btn_next speeds up the text or moves to the next line.
    /// </summary>
    private bool _bTextAnim = false;//文字正在播放动画
    private TypewriterEffect _effect;
    private bool _bTextFast = false;//使用快速模式
    /// <summary>
    /// The side that is currently speaking. It is reset to None when the talk ends, so the next
    /// opening treats the first line as a side change.
    /// </summary>
    private Enum_Position _ePosition;
    /// <summary>
    /// The last line shown. Its picture is copied onto the back image of the side that stops
    /// speaking.
    /// </summary>
    private Table_Dialog _preDialog;//前一个对话
    #endregion

    public override void ClearUIData()
    {
        base.ClearUIData();
        // Both TalkUI helpers are cleared and dropped here because CreateComponent builds new
        // ones.
        _left_talk.ClearComponent();
        _left_talk = null;
        _right_talk.ClearComponent();
        _right_talk = null;
        _listDialog = null;
        _actionCall = null;
        _preDialog = null;
    }

    protected override void CreateComponent()
    {
        eViewType = EUIViewType.TipUI;
        _label_Overlap = UIUtils.FindComponentByChild<UILabel>(mTransform, "frame/top/Btn_overlap/label");
        _label_left_down = UIUtils.FindComponentByChild<UILabel>(mTransform,
            "frame/bottom/icon_BG_1/left/icon_bg/icon_arrowlabel_continue");
        _label_right_down = UIUtils.FindComponentByChild<UILabel>(mTransform,
            "frame/bottom/icon_BG_2/right/icon_bg/icon_arrowlabel_continue");

        _obj_left = UIUtils.FindGameObectByChild(transform, "frame/bottom/icon_BG_1");
        _left = UIUtils.FindComponentByChild<Transform>(transform, "frame/bottom/icon_BG_1/left/icon_bg");
        _left_talk = new TalkUI(_left);
        _img_left_front = UIUtils.FindComponentByChild<UITexture>(transform, "frame/bottom/icon_BG_1/left/icon_left");
        _img_left_back = UIUtils.FindComponentByChild<UITexture>(transform, "frame/bottom/icon_BG_1/left/icon_left2");
        _playTween_left = UIUtils.FindComponentByChild<UIPlayTween>(transform, "frame/bottom/icon_BG_1");

        _obj_right = UIUtils.FindGameObectByChild(transform, "frame/bottom/icon_BG_2");
        _right = UIUtils.FindComponentByChild<Transform>(transform, "frame/bottom/icon_BG_2/right/icon_bg");
        _right_talk = new TalkUI(_right);
        _img_right_front = UIUtils.FindComponentByChild<UITexture>(transform, "frame/bottom/icon_BG_2/right/icon_right");
        _img_right_back = UIUtils.FindComponentByChild<UITexture>(transform,
            "frame/bottom/icon_BG_2/right/icon_right2");
        _playTween_right = UIUtils.FindComponentByChild<UIPlayTween>(transform, "frame/bottom/icon_BG_2");

        _uiPanel = transform.GetComponent<UIPanel>();
        _obj_overLap = UIUtils.FindGameObectByChild(transform, "frame/top/Btn_overlap");

        // Both speaker panels start hidden, so the first line always takes the branch that
        // activates its side.
        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
    }

    protected override void OnShow(params object[] args)
    {
        // args[0] must be the int dialog group id, and args[1] the Action to run after the talk
        // ends, or null.
        _iGroupId = (int)args[0];

        _actionCall = args[1] as Action;
        _listDialog = TableInit.Dialog.GetListDialog(_iGroupId);
        // The index is reset because the panel instance may be shown again with another group.
        _iCurIndex = 0;
        onShowTalk(_iCurIndex);

        // The skip button sits at a different height depending on whether a game scene is running.
        if (Singleton<SceneManager>.Instance.InGame)
        {
            _obj_overLap.transform.localPosition = new Vector3(512, -30, 0);
        }
        else
        {
            _obj_overLap.transform.localPosition = new Vector3(512, -88, 0);
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        if (go.name == "Btn_next")
        {
            // The first click during printing only raises the speed. _bTextFast records this, and
            // the finish callback resets both flags.
            if (_bTextAnim)//如果文本正在做动画
            {
                _effect.charsPerSecond = _iFast;//提速
                _bTextFast = true;
            }
            else//不在播放动画
            {
                _iCurIndex++;
                onShowTalk(_iCurIndex);
            }
        }
        else if (go.name == "Btn_overlap")
        {
            OnEndTalk();
        }
    }

    /// <summary>
    /// 展示对话
    /// </summary>
    /// <param name="index"></param>
    private void onShowTalk(int index)
    {
        // Stepping past the last line ends the talk the same way the skip button does. For
        // example, with 3 lines, the click that moves the index to 3 closes the panel.
        if (index >= _listDialog.Count)
        {
            OnEndTalk();
        }
        else
        {
            Table_Dialog dialog = _listDialog[index];
            // A null entry shows nothing and leaves the flags alone, so the next click moves on to
            // the following index.
            if (dialog == null)
                return;

            if (dialog.iCharacterPos == (int)eTalkPos.Left)//0-left 其他数值-right
            {
                // The side-change tweens run only when the speaker side changes. Consecutive lines
                // on the same side just replace the text and the picture.
                if (_ePosition != Enum_Position.Left)
                {
                    //检测右侧人的退出动画
                    if (_obj_right.activeSelf)
                    {
                        //清理右边正在播放的动画相关(防止打断动画后，动画不能继续播放)
                        _right_talk.Clear();
                        _playTween_right.Play(4, true);
                        if (_preDialog != null)
                        {
                            _img_right_back.mainTexture = ResourceManager.LoadResource<Texture>(_preDialog.sCharacterPic,
                                LoadedAssetType.AssetType_CharacterTexture);
                        }
                    }

                    if (_obj_left.activeSelf == false)
                    {
                        // A hidden side is activated before its tween starts, so the tween runs on
                        // a visible object. An already visible side plays a different tween group
                        // instead.
                        UIUtils.SetActive(_obj_left, true);
                        _playTween_left.Play(7, true);
                    }
                    else
                    {
                        _playTween_left.Play(5, true);
                    }
                    _ePosition = Enum_Position.Left;
                }
                // Recorded on every line, so on a side change the back image receives the picture
                // of the line shown just before.
                _preDialog = dialog;
                showLeftTalk(dialog);
            }
            else
            {
                if (_ePosition != Enum_Position.Right)
                {
                    if (_obj_left.activeSelf)
                    {
                        _left_talk.Clear();

                        _playTween_left.Play(4, true);
                        if (_preDialog != null)
                        {
                            _img_left_back.mainTexture = ResourceManager.LoadResource<Texture>(_preDialog.sCharacterPic,
                                LoadedAssetType.AssetType_CharacterTexture);
                        }
                    }

                    if (_obj_right.activeSelf == false)
                    {
                        UIUtils.SetActive(_obj_right, true);
                        _playTween_right.Play(7, true);
                    }
                    else
                    {
                        _playTween_right.Play(5, true);
                    }
                    _ePosition = Enum_Position.Right;
                }
				_preDialog = dialog;
                showRightTalk(dialog);
            }
        }
    }

    private void showLeftTalk(Table_Dialog dialog)
    {
        // The flag is set before the text starts, so a click made during printing speeds it up
        // instead of skipping it.
        _bTextAnim = true;
        _left_talk.Clear();

        _img_left_front.mainTexture = ResourceManager.LoadResource<Texture>(dialog.sCharacterPic,
            LoadedAssetType.AssetType_CharacterTexture);
        // MakePixelPerfect resizes the texture widget to the native size of the newly loaded
        // picture.
        _img_left_front.MakePixelPerfect();
        _left_talk.obj_talk.SetActive(true);

        // Puts the name above the panel's base depth so it draws over the character picture. The
        // name is wrapped in NGUI color markup.
        UIUtils.SetDepth(_left_talk.text_name, _uiPanel.depth + 2);
        UIUtils.SetData(_left_talk.text_name, string.Format("[FFBE00]{0}[-]", Language.ValueForKey(dialog.sCharacterName)));

        OnTextAnim(_left_talk.label_content, Language.ValueForKey(dialog.sDialogId), () =>
        {
            _bTextAnim = false;
            _bTextFast = false;
        });
    }

    private void showRightTalk(Table_Dialog dialog)
    {
        _bTextAnim = true;
        _right_talk.Clear();

        _img_right_front.mainTexture = ResourceManager.LoadResource<Texture>(dialog.sCharacterPic,
            LoadedAssetType.AssetType_CharacterTexture);
        _img_right_front.MakePixelPerfect();
        _right_talk.obj_talk.SetActive(true);

        UIUtils.SetDepth(_right_talk.text_name, _uiPanel.depth + 2);
        UIUtils.SetData(_right_talk.text_name, string.Format("[FFBE00]{0}[-]", Language.ValueForKey(dialog.sCharacterName)));

        OnTextAnim(_right_talk.label_content, Language.ValueForKey(dialog.sDialogId), () =>
        {
            _bTextAnim = false;
            _bTextFast = false;
        });
    }

    /// <summary>
    /// 结束对话
    /// </summary>
    private void OnEndTalk()
    {
        // Input to the current view is blocked while the closing tweens run. OnPlayTweenFinish
        // enables it again.
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        // With _ePosition None, no tween runs, so the finish callback is called at once.
        if (_ePosition == Enum_Position.Left)
        {
            // The finish handler is attached to the tween of the side that is speaking. If the
            // other side is still visible, it plays its own tween alongside.
            _playTween_left.Play(6, true);
            _playTween_left.AddFinish(OnPlayTweenFinish);
            if (_obj_right.activeSelf)
            {
                _playTween_right.Play(3, true);
            }
        }
        else if (_ePosition == Enum_Position.Right)
        {
            _playTween_right.Play(6, true);
            _playTween_right.AddFinish(OnPlayTweenFinish);
            if (_obj_left.activeSelf)
            {
                _playTween_left.Play(3, true);
            }
        }
        else
        {
            OnPlayTweenFinish();
        }
    }

    /// <summary>
    /// 播放tween动画结束
    /// </summary>
    private void OnPlayTweenFinish()
    {
        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
        _ePosition = Enum_Position.None;

        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        // The panel is removed before the callback runs, so the callback can open other UI without
        // this popup on top.
        Singleton<GUIManager>.Instance.RemovePanel<UILevelStoryPop>();
        if (_actionCall != null)
        {
            _actionCall();
            // Cleared so that a later finish cannot run the same callback again.
            _actionCall = null;
        }
    }

    private void OnTextAnim(UILabel label, string content, Action action)
    {
        // The typewriter component is kept in _effect, so a Btn_next click can change its speed
        // while the line prints.
        _effect = UIUtils.GetCustomComponent<TypewriterEffect>(label.gameObject);
        if (_effect == null)
            return;
        lock (_effect)
        {
            _effect.charsPerSecond = _iNormal;
            // The text is set before ResetToBeginning, so the typewriter restarts on the new line.
            // The finish call added just before resets the animation flags.
            label.text = content;
            _effect.AddFinishCall(action);
            _effect.ResetToBeginning(false);
        }
    }
}
