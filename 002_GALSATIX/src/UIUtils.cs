/*
 * Static helpers that set NGUI widgets, Unity components and transforms, most of them returning
 * quietly on a null target, plus Transform and GameObject extension methods that find children and
 * get or add components. Most text setters pass the given string through Language.ValueForKey, so
 * callers hand in language keys, with format arguments in the params overloads, while the SetData
 * setters for labels and rich text assign the value as given. Several overloads call each other,
 * and which one C# binds depends on argument types: a plain string argument binds to the (label,
 * string, params object[]) overload ahead of the object one. Sprite and texture setters make the
 * widget pixel perfect while keeping the transform's scale.
 */
using UnityEngine;


using System;
public static class UIUtils
{
    ///<summary>
    ///Set Label Content
    ///</summary>
    public static void SetText(UILabel label, object text)
    {
        if (label != null)
        {
			// The value is converted with ToString and used as a language key, so text must not be
			// null.
			label.text = Language.ValueForKey( text.ToString() );
            label.keepCrispWhenShrunk = UILabel.Crispness.Never; // Disable this for now, try to avoid picked looking text
        }
    }

    public static void SetText(UILabel label, int fontSize, object data)
    {
        if (null == label)
            return;

        // Font size is set first, then the data goes through the object overload and is looked up
        // as a key.
        label.fontSize = fontSize;
        SetText(label, data);
    }



    ///<summary>
    ///Set ScrollText Content
    ///</summary>
    public static void SetText(UIScrollText label, object text)
    {
        if (label != null)
        {
			label.text = Language.ValueForKey( text.ToString() );
        }
    }
    ///<summary>
    ///Set  ScrollText Label Content
    ///</summary>
    public static void SetText(UIScrollText label, int fontSize, object data)
    {
        if (null == label)
            return;

		// Same order as the label version: font size first, then the key lookup through the object
		// overload.
		label.SetFontSize( fontSize );
        SetText(label, data);
    }

    public static void SetText(UIScrollText label, int fontSize, string data, params object[] args )
    {
        if (null == label)
            return;
			
		label.SetFontSize( fontSize );
        // With a string and args this binds to the params overload below, which does the formatted
        // lookup.
        SetText(label, data, args);
    }


    ///<summary>
    ///Set ScrollRichText Content
    ///</summary>
    public static void SetText(UIRichText label, object text)
    {
        if (label != null)
        {
			label.text = Language.ValueForKey( text.ToString() );
        }
    }

    /// <summary>
    /// UILabel的文本内容 可使用多语言的语句
    /// </summary>
    /// <param name="label"></param>
    /// <param name="text"></param>
    public static void SetText(UILabel label, string text, params object[] args)
    {
        if (label != null)
        {
            // Null or empty text is assigned as is, skipping the lookup.
            if (string.IsNullOrEmpty(text))
            {
                label.text = text;
            }
            else
            {
                label.text = Language.ValueForKey(text, args);
            }
            label.keepCrispWhenShrunk = UILabel.Crispness.Never; // Disable this for now, try to avoid picked looking text
        }
    }

    /// <summary>
    /// UIScrollText的文本内容 可使用多语言的语句
    /// </summary>
    /// <param name="label"></param>
    /// <param name="text"></param>
    public static void SetText(UIScrollText label, string text, params object[] args)
    {
        if (label != null)
        {
            // Unlike the UILabel version, there is no empty check here, so every string goes
            // through the lookup.
            label.text = Language.ValueForKey(text, args);
        }
    }

    /// <summary>
    /// UILabel的文本内容 可使用多语言的语句
    /// </summary>
    public static void SetText(UILabel label, int fontSize, string data, params object[] args)
    {
        if (null == label)
            return;

        label.fontSize = fontSize;
        // The formatted, translated string is passed on with no args and binds to the params
        // overload, which looks it up once more as a key.
        SetText(label, Language.ValueForKey(data, args));
    }

    /// <summary>
    /// UIRichText的文本内容 可使用多语言的语句
    /// </summary>
    /// <param name="label"></param>
    /// <param name="text"></param>
    public static void SetText(UIRichText label, string text, params object[] args)
    {
        if (label != null)
        {
            label.text = Language.ValueForKey(text, args);
        }
    }


    ///<summary>
    ///Set Sprite Content
    ///</summary>
    public static void SetSprite(UISprite sprite, string spriteName, bool bPixelPerfect = true)
    {
        if (null == sprite)
            return;
        // An unchanged name returns early, so the widget is not resized again.
        if (sprite.spriteName == spriteName)
        {
            return;
        }

        // MakePixelPerfect resizes the widget to the sprite; the saved local scale is put back
        // afterwards so the transform keeps its scale.
        Vector3 vec = sprite.transform.localScale;
        sprite.spriteName = spriteName;
        if (bPixelPerfect)
        {
            sprite.MakePixelPerfect();
        }
        sprite.transform.localScale = vec;
    }


    public static void SetTexture(UITexture image,Texture tex )
    {
        if ( image != null)
        {
            // Always makes the texture pixel perfect, keeping the transform's scale as SetSprite
            // does.
            Vector3 v = image.transform.localScale;
            image.mainTexture = tex;
            image.MakePixelPerfect();
            image.transform.localScale = v;
        }

    }



    ///<summary>
    ///Set ProgressBar Content
    ///</summary>
    public static void SetValue(UIProgressBar slider, float value)
    {
        if (slider != null)
            slider.value = value;
    }

    public static void SetValue(UIInput input, string value)
    {
        if (input != null)
            input.value = Language.ValueForKey ( value );
    }

    public static void SetValue(UIInput input, string value, params object[] args)
    {
        if (input != null)
            input.value = Language.ValueForKey ( value , args );
    }
    ///<summary>
    ///Set Toggle Content
    ///</summary>
    public static void SetToggle(UIToggle toggle, bool state)
    {
        if (toggle != null)
            toggle.value = state;
    }


    ///<summary>
    ///Set Label Content
    ///</summary>
    public static void SetLabel(UILabel label, int fontSize, FontStyle fontStyle, object data)
    {
        if (null == label)
            return;

        label.fontSize = fontSize;
        label.fontStyle = fontStyle;
        // The string argument binds to the params overload, so the data is used as a language key.
        SetText(label, data.ToString());
    }
    ///<summary>
    ///Set Label Content
    ///</summary>
    public static void SetLabel(UILabel label, int fontSize, object data, bool bLanguage)
    {
        if (null == label)
            return;

        label.fontSize = fontSize;
        // The bool binds to the params overload as a format argument, so the text is always looked
        // up and bLanguage does not switch this.
        SetText(label, data.ToString(), bLanguage);
    }


    ///<summary>
    ///Set Label Content
    ///</summary>
    public static void SetLabel(UILabel label, int fontSize, FontStyle fontStyle, object data, bool bLanguage)
    {
        if (null == label)
            return;

        label.fontSize = fontSize;
        label.fontStyle = fontStyle;
        // Same binding as above: bLanguage reaches Language.ValueForKey as a format argument.
        SetText(label, data.ToString(), bLanguage);
    }

    ///<summary>
    ///Set Label Content
    ///</summary>
    public static void SetData(UILabel label, object data)
    {
        if (null != label)
        {
            // string.Equals(object) is true only when data is a string with the same content, so a
            // number such as 5 against text "5" is assigned again.
            if(label.text.Equals(data))
            {
                return;
            }
            
            // Assigned without a language lookup, unlike SetText.
            label.text = data.ToString();
            label.keepCrispWhenShrunk = UILabel.Crispness.Never; // Disable this for now, try to avoid picked looking text
        }
    }

    ///<summary>
    ///Set Label Content
    ///</summary>
    public static void SetData(UILabel label, string data, bool bLanguage)
    {
        // bLanguage is not read; the call binds to the params overload and always looks the text
        // up.
        SetText(label, data);
    }

    ///<summary>
    ///Set Scroll Content
    ///</summary>
    public static void SetData(UIScrollText scrollText, string data)
    {
        if (scrollText!=null)
        {
        
            try
            {
                // Any exception from setting the scroll text is caught and dropped.
                scrollText.text = data;
            }
            catch (Exception)
            {
            	
            }
        }
    }

    ///<summary>
    ///Set Scroll Content
    ///</summary>
    public static void SetData(UIScrollText scrollText, string data, bool bLanguage)
    {
        if (bLanguage)
        {
            // Either way, SetText then binds to the params overload and looks the string up as a
            // key once more.
            data = Language.ValueForKey(data);
        }

        SetText(scrollText, data);
    }

    ///<summary>
    ///Set RichText Content
    ///</summary>
    public static void SetData(UIRichText richText, object data)
    {
        if (null != richText)
        {
		  try
		  {
            // Assigned as given; exceptions from the rich text setter are caught and dropped.
            richText.text = data.ToString();
		  }
		  catch (Exception)
		  {
	
		  }
        }
    }

    ///<summary>
    ///Set RichText Content
    ///</summary>
    public static void SetData(UIRichText richText, object data, bool bLanguage )
    {
        if (bLanguage)
        {
            // The translated string stays typed as object, so the call below binds to the object
            // overload and is not looked up again.
            data = Language.ValueForKey(data.ToString());
        }
        SetData(richText, data);
    }
	

    ///<summary>
    ///Set Sprite Content
    ///</summary>
    public static void SetData(UISprite sprite, string data)
    {
        if (null != sprite)
        {
            if(sprite.spriteName.Equals(data))
            {
                return;
            }
            // Same scale keeping as SetSprite, but MakePixelPerfect here always runs when the name
            // changes.
            Vector3 vLocalScale = sprite.transform.localScale;
            sprite.spriteName = data;
	        sprite.MakePixelPerfect();
            //比赛和编队界面，修改Name的图集后需要重新调整大小
            sprite.transform.localScale = vLocalScale;
        }
    }
    ///<summary>
    ///Set label image atlas
    ///</summary>
    public static void SetData(UISprite sprite, UIAtlas atlsAtlas)
    {
        if (sprite != null && atlsAtlas != null)
        {
            sprite.atlas = atlsAtlas;
        }
    }

    ///<summary>
    ///Set Texture Content
    ///</summary>
    public static void SetData(UITexture image, Texture resName, bool pixel = true)
    {
        if ( image != null)
        {
            Vector3 v = image.transform.localScale;
            image.mainTexture = resName;
            // pixel false keeps the widget's current size and only swaps the texture.
            if ( pixel )
                image.MakePixelPerfect();
            image.transform.localScale = v;
        }

    }

    ///<summary>
    ///Set action button state if the button is enabled or not
    ///</summary>
    public static void SetData(UIButton button, bool enable)
    {
        // Unity's bool conversion is false for both a null and a destroyed object.
        if (button)
        {
            button.isEnabled = enable;
        }
    }


    ///<summary>
    ///Set ProgressBar Content
    ///</summary>
    public static void SetData(UIProgressBar slider, float value)
    {
        if (slider != null)
            slider.value = value;
    }


    ///<summary>
    ///Set Toggle Content
    ///</summary>
    public static void SetData(UIToggle toggle, bool state)
    {
        if (toggle != null)
            toggle.value = state;
    }

    ///<summary>
    ///Set label Color
    ///</summary>
    public static void SetColor(UIWidget label, Color color)
    {
        if (label != null)
            label.color = color;
    }

    ///<summary>
    ///Set cam FieldOfView
    ///</summary>
    public static void SetCameraFiledOfView(Camera camera, float filed)
    {
        if (camera != null)
            camera.fieldOfView = filed;
    }

    public static void ChangeLabelColor(UILabel label, string color)
    {
        // Needs a non-null label, as there is no null check. A leading NGUI color tag is stripped:
        // "[RRGGBB]" has its ']' at index 7 and "[RRGGBBAA]" at index 9, and the index-9 test runs
        // last.
        string text = label.text;
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        int start = 0;
        if (text[0] == '[')
        {
            if (text.Length > 7 && text[7] == ']') start = 7;
            if (text.Length > 9 && text[9] == ']') start = 9;
        }

        if (start > 0)
        {
            // Example: "[ff0000]Hi" gives start 7, removes 8 characters and leaves "Hi", which is
            // then prefixed with the new color string.
            text = text.Remove(0, start + 1);
        }

        label.text = color + text;
        // The widget color is reset to white, leaving the prefixed tag to set the color.
        label.color = Color.white;
    }
    public static void ChangeLabelColor(UIScrollText label, string color)
    {
        string text = label.text;
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        int start = 0;
        if (text[0] == '[')
        {
            if (text.Length > 7 && text[7] == ']') start = 7;
            if (text.Length > 9 && text[9] == ']') start = 9;
        }

        if (start > 0)
        {
            text = text.Remove(0, start + 1);
        }

        // Same stripping as the UILabel version, but the scroll text's color is left unchanged.
        label.text = color + text;
    }

    public static void SetSound(UIWidget widget, string sound)
    {
        if (null != widget)
            widget._clickSoundName = sound;
    }

    public static void SetSound(UIButton button, string sound)
    {
        if (null != button)
            button._clickSoundName = sound;
    }

    public static void SetChapterName(UILabel Chapter,UILabel level,Table_LevelData data)
    {
        // Both labels are required; with no data both are cleared and left where they are.
        if (null == Chapter || null == level)
            return;
        if (data == null)
        {
            SetText(Chapter, string.Empty);
            SetText(level, string.Empty);
            return;
        }
		
        Chapter.ChangeFont();
        SetText(Chapter, data.GetLevelName());
        SetText(level, data.GetChapterName());
        // Read after the texts are set so printedSize reflects the new text. Example: Chapter at x
        // 100 printing 60 wide puts level at x 164.
        float pos = Chapter.transform.localPosition.x;
        pos = pos + Chapter.printedSize.x + 4;
        level.transform.localPosition = new Vector3(pos, level.transform.localPosition.y, level.transform.localPosition.z);
    }

    public static void RegisterBtnEvent(GameObject go, UIEventListener.VoidDelegate dele)
    {
        if (null == go || null == dele)
            return;

        // Assignment replaces any click handlers already on the listener instead of adding to
        // them.
        UIEventListener.Get(go).onClick = dele;

    }

    ///<summary>
    ///Set button image alpha
    ///</summary>
    public static void SetAlpha(UIWidget widget, float alpha)
    {
        if (widget != null)
        {
            // An unchanged alpha returns early, so the widget is not touched.
            if (widget.alpha == alpha)
                return;

            widget.alpha = alpha;
        }
    }


    ///<summary>
    ///Set GameObject active
    ///</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (null == go)
            return;

        // Skips SetActive when the object already has that state.
        if (go.activeSelf == state)
            return;

        go.SetActive(state);
    }

    ///<summary>
    ///Set GameObject active
    ///</summary>
    public static void SetActive(Component bev, bool state)
    {
        if (null == bev || null == bev.gameObject)
            return;

        if (bev.gameObject.activeSelf == state)
            return;

        bev.gameObject.SetActive(state);
    }


    ///<summary>
    ///Set Behaviourenabled
    ///</summary>
    public static void SetEnable(MonoBehaviour bev, bool state)
    {
        if (bev != null)
            bev.enabled = state;
    }

    public static void SetEnable(Collider collider, bool state)
    {
        if (collider != null)
            collider.enabled = state;
    }

    ///<summary>
    ///Set widget depth
    ///</summary>
    public static void SetDepth(UIPanel widget, int depth)
    {
        if (widget != null)
        {
            widget.depth = depth;
        }
    }

    ///<summary>
    ///设置Widget的Depth
    ///</summary>
    /// <param name="widget"></param>
    /// <param name="depth"></param>
    public static void SetDepth(UIWidget widget, int depth)
    {
        if (widget != null)
        {
            widget.depth = depth;
        }
    }

    ///<summary>
    ///设置UIScrollText的Depth
    ///</summary>
    /// <param name="scrollText"></param>
    /// <param name="depth"></param>
    public static void SetDepth(UIScrollText scrollText, int depth)
    {
        if (null != scrollText)
        {
            try
            {
                scrollText.SetDepth(depth);
            }
            catch (Exception)
            {
            }
        }
    }

    ///<summary>
    ///Set widget local Position
    ///</summary>
    public static void SetLocalPosition(Transform tranf, Vector3 localPosition)
    {
        if (tranf == null)
        {
            return;
        }

        tranf.localPosition = localPosition;
    }
    /// <summary>
    /// 设置文字Lable的Text属性为多语言
    /// </summary>
    /// <param name="lab"></param>
    /// <param name="key"></param>
    public static void SetLanguageText(UILabel lab,string key)
    {
		// The key is translated here; SetData then assigns it without another lookup and skips
		// when the label already shows it.
		UIUtils.SetData (lab, (object)Language.ValueForKey(key));
    }


    ///<summary>
    ///设置本地缩放
    ///</summary>
    public static void SetLocalScale(GameObject target, Vector3 localScale)
    {
        if (target == null)
        {
            return;
        }
        target.transform.localScale = localScale;
    }


    ///<summary>
    ///销毁对象 慎用
    ///</summary>
    public static void Destory(UnityEngine.Object target)
    {
        if (target == null)
            return;

        // Unity's null comparison is also true for already destroyed objects, so those are
        // skipped.
        UnityEngine.Object.Destroy(target);
    }

    ///<summary>
    ///延迟销毁对象
    ///</summary>
    public static void Destory(UnityEngine.Object target, float time)
    {
        if (target == null)
            return;

        // Destruction happens after time seconds.
        UnityEngine.Object.Destroy(target, time);
    }

    ///<summary>
    ///立即销毁对象
    ///</summary>
    public static void DestroyImmediate(UnityEngine.Object target)
    {
        if (target == null)
            return;

        UnityEngine.Object.DestroyImmediate(target);
    }

    ///<summary>
    ///设置UIWidget颜色
    ///</summary>
    public static void SetWidgetColor(UIWidget wid, Color col)
    {
        if (null != wid)
        {
            wid.color = col;
        }
    }

    ///<summary>
    ///设置UIPanel裁剪区域
    ///</summary>
    public static void SetPanelRegion(UIPanel panel, Vector4 clipRegion)
    {
        // A clipping value of 0 is treated as no clipping, so the region is set only on panels
        // that clip.
        if (null != panel && 0 != (int)panel.clipping)
        {
            panel.baseClipRegion = clipRegion;
        }
    }

    ///<summary>
    ///设置UIPanel裁剪区域偏移[UIPanel.clipping != UIDrawCall.Clipping.None 有效]
    ///</summary>
    public static void SetPanelOffset(UIPanel panel, Vector2 offset)
    {
        if (null != panel && 0 != (int)panel.clipping)
        {
            panel.clipOffset = offset;
        }
    }

    ///<summary>
    ///设置UIPanel裁剪区域柔化[UIPanel.clipping = UIDrawCall.Clipping.SoftClip 有效]
    ///</summary>
    public static void SetPanelSoftness(UIPanel panel, Vector2 softness)
    {
        // Softness is applied only to soft-clip panels; other clipping modes are left unchanged.
        if (null != panel && UIDrawCall.Clipping.SoftClip == panel.clipping)
        {
            panel.clipSoftness = softness;
        }
    }

    ///<summary>
    ///设置UISlider数值
    ///</summary>
    ///<param name="percentage">[0.0~1.0]</param>
    public static void SetSliderValue(UISlider slider, float percentage)
    {
        if (null != slider)
        {
            // Clamped into 0 to 1, so 1.3 becomes 1 and -0.2 becomes 0.
            slider.value = Mathf.Clamp(percentage, 0.0f, 1.0f);
        }
    }

    ///<summary>
    ///开启UIWidget上的TweenPosition
    ///</summary>
    public static TweenPosition BeginTweenPosition(GameObject go, float duration, Vector3 fPos, Vector3 tPos)
    {
        TweenPosition tp = UITweener.Begin<TweenPosition>(go, duration);
        // The tween is rewound before new end points are set, so it runs from fPos even if it
        // played before.
        tp.ResetToBeginning();
        tp.from = fPos;
        tp.to = tPos;
        // Zero or negative duration samples the end state and disables the tween, placing the
        // object at tPos at once.
        if (0 >= duration)
        {
            tp.Sample(1, true);
            tp.enabled = false;
        }
        return tp;
    }

    ///<summary>
    ///查找tf的子节点path上挂载的自定义组件T
    ///</summary>
    public static T FindComponentByChild<T>(this Transform tf, string path) where T : Component
    {
        T component = null;
        // The path is relative to tf; a missing child gives null rather than an exception.
        Transform tfChild = tf.Find(path);
        if (null != tfChild)
        {
            component = tfChild.GetComponent<T>();
        }
        return component;
    }

    public static T FindComponentByChild<T>(this Transform tf, string path, params object[] args) where T : Component
    {
        // The path is a format string; example: "Item{0}/Icon" with 3 finds "Item3/Icon".
        path = string.Format(path, args);
        T component = null;
        Transform tfChild = tf.Find(path);
        if (null != tfChild)
        {
            component = tfChild.GetComponent<T>();
        }
        return component;
    }
    ///<summary>
    ///查找tf的子节点path(和Find接口相同)，查找不到或者挂载GameObject的对象为空返回NULL
    ///</summary>
    public static GameObject FindGameObectByChild(this Transform tf, string path)
    {
        GameObject ret = null;
        Transform tfChild = tf.Find(path);
        if (null != tfChild)
        {
            ret = tfChild.gameObject;
        }
        return ret;
    }

    public static GameObject FindGameObectByChild(this Transform tf, string path, params object[] args)
    {
        path = string.Format(path, args);
        GameObject ret = null;
        Transform tfChild = tf.Find(path);
        if (null != tfChild)
        {
            ret = tfChild.gameObject;
        }
        return ret;
    }

    ///<summary>
    ///向GameObject上挂载自定义组件
    ///</summary>
    public static Component GetCustomComponent(this GameObject go, string className)
    {
        try
        {
            // className is resolved with Type.GetType, which without an assembly-qualified name
            // searches only the calling assembly and the core library; any exception is logged and
            // null returned.
            Component com = go.GetComponent(System.Type.GetType(className));
            if (null == com) com = go.AddComponent(System.Type.GetType(className));

            return com;
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("添加组件失败,错误信息:" + className + "  " + e.Message);
            return null;
        }
    }
    ///<summary>
    ///获取GameObject上的自定义组件
    ///</summary>
    public static T GetCustomComponent<T>(this Transform tf) where T : Component
    {
        T com = tf.GetComponent<T>();
        // Gets or adds without exception handling, unlike the string-based overloads.
        if (null == com) com = tf.gameObject.AddComponent<T>();
        return com;
    }

    public static T GetCustomComponent<T>(this Transform tf, string className) where T : Component
    {
        try
        {
            // If the found component is not a T, the cast gives null and another component of
            // className is added, which the cast may again turn into null.
            T com = tf.GetComponent(System.Type.GetType(className)) as T;
            if (null == com) com = tf.gameObject.AddComponent(System.Type.GetType(className)) as T;
            return com;
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("获取自定义的组件失败，错误信息:" + e.Message);
            return null;
        }
    }
    public static T GetCustomComponent<T>(this GameObject tf, string className) where T : Component
    {
        try
        {
            T com = tf.GetComponent(System.Type.GetType(className)) as T;
            if (null == com) com = tf.AddComponent(System.Type.GetType(className)) as T;
            return com;
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("获取自定义的组件失败，错误信息:" + e.Message);
            return null;
        }
    }

    public static T GetCustomComponent<T>(this GameObject go) where T : Component
    {
        try
        {
            T com = go.GetComponent<T>();
            if (null == com) com = go.AddComponent<T>();
            return com;
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("获取自定义的组件失败，错误信息:" + e.Message);
            return null;
        }
    }

    private static Vector2 mNGUIScreenSizeVec2 = Vector2.zero;

    private static ScreenOrientation mScrOrientation = ScreenOrientation.Unknown;

    public static UIAtlas GetWordAtlas()
    {
        string wordAtlas = "wordAtlas";
        // When ShouldChangeAtlas allows it, the name is cut at its last '_' and, unless Chinese
        // resources are used, gets '_' plus ConfigData.defaultLan; "wordAtlas" has no '_', so it
        // becomes "wordAtlas_" followed by that language value.
        if (TableInit.AtlasPath.ShouldChangeAtlas(wordAtlas))
        {
            int index = wordAtlas.LastIndexOf('_') ;

            string names = index > -1 ?  wordAtlas.Remove(index) : wordAtlas;

            names += Language.useChinesResource ? string.Empty : '_' + ConfigData.defaultLan.ToString();

            wordAtlas = names;
        }

        UIAtlas atlas = Resource.ResourceManager.GetUIAtlas(wordAtlas);
        return atlas;
    }

    /// <summary>
    /// 设置本地缩放比例
    /// 缩放为一倍 与 缩放为0倍
    /// </summary>
    /// <param name="go">目标对象</param>
    /// <param name="state">true = 1倍,false = 0倍</param>
    public static void SetLocalScale(GameObject go, bool state)
    {
        if (go == null)
            return;

        // Hides or shows by scale while the object stays active.
        if (state)
        {
            go.transform.localScale = Vector3.one;
        }
        else
        {
            go.transform.localScale = Vector3.zero;
        }
    }
}
