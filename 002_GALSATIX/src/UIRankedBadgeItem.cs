/*
 * Shows one grade set of the ranked-game badge ladder with its badge and name icons. For a set the
 * player is not in, it shows that set's entry score. For the player's own set, it shows the
 * current score and up to four grades with the player's grade marked. OnInit finds the four fixed
 * slots under icon_3, Show reads the player's ranked data from RankedGameModel and the grade rows
 * from the table, and ClearDataComponent drops every reference afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// UIRankedBadgeItem.cs
/// </summary>
public class UIRankedBadgeItem : ComponentBase
{
    private UISprite icon_badge;
    private UISprite icon_name;

    private GameObject obj_state2;
    private UILabel label_score;

    private GameObject obj_state3;
    private UILabel label_cur_score;
    /// <summary>
    /// Four slots under icon_3, indexed alike: parent object, score label and selection marker for
    /// item_0 to item_3.
    /// </summary>
    private GameObject[] arrParent;
    private UILabel[] arrScore;
    private GameObject[] arrSelect;
    private RankedGameData rankedData;
    private List<Table_RankedGameGrading> listRanked;
    public UIRankedBadgeItem(Transform tranf)
        : base(tranf)
    {

    }
    /// <summary>
    /// Nulls each cached widget after the base cleanup, including each array element, so the item
    /// keeps no scene references.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_badge = null;
        icon_name = null;
        obj_state2 = null;
        label_score = null;
        obj_state3 = null;
        label_cur_score = null;
        if (arrParent != null)
        {
            for (int i = 0, max = arrParent.Length; i < max; ++i)
            {
                arrParent[i] = null;
            }
            arrParent = null;
        }
        if (arrScore != null)
        {
            for (int i = 0, max = arrScore.Length; i < max; ++i)
            {
                arrScore[i] = null;
            }
            arrScore = null;
        }
        if (arrSelect != null)
        {
            for (int i = 0, max = arrSelect.Length; i < max; ++i)
            {
                arrSelect[i] = null;
            }
            arrSelect = null;
        }
    }
    protected override void OnInit()
    {
        arrParent = new GameObject[4];
        arrScore = new UILabel[4];
        arrSelect = new GameObject[4];
        icon_badge = UIUtils.FindComponentByChild<UISprite>(transform, "icon");
        icon_name = UIUtils.FindComponentByChild<UISprite>(transform, "icon_name");
        obj_state2 = UIUtils.FindGameObectByChild(transform, "icon_2");
        label_score = UIUtils.FindComponentByChild<UILabel>(transform, "icon_2/label_score");
        obj_state3 = UIUtils.FindGameObectByChild(transform, "icon_3");
        label_cur_score = UIUtils.FindComponentByChild<UILabel>(transform, "icon_3/label_score");

        for (int i = 0; i < 4; ++i)
        {
            arrParent[i] = UIUtils.FindGameObectByChild(transform, "icon_3/item_{0}", i);
            arrScore[i] = UIUtils.FindComponentByChild<UILabel>(transform, "icon_3/item_{0}/label_score", i);
            arrSelect[i] = UIUtils.FindGameObectByChild(transform, "icon_3/item_{0}/icon_select", i);
        }
    }
    /// <summary>
    /// index is 0-based, and the table's set number is index + 1. Missing ranked data or an empty
    /// grade list logs an error and leaves the item as it was.
    /// </summary>
    public void Show(int index)
    {
        rankedData = ModelManager.GetModel<RankedGameModel>().rankedGame;
        if (rankedData == null)
        {
            CAppLogPrint.ErrorFormat("排位赛数据为空");
            return;
        }        
            listRanked = TableInit.rankedGrade.GetListRank(rankedData.rankedSeason.gradId, index + 1);
            if (listRanked == null || listRanked.Count < 1)
            {
                CAppLogPrint.ErrorFormat("徽章等级数据为空");
                return;
            }
            // Header icons start from the first grade of the set; in the player's own set, the
            // selected slot overrides them below.
            UIUtils.SetSprite(icon_name, listRanked[0].nameIcon, true);
            UIUtils.SetSprite(icon_badge, listRanked[0].gradeIcon, true);
            // For any set other than the player's, only the entry score of its first grade is
            // shown.
            if (rankedData.rankedGrade.gradingSet != index + 1)
            {
                UIUtils.SetActive(obj_state2, true);
                UIUtils.SetActive(obj_state3, false);

                UIUtils.SetText(label_score, "rankedGame_badge_score2", listRanked[0].gradingPointMin);
            }
            else
            {
                UIUtils.SetActive(obj_state2, false);
                UIUtils.SetActive(obj_state3, true);

                // All four slots are hidden first, so a set with fewer than four grades leaves its
                // extra slots off.
                foreach (GameObject item in arrParent)
                {
                    UIUtils.SetActive(item, false);
                }
                uint indexRanked=0;
                UIUtils.SetText(label_cur_score, "rankedGame_cur_score", rankedData.curScore);
                // Position of the player's current grade in the set; it stays 0 if no row matches.
                for (int i = 0, max = listRanked.Count; i < max; ++i)
                {
                    if (listRanked[i].tableId == rankedData.rankedGrade.tableId)
                    {
                        indexRanked = (uint)i;
                        break;
                    }
                }
                // Start of the four-slot window, chosen so the player's grade is shown. With 6
                // grades and the player at position 5, the start is 2, so the slots show grades 2
                // to 5 with the last one selected. Positions 0 to 3 start at 0.
                if (indexRanked >= 4)
                {
                    indexRanked -= 3;
                }
                else {
                    indexRanked = 0;   
                }
                for (int i = 0, max = Mathf.Min(arrParent.Length, listRanked.Count); i < max; ++i)
                {
                    UIUtils.SetActive(arrParent[i], true);
                    // Each slot uses its own text key, rankedGame_badge_ followed by the slot
                    // number.
                    UIUtils.SetText(arrScore[i], "rankedGame_badge_" + i, listRanked[(int)(i + indexRanked)].gradingPointMin);
                    if (listRanked[(int)(i + indexRanked)].tableId == rankedData.rankedGrade.tableId)
                    {
                        UIUtils.SetActive(arrSelect[i], true);
                        UIUtils.SetSprite(icon_name, listRanked[(int)(i + indexRanked)].nameIcon, true);
                        UIUtils.SetSprite(icon_badge, listRanked[(int)(i + indexRanked)].gradeIcon, true);
                    }
                    else
                    {
                        UIUtils.SetActive(arrSelect[i], false);
                    }
                }
            }
    }
}
