/*
 * One row of the ranked PVP result list. OnInit caches the player and scene models, the ranked
 * game data, the row labels and four background sprites. OnShow shows rank, time, VIP level and a
 * score change for the character with the row's Id. It then paints all backgrounds in one colour
 * picked by whether the row is the local player and by rank parity.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPlayerRankedPVP : UIPlayerRankBase
{
    private UILabel label_rank;
    private UILabel label_vip;
    private UILabel label_time;
    private UILabel label_score;

    private PlayerAttriModel playerModel;
    private InGamingControl inControl;
    private SceneObjManagerModel sceneModel;

    private RankedGameData rankedData;

    private List<UISprite> bglist;

    public UIPlayerRankedPVP(UnityEngine.Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_rank = null;
        label_vip = null;
        label_time = null;
        label_score = null;
        rankedData = null;
        bglist = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        playerModel = ModelManager.GetModel<PlayerAttriModel>() as PlayerAttriModel;
        inControl = ControlManager.GetControl<InGamingControl>() as InGamingControl;

        sceneModel = ModelManager.GetModel<SceneObjManagerModel>() as SceneObjManagerModel;

        // This reads rankedGame once at init, so later replacement of that object on the model is
        // not seen by this row.
        rankedData = (ModelManager.GetModel<RankedGameModel>()as RankedGameModel).rankedGame;

        label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_rank");
        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "vip/label_vip");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "label_time");
        label_score = UIUtils.FindComponentByChild<UILabel>(transform, "label_score");

        bglist=new List<UISprite>();
        // The row must have children named icon_bg0 to icon_bg3.
        for (int i = 0; i < 4; i++)
		{
           bglist.Add(  UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg{0}", i));
		}

    }

    protected override void OnShow(PlayerRankInfo infoS)
    {
        base.OnShow(infoS);

        if (infoS.ivipLevel > 0)
        {
            label_player_name.transform.localPosition =new Vector3( -188f, 8.8f, 0f);
        }

        Character ch = sceneModel.GetCharacter(infoS.Id);

        UIUtils.SetText(label_carName, "[f9bd1e]{0}[-]", infoS.sCarNick);
        // Racers who did not finish get the localized not-finished text in place of their rank
        // number.
        if (ch.bFinishGame)
        {
            UIUtils.SetText(label_rank, 40, "[f7f5d6]{0}[-]", infoS.iRank);
        }
        else
        {
            UIUtils.SetText(label_rank, 25, "rankedGame_balance_noFinish");
        }
        UIUtils.SetText(label_time, "[ffffff]{0}[-]", infoS.strScore);
        UIUtils.SetText(label_vip, "[f5cc70]{0}[-]", infoS.ivipLevel);

        // When oldType is Down or later in the enum, the score is a flat change. A finish in rank
        // 1 or 2 gives +1; rank 3, or no finish, gives -1. Otherwise curScore is shown, with zero
        // printed as +0 in the positive colour.
        if ((int)rankedData.oldType >= (int)RankedUpDownType.Down)
        {
            if (ch.bFinishGame && infoS.iRank <= 2)
            {
                UIUtils.SetText(label_score, "[00ff00]+1[-]");
            }
            else
            {

                UIUtils.SetText(label_score, "[ff0000]-1[-]");
            }
        }
        else
        {
            if (ch.curScore >= 0)
            {
                UIUtils.SetText(label_score, "[b4da3f]+{0}[-]", ch.curScore);
            }
            else
            {
                UIUtils.SetText(label_score, "[d71313]{0}[-]", ch.curScore);
            }
        }
        Color itemColor;
        if (infoS.Id == playerModel.GetPlayerId())
        {
            itemColor = new Color(0.145f, 0.561f, 0.714f);
        }
        else
        {
              // Other players' rows alternate colours by rank: even ranks get the darker shade and
              // odd ranks the lighter one.
              if(infoS.iRank%2==0)
              {
                  itemColor = new Color(37f/255f, 43f/255f, 61f/255f, 230f/255f);
              }
              else
              {
                  itemColor = new Color(63f / 255f, 71f / 255f, 91f / 255f, 230f / 255f);
              }
        }

        int index= bglist.Count;
        while (index-->0)
        {
            bglist[index].color = itemColor;
        }
    }
}
