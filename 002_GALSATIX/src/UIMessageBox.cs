/*
 * Shows a short text message that fades in, stays for _fdelayTime seconds, fades out and is then
 * deactivated. Each step is chained through vp_Timer callbacks that share the single _handle
 * field.
 */
using UnityEngine;

public class UIMessageBox : ComponentBase {
    private UILabel _labelWarnText;
    private vp_Timer.Handle _handle;
    private float _fAnimTime = 0.2f;
    private float _fdelayTime = 2;
    
    public UIMessageBox(Transform tranf):base(tranf)
    {
       
    }

    protected override void OnInit()
    {
        _labelWarnText = UIUtils.FindComponentByChild<UILabel>(transform, "label_warn_text");
        // The label starts transparent and inactive, so the first OpenMessage fades in from alpha
        // 0.
        _labelWarnText.alpha = 0;
        _labelWarnText.gameObject.SetActive(false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _labelWarnText = null;
    }

    public void OpenMessage(string message)
    {
        _labelWarnText.text = message;
        _labelWarnText.gameObject.SetActive(true);
        TweenAlpha.Begin(_labelWarnText.gameObject, _fAnimTime, 1, 0);
        _handle = new vp_Timer.Handle();
        // With the default values, the message is fully visible after 0.2 s, starts fading at 2 s
        // and is deactivated at 2.2 s.
        vp_Timer.In(_fdelayTime, CloseMessage, _handle);
    }

    public void OnDestory()
    {
        // Cancels whichever step is pending, so no callback touches the label after teardown.
        if (_handle != null)
            _handle.Cancel();
    }

    private void CloseMessage()
    {
        TweenAlpha.Begin(_labelWarnText.gameObject, _fAnimTime, 0, 0);
        if(_handle != null)
            _handle.Cancel();
        _handle = new vp_Timer.Handle();
        // The label is deactivated only once the fade-out has had _fAnimTime seconds to finish.
        vp_Timer.In(_fAnimTime, Cancel, _handle);
        
    }

    private void Cancel()
    {
        if (_handle != null)
            _handle.Cancel();
        _labelWarnText.gameObject.SetActive(false);
    }
}
