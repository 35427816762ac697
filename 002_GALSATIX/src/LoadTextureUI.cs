/*
 * Shows one remote or packed picture inside a UI panel and loads it asynchronously. OnInit must
 * run first, since it looks up the picture, spinner and label children that the other methods use.
 * Show checks the URL, puts loading text on the label and decides whether the picture stays
 * visible during the load. It then calls loadTexture, whose callback applies the texture, sizes
 * the widget and plays an optional tween. The isShow flag is set by Show and cleared by HideImage,
 * and it decides whether a late callback shows the picture or hides it. Outside Chinese, a
 * language-suffixed file is tried first, with the plain file as the fallback.
 */
using UnityEngine;
using Resource;

public class LoadTextureUI : ComponentBase
{
    private UITexture img_picture;
    private UISprite icon_loading;
    private UILabel label_load;

    /// <summary>
    /// When true, the picture stays hidden during a load unless an earlier texture exists to show
    /// in the meantime; when false, the widget is shown at once.
    /// </summary>
    public bool isHideImage = true;
    /// <summary>
    /// Set by the first Show call that gets past the early checks; later calls return early unless
    /// isload is true, and only OnInit resets it.
    /// </summary>
    private bool isLoaded;
    private string preUrl;
    /// <summary>
    /// Read by both load callbacks, so a texture that arrives after HideImage hides the picture
    /// instead of showing it.
    /// </summary>
    private bool isShow;

    public LoadTextureUI(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        img_picture = null;
        icon_loading = null;
        texture = null;
        isShow = false;
    }

    protected override void OnInit()
    {
        img_picture = UIUtils.FindComponentByChild<UITexture>(transform, "img_picture");
        icon_loading = UIUtils.FindComponentByChild<UISprite>(transform, "icon_loading");
        label_load = UIUtils.FindComponentByChild<UILabel>(transform, "label_load");

        isLoaded = false;
        UIUtils.SetData(label_load, string.Empty);

        UIUtils.SetActive(icon_loading, false);
        preUrl = string.Empty;
    }

    public void Show(string url, bool isload = false, bool isPlay = false)
    {
        // The length test counts untrimmed characters, so a padded string such as "  a" passes
        // here and is trimmed below.
        if (url == "0" || url.Length < 3)
        {
            UIUtils.SetActive(img_picture, false);
            return;
        }

        // A second Show without isload is ignored, even for a different URL.
        if (isLoaded && !isload)
        {
            return;
        }
        isShow = true;
        preUrl = string.Empty;
        this.isPlay = isPlay;
        isLoaded = true;
        url = url.Trim();
        UIUtils.SetData(label_load, string.Empty);
        if (string.IsNullOrEmpty(url))
        {
            UIUtils.SetActive(icon_loading, false);
            return;
        }

        if (img_picture == null)
        {
            UIUtils.SetActive(icon_loading, false);
            return;
        }


        if (url.Equals(preUrl))
            return;
        preUrl = url;

        UIUtils.SetActive(icon_loading, false);
        // The label keeps this text until a load succeeds; a failed load hides the picture but
        // leaves the label as it is.
        UIUtils.SetData(label_load, "CommonText_loadingText", true);

        if (isHideImage)
        {
            if (texture != null)
            {
                UIUtils.SetData(img_picture, texture, true);
                UIUtils.SetActive(img_picture, true);
            }
            else
                UIUtils.SetActive(img_picture, false);
        }
        else
        {
            UIUtils.SetActive(img_picture, true);
        }
        // The tween component is fetched once. After that it plays on every successful load, even
        // when later calls pass isPlay false.
        if (null == playTween && isPlay)
        {
            playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        }
        loadTexture(url, LoadedAssetType.AssetType_Picture_Picture);
    }

    public void HideImage()
    {
        isShow = false;
    }

    UIPlayTween playTween;
    private bool isPlay = false;
    private Texture2D texture;
    private void loadTexture(string url, LoadedAssetType laType)
    {
        Texture2D tex2d = null;
        UIUtils.SetActive(icon_loading, false);
        // When no scene is loading, the png suffix is added only for picture updates or
        // asset-bundle sources. During a scene load the "Picture/" prefix is removed instead and
        // the asset type changes.
        if (!Singleton<SceneManager>.Instance.IsLoading)
        {
            if (ConfigData.pictureUpdate || ConfigData.eResSource == EResSource.Res_Ab)
            {
                if (!url.EndsWith(Macros.Png_Suffix))
                {
                    url += Macros.Png_Suffix;
                }
            }
        }
        else
        {
            url = url.Replace("Picture/", string.Empty);
            laType = LoadedAssetType.AssetType_LoadPicture;
        }
        // Shared callback for the plain load and for the fallback after a failed localized load.
        System.Action<Texture2D> act = (tex) =>
        {
            tex2d = tex;
            if (!isShow)
            {
                UIUtils.SetActive(img_picture, false);
                return;
            }
            if (tex2d != null)
            {
                texture = tex2d;
                UIUtils.SetActive(img_picture, true);
                UIUtils.SetData(label_load, string.Empty);
                UIUtils.SetData(img_picture, tex2d, true);
                // For example, a 512x256 texture gives an aspect ratio of 2. Both horizontal
                // anchor offsets are then zeroed.
                img_picture.aspectRatio = tex2d.width / (float)tex2d.height;
                img_picture.rightAnchor.absolute = 0;
                img_picture.leftAnchor.absolute = 0;

                if (playTween != null)
                    playTween.Play(1, true);
            }
            else
            {
                texture = null;
                UIUtils.SetActive(img_picture, false);
            }
        };

        // For example, "Picture/bg.png" with defaultLan "en" is requested as "Picture/bg_en.png".
        if (!Language.isChinese)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(url);
            string originUrl = url;
            url = url.Replace(name, name + "_" + ConfigData.defaultLan);

            CoroutineManager.StartCoroutine(ResourceManager.AsyncLoadResource<Texture2D>(url, laType, (tex) =>
            {
                tex2d = tex;
                if (!isShow)
                {
                    UIUtils.SetActive(img_picture, false);
                    return;
                }
                if (tex2d != null)
                {
                    texture = tex2d;
                    UIUtils.SetActive(img_picture, true);
                    UIUtils.SetData(label_load, string.Empty);
                    UIUtils.SetData(img_picture, tex2d, true);
                    img_picture.aspectRatio = tex2d.width / (float)tex2d.height;
                    img_picture.rightAnchor.absolute = 0;
                    img_picture.leftAnchor.absolute = 0;

                    if (playTween != null)
                        playTween.Play(1, true);
                }
                else
                {
                    // When the localized file returns null, the unsuffixed URL is loaded with the
                    // same asset type through act.
                    url = originUrl;
                    CoroutineManager.StartCoroutine(ResourceManager.AsyncLoadResource(url, laType, act));
                }
            }));
        }
        else
        {
            CoroutineManager.StartCoroutine(ResourceManager.AsyncLoadResource(url, laType, act));
        }
    }

    private void OpenLoading(bool state)
    {
        // When shown, the spinner gets a looping rotation around Z from 0 to -359 degrees.
        UIUtils.SetActive(icon_loading, state);
        if (!state)
            return;
        TweenRotation tr = UIUtils.GetCustomComponent<TweenRotation>(icon_loading.gameObject);
        tr.style = UITweener.Style.Loop;
        tr.from = new Vector3(0, 0, 0);
        tr.to = new Vector3(0, 0, -359);
        tr.PlayForward();
    }

    /// <summary>
    /// The same alpha goes to each of the three widgets that is not null.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        if (icon_loading != null)
        {
            icon_loading.alpha = alpha;
        }
        if (img_picture != null)
        {
            img_picture.alpha = alpha;
        }
        if (label_load != null)
        {
            label_load.alpha = alpha;
        }
    }
}
