/*
 * Shows the player's current ranked grade: the badge and name icons, a badge fill from the model's
 * progress, and the points earned within the grade. OnShow logs an error and stops if the ranked
 * model, its game or its grade is missing. Otherwise it picks an atlas by language, assigns it to
 * the badge and name sprites, and sets the score text. The top grade shows only the points; other
 * grades show points out of the grade's span.
 */
using UnityEngine;


public class UIDialog_RankedUp : DialogBase
{
    UISprite icon_badge;
    UISprite icon_progress;
    UILabel label_score;
    UISprite icon_name;
    /// <summary>
    /// Cached in OnInit and checked for null on each show.
    /// </summary>
    RankedGameModel rankedModel;
    UIAtlas uiAtlas;
    public UIDialog_RankedUp(Transform tranf)
        : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_badge = null;
        icon_progress = null;
        label_score = null;
        icon_name = null;
        rankedModel = null;
        uiAtlas = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        icon_badge = UIUtils.FindComponentByChild<UISprite>(transform, "badge/icon_badge");
        icon_progress = UIUtils.FindComponentByChild<UISprite>(transform, "badge/icon_progress");
        label_score = UIUtils.FindComponentByChild<UILabel>(transform, "badge/label_score");

        icon_name = UIUtils.FindComponentByChild<UISprite>(transform, "icon_name");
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

        // Chinese uses the plain atlas name and Korean maps to the English atlas. Any other
        // language appends the language enum name, for example challengeAtlas_French.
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

        icon_badge.atlas = uiAtlas;
        icon_name.atlas = uiAtlas;

        icon_badge.fillAmount = rankedModel.rankedGame.GetBadgeProgress();
        // Points within the grade. A score of 1250 in a grade starting at 1200 gives 50.
        int curScore = rankedModel.rankedGame.curScore - rankedModel.rankedGame.rankedGrade.gradingPointMin;

        if (TableInit.rankedGrade.IsMax(rankedModel.rankedGame.rankedGrade))
        {
            UIUtils.SetText(label_score, "rankedGame_dialog_levelUp13", curScore);
        }
        else
        {
            // Inclusive span of the grade. A grade from 1200 to 1299 gives 100, so the text reads
            // 50 against 100.
            int maxGrade = rankedModel.rankedGame.rankedGrade.gradingPointMax - rankedModel.rankedGame.rankedGrade.gradingPointMin + 1;
            UIUtils.SetText(label_score, "rankedGame_dialog_levelUp", curScore, maxGrade);
        }

        UIUtils.SetSprite(icon_badge, rankedModel.rankedGame.rankedGrade.gradeIcon, true);
        UIUtils.SetSprite(icon_name, rankedModel.rankedGame.rankedGrade.nameIcon, true);
    }
}
