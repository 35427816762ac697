/*
 * Logo screen that holds version labels and a LoginAnim instance. OnInit blanks the labels,
 * instantiates the animation hidden with a camera chosen by aspect ratio, and subscribes to
 * language changes. Show activates the view and the animation and plays the start sound.
 * SetVersion and SetResversion store their strings so ProcessEvent can format them again in the
 * new language, and ClearDataComponent destroys the instance and unsubscribes.
 */
using AltaRix;
using UnityEngine;

/// <summary>
/// LOGO展示窗口
/// </summary>
public class UILogoShow : UILogoPackBase, EventManager.EventProcessInterface
{

    UILabel label_warn;             //警告标签
    UILabel label_warn01;           //警告标签
    UILabel label_version;          //资源版本
    UILabel label_resversion;       //资源版本

    GameObject prefab;              //开启动画

    string _version;
    string _resversion;

    public UILogoShow(Transform tranf) : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        // The instantiated animation belongs to this view and is destroyed with it.
        UIUtils.DestroyImmediate(prefab);
        prefab = null;

        label_warn = null;
        label_version = null;
        label_resversion = null;
        EventManager.UnRegisterEvent(eEventDefine.EventType_LanguageChange, this);
    }

    protected override void OnInit()
    {
        label_warn = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/label_warn");
        label_warn01 = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/label_warn_01");
        label_version = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_version");
        label_resversion = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_resversion");

        UIUtils.SetText(label_warn, string.Empty);
        UIUtils.SetText(label_warn01, string.Empty);
        UIUtils.SetText(label_version, string.Empty);
        UIUtils.SetText(label_resversion, string.Empty);
        UIUtils.SetActive(gameObject, false);


        prefab = Resource.ResourceManager.LoadResource<GameObject>("LoginAnim", LoadedAssetType.AssetType_SceneUI);
        if (null != prefab)
        {
            // The loaded asset is replaced by its instance, so from here on prefab refers to the
            // scene copy.
            prefab = Object.Instantiate(prefab) as GameObject;
            float ratio = (float)Screen.width / (float)Screen.height;
            GameObject camera = UIUtils.FindGameObectByChild(prefab.transform, "Camera");
            GameObject camera0 = UIUtils.FindGameObectByChild(prefab.transform, "Camera_0");
            // Screens narrower than 1.35:1 use Camera_0 and wider ones use Camera. Example:
            // 1024x768 gives 1.33 and picks Camera_0, while 1920x1080 gives 1.78 and picks Camera.
            if (ratio < 1.35f)
            {
                UIUtils.SetActive(camera, false);
                UIUtils.SetActive(camera0, true);
            }
            else
            {
                UIUtils.SetActive(camera, true);
                UIUtils.SetActive(camera0, false);
            }
            UIUtils.SetActive(prefab, false);
        }

        EventManager.RegisterEvent(eEventDefine.EventType_LanguageChange, this);
    }

    public override void Show()
    {
        UIUtils.SetActive(gameObject
            , true);
        UIUtils.SetActive(prefab, true);
	Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_start);
    }

    public void ShowWarn()
    {
    }

    public void SetVersion(string version)
    {
        // Null or empty input keeps the previous label and stored value, so a language change
        // before any value is set leaves the label blank.
        if (string.IsNullOrEmpty(version))
        {
            return;
        }
        _version = version;
        // The stored value is formatted into the localized template, so the text follows the
        // current language.
        UIUtils.SetText(label_version, Language.ValueForKey("resversion"), version);
    }

    public void SetResversion(string resversion)
    {
        if (string.IsNullOrEmpty(resversion))
        {
            return;
        }
        _resversion = resversion;
        UIUtils.SetText(label_resversion, Language.ValueForKey("version"), resversion);
    }

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt == eEventDefine.EventType_LanguageChange)
        {
            // Runs the stored values back through the setters so their templates are read again in
            // the new language.
            SetVersion(_version);
            SetResversion(_resversion);
            ShowWarn();
        }
    }

}
