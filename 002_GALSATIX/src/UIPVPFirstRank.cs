/*
 * Shows a short race-end banner for the local player: failed; finished first, with a line and an
 * effect; or simply finished. OnShow hides every banner, resets the timer and picks one. OnUpdate
 * adds frame time and, once 1.5 seconds pass, opens the PVP wait-balance panel.
 */
using UnityEngine;

public class UIPVPFirstRank : UIBase {

    private GameObject obj_line;
    private GameObject obj_first;
    private GameObject obj_finish;
    private GameObject obj_failed;
    private GameObject obj_eff;

    private SceneObjManagerModel sceneModel;

    const float waitTime = 1.5f;
    private float curTime;

    public override void ClearUIData()
    {
        base.ClearUIData();
        obj_line = null;
        obj_first = null;
        obj_finish = null;
        obj_failed = null;
        obj_eff = null;
    }
	
	protected override void CreateComponent () {
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        obj_line = UIUtils.FindGameObectByChild(transform, "center/icon_line");
        obj_first = UIUtils.FindGameObectByChild(transform, "center/first");
        obj_finish = UIUtils.FindGameObectByChild(transform, "center/finish");
        obj_failed = UIUtils.FindGameObectByChild(transform, "center/failed");
        obj_eff = UIUtils.FindGameObectByChild(transform, "lizi-liuguang01");
	}

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        curTime = 0;
        UIUtils.SetActive(obj_line, false);
        UIUtils.SetActive(obj_first, false);
        UIUtils.SetActive(obj_finish, false);
        UIUtils.SetActive(obj_failed, false);
        UIUtils.SetActive(obj_eff, false);

        // Not finishing the race takes priority over rank, so only the failed banner shows.
        if (!sceneModel._MySelf.bFinishGame)
        {   // 失败
            UIUtils.SetActive(obj_failed, true);
            return;
        }

        if (sceneModel._MySelf.GetCarRanking() == 1)
        {   // 完成第一
            UIUtils.SetActive(obj_line, true);
            UIUtils.SetActive(obj_first, true);
            UIUtils.SetActive(obj_eff, true);
        }
        else
        {   // 完成
            UIUtils.SetActive(obj_finish, true);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        curTime += Time.deltaTime;
        if (curTime > waitTime)
        {
            // The timer is pushed far negative so the wait panel opens once per OnShow instead of
            // every frame; OnShow sets it back to 0.
            curTime = -1000000f;
            Singleton<GUIManager>.Instance.ShowPanel<UIPVPWaitBalance>();
        }
    }
}
