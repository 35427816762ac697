/*
 * Shows a left or right turn hint: Warn4 reveals left, Warn5 reveals righta, and any other mark
 * leaves both hidden.
 */
using UnityEngine;

public class Guide_Key_Turn : ComponentBase
{
    private GameObject _obj_left;
    private GameObject _obj_right;

    private Table_Guide _curGuide;

    public Guide_Key_Turn(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        _obj_left = UIUtils.FindGameObectByChild(transform, "left");
        _obj_right = UIUtils.FindGameObectByChild(transform, "righta");
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _obj_left = null;
        _obj_right = null;
        _curGuide = null;
    }

    public void Show(Table_Guide guide)
    {
        _curGuide = guide;
        // Both are hidden before choosing, so a hint from an earlier step does not stay.
        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
        if(_curGuide.iExtraMark == (int)eGuideMark.Warn4)
        {
            UIUtils.SetActive(_obj_left, true);
        }
        else if(_curGuide.iExtraMark == (int)eGuideMark.Warn5)
        {
            UIUtils.SetActive(_obj_right, true);
        }
    }
}
