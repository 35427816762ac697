/*
 * Drives an activity button built from textures. Init finds the child textures and the
 * UIPlayTween. When the table row names a normal image, Init clears img_normal so that Show loads
 * the images by path instead of using the inspector textures. Show sets the normal and pressed
 * textures and plays the tween once per enable, and OnPress swaps img_bg between the two images.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 活动按钮类型是图片显示的，需要单独做动态处理
/// </summary>
public class UIImagePass : MonoBehaviour
{
    public Texture img_normal;
    public Texture img_pressed;
    UITexture img_bg;
    UITexture img_bg_2;
    UITexture img_bg2;
    UIPlayTween playTween;
    bool isShow;
    int id = -1;

    public void Init(int tableId)
    {
        GetComponent<UIWidget>()._clickSoundName = SoundManager.sfx_menu_click;
        id = tableId;
        img_bg = UIUtils.FindComponentByChild<UITexture>(transform, "img_bg");
        img_bg_2 = UIUtils.FindComponentByChild<UITexture>(transform, "img_bg_2");
        img_bg2 = UIUtils.FindComponentByChild<UITexture>(transform, "img_bg2");
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(this.gameObject);
        isShow = false;
        if (id != -1)
        {
            Table_ActivityButton item = TableInit.activityBtn[id];
            //如果是代码赋值则需要置空
            if (item.normalState != string.Empty)
            {
                img_normal = null;
            }
        }
    }

    void OnDisable()
    {
        isShow = false;
    }

    public void Show()
    {
        if (img_normal == null)
        {
            Table_ActivityButton item = TableInit.activityBtn[id];
            if (item != null)
            {
                // The loads are asynchronous and nested: the pressed image is requested only after
                // the normal one arrives, and pressed starts as a copy of normal. Textures are
                // applied and the tween played only inside the pressed callback, so if that load
                // yields nothing, img_bg and img_bg_2 stay unset.
                loadTexture(item.normalState, LoadedAssetType.AssetType_Picture_Picture, (image) =>
                {
                    img_normal = image;
                    img_pressed = image;
                    loadTexture(item.pressedState, LoadedAssetType.AssetType_Picture_Picture, (image1) =>
                    {
                        img_pressed = image1;
                        UIUtils.SetData(img_bg, img_normal);
                        UIUtils.SetData(img_bg_2, img_pressed);
                        //显示的时候弹出显示
                        if (!isShow)
                        {
                            playTween.Play(3, true);
                        }
                        isShow = true;
                    });
                });
                // A separate image whose path turns ".png" into "a.png", e.g. "btn.png" becomes
                // "btna.png", goes independently into img_bg2.
                loadTexture(item.normalState.Replace(".png", "a.png"), LoadedAssetType.AssetType_Picture_Picture, (image) =>
                {
                    UIUtils.SetData(img_bg2, image);
                });
            }
        }
        else
        {
            UIUtils.SetData(img_bg, img_normal);
            // img_bg_2 gets the normal image first so it still shows something when no pressed
            // texture is assigned; that case is only logged.
            UIUtils.SetData(img_bg_2, img_normal);
            if (img_pressed != null)
            {
                UIUtils.SetData(img_bg_2, img_pressed);
            }
            else
            {
                CAppLogPrint.InfoFormat("UIImagePass show pressed error: {0}  {1}", this.gameObject.name, id);
            }
            if (!isShow)
            {
                playTween.Play(3, true);
            }
            isShow = true;
        }
    }

    void OnPress(bool state)
    {
        if (state)
        {
            UIUtils.SetData(img_bg, img_pressed);
        }
        else
        {
            UIUtils.SetData(img_bg, img_normal);
        }
    }

    /// <summary>
    /// Calls action only with a non-null texture, so a failed load ends silently. It adds the png
    /// suffix for updated or asset-bundle pictures. For non-Chinese languages it first tries the
    /// file name with "_" and the default language appended, e.g. "ui/act.png" with "en" becomes
    /// "ui/act_en.png", and falls back to the original path if that load returns null.
    /// </summary>
    private void loadTexture(string url, LoadedAssetType laType, System.Action<Texture> action)
    {
        Texture tex2d = null;
        if (ConfigData.pictureUpdate || ConfigData.eResSource == EResSource.Res_Ab)
        {
            if (!url.EndsWith(Macros.Png_Suffix))
            {
                url += Macros.Png_Suffix;
            }
        }
        if (!Language.isChinese)
        {
            string name = Path.GetFileNameWithoutExtension(url);
            string originUrl = url;
            url = url.Replace(name, name + "_" + ConfigData.defaultLan);
            CoroutineManager.StartCoroutine(Resource.ResourceManager.AsyncLoadResource<Texture2D>(url, laType, (tex) =>
            {
                tex2d = tex;
                if (tex2d != null)
                {
                    action(tex2d);
                }
                else
                {
                    CoroutineManager.StartCoroutine(Resource.ResourceManager.AsyncLoadResource<Texture2D>(originUrl, laType, (tex1) =>
                    {
                        tex2d = tex1;
                        if (tex2d != null)
                        {
                            action(tex2d);
                        }
                    }));
                }
            }));
        }
        else
        {
            CoroutineManager.StartCoroutine(Resource.ResourceManager.AsyncLoadResource<Texture2D>(url, laType, (tex) =>
            {
                tex2d = tex;
                if (tex2d != null)
                {
                    action(tex2d);
                }
            }));
        }
    }
}
