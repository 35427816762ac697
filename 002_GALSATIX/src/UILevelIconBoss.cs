/*
 * Final-boss icon built on the key icon. It draws the chapter's boss avatar instead of a
 * match-type sprite and adds a reward box. After each Refresh, RefreshBossIcon reads gameLevel and
 * stores a box state: 0 shows a reward preview, 1 offers a claim, 2 ignores clicks. A claim sends
 * a request with the level id and redraws the box when the reply succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

///
/// 最终Boss的关卡
/// 
public class UILevelIconBoss : UILevelIconKey
{
    GameObject obj_box;
    UISprite icon_box;
    UISprite icon_box1;
    int state = 0;
    public UILevelIconBoss(Transform tranf) : base(tranf)
    {

    }

    protected override void OnInit()
    {
        base.OnInit();
        // Both box sprites sit under the "box" child. RefreshBossIcon leaves only one of them
        // active.
        obj_box = UIUtils.FindGameObectByChild(transform, "box");
        icon_box = UIUtils.FindComponentByChild<UISprite>(transform, "box/icon_box");
        icon_box1 = UIUtils.FindComponentByChild<UISprite>(transform, "box/icon_box1");

        UIEventListener.Get(obj_box).onClick = OnClick_Box;
    }
    public override void Refresh()
    {
        base.Refresh();
        RefreshBossIcon();
    }

    protected override void SetMatchTypeIcon(EMatchType type, bool state)
    {
        if (listIcon[icurState] == null)
        {
            return;
        }
        // The chapter comes from the level id and, with eMapType, selects the MapGroup row. With
        // no row, the icon keeps whatever sprite it had.
        Table_MapGroup tableData = TableInit.MapGroup.GetTableDataById(eMapType, TableInit.LevelData.GetChapterByLevelId(levelData._iLevelId));
        if (tableData != null)
            UIUtils.SetSprite(listIcon[icurState], tableData._sBossAvatar);
    }

    private void OnClick_Box(GameObject go)
    {
        // State 0 opens a preview dialog with no confirm action. State 1 opens a reward dialog
        // whose confirm sends the claim. State 2 does nothing.
        switch (state)
        {
            case 0:
                UIPublicManager.OpenDialogItem(null, EDialogOK.ItemLook, Language.ValueForKey("level_boss_reward_UnOpen"), GetReward());
                break;
            case 1:
                UIPublicManager.OpenDialogItem(
                    () => {
                        levelControl.Send_BossFirstReward((ResponseBase response) => {
                            // On success the box is redrawn and a reward notice is shown. Any
                            // other result is shown as the error code's enum name.
                            if (response.errorCode == EErrorCode.ErrorCode_Success)
                            {
                                RefreshBossIcon();
                                UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward, Language.ValueForKey("level_boss_reward_Finish"));
                            }
                            else
                            {
                                UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
                            }
                        }, levelData._iLevelId);
                    },
                    EDialogOK.ItemReward, Language.ValueForKey("level_boss_reward_Open"), GetReward());
                break;
            case 2:
                break;
        }
    }

    List<AddItemInfo> GetReward()
    {
        // Returns null when no level row is set or the chapter has no MapGroup row. The value goes
        // straight into the dialogs.
        if (levelData == null)
        {
            return null;
        }
        int chapter = TableInit.LevelData.GetChapterByLevelId(levelData._iLevelId);
        Table_MapGroup mapData = TableInit.MapGroup.GetTableDataById(eMapType, chapter);
        if (mapData == null)
        {
            return null;
        }
        return mapData.listPassReward;
    }

    void RefreshBossIcon()
    {
        // Both sprites are hidden first, so each branch below turns on exactly one.
        UIUtils.SetActive(icon_box1, false);
        UIUtils.SetActive(icon_box, false);
        // Null gameLevel gives state 0. Open status and not rewarded gives 1. Rewarded gives 2
        // whatever the status. Any other status gives 0 again.
        if (gameLevel == null)
        {
            state = 0;
            UIUtils.SetSprite(icon_box1, "ui-guanka-tubaio02");
            UIUtils.SetActive(icon_box1, true);
        }
        else if (gameLevel._eLevelStatus == ENUM_LevelStatus.Open && !gameLevel.isRewarded)
        {
            state = 1;
            UIUtils.SetSprite(icon_box, "ui-guanka-tubaio01");
            UIUtils.SetActive(icon_box, true);
        }
        else if (gameLevel.isRewarded)
        {
            state = 2;
            UIUtils.SetSprite(icon_box1, "ui-guanka-tubaio04");
            UIUtils.SetActive(icon_box1, true);
        }
        else
        {
            state = 0;
            UIUtils.SetSprite(icon_box1, "ui-guanka-tubaio02");
            UIUtils.SetActive(icon_box1, true);
        }
    }
}
