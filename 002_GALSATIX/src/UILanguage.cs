/*
 * Keeps a widget's text or sprite in step with the current language. The component listens to
 * Language.onLanguage from Awake to OnDestroy. On each notification, on Start and on re-enable, it
 * looks up key through Language.ValueForKey and writes the result into the widget. A label that is
 * its parent input's label sets that input's default text instead. A sprite also updates a parent
 * button's normal sprite when that button tweens it.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class UILanguage : MonoBehaviour
{
    private bool mStarted;

    public string key;

    void Awake()
    {
        Language.onLanguage += OnLanguage;
    }

    void OnDestroy()
    {
        Language.onLanguage -= OnLanguage;
    }

    void Start()
    {
        mStarted = true;
        // OnEnable runs before Start on the first enable, so the mStarted guard means that first
        // apply happens once, here.
        OnLanguage();
    }

    void OnLanguage()
    {
        // An empty key is filled from the label's own text, so the authored text becomes the
        // lookup key for this and every later language change.
        if (string.IsNullOrEmpty(key))
        {
            UILabel lbl = GetComponent<UILabel>();

            if (lbl != null)
            {
                key = lbl.text;
            }
        }

        if (!string.IsNullOrEmpty(key))
        {
            value = Language.ValueForKey(key);
        }
    }

    void OnEnable()
    {
        if (mStarted)
        {
            OnLanguage();
        }
    }

    public string value
    {
        set
        {
            // An empty lookup result leaves the widget unchanged.
            if (!string.IsNullOrEmpty(value))
            {
                UIWidget widget = GetComponent<UIWidget>();
                UILabel lbl = widget as UILabel;
                UISprite sp = widget as UISprite;

                if (lbl != null)
                {
                    // If this is a label used by an input field, we should update its default value
                    // instead of the actual label's text, otherwise on Android the input label will be blank.
                    UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

                    if (input != null && input.label == lbl)
                    {
                        input.defaultText = value;
                    }
                    else
                    {
                        lbl.text = value;
                    }
                }
                else if (sp != null)
                {
                    // Same logic as above
                    UIButton button = NGUITools.FindInParents<UIButton>(sp.gameObject);

                    if (button != null && button.tweenTarget == sp.gameObject)
                    {
                        button.normalSprite = value;
                    }

                    sp.spriteName = value;
                    sp.MakePixelPerfect();
                }
            }
        }
    }
}
