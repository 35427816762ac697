/*
 * Shows a string in a static label when it fits, or as a marquee inside a clipped panel. Setting
 * text calls SetValue, which measures the static label. If the label reaches the panel's view
 * width, SetValue hides it, copies the text into the scrolling label and restarts that label's
 * TweenPosition from past the right edge to past the left edge. init looks up the child objects
 * once and marks itself done; OnDisable clears that mark, so the lookup, font change and anchor
 * update run again on the next use.
 */
using UnityEngine;
using UnityEngine.UI;

/*
UIScrollText:
内部有2个滚动框，label_text做滚动，文本长度变化时动画时间会进行修改，并对滚动最大值最小值进行计算
label_num为静止文本，当文本可显示不需要进行滚动显示时输出label_num的文本信息

具体见UIMail或UIServ中UIScrollText的使用
*/
public class UIScrollText : MonoBehaviour 
{
    public GameObject scroll_text;
    UILabel label_text;
    UILabel label_num;
    /// <summary>
    /// 文本长度超出UIPanel的显示区域时对文本控件进行剪裁
    /// </summary>
    public UIPanel uiPanel;

    private string  _text;
    public string text
    {
        get { return _text; }
        set 
        { 
            _text = value; 
            // tp is the tween from the last scrolling SetValue, and it is re-enabled here even
            // when the new text took the static branch.
            SetValue();
            if (tp != null)
                tp.enabled = true;
        }
    }
    private EScrollTextType _eTextType;
    bool    bInitDont = false;
    /// <summary>
    /// 滚动速度参数，速度大于0时文字以参数匀速运动，否则为
    /// 参考值(文本size)/80
    /// </summary>
    [Tooltip("文本滚动速度,速度不大于0时随长度变化")]
    public float speed = 1f;

    //获得滚动label的TweenPosition
    TweenPosition tp;

    void Awake()
    {
        if (!bInitDont)
            init();
    }

    void OnDisable()
    {
        bInitDont = false;
    }

    void SetValue()
    {
        //滚动文本和静止文本显示效果是重复的，所以每次更新UIScrollText的控件时对滚动文本和静止文本进行互相转换
        //比如文本内容需要滚动输出时，静止文本为不可见状态，滚动文本为可见状态；文字内容不需要滚动时进行中换
        init();
        if (label_num == null) return;
        uiPanel.alpha = 1f;
        label_num.alpha = 1f;
        uiPanel.ResetAndUpdateAnchors ();
        
        // The text goes into label_num first because its resulting width decides which display is
        // used.
        UIUtils.SetText(label_num, _text);
        //根据文本大小判定是否滚动，在uiPanel刷新之前使用泽获得文本的长度
        //这样使用的问题uiPanel的刷新包含了资源读取等，文本从自适应大小到剪裁过程中传统设计会出现闪屏
        //解决办法：对于字符长度小于uiPanel宽度的部分显示缩放使用label_num控件原始大小显示，如果字符长度大于uiPanel则
        //进行scroll_text的滚动处理，通过uiPanel包裹label_text只显示uiPanel大小的区域，label_text设置tp动画实现滚动
        if( label_num.width * label_num.transform.localScale.x >= uiPanel.GetViewSize().x)
        {
            //滚动显示时
            UIUtils.SetActive(label_num, false);
            UIUtils.SetActive(scroll_text, true);
            
            //滚动时label_text 的填充文本
            UIUtils.SetText(label_text, _text);
            tp = label_text.GetComponent<TweenPosition>();
            // Example: with a view width of 200 and a 300-wide label_text, from.x is 110 and to.x
            // is -(100 - 10) - 300 = -390. That is a 500-unit run, and with speed 1 the duration
            // is 500 / 80 = 6.25 seconds. When speed is 0 or less, the duration set on the
            // component is kept.
            tp.from = new Vector3( uiPanel.GetViewSize().x/2 + 10, tp.transform.localPosition.y, tp.transform.localPosition.z);
            tp.to = new Vector3( - (uiPanel.GetViewSize().x/2 - 10) - label_text.width, tp.transform.localPosition.y, tp.transform.localPosition.z);
            tp.tweenGroup = 99;
            //忽略游戏中缩放参数
            tp.ignoreTimeScale = true;
            //speed 大于0 动画时间=滑动最大误差/80 * 速度参数，
            //speed 小于0 动画时间=滑动最大误差/80 
            //说明 取80是因为在tweenTime选型中知道参考值为80，UITween中velocity = (to - from) / duration这个参数用来衡量移动快慢
            //当应用中速度感觉较快时可以增大speed参数，反之变小或者为0，speed设置为0时velocity公式中的duration 取值为tweenTime
            if(speed > 0)
                tp.duration = Vector3.Magnitude(tp.from - tp.to)/80 * speed;
            //ResetToBeginning获得动画的开始状态
            tp.ResetToBeginning();
            //PlayForward 动画向前播放
            tp.PlayForward();
        }
        //横向文本长度大于纵下文本宽度
        else if(label_num.height * label_num.transform.localScale.y >= uiPanel.GetViewSize().x)
        {
            //滚动显示时
            UIUtils.SetActive(label_num, false);
            // This branch compares the label's scaled height with the view width, and its ends are
            // offset by half of label_text's height instead of its full width.
            UIUtils.SetActive(scroll_text, true);

            //滚动时label_text 的填充文本
            UIUtils.SetText(label_text, _text);
            tp = label_text.GetComponent<TweenPosition>();
            tp.from = new Vector3( uiPanel.GetViewSize().x/2 + label_text.height/2, tp.transform.localPosition.y, tp.transform.localPosition.z);
            tp.to = new Vector3( -(uiPanel.GetViewSize().x/2) - label_text.height/2, tp.transform.localPosition.y, tp.transform.localPosition.z);
            tp.tweenGroup = 99;
            //忽略游戏中缩放参数
            tp.ignoreTimeScale = true;
            //speed 大于0 动画时间=滑动最大误差/80 * 速度参数，
            //speed 小于0 动画时间=滑动最大误差/80 
            if(speed > 0)
                tp.duration = Vector3.Magnitude(tp.from - tp.to)/80 * speed;
            // Resetting before PlayForward makes each new text start from the from position rather
            // than where the previous run stopped.
            tp.ResetToBeginning();
            tp.PlayForward();
        }
        else
        {
            //文字长度小于uiPanel宽度 动态显示长度
            UIUtils.SetActive(label_num, true);
            UIUtils.SetActive(scroll_text, false);
            UIUtils.SetText(label_num, _text);
        }
    }
    /// <summary>
    /// 限制下资源链接 在更新的时候候会变动，需要重新更改此函数
    /// </summary>
    /// <param name="state"></param>
    public void SetNamePos(bool state)
    {
        //在每个uiPanel里有个baseClipRegion 获取可用显示区域，根据uiPanel的坐标修改，uiPanel本地坐标修改后剪裁区域依旧为原大小，需要修改baseClipRegion，ResetAndUpdateAnchors
        //以下为各个预制体需求的区别，需要更详细请联系美术 X是设置真正的剪裁区域, y为uiPanel位置
        if (uiPanel != null)
        {
            if (state)
            {
                // baseClipRegion holds centre x, centre y, width and height. So true gives a
                // 98-wide region centred at -6 with the panel at x -32, and false gives a 144-wide
                // region centred at 0 with the panel at -16.
                uiPanel.baseClipRegion = new Vector4(-6f, 0f, 98f, 25f);
                uiPanel.transform.localPosition = new Vector3(-32, 0, 0f);
            }
            else
            {
                uiPanel.baseClipRegion = new Vector4(0, 0, 144f, 25f);
                uiPanel.transform.localPosition = new Vector3(-16f, 0f, 0f);
            }
        }
    }

    public void SetUIPanelRegion(Vector4 v)
    {
        // init runs first so uiPanel is resolved even when this is called before Awake or after
        // OnDisable has cleared the init mark.
        init();
        if(uiPanel == null) return;
        uiPanel.baseClipRegion = v;
    }

    public Vector4 GetUIPanelRegion()
    {
        init();
        if(uiPanel == null) return Vector4.zero;
        return uiPanel.baseClipRegion;
    }

    /// <summary>
    /// Unlike the other setters this does not call init, so before the first init both labels are
    /// null and nothing changes.
    /// </summary>
    public void SetFontSize(int fontSize)
    {
        if(label_text != null)
            label_text.fontSize = fontSize;
        if(label_num != null)
            label_num.fontSize = fontSize;
    }

    public void SetDepth(int depth)
    {
    }

    public void SetDepthAndTextType(UIPanel panel, EScrollTextType type)
    {
    }

    public void setRenderQueue(int queue)
    {
        init();
        GlobalUI.AddUIRenderQueue(label_text.gameObject, queue);
        GlobalUI.AddUIRenderQueue(label_num.gameObject, queue);
    }

    private void init()
    {
        if (bInitDont == true)
            return;
        scroll_text = UIUtils.FindGameObectByChild(this.transform, "scroll_text");
        label_text = UIUtils.FindComponentByChild<UILabel>(transform, "scroll_text/label_text");
        label_num = UIUtils.FindComponentByChild<UILabel>(transform, "label_num");
        //不支持多个字体
        label_num.ChangeFont();
        uiPanel = scroll_text.GetComponent<UIPanel>();
        uiPanel.Refresh();
        uiPanel.ResetAndUpdateAnchors();
        bInitDont = true;
    }

    public void SetLabelNumCenter()
    {
        if (label_num == null)
            return;
        if (uiPanel == null)
            return;
        // The x is the centre of the clip region in the parent's space; after SetNamePos(true) it
        // is -32 + -6 = -38.
        float depth = uiPanel.transform.localPosition.x + uiPanel.baseClipRegion.x;
        label_num.pivot = UIWidget.Pivot.Center;
        label_num.transform.localPosition = new Vector3(depth, label_num.transform.localPosition.y);
    }
}
