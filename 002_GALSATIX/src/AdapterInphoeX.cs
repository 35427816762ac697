/*
 * On enable, pulls the child widgets "left_x" and "right_x" inward by IPhoneXWidth when
 * Utils.IsIPhoneX() is true, and otherwise zeroes their absolute anchor offsets. Awake finds both
 * widgets once, and OnEnable does nothing if either is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdapterInphoeX : MonoBehaviour
{
    private UIWidget left_x;//左侧UI
    private UIWidget right_x;
    public const int IPhoneXWidth = 80;//iPhoneX宽度
    void Awake()
    {
        left_x = UIUtils.FindComponentByChild<UIWidget>(transform, "left_x");
        right_x = UIUtils.FindComponentByChild<UIWidget>(transform, "right_x");
    }

    void OnEnable()
    {
        if (left_x == null || right_x == null)
        {
            return;
        }

        if (Utils.IsIPhoneX())
        {

            // Only left_x has its anchor targets set to this transform; right_x keeps whatever
            // targets it already has.
            left_x.leftAnchor.target = transform; ;
            left_x.rightAnchor.target = transform;
            left_x.leftAnchor.absolute = IPhoneXWidth;
            // With IPhoneXWidth at 80, left_x gets left 80 and right 78, and right_x gets the
            // negated pair, -80 and -78.
            left_x.rightAnchor.absolute = IPhoneXWidth - 2;
            right_x.leftAnchor.absolute = -IPhoneXWidth;
            right_x.rightAnchor.absolute = -(IPhoneXWidth - 2);


        }
        else
        {
            left_x.leftAnchor.absolute = 0;
            left_x.rightAnchor.absolute = 0;
            right_x.leftAnchor.absolute = 0;
            right_x.rightAnchor.absolute = 0;
        }
    }
}
