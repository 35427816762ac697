/*
 * Channel-full dialog with an auto-reconnect countdown. OnShow shows the saved game channel's name
 * and a channel-full notice. Depending on whether the reconnect attempt count is over the
 * configured limit, it then shows either a wait message or a countdown. Update_1Sceond decrements
 * the countdown, refreshes the text, and returns true only on the tick that reaches zero.
 */
using UnityEngine;

public class UIDialog_Timer:DialogBase
{
    UILabel label_content_0;
    UILabel label_content_1;
    UILabel label_content_2;

    bool bShowTimeCount;
    int iTimeCount;

    public UIDialog_Timer(Transform tranf)
        :base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_content_0 = null;
        label_content_1 = null;
        label_content_2 = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.label_content_0 = UIUtils.FindComponentByChild<UILabel>(transform, "label_0");
        this.label_content_1 = UIUtils.FindComponentByChild<UILabel>(transform, "label_1");
        this.label_content_2 = UIUtils.FindComponentByChild<UILabel>(transform, "label_2");
    }


    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Saved channel index, 0 when none is stored.
        int index = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);

        Table_GameChannel gameChannel = TableInit.GameChannel[index];
        // An unknown channel leaves the name blank.
        if (gameChannel != null)
        {
            UIUtils.SetText(label_content_0, "[66c8d6]{0}[-]", gameChannel.sChannelName);
        }
        else
        {
            UIUtils.SetText(label_content_0, string.Empty);
        }
        UIUtils.SetText(label_content_1, "Dialog_normalOk_ChannelFull");
        int iTryTimes = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Channel_AutoConnect);
        // A count equal to the limit still counts down. With a limit of 3, three attempts show the
        // countdown and four show the wait message.
        bShowTimeCount = LoginControl.iChannelAotuConnect > iTryTimes ? false : true;
        if (!bShowTimeCount)
        {
            UIUtils.SetText(label_content_2, "Dialog_normalOk_WaitSomeTimes");
        }
        else
        {
            // The countdown's start value comes from the constant table.
            iTimeCount = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Channel_AutoConnectTime);
            UIUtils.SetText(label_content_2, "Dialog_normalOk_AutoConnect", iTimeCount);
        }
    }

    public override bool Update_1Sceond()
    {
        if (!bShowTimeCount)
        {
            return false;
        }
        // Starting at 3, the ticks show 2, 1 and 0. The third tick returns true and turns the
        // countdown off, so later ticks return false.
        if (iTimeCount > 0)
        {
            iTimeCount--;
            UIUtils.SetText(label_content_2, "Dialog_normalOk_AutoConnect", iTimeCount);
            if (iTimeCount <= 0)
            {
                bShowTimeCount = false;

                return true;
            }
        }
        return false;
    }
}
