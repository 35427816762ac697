/*
 * Draws a UI leader line from an anchor point on the car model to a named slot button, and reports
 * clicks on that button. FindAnchorPoints must run first: it binds two UIFollowTarget children to
 * the slot's Start_Point and End_Point under the car's TriggerGroup, and caches the line, button,
 * label and tween components. Each Update places the line at the start point and the button at the
 * end point, rotates the line toward the button and sizes it to their distance. After
 * StartPlayAni, the width instead grows over several frames and the button appears once it reaches
 * full length. A click posts a slot-switch event with this component as the parameter.
 */
using UnityEngine;

public class CarEquipSlotsClickListener : MonoBehaviour ,EventManager.EventParamInterface
{
    [HideInInspector]
    private GameObject startAnchorPointObject;

    [HideInInspector]
    private GameObject endAnchorPointObject;

    [HideInInspector]
    private UIFollowTarget fStartTarget;

    [HideInInspector]
    private UIFollowTarget fEndTarget;

    [HideInInspector]
    private UIButton bBtn;

    [HideInInspector]
    private UISprite btnSprite;

    [HideInInspector]
    private TweenAlpha btnSpTwAlpha;

    [HideInInspector]
    private TweenAlpha btnLabTwAlpha;

    [HideInInspector]
    private UILabel bLabel;

    [HideInInspector]
    private UISprite lineSprite;

    [HideInInspector]
    private bool mIsPlayAni = false;

    /// <summary>
    /// Names this object and the TriggerGroup child paths, and is the key for the label text.
    /// </summary>
    public EEquip_Slot slotType = EEquip_Slot.ESlot_Max;
    /// <summary>
    /// Fraction of the full length added per second while growing, so a value of 3 reaches full
    /// length in roughly a third of a second.
    /// </summary>
    public float addSpeed = 3f;

    void Awake()
    {
    }

    void Update()
    {
        // Nothing is drawn until FindAnchorPoints has found both follow targets, the line and the
        // button.
        if (null != fStartTarget && null != fEndTarget && null != lineSprite && null != bBtn)
        {
            Vector3 startPos = fStartTarget.transform.localPosition;
            Vector3 endPos = fEndTarget.transform.localPosition;

            lineSprite.transform.localPosition = startPos;
            bBtn.transform.localPosition = endPos;

            // Rounded up to whole units because UISprite.width is an int.
            int distance = Mathf.CeilToInt(Vector3.Distance(startPos, endPos));

            if (mIsPlayAni)
            {
                // Example: distance 120, deltaTime 0.02, addSpeed 3 gives 0 + 7.2, rounded up to
                // 8; each frame then adds 7.2 and rounds up, passing 120 after about 15 frames.
                lineSprite.width = Mathf.CeilToInt(lineSprite.width + Time.deltaTime * addSpeed * distance);
                // On reaching the distance, growth stops and the button is shown; later frames
                // take the else branch and set the width exactly.
                if (lineSprite.width >= distance)
                {
                    mIsPlayAni = false;
                    if(null != bBtn)
                    {
                        Utils.SetGameObjectActive(bBtn.gameObject, true);
                    }
                }
            }
            else
            {
                lineSprite.width = distance;
            }

            // Angle in degrees from start to end via Atan2; an end point straight above the start
            // gives 90, and only the z rotation is replaced.
            float angle = ((180 / Mathf.PI) * Mathf.Atan2(endPos.y - startPos.y, endPos.x - startPos.x));
            lineSprite.transform.localEulerAngles = new Vector3(lineSprite.transform.localEulerAngles.x, lineSprite.transform.localEulerAngles.y, angle);
        }
    }

    /// <summary>
    /// Does nothing if CarManager has no full car object; otherwise renames this object after the
    /// slot before resolving the anchor paths.
    /// </summary>
    public void FindAnchorPoints()
    {
        GameObject carRootGo = CarManager.Instance.GetFullCarGameObject();
        if (null != carRootGo)
        {
            this.name = slotType.ToString() + "_ClickCollider";

            startAnchorPointObject = Utils.FindGameObject(carRootGo.transform, string.Format("TriggerGroup/{0}/Start_Point", slotType.ToString()));
            endAnchorPointObject = Utils.FindGameObject(carRootGo.transform, string.Format("TriggerGroup/{0}/End_Point", slotType.ToString()));

            lineSprite = Utils.FindComponentInChildren<UISprite>(transform, "Line");

            fStartTarget = Utils.FindComponentInChildren<UIFollowTarget>(transform, "Start_UI_AnchorPoint");
            if (null != fStartTarget && null != startAnchorPointObject)
            {
                fStartTarget.target = startAnchorPointObject.transform;
                fStartTarget.enabled = true;
            }

            fEndTarget = Utils.FindComponentInChildren<UIFollowTarget>(transform, "End_UI_AnchorPoint");
            if (null != fEndTarget && null != endAnchorPointObject)
            {
                fEndTarget.target = endAnchorPointObject.transform;
                fEndTarget.enabled = true;
            }

            bBtn = Utils.FindComponentInChildren<UIButton>(transform, "Name_Btn");
            btnSprite = Utils.FindComponentInChildren<UISprite>(transform, "Name_Btn/Background");
            bLabel = Utils.FindComponentInChildren<UILabel>(transform, "Name_Btn/Label");
            btnSpTwAlpha = Utils.FindComponentInChildren<TweenAlpha>(transform, "Name_Btn/Background");
            btnLabTwAlpha = Utils.FindComponentInChildren<TweenAlpha>(transform, "Name_Btn/Label");
        }
    }

    /// <summary>
    /// The flag is set before RestInit collapses the line to zero width and hides the button, so
    /// Update grows it from nothing.
    /// </summary>
    public void StartPlayAni()
    {
        mIsPlayAni = true;

        RestInit();
    }

    private void RestInit()
    {
        if(null != lineSprite)
        {
            lineSprite.width = 0;
        }

        if (null != bBtn)
        {
            Utils.SetGameObjectActive(bBtn.gameObject, false);
        }

        if (null != btnSpTwAlpha)
        {
            btnSpTwAlpha.enabled = false;
        }

        if (null != btnLabTwAlpha)
        {
            btnLabTwAlpha.enabled = false;
        }
    }

    /// <summary>
    /// Restarts both button tweens as a fade loop.
    /// </summary>
    private void ResetFinish()
    {
        RestTweenAlpha(btnSpTwAlpha);
        RestTweenAlpha(btnLabTwAlpha);
    }

    /// <summary>
    /// The tween is rewound before its range is changed, then runs as a 3-second ping-pong between
    /// alpha 1 and 0.4.
    /// </summary>
    private void RestTweenAlpha(TweenAlpha alpha)
    {
        if(null != alpha)
        {
            alpha.ResetToBeginning();
            alpha.from = 1f;
            alpha.to = 0.4f;
            alpha.style = UITweener.Style.PingPong;
            alpha.duration = 3f;
            alpha.enabled = true;
        }
    }

    /// <summary>
    /// The click handler is attached only if bBtn is already cached, so FindAnchorPoints has to run
    /// before enabling for clicks to be reported.
    /// </summary>
    void OnEnable()
    {
        if(null != bBtn)
        {
            UIEventListener.Get(bBtn.gameObject).onClick += On_Slot_Btn_Click;

            Utils.SetGameObjectActive(bBtn.gameObject, false);
        }

        RestInit();

        UIUtils.SetLanguageText(bLabel, slotType.ToString());
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    /// <summary>
    /// Called from both OnDisable and OnDestroy; removing a handler that is not attached leaves the
    /// delegate unchanged, so a disable followed by an enable keeps exactly one subscription.
    /// </summary>
    void UnsubscribeEvent()
    {
        if(null != bBtn)
        {
            UIEventListener.Get(bBtn.gameObject).onClick -= On_Slot_Btn_Click;
        }
    }

    void On_Slot_Btn_Click(GameObject obj)
    {
        // Passes this component so receivers can read slotType.
        EventManager.PostEvent(eEventDefine.EventType_SlotSwitch, this);
    }
}
