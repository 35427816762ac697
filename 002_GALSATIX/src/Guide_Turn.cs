/*
 * Shows a left or right turn arrow for a guide step. Show hides both arrows, then enables the one
 * that matches the step's iExtraMark (Turn_Left or Turn_Right); any other mark leaves both hidden.
 * OnInit must run first, and the right arrow is the child named righta.
 */
using UnityEngine;

public class Guide_Turn : ComponentBase
{
    public Guide_Turn(Transform tranf)
		: base(tranf)
    {
    }

    private GameObject _obj_left = null;
    private GameObject _obj_right = null;
    private Table_Guide _curGuide = null;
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
        UIUtils.SetActive(_obj_left, false);
        UIUtils.SetActive(_obj_right, false);
        if (_curGuide.iExtraMark == (int)EExtraMarkType.Turn_Left)
        {
            UIUtils.SetActive(_obj_left, true);
        }
        else if (_curGuide.iExtraMark == (int)EExtraMarkType.Turn_Right)
        {
            UIUtils.SetActive(_obj_right, true);
        }
    }
}
