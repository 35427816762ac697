/*
 * Sends Join, Delete, SpeedUp and Award requests for a match id, each recording actionId and
 * opening a loading dialog, and applies the server replies to StaminaModel. Every reply handler
 * goes through Update, which closes the dialog, passes each sub-message to the model, refreshes
 * news and increments id.
 */
using System.Text;
using System.Collections.Generic;

public class StaminaControl:ControlBase
{
    public int animationId;
    /// <summary>
    /// Counts processed replies; AwardFromWeb copies it into animationId, so the two are equal
    /// right after an award reply.
    /// </summary>
    public int id;
    private StaminaModel model;
    public System.Action callback;
    public int actionId;
    public bool isPerfect;
    public StaminaControl()
    {
    }

    public override void PostInit()
    {
        base.PostInit();

        _controlName = "GrandTouringControl";
        model = ModelManager.GetModel<StaminaModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    public void Update(RecvMessage msg)
    {
        UIPublicManager.CloseDialogLoading(false);
        foreach (RecvMessage messageOne in msg.GetDataO())
        {
            model.UpdateAll(messageOne);
        }
        model.CheckFuncNews();
        id++;
    }

    public void Start(int id,List<ulong> cars)
    {
        actionId = id;

        m_packet.AddPacket("matchId",id);
        StringBuilder sb = new StringBuilder();
        // Car ids are joined with "|" in reverse list order, so [11, 22, 33] is sent as
        // "33|22|11".
        for (int i = cars.Count; i-- > 0; )
        {
            sb.Append(cars[i]);
            if (i > 0)
            {
                sb.Append("|");
            }
        }

        m_packet.AddPacket("carId", sb.ToString());
        m_packet.SendPacket("Join", false);

        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        LogInfo("发送-开始耐力赛: {0}", id);
    }

    public void Cancel(int id)
    {
        actionId = id;

        m_packet.AddPacket("matchId",id);
        m_packet.SendPacket("Delete", false);

        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        LogInfo("发送-放弃耐力赛: {0}", id);
    }

    public void Speed(int id)
    {
        actionId = id;

        m_packet.AddPacket("matchId", id);
        m_packet.SendPacket("SpeedUp", false);

        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        LogInfo("发送-加速耐力赛: {0}", id);
    }

    public void Finish(int id)
    {
        actionId = id;

        // The match is marked for its animation, and isPerfect is set from its current performance
        // against the table's PerfectPR, before the award request goes out.
        StaminaData data = model.GetById(actionId);
        data.animationMark = true;
        isPerfect = data.GetCarPerformanceCurrent() >= data.tableData.PerfectPR;
        m_packet.AddPacket("matchId", id);
        m_packet.SendPacket("Award", false);

        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        LogInfo("发送-完成耐力赛: {0}", id);
    }

    public void JoinFromWeb(RecvMessage msg)
    {
        Update(msg);
    }

    public void DeleteFromWeb(RecvMessage msg)
    {
        Update(msg);
    }

    public void AwardFromWeb(RecvMessage msg)
    {
        Update(msg);

        animationId = id;
    }

    public void SpeedUpFromWeb(RecvMessage msg)
    {
        Update(msg);
    }
}
