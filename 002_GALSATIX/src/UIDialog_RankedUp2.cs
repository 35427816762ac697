/*
 * Shows the ranked grade before and after a change, side by side. badge_1 uses the model's late
 * score, late grade and late badge progress; badge_2 uses the current ones. OnShow logs an error
 * and stops if the model, its game or its current grade is missing. Otherwise it picks an atlas by
 * language, assigns it to all six sprites, and fills each side the same way: fill amount, score
 * text within the grade, then grade and name icons.
 */
using UnityEngine;
public class UIDialog_RankedUp2 : DialogBase
{

    UISprite icon_badge_1;
    UISprite icon_progress_1;
    UILabel label_score_1;
    UISprite icon_name_1;

    UISprite icon_badge_2;
    UISprite icon_progress_2;
    UILabel label_score_2;
    UISprite icon_name_2;
    /// <summary>
    /// Cached in OnInit. ClearDataComponent nulls it together with the sprite, label and atlas
    /// references.
    /// </summary>
    RankedGameModel rankedModel;
    UIAtlas uiAtlas;
   

    public UIDialog_RankedUp2(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_badge_1 = null;
        icon_progress_1 = null;
        label_score_1 = null;
        icon_name_1 = null;
        icon_badge_2 = null;
        icon_progress_2 = null;
        label_score_2 = null;
        icon_name_2 = null;
        rankedModel = null;
        uiAtlas = null;
    }

    protected override void OnInit()
    {
        base.OnInit();

        rankedModel = ModelManager.GetModel<RankedGameModel>();

        icon_badge_1 = UIUtils.FindComponentByChild<UISprite>(transform, "badge_1/icon_badge");
        icon_progress_1 = UIUtils.FindComponentByChild<UISprite>(transform, "badge_1/icon_progress");
        label_score_1 = UIUtils.FindComponentByChild<UILabel>(transform, "badge_1/label_score");
        icon_name_1 = UIUtils.FindComponentByChild<UISprite>(transform, "badge_1/icon_name");

        icon_badge_2 = UIUtils.FindComponentByChild<UISprite>(transform, "badge_2/icon_badge");
        icon_progress_2 = UIUtils.FindComponentByChild<UISprite>(transform, "badge_2/icon_progress");
        label_score_2 = UIUtils.FindComponentByChild<UILabel>(transform, "badge_2/label_score");
        icon_name_2 = UIUtils.FindComponentByChild<UISprite>(transform, "badge_2/icon_name");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        if (rankedModel == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel 为空");
            return;
        }

        if (rankedModel.rankedGame == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame 为空");
            return;
        }

        if (rankedModel.rankedGame.rankedGrade == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame.rankedGrade 为空");
            return;
        }

        string altsNamePrefix;

        // As in UIDialog_RankedUp, Korean uses the English atlas.
        if (Language.isChinese)
        {
            altsNamePrefix = "challengeAtlas";
        }
        else if (ConfigData.defaultLan == SystemLanguage.Korean)
        {
            altsNamePrefix = "challengeAtlas_English";
        }
        else
        {
            altsNamePrefix = "challengeAtlas_" + ConfigData.defaultLan;
        }

        uiAtlas = Resource.ResourceManager.GetUIAtlas(altsNamePrefix);

        // Unlike UIDialog_RankedUp, the progress sprites also get the atlas here.
        icon_badge_1.atlas = uiAtlas;
        icon_progress_1.atlas = uiAtlas;
        icon_name_1.atlas = uiAtlas;

        icon_badge_2.atlas = uiAtlas;
        icon_progress_2.atlas = uiAtlas;
        icon_name_2.atlas = uiAtlas;

        // Left side: the state before the change.
        icon_badge_1.fillAmount = rankedModel.rankedGame.GetLateBadgeProgress();
        // Late score minus the late grade's minimum. A late score of 980 in a grade starting at
        // 900 gives 80.
        int curScore1 = rankedModel.rankedGame.lateScore - rankedModel.rankedGame.lateRankedGrade.gradingPointMin;
        // The top grade shows only the points. Otherwise maxGrade is the inclusive span, so a
        // grade from 900 to 999 gives 100.
        if (TableInit.rankedGrade.IsMax(rankedModel.rankedGame.lateRankedGrade))
        {
            UIUtils.SetText(label_score_1, "rankedGame_dialog_levelUp13", curScore1);
        }
        else
        {
            int maxGrade = rankedModel.rankedGame.lateRankedGrade.gradingPointMax - rankedModel.rankedGame.lateRankedGrade.gradingPointMin + 1;
            UIUtils.SetText(label_score_1, "rankedGame_dialog_levelUp", curScore1, maxGrade);
        }
        UIUtils.SetSprite(icon_badge_1, rankedModel.rankedGame.lateRankedGrade.gradeIcon, true);
        UIUtils.SetSprite(icon_name_1, rankedModel.rankedGame.lateRankedGrade.nameIcon, true);

        // Right side: the current state, computed the same way from curScore and rankedGrade.
        icon_badge_2.fillAmount = rankedModel.rankedGame.GetBadgeProgress();
        int curScore = rankedModel.rankedGame.curScore - rankedModel.rankedGame.rankedGrade.gradingPointMin;
        if (TableInit.rankedGrade.IsMax(rankedModel.rankedGame.rankedGrade))
        {
            UIUtils.SetText(label_score_2, "rankedGame_dialog_levelUp13", curScore);
        }
        else
        {
            int maxGrade = rankedModel.rankedGame.rankedGrade.gradingPointMax - rankedModel.rankedGame.rankedGrade.gradingPointMin + 1;
            UIUtils.SetText(label_score_2, "rankedGame_dialog_levelUp", curScore, maxGrade);
        }
        UIUtils.SetSprite(icon_name_2, rankedModel.rankedGame.rankedGrade.nameIcon, true);
        UIUtils.SetSprite(icon_badge_2, rankedModel.rankedGame.rankedGrade.gradeIcon, true);
    }
}
