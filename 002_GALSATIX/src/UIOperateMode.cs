/*
 * Manages five operation-mode panels, found as children Mode_0 to Mode_4 and keyed by the index
 * cast to EOperationMode. ChangeOperation hides the previous panel and shows the new one. It then
 * gives the new panel to InGamingControl as mOperationControl and saves the choice to player
 * prefs. EOperationMode.Max marks that no mode has been chosen yet, and SetViewState does nothing
 * until a mode has been chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class UIOperateMode : ComponentBase
{
    private  EOperationMode _eLateOperationMode;
    private  Dictionary<EOperationMode, UIOperationBase> _dictOperation;


    private InGamingControl _inControl;

    public UIOperateMode(Transform tranf):base(tranf)
    {

    }
    protected override void OnInit()
    {
        _eLateOperationMode = EOperationMode.Max;
        _dictOperation = new Dictionary<EOperationMode, UIOperationBase>();
        _inControl = ControlManager.GetControl<InGamingControl>();

        for (var i = 0; i < 5; ++i)
        {
            var componentOprt = UIUtils.FindComponentByChild<UIOperationBase>(transform, "Mode_" + i.ToString());
            componentOprt.OnInit();
            AddMode((EOperationMode)i,componentOprt);
        }
    }

    public void ChangeOperation(EOperationMode mode)
    {
        // Observers never get an operation mode; the call leaves the current state unchanged.
        if (_inControl.sceneModel._MySelf.InitRoleData.isObserver)
        {
            return;
        }
        // Choosing the current mode again skips OnHide but still calls OnShow and saves the choice
        // again.
        if (mode != _eLateOperationMode && _eLateOperationMode != EOperationMode.Max)
        {
            _dictOperation[_eLateOperationMode].OnHide();
        }
        _eLateOperationMode = mode;
        GetOperationMode(_eLateOperationMode).OnShow();
        SetOperateControl();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // The keys are copied into an array so entries can be set to null without enumerating the
        // dictionary's live key collection.
        var aKey = _dictOperation.Keys.ToArray();
        for (int i = 0, length = aKey.Length; i < length; i++)
        {
            _dictOperation[aKey[i]].ClearData_();
            _dictOperation[aKey[i]] = null;
        }
        _dictOperation.Clear();
        _dictOperation = null;
    }

    public void SetViewState(bool state)
    {
        if (_eLateOperationMode == EOperationMode.Max)
            return;

        GetOperationMode(_eLateOperationMode).IsShowUI(state);
    }

    private void AddMode(EOperationMode mode, UIOperationBase uiBase)
    {
        // Duplicate modes are ignored, and the first panel registered for a mode is kept.
        if (_dictOperation.ContainsKey(mode))
            return;
        _dictOperation.Add(mode, uiBase);
    }

    private UIOperationBase GetOperationMode(EOperationMode mode)
    {
        if (!_dictOperation.ContainsKey(mode))
            return null;
        return _dictOperation[mode];
    }

    private void SetOperateControl()
    {
        if (_eLateOperationMode == EOperationMode.Max)
            return;

        _inControl.mOperationControl = GetOperationMode(_eLateOperationMode);
        PlayerPrefsData.Instance.SetPlayerPrefs(ePlayerPrefs.OperationMode, (int)_eLateOperationMode);
    }
}
