/*
 * Popup that lets the player pick one of three languages through toggles named Item_0 to Item_2.
 * OnChange only records the picked language in a field. The choice takes effect when the popup
 * hides: the language is reloaded and a language-change event is posted for listening views.
 */
using UnityEngine;

public class UILanguagePop : UIPopBase
{

    UIToggle[] arrToggle;
    const int COUNT = 3;
    SystemLanguage language;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        arrToggle = new UIToggle[COUNT];
        // COUNT must match the number of Item_ children, and every toggle reports through
        // OnChange.
        for (int i = 0; i < COUNT; i++)
        {
            arrToggle[i] = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/root/Item_" + i);
            arrToggle[i].onChange.Add(new EventDelegate(OnChange));
        }
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        int curIndex = GetIndex();
        // When the toggle for the configured language is already on, OnChange is run by hand with
        // UIToggle.current set, then cleared. This way language is set whether or not the toggle
        // changes.
        if (arrToggle[curIndex].value)
        {
            UIToggle.current = arrToggle[curIndex];
            OnChange();
            UIToggle.current = null;
        }
        else
        {
            arrToggle[curIndex].value = true;
        }

    }

    protected override void OnHide()
    {
        base.OnHide();
		Language.ReloadLanguage(language);
        EventManager.PostEvent(eEventDefine.EventType_LanguageChange);
    }

    void OnChange()
    {
        // Ignores calls made outside a toggle event and toggles turning off, so only the newly
        // checked item sets language.
        if (UIToggle.current == null)
        {
            return;
        }
        if (!UIToggle.current.value)
        {
            return;
        }
		switch (UIToggle.current.name)
        {
			case "Item_0":
                language = SystemLanguage.Korean;
                break;
            case "Item_1":
                language = SystemLanguage.ChineseTraditional;
                break;
            case "Item_2":
                language = SystemLanguage.English;
                break;
            default:
                break;
        }

    }

    int GetIndex()
    {
        // Maps the configured language to a toggle index. Any other language selects index 1.
        switch (ConfigData.defaultLan)
        {
			case SystemLanguage.Korean:
                return 0;
            case SystemLanguage.ChineseTraditional:
                return 1;
            case SystemLanguage.English:
                return 2;
            default:
                return 1;
        }
    }
}
