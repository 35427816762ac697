/*
 * Shows the header of the VIP screen: the player's VIP level, a progress bar of accumulated
 * recharge toward the next level, and how much more is needed. Show reads the recharge total from
 * the player model and passes it with the level to ShowVipInfo, which reads thresholds from the
 * VIP table.
 */
using UnityEngine;

//上方的 icon 显示
public class UIVIPFrameUp : ComponentBase
{
    UILabel _label_vipLevel;//vip等级
    UILabel _label_percent;//百分比提示
    UIRichText _label_notice;//下一级提示

    UIScrollText _text_btnCZhi;//充值  按钮

    UISlider _slider;
    PlayerAttriModel _model;
    public UIVIPFrameUp(Transform tranf):base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        _label_vipLevel = null;
        _label_percent = null;
        _label_notice = null;
        _text_btnCZhi = null;
        _slider = null;
        _model = null;
    }

    protected override void OnInit()
    {
        _label_vipLevel = UIUtils.FindComponentByChild<UILabel>(transform, "icon_vip/label_vipLevel");
        _label_percent = UIUtils.FindComponentByChild<UILabel>(transform, "vip_info/Bar/label");
        _label_notice = UIUtils.FindComponentByChild<UIRichText>(transform, "vip_info/label_notice");

        _slider = UIUtils.FindComponentByChild<UISlider>(transform, "vip_info/Bar");

        _text_btnCZhi = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_cZhi/text");
        
        _model = ModelManager.GetModel<PlayerAttriModel>();
        
    }

    /// <summary>
    /// 显示当前VIP等级以及对应的Vip图标
    /// </summary>
    /// <param name="iLevel"></param>
    public void Show(int iLevel)
    {
        float iDiamondNum = _model.GetRechargeNum();
        ShowVipInfo(iLevel, iDiamondNum);
        UIUtils.SetData(_text_btnCZhi, "VIP_btn_cZhi");
    }


    void ShowVipInfo(int iLevel,float _iDiamondNum)
    {
        UIUtils.SetData(_label_vipLevel, Language.ValueForKey("[f5cc70]{0}[-]", iLevel));
        int maxLevel = TableInit.VIP.GetVipMaxLevel;

        float allVipAllDiamond = TableInit.VIP[maxLevel].iDiamond;//满级VIP所需的累计充值
        float curVipAllDiamond = TableInit.VIP[iLevel].iDiamond;//当前VIP所需的累计充值
        // At max level the bar is full and the text compares the recharge total with the max-level
        // threshold. Below it, progress is total over the next level's threshold: with 30
        // recharged and a threshold of 100 the text is "30/100", the bar 0.3, and the notice asks
        // for 70.00 more.
        if (iLevel == maxLevel)
        {   //满级就显示满级
            _slider.value = 1;
            _label_percent.text = _iDiamondNum.ToString() + "/" + allVipAllDiamond.ToString();
            _label_notice.text = string.Empty;
        }
        if (iLevel < maxLevel)
        {//满级之下的 VIP级别 显示到下一级所需的累计充值
            float iToNextDia = TableInit.VIP[iLevel+1].iDiamond;
            _label_percent.text = string.Format("{0}/{1}", _iDiamondNum, iToNextDia);
            _slider.value = (float)_iDiamondNum / iToNextDia;

            string diaNum = GlobalUI.MoneyIconAndColor(
                EEconomic_Type.EconomicType_RMB, (iToNextDia - _iDiamondNum).ToString("F2"));
            string vipLevel = Language.ValueForKey("VIP_tip_VipLevel", iLevel + 1);
            _label_notice.text = Language.ValueForKey("VIP_tip_moreConsume", diaNum, vipLevel);
        }
    }
}
