/*
 * Shows one versus layout of the loading screen: up to six car rows bound to item_0..item_5, plus
 * the scene name, the match type and a warning line. Show fills the rows in one of two ways. In
 * custom PVP with the room's isObServer flag set, every non-observer player fills rows from slot
 * 0. Otherwise slot 0 holds the local player and the others follow. Update then animates the rows
 * each frame, while the local player's row moves only through UpdateMySelf.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UILoadPlayerInfo : ComponentBase
{
    private GameObject obj_vs_eff;

    private UILabel label_warn;
    private UILabel label_sceneName;
    private UILabel label_matchType;

    /// <summary>
    /// Row widgets; slot 0 is the local player except in the observer case.
    /// </summary>
    private List<UILoadCarItem> listPlayer;

    private InGamingControl inGameControl;
    private SceneObjManagerModel sceneModel;
    private RoomManagerModel roomModel;
    public UILoadPlayerInfo(Transform tranf) : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (listPlayer != null)
        {
            foreach (var item in listPlayer)
            {
                item.ClearDataComponent();
            }
            listPlayer.Clear();
            listPlayer = null;
        }
    }

    protected override void OnInit()
    {
        listPlayer = new List<UILoadCarItem>();
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        inGameControl = ControlManager.GetControl<InGamingControl>();
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        obj_vs_eff = UIUtils.FindGameObectByChild(transform, "fx_vs_eff");
        label_warn = UIUtils.FindComponentByChild<UILabel>(transform, "label_warn");
        label_sceneName = UIUtils.FindComponentByChild<UILabel>(transform, "fx_vs_eff/label_name");
        label_matchType = UIUtils.FindComponentByChild<UILabel>(transform, "fx_vs_eff/label_type");

        // Binding stops at the first missing item_N, so a layout can have fewer than six rows.
        for (int i = 0, max = 6; i < max; ++i)
        {
            Transform row = UIUtils.FindComponentByChild<Transform>(transform, "item_{0}", i);
            if (row == null)
            {
                break;
            }
            listPlayer.Add(new UILoadCarItem(row));
        }

        // Starts hidden until Show.
        SetState(false);
    }

    public void Update()
    {
        // In observer mode every row animates; otherwise slot 0 is skipped because its progress
        // comes from UpdateMySelf.
        if (inGameControl._eGameMatchType == EGameMatchType.CustomPVP && roomModel.hostRoom.isObServer)
        {
            for (int i = 0, max = listPlayer.Count; i < max; ++i)
            {
                listPlayer[i].Update();
            }
        }
        else
        {
            for (int i = 1, max = listPlayer.Count; i < max; ++i)
            {
                listPlayer[i].Update();
            }
        }
    }
    /// <summary>
    /// value is the local loading fraction; once it reaches 1 the other rows get speed 5. Observers
    /// have no own row, so nothing happens for them.
    /// </summary>
    public void UpdateMySelf(float value)
    {
        if (inGameControl._eGameMatchType == EGameMatchType.CustomPVP && roomModel.hostRoom.isObServer)
        {

        }
        else
        {
            listPlayer[0].UpdateProgress(value);
            if (value >= 1)
            {
                for (int i = 1, max = listPlayer.Count; i < max; ++i)
                {
                    listPlayer[i].speed = 5;
                }
            }
        }

    }
    public void Show()
    {
        SetState(true);
       
        UIUtils.GetCustomComponent<UIPlayTween>(gameObject).Play(1);

        if (inGameControl._eGameMatchType == EGameMatchType.CustomPVP && roomModel.hostRoom.isObServer)
        {
            Dictionary<ulong, PlayerInfoS> dic = sceneModel.GetAllPlayerInfo();
            int max = Mathf.Min(listPlayer.Count - 1, dic.Count);
            int index = 0;
            // Observer entries are skipped without using a row, so filled rows stay contiguous
            // from slot 0.
            foreach (var item in dic)
            {
                if (item.Value.isObserver)
                {
                    continue;
                }
                listPlayer[index].Show(item.Value);
                index++;
            }
        }
        else
        {
            // Others fill rows 1 onward, capped at the rows left: with six rows and seven other
            // players, only five are shown.
            listPlayer[0].Show(sceneModel.GetPlayerSelf());

            List<PlayerInfoS> list = sceneModel.GetOtherPlayer();
            int max = Mathf.Min(listPlayer.Count - 1, list.Count);
            for (int i = 0; i < max; i++)
            {
                listPlayer[i + 1].Show(list[i]);
            }
        }

        UIUtils.SetText(label_warn, "LoadRes_04");
        // Scene row is looked up by the match's current scene id; without one, both labels are
        // cleared.
        Table_SceneData sceneData = TableInit.SceneData[inGameControl._initMatch.GetCurSceneId()];
        if (sceneData == null)
        {
            UIUtils.SetText(label_sceneName, string.Empty);
            UIUtils.SetText(label_matchType, string.Empty);
            return;
        }
        UIUtils.SetText(label_sceneName, sceneData._sNameId);
        string matchTypeName = string.Empty;
        // Ranked games name the match by the ranked type when the model has one, else the text
        // stays empty; other modes use the level's match type.
        if (inGameControl._eGameMatchType == EGameMatchType.RankedGame)
        {
            RankedGameModel model = ModelManager.GetModel<RankedGameModel>();
            if (model != null && model.rankedGame != null)
            {
                matchTypeName = Language.ValueForKey(model.rankedGame.rankedType.ToString());
            }
        }
        else
        {
            matchTypeName = Language.ValueForKey(inGameControl._initMatch.GetLevelMatchType().ToString());
        }
       
        UIUtils.SetText(label_matchType, "[00e3fe]{0}[-]", matchTypeName);
    }
}
