/*
 * Two-sided dialog with portraits. OnInit finds the left and right panels, wraps each name/content
 * pair in TalkUI, gets InGamingControl and hides both backgrounds. Show loads the dialog rows for
 * the step's iTextId, and each row appears on the side given by iCharacterPos with its portrait
 * loaded at once, typing the name and then the content. OnNextTalk speeds up typing or moves on;
 * after the last row, steps with mark 1 report the start animation finished, then the callback
 * runs once with null.
 */
using Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGuideTextItem : ComponentBase
{
    /// <summary>
    /// Groups one side's root object and its name and content labels, found under the given
    /// transform.
    /// </summary>
    public class TalkUI
    {
        public GameObject obj_talk;
        public UILabel label_name;
        public UILabel label_content;

        public TalkUI(Transform tranf)
        {
            obj_talk = tranf.gameObject;
            label_name = UIUtils.FindComponentByChild<UILabel>(tranf, "label_name");
            label_content = UIUtils.FindComponentByChild<UILabel>(tranf, "label_content");
        }
    }

    private UISprite _obj_bg_left;
    private TalkUI _left_talk;
    private UITexture _img_left;
    private Transform _left;

    private UISprite _obj_bg_right;
    private TalkUI _right_talk;
    private UITexture _img_right;
    private Transform _right;

    /// <summary>
    /// Position of the row being shown.
    /// </summary>
    private int _index;
    /// <summary>
    /// True from the start of a row until its content label finishes typing.
    /// </summary>
    private bool _bTextAnim;
    private TypewriterEffect _effect;

    /// <summary>
    /// Characters per second; once the fast speed is chosen for a row, the content label also types
    /// fast, because OnTextAnim reads _bTextFast.
    /// </summary>
    private int _iNormal = 20;
    private int _iFast = 200;
    private bool _bTextFast;

    private List<Table_Dialog> _listDialog;
    private Action<GameObject> _action;

    private InGamingControl _gameControl;
    private Table_Guide _guide;

    public UIGuideTextItem(Transform tranf) : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _left_talk = null;
        _right_talk = null;
        _listDialog = null;
        _action = null;
        _gameControl = null;
        _guide = null;
    }

    protected override void OnInit()
    {
        _obj_bg_left = UIUtils.FindComponentByChild<UISprite>(transform, "icon_BG_1");
        _left = UIUtils.FindComponentByChild<Transform>(transform, "icon_BG_1/left");
        _left_talk = new TalkUI(_left);
        _img_left = UIUtils.FindComponentByChild<UITexture>(transform, "icon_BG_1/left/icon_left");
        

        _obj_bg_right = UIUtils.FindComponentByChild<UISprite>(transform, "icon_BG_2");
        _right = UIUtils.FindComponentByChild<Transform>(transform, "icon_BG_2/right");
        _right_talk = new TalkUI(_right);
        _img_right = UIUtils.FindComponentByChild<UITexture>(transform, "icon_BG_2/right/icon_right");
        
        // Fetched once here; ClearDataComponent sets it back to null.
        if(_gameControl == null)
        {
            _gameControl = ControlManager.GetControl<InGamingControl>();
        }
        _obj_bg_left.gameObject.SetActive(false);
        _obj_bg_right.gameObject.SetActive(false);
    }

    /// <summary>
    /// The step and the row list are used without null checks.
    /// </summary>
    public void Show(Table_Guide guide, Action<GameObject> action)
    {
        _index = 0;
        _action = action;
        _guide = guide;
        _listDialog = TableInit.Dialog.GetListDialog(guide.iTextId);
        
        onShowTalk(_index);
    }

    /// <summary>
    /// While typing, a tap speeds up the current label and sets the flag so the content that
    /// follows the name is also fast; once typing is done, a tap moves to the next row.
    /// </summary>
    public void OnNextTalk()
    {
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

    private void onShowTalk(int index)
    {
        // Past the last row the talk ends, and only mark 1 steps notify the game control first.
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
            // Left shows the left panel; any other value uses the right panel.
            if (dialog.iCharacterPos == (int)eTalkPos.Left)
            {
                _obj_bg_right.gameObject.SetActive(false);
                _obj_bg_left.gameObject.SetActive(true);
                showLeftTalk(dialog);
            }
            else
            {
                _obj_bg_left.gameObject.SetActive(false);
                _obj_bg_right.gameObject.SetActive(true);
                showRightTalk(dialog);
            }
        }
    }

    

    /// <summary>
    /// Labels are cleared first, and content typing starts inside the name's finish callback, so
    /// the animation flag is cleared only after both labels are done.
    /// </summary>
    private void showLeftTalk(Table_Dialog dialog)
    {
        _bTextAnim = true;
        _left_talk.label_name.text = string.Empty;
        _left_talk.label_content.text = string.Empty;

        // The portrait loads synchronously, and MakePixelPerfect sizes the widget to the texture.
        _img_left.mainTexture = ResourceManager.LoadResource<Texture>(dialog.sCharacterPic, LoadedAssetType.AssetType_CharacterTexture);
        _img_left.MakePixelPerfect();
        _left_talk.obj_talk.SetActive(true);
        OnTextAnim(_left_talk.label_name, Language.ValueForKey(dialog.sCharacterName), () =>
        {
            OnTextAnim(_left_talk.label_content, Language.ValueForKey(dialog.sDialogId), () =>
            {
                _bTextAnim = false;
                _bTextFast = false;
            });
        });
    }

    private void showRightTalk(Table_Dialog dialog)
    {
        _bTextAnim = true;
        _right_talk.label_name.text = string.Empty;
        _right_talk.label_content.text = string.Empty;

        _img_right.mainTexture = ResourceManager.LoadResource<Texture>(dialog.sCharacterPic, LoadedAssetType.AssetType_CharacterTexture);
        _img_right.MakePixelPerfect();

        _right_talk.obj_talk.SetActive(true);

        OnTextAnim(_right_talk.label_name, Language.ValueForKey(dialog.sCharacterName), () =>
        {
            OnTextAnim(_right_talk.label_content, Language.ValueForKey(dialog.sDialogId), () =>
            {
                _bTextAnim = false;
                _bTextFast = false;
            });
        });
    }

    /// <summary>
    /// The callback is cleared after it runs, so it fires at most once per Show.
    /// </summary>
    private void OnEndTalk()
    {
        if(_action!=null)
        {
            _action(null);
            _action = null;
        }
    }

    /// <summary>
    /// Replaces _effect with this label's effect, so a speed-up affects whichever label is typing
    /// now. Without an effect it returns without setting text or chaining, so the content label is
    /// never typed and _bTextAnim stays true.
    /// </summary>
    private void OnTextAnim(UILabel label, string content, Action action)
    {
        _effect = UIUtils.GetCustomComponent<TypewriterEffect>(label.gameObject);
        if(_effect == null)
        {
            return;
        }

        lock(_effect)
        {
            if (_bTextFast)
            {
                _effect.charsPerSecond = _iFast;
            }
            else
            {
                _effect.charsPerSecond = _iNormal;
            }
            label.text = content;
            _effect.AddFinishCall(action);
            _effect.ResetToBeginning(false);
        }
    }
}
