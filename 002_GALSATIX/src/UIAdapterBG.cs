/*
 * On enable, scales the object uniformly when the screen is wider than 1.8:1, by the screen's
 * width in design units over the design width, plus 0.01.
 */
using UnityEngine;

public class UIAdapterBG : MonoBehaviour {
    private float ratio = 0;

    private float realWidth
    {
        get { return GlobalUI.CustomScreen.y * Screen.width / Screen.height; }
    }
    void OnEnable()
    {
        ratio = (float)Screen.width / (float)Screen.height;
        if (ratio>1.8f)
        {
            float scale = realWidth / GlobalUI.CustomScreen.x  + 0.01f;
            transform.localScale = Vector3.one * scale;
        }
    }
}
