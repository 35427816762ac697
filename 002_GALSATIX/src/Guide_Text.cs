/*
 * Runs a guide dialogue. Show loads the dialog rows for the guide's text id and steps through them
 * one at a time. Each row's speaker appears on a left or right panel chosen by its iCharacterPos.
 * When the speaker changes side, onShowTalk swaps the panels with tween states, and showLeftTalk
 * or showRightTalk writes the name and starts a typewriter animation through OnTextAnim.
 * OnNextTalk first speeds up a running animation and advances only once the typing has finished.
 * After the last row, OnEndTalk hides the talking panel and OnPlayTweenFinish re-enables the guide
 * collider and calls the Show callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 引导，说对话.
/// 两种情况：固定，变化.
/// </summary>
public class Guide_Text : ComponentBase
{
    #region UI

    /// <summary>
    /// Each side root's activeSelf is how onShowTalk tells whether that side is currently on
    /// screen.
    /// </summary>
    private GameObject _obj_left;
    /// <summary>
    /// The front texture shows the current speaker. The back texture is given the previous
    /// speaker's picture when this side is hidden in favour of the other side.
    /// </summary>
    private UITexture _img_left_front;
    private UITexture _img_left_back;
    private TalkUI _left_talk;
    private Transform _left;

    /// <summary>
    /// Plays the panel's Show, Hide, Idle2Hide, Idle2Talk and Talk2Idle transitions, selected by
    /// casting Enum_PlayTween to an int.
    /// </summary>
    private UIPlayTween _playTween_left;

    private GameObject _obj_right;
    private UITexture _img_right_front;
    private UITexture _img_right_back;
    private TalkUI _right_talk;
    private Transform _right;

    private UIPlayTween _playTween_right;

    #endregion

    #region 正常字速，快速读字

    /// <summary>
    /// Typewriter speeds in characters per second. Each line starts at _iNormal, and OnNextTalk
    /// raises it to _iFast while typing is still running.
    /// </summary>
    private int _iNormal = 15;
    private int _iFast = 100;

    #endregion

    #region 变量

    /// <summary>
    /// _index is the position in _listDialog. _bTextAnim is true from the start of a line until the
    /// typewriter's finish callback clears it.
    /// </summary>
    private int _index;
    private bool _bTextAnim;

    private TypewriterEffect _effect;
    private bool _bTextFast;
    private List<Table_Dialog> _listDialog;
    private Action<GameObject> _action;

    private InGamingControl _gameControl;
    private Table_Guide _guide;

    /// <summary>
    /// Records which side is talking. Any change of side in onShowTalk runs the panel swap, and
    /// None means neither side has spoken yet.
    /// </summary>
    private Enum_Position _ePosition;
    /// <summary>
    /// Holds the last row shown. onShowTalk sets it to the current row before OnTextAnim reads it
    /// for the dialog sound, and reads it again for the back texture on the next side change.
    /// </summary>
    private Table_Dialog _preDialog;

    #endregion

    /// <summary>
    /// The child named "left". It is placed by scene state in OnInit and shown only to players who
    /// are not new.
    /// </summary>
    private GameObject _skipGo;

    public Guide_Text(Transform tranf)
        : base(tranf)
    {

    }

    protected override void OnInit()
    {
        _obj_left = UIUtils.FindGameObectByChild(transform, "icon_BG_1");
        _left = UIUtils.FindComponentByChild<Transform>(transform, "icon_BG_1/left/icon_bg");
        _left_talk = new TalkUI(_left);
        _img_left_front = UIUtils.FindComponentByChild<UITexture>(transform, "icon_BG_1/left/icon_left");
        _img_left_back = UIUtils.FindComponentByChild<UITexture>(transform, "icon_BG_1/left/icon_left2");
        _playTween_left = UIUtils.FindComponentByChild<UIPlayTween>(transform, "icon_BG_1");

        _obj_right = UIUtils.FindGameObectByChild(transform, "icon_BG_2");
        _right = UIUtils.FindComponentByChild<Transform>(transform, "icon_BG_2/right/icon_bg");
        _right_talk = new TalkUI(_right);
        _img_right_front = UIUtils.FindComponentByChild<UITexture>(transform, "icon_BG_2/right/icon_right");
        _img_right_back = UIUtils.FindComponentByChild<UITexture>(transform, "icon_BG_2/right/icon_right2");
        _playTween_right = UIUtils.FindComponentByChild<UIPlayTween>(transform, "icon_BG_2");

        _skipGo = UIUtils.FindGameObectByChild(transform, "left");

        // Fetched again after ClearDataComponent has set it to null.
        if (_gameControl == null)
        {
            _gameControl = ControlManager.GetControl<InGamingControl>();
        }

        // Starting at None means the first row always differs from the stored side, so it takes
        // the side-change branch and plays the Show tween.
        _ePosition = Enum_Position.None;

        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);

        // The same x value is used either way. The y is 654 while a game is running and 598
        // otherwise.
        if (Singleton<SceneManager>.Instance.InGame)
        {
            _skipGo.transform.localPosition = new Vector3(570f, 654f, 0f);
        }
        else
        {
            _skipGo.transform.localPosition = new Vector3(570f, 598f, 0f);
        }
        UIUtils.SetActive(_skipGo, false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        #region UI

        _obj_left = null;
        _img_left_front = null;
        _img_left_back = null;
        // TalkUI.ClearComponent only nulls the talk bubble's own references and does not touch the
        // scene objects.
        _left_talk.ClearComponent();
        _left = null;
        _playTween_left = null;
        _obj_right = null;
        _img_right_front = null;
        _img_right_back = null;
        _right_talk.ClearComponent();
        _right = null;
        _playTween_right = null;

        #endregion

        _effect = null;
        _action = null;
        _gameControl = null;
    }

    /// <summary>
    /// 根据ios 审核标识 图片是否显示
    /// </summary>
    private void ImgSwitch()
    {
        // When the review flag is set or NakedSwitch is off, both front character pictures are
        // hidden and both content labels are set to a width of 703.
        if (ConfigData.IOS_ShenHe || !ConfigData.NakedSwitch)
        {
            UIUtils.SetActive(_img_left_front, false);
            UIUtils.SetActive(_img_right_front, false);

            _right_talk.label_content.width = 703;
            _left_talk.label_content.width = 703;
        }
    }

    public void Show(Table_Guide guide, Action<GameObject> action)
    {
        // ImgSwitch runs on every Show, so the config flags are read again for each guide.
        ImgSwitch();
        _index = 0;
        _action = action;
        _guide = guide;
        // A null list sets the guide error flag and returns with both panels still hidden. The
        // stored _action is not called in that case.
        _listDialog = TableInit.Dialog.GetListDialog(guide.iTextId);
        if (_listDialog == null)
        {
            GuideStatic._eGuideError = EGuideError.GuideText;
            return;
        }

        bool isNew = GuideStatic.IsNewPlayer();
        // The skip button is hidden for new players.
        UIUtils.SetActive(_skipGo, !isNew);

        onShowTalk(_index);
    }

    /// <summary>
    /// 下一对话.
    /// </summary>
    public void OnNextTalk()
    {
        // A tap while text is typing only switches the speed to 100 chars/s. For example, a
        // 60-character line takes 4 s at 15 chars/s, and a tap speeds up what is left. Only a tap
        // after the finish callback advances _index.
        if (_bTextAnim)
        {
            _effect.charsPerSecond = _iFast;
            _bTextFast = true;
        }
        else
        {
            _index++;
            onShowTalk(_index);
        }
    }

    public void Clear()
    {
        _guide = null;
        _listDialog = null;
        _ePosition = Enum_Position.None;

        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);

        UIUtils.SetActive(_skipGo, false);
        UIUtils.SetActive(gameObject, false);
    }

    /// <summary>
    /// 显示谈话.
    /// </summary>
    /// <param name="index"></param>
    private void onShowTalk(int index)
    {
        // Past the end, for example at index 3 with three rows, a guide with iExtraMark 1 first
        // notifies the game control that the start animation is finished, and then the talk
        // closes.
        if (index >= _listDialog.Count)
        {
            if (_gameControl != null && _guide.iExtraMark == 1)
            {
                _gameControl.StartAnimationFinish();
            }
            OnEndTalk();
            
        }
        else
        {
            Table_Dialog dialog = _listDialog[index];
            // A null row returns without touching _bTextAnim, which is false by then, so the next
            // OnNextTalk moves past it.
            if (dialog == null)
            {
                return;
            }

            // Position 0 means the left side, and any other value means the right side.
            if (dialog.iCharacterPos == 0)
            {
                // Consecutive lines on the same side skip every tween and only refresh the
                // picture, name and text.
                if (_ePosition != Enum_Position.Left)
                {
                    // If the right side was showing, its text is cleared, it tweens out, and its
                    // back texture keeps the picture of the speaker who was just there.
                    if (_obj_right.activeSelf)
                    {
                        _right_talk.Clear();
                        _playTween_right.Play((int)Enum_PlayTween.Idle2Hide, true);
                        if (_preDialog != null)
                        {
                            _img_right_back.mainTexture = Resource.ResourceManager.LoadResource<Texture>(_preDialog.sCharacterPic,
                                                                         LoadedAssetType.AssetType_CharacterTexture);
                        }
                    }
                    // A hidden left panel is activated and plays Show. One that is already
                    // visible, such as after an earlier left line, goes from idle to talking.
                    if (!_obj_left.activeSelf)
                    {
                        UIUtils.SetActive(_obj_left, true);
                        _playTween_left.Play((int)Enum_PlayTween.Show, true);
                    }
                    else
                    {
                        _playTween_left.Play((int)Enum_PlayTween.Idle2Talk, true);
                    }
                    _ePosition = Enum_Position.Left;
                }
                // Set before showLeftTalk so that OnTextAnim plays the sound for this row.
                _preDialog = dialog;
                showLeftTalk(dialog);
            }
            else
            {
                // Mirror of the left branch with the two sides swapped.
                if (_ePosition != Enum_Position.Right)
                {
                    if (_obj_left.activeSelf)
                    {
                        _left_talk.Clear();
                        _playTween_left.Play((int)Enum_PlayTween.Idle2Hide, true);
                        if (_preDialog != null)
                        {
                            _img_left_back.mainTexture = Resource.ResourceManager.LoadResource<Texture>(_preDialog.sCharacterPic,
                                                                         LoadedAssetType.AssetType_CharacterTexture);
                        }
                    }
                    if (!_obj_right.activeSelf)
                    {
                        UIUtils.SetActive(_obj_right, true);
                        _playTween_right.Play((int)Enum_PlayTween.Show, true);
                    }
                    else
                    {
                        _playTween_right.Play((int)Enum_PlayTween.Idle2Talk, true);
                    }
                    _ePosition = Enum_Position.Right;
                }

                _preDialog = dialog;
                showRightTalk(dialog);
            }
        }
    }

    /// <summary>
    /// 左显示.
    /// </summary>
    /// <param name="dialog"></param>
    private void showLeftTalk(Table_Dialog dialog)
    {
        // Set before the animation starts so that a tap during typing speeds it up instead of
        // skipping the line.
        _bTextAnim = true;

        _left_talk.Clear();

        UIUtils.SetTexture(_img_left_front, Resource.ResourceManager.LoadResource<Texture>(dialog.sCharacterPic,
                                                                 LoadedAssetType.AssetType_CharacterTexture));
        _left_talk.obj_talk.SetActive(true);
        // The name is wrapped in NGUI colour tags, so it is drawn in FFBE00 and the colour is
        // closed with [-].
        UIUtils.SetData(_left_talk.text_name, string.Format("[FFBE00]{0}[-]", Language.ValueForKey(dialog.sCharacterName)));

        // The finish callback clears the animation flags, which lets the next OnNextTalk advance.
        OnTextAnim(_left_talk.label_content, Language.ValueForKey(dialog.sDialogId), () =>
        {
            _bTextAnim = false;
            _bTextFast = false;
        });
    }

    /// <summary>
    /// 右显示.
    /// </summary>
    /// <param name="dialog"></param>
    private void showRightTalk(Table_Dialog dialog)
    {
        // Same steps as showLeftTalk, applied to the right panel.
        _bTextAnim = true;

        _right_talk.Clear();

        UIUtils.SetTexture(_img_right_front, Resource.ResourceManager.LoadResource<Texture>(dialog.sCharacterPic,
                                                                  LoadedAssetType.AssetType_CharacterTexture));
        _right_talk.obj_talk.SetActive(true);
        UIUtils.SetData(_right_talk.text_name, string.Format("[FFBE00]{0}[-]", Language.ValueForKey(dialog.sCharacterName)));

        OnTextAnim(_right_talk.label_content, Language.ValueForKey(dialog.sDialogId), () =>
        {
            _bTextAnim = false;
            _bTextFast = false;
        });
    }

    /// <summary>
    /// 结束谈话.
    /// </summary>
    private void OnEndTalk()
    {
        // Input through the guide collider stays disabled until the hide tween ends and
        // OnPlayTweenFinish turns it back on.
        Singleton<GUIManager>.Instance.SetGuideCollider(false);
        CAppLogPrint.testGuideLog("锁屏 引导文字  OnEndTalk");

        // With _ePosition None, for example when the list is empty, no tween starts and
        // OnPlayTweenFinish runs at once.
        if (_ePosition == Enum_Position.Left)
        {
            // The finish handler is attached to the tween of the side that was talking. A visible
            // other side only returns to idle and stays on screen.
            _playTween_left.Play((int)Enum_PlayTween.Hide, true);
            _playTween_left.AddFinish(new Action(OnPlayTweenFinish));

            if (_obj_right.activeSelf)
            {
                _playTween_right.Play((int)Enum_PlayTween.Talk2Idle, true);
            }
        }
        else if(_ePosition == Enum_Position.Right)
        {
            _playTween_right.Play((int)Enum_PlayTween.Hide, true);
            _playTween_right.AddFinish(new Action(OnPlayTweenFinish));

            if (_obj_left.activeSelf)
            {
                _playTween_left.Play((int)Enum_PlayTween.Talk2Idle, true);
            }
        }
        else
        {
            OnPlayTweenFinish();
        }
    }

    private void OnPlayTweenFinish()
    {
        // Re-enables the collider, then calls the callback with null and drops it, so a later
        // finish does not call it again.
        Singleton<GUIManager>.Instance.SetGuideCollider(true);
        CAppLogPrint.testGuideLog("解锁 引导文字  OnPlayTweenFinish");

        if (_action != null)
        {
            _action(null);
            _action = null;
        }
    }

    /// <summary>
    /// 文字动画显示.
    /// </summary>
    /// <param name="label"></param>
    /// <param name="content"></param>
    /// <param name="action"></param>
    private void OnTextAnim(UILabel label, string content, Action action)
    {
        // If the label has no TypewriterEffect, the method returns before the text is set or any
        // finish callback is registered.
        _effect = UIUtils.GetCustomComponent<TypewriterEffect>(label.gameObject);

        if (_effect == null)
        {
            return;
        }

        lock (_effect)
        {
            // _preDialog was just set to the current row by onShowTalk, so this plays that row's
            // sound.
            TableInit.Dialog.PlayDialogSound(_preDialog, true);

            // Each line is reset to normal speed, which undoes any fast speed left from the
            // previous line.
            _effect.charsPerSecond = _iNormal;
            // The text is assigned before ResetToBeginning so that the typewriter restarts on the
            // new content. The finish call is registered in between.
            label.text = content;
            _effect.AddFinishCall(action);

            _effect.ResetToBeginning(false);
        }
    }
}

/// <summary>
/// 谈话界面.
/// </summary>
public class TalkUI
{
    /// <summary>
    /// One speech bubble: its root object plus the name and content labels, found by child name
    /// under the given transform.
    /// </summary>
    public GameObject obj_talk;
    public UIScrollText text_name;
    public UILabel label_content;

    public TalkUI(Transform tranf)
    {
        this.obj_talk = tranf.gameObject;
        this.text_name = UIUtils.FindComponentByChild<UIScrollText>(tranf, "text_name");
        this.label_content = UIUtils.FindComponentByChild<UILabel>(tranf, "label_content");
    }

    public void ClearComponent()
    {
        obj_talk = null;
        text_name = null;
        label_content = null;
    }

    public void Clear()
    {
        // Empties both labels but leaves the bubble active. showLeftTalk and showRightTalk call
        // this before writing new text.
        UIUtils.SetData(text_name, string.Empty);
        UIUtils.SetData(label_content, string.Empty);
    }
}
