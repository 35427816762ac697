/*
 * Plays a list of dialog rows in one talk box with a typewriter effect. Show loads the rows for
 * iTextId and shows the first. OnNextTalk either speeds up the text being typed or moves on. Past
 * the last row, a closing tween plays with the guide collider locked, then the callback runs once
 * with null. isTextAnim, set by showTalk and cleared by the typewriter's finish callback, decides
 * between speeding up and moving on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Resource;

public class Guide_Talk : ComponentBase
{
    private UITexture img_role;
    private UILabel label_name;
    private UILabel label_content;
    private GameObject obj_skip;

    private UIPlayTween playTween;

    private Action<GameObject> actionCall;

    private List<Table_Dialog> listDialog;
    /// <summary>
    /// Position of the row being shown.
    /// </summary>
    private int index;

    private Table_Dialog preDialog;

    /// <summary>
    /// True from the start of a row until its typing finishes.
    /// </summary>
    private bool isTextAnim;
    private bool isTextFast;
    //文字快速显示
    private TypewriterEffect effect;
    /// <summary>
    /// Characters per second for normal and sped-up typing.
    /// </summary>
    private int normalSpeed = 15;
    private int fastSpeed = 100;

    public Guide_Talk(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        img_role = null;
        label_name = null;
        label_content = null;
        obj_skip = null;
        playTween = null;

        actionCall = null;
        listDialog = null;
        index = 0;

        preDialog = null;
    }

    protected override void OnInit()
    {
        img_role = UIUtils.FindComponentByChild<UITexture>(transform, "icon_BG_2/right/icon_right");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "icon_BG_2/right/icon_bg/label_name");
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "icon_BG_2/right/icon_bg/label_content");
        obj_skip = UIUtils.FindGameObectByChild(transform, "left");
        playTween = UIUtils.FindComponentByChild<UIPlayTween>(transform, "icon_BG_2");
    }

    public void Show(Table_Guide guide, Action<GameObject> action)
    {
        // index is reset before the null checks, so a failed Show still starts the next one at 0.
        index = 0;
        if (guide == null)
        {
            CAppLogPrint.ErrorFormat("引导的信息为空");
            return;
        }
        actionCall = action;
        listDialog = TableInit.Dialog.GetListDialog(guide.iTextId);

        // Only null is rejected; an empty list makes the first onShowTalk end the talk at once.
        if (listDialog == null)
        {
            GuideStatic._eGuideError = EGuideError.GuideText;
            return;
        }
        // The skip object is hidden for new players.
        UIUtils.SetActive(obj_skip, !GuideStatic.IsNewPlayer());
        onShowTalk(index);
    }

    /// <summary>
    /// For example, a tap while text is typing raises the speed to 100; a tap after typing ends
    /// shows row index+1.
    /// </summary>
    public void OnNextTalk()
    {
        if (isTextAnim)
        {
            effect.charsPerSecond = fastSpeed;
            isTextFast = true;
        }
        else
        {
            index++;
            onShowTalk(index);
        }
    }

    public void Clear()
    {
        preDialog = null;
        listDialog = null;
    }

    private void onShowTalk(int indexT)
    {
        // Reads the field index, not indexT; every caller passes that same value.
        if (index >= listDialog.Count)
        {
            onEndTalk();
        }
        else
        {
            Table_Dialog dialog = listDialog[index];
            // A null row stops here without ending the talk.
            if (dialog == null)
                return;
            // Tween group 7 plays for each row, and group 6 plays at the end.
            playTween.Play(7, true);
            preDialog = dialog;
            showTalk(dialog);
        }
    }

    /// <summary>
    /// The guide collider stays locked until the closing tween finishes.
    /// </summary>
    private void onEndTalk()
    {
        Singleton<GUIManager>.Instance.SetGuideCollider(false);
        CAppLogPrint.testGuideLog("锁屏 引导文字  OnEndTalk");
        playTween.Play(6, true);
        playTween.AddFinish(onPlayTweenFinish);
    }

    /// <summary>
    /// The callback is cleared after it runs, so it fires at most once per Show.
    /// </summary>
    private void onPlayTweenFinish()
    {
        Singleton<GUIManager>.Instance.SetGuideCollider(true);
        CAppLogPrint.testGuideLog("解锁 引导文字  OnPlayTweenFinish");
        if(actionCall!=null)
        {
            actionCall(null);
            actionCall = null;
        }
    }

    private void showTalk(Table_Dialog dialog)
    {
        isTextAnim = true;
        // The portrait is cleared first so the previous one does not show while the new texture
        // loads asynchronously.
        UIUtils.SetTexture(img_role, null);
        CoroutineManager.StartCoroutine(ResourceManager.AsyncLoadResource<Texture>(dialog.sCharacterPic, LoadedAssetType.AssetType_CharacterTexture, delegate(Texture image)
            {
                UIUtils.SetTexture(img_role, image);
            }));

        UIUtils.SetText(label_name, string.Format("[FFBE00]{0}[-]", Language.ValueForKey(dialog.sCharacterName)));
        onTextAnim(label_content, Language.ValueForKey(dialog.sDialogId), delegate()
            {
                isTextAnim = false;
                isTextFast = false;
            });
    }

    //文字动画
    private void onTextAnim(UILabel label, string content, System.Action action)
    {
        // The effect is stored so OnNextTalk can change its speed. Without one, no text is set and
        // no finish callback is added, so isTextAnim stays true.
        effect = UIUtils.GetCustomComponent<TypewriterEffect>(label.gameObject);
        if (effect == null)
            return;

        // Speed is reset to normal for each row, and the text is set before ResetToBeginning
        // restarts the typing.
        lock (effect)
        {
            effect.charsPerSecond = normalSpeed;
            UIUtils.SetText(label, content);
            effect.AddFinishCall(action);
            effect.ResetToBeginning(false);
        }

    }
}
