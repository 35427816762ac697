/*
 * Controls a non-local racer's car and its overhead UI. `InitRacingCar` copies the racer's table
 * ids, icon and attributes into `Data_NPC`, and reads the hide distance. `GameStart` starts a
 * coroutine that builds the rank head, plus a distance head in PVP. Each `Update` then shows or
 * hides the rank head based on camera visibility and distance to the local player. In PVP it also
 * updates the distance indicator. `GameEnd` and `Clear` hide or release that UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Character_NPC : Character
{
    /// <summary>
    /// Stays null when the AI table id is not positive; `ShowRankUI` then treats the car as not a
    /// boss.
    /// </summary>
    protected TableAILevels theNPC;
    protected PlayerAttriModel playerModel;
    /// <summary>
    /// Reset to 0 in `GameStart`.
    /// </summary>
    int timerUpdate;

    /// <summary>
    /// Cached by `GetPlayer` on first use.
    /// </summary>
    Transform _player;
    Character_Me _Me;
    UIFightPanel _fightPanel;
    protected UIFightCarRank _carRank;
    protected UIFightCarDistance carDistance;
    /// <summary>
    /// Maximum distance, in world units, at which the rank head is shown; read from the constant
    /// table during `InitRacingCar`.
    /// </summary>
    protected int iHideDistance;
    /// <summary>
    /// Set by `loadPlayerHead` so repeated `GameStart` calls do not create a second set of heads.
    /// </summary>
    bool isLoadHeadUI;
    public Character_NPC()
    {
    }

    public override ECharacterBaseType Get_ObjectType()
    {
        return ECharacterBaseType.Character_Type_Npc;
    }

    /// <summary>
    /// Hides the rank head when the car is off camera or farther than `iHideDistance` from the
    /// local player, and shows it otherwise. Example: with a hide distance of 50 and a distance of
    /// 32.7, `ShowRankUI` gets 32 after the int cast. If the player transform is not yet available,
    /// the head keeps its current state.
    /// </summary>
    protected void CalCarHeadDistance()
    {
        if (GetTransform() == null)
        {
            return;
        }

        bool bIsVisible = GraphicsUtils.IsPointInsideCamera(GetTransform().position);
        if (!bIsVisible)
        {
            _carRank.SetState(false);
            return;
        }

        // 回避一下
        if (GetPlayer() == null)
        {
            return;
        }
        float fDis = Mathf.Abs(Vector3.Distance(GetTransform().position, GetPlayer().position));
        if (fDis > iHideDistance)
        {
            _carRank.SetState(false);
        }
        else
        {
            ShowRankUI(GetCarRanking(), (int)fDis);
        }
    }

    /// <summary>
    /// Shows the distance indicator only when this car's ranking value is lower than the local
    /// player's and the racer data reports a distance of at least 100. Otherwise the indicator is
    /// hidden; the null checks on the data are evaluated after the ranking comparison.
    /// </summary>
    protected void CalCarRank()
    {
        if (GetCarRanking() >= GetMe().GetCarRanking() ||
            _currentCharacterData == null || _currentCharacterData._racerData == null || _currentCharacterData._racerData.DistanceToPlayer < 100f)
        {
            if (carDistance != null) carDistance.SetState(false);
        }
        else
        {
            if (carDistance != null)
            {
                carDistance.RefreshRank(GetCarRanking(), _currentCharacterData._racerData.DistanceToPlayer, _currentCharacterData._racerData.ProjectScreenPos.x);
                carDistance.SetState(true);
            }
        }
    }
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // The head UI exists only after the coroutine has run, so nothing is updated before that,
        // after game end, or once the car is wrecked.
        if (_carRank != null && !bEndGame && _carControl._eCarState != CarControl.eCarState.wrecked)
        {
            if (InitRoleData.isObserver)
            {
                return;
            }

            // Stops UI updates once the competition rule reports quitting.
            if (_inControl._CompetitionRule != null && _inControl._CompetitionRule.IsQuit())
            {
                return;
            }

            CalCarHeadDistance();

            // The distance indicator exists only in PVP, matching how `loadPlayerHead` creates it.
            if (_inControl.pvpControl.IsPVPMode)
            {
                CalCarRank();
            }
        }
    }

    public override bool IsCanSelect()
    {
        return false;
    }

    public override void InitRacingCar(PlayerInfoS initData)
    {
        base.InitRacingCar(initData);

        Data_NPC npcdata = _CharacterData._DataRef as Data_NPC;
        // The car table id and attributes come straight from the init data, unlike `Character_Me`,
        // which may read them from tables.
        npcdata._AiTableId = initData.iAiTableId;
        npcdata._AiLevel = initData.iAILevel;
        npcdata._sHeadIcon = initData.sPlayerIcon;
        npcdata._iCarTableId = initData.iCarTableId;
        npcdata._dicCarAttribute = initData.dicAttr;

        // 这个词条表,可能id没有，电竞赛信息里面并没有AILevels
        if (initData.iAiTableId > 0)
        {
            // Guarded because some race modes supply no AI level entry; indexing with a missing id
            // would throw.
            theNPC = TableInit.AILevels[initData.iAiTableId];
        }
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        iHideDistance = TableInit.ConstantData.GetIntConstantById(EConstant_ID.InGame_AI_Rank_Hide_Distance);

		//OB 模式
		if (InitRoleData.isObserver)
		{
			teamColor = ENUM_TEAM_COLOR.TEAM_COLOR_NEUTRAL;
			_carControl.SetCtrlMode(CarControl.ENUM_CAR_CTRL_MODE.CAR_CTRL_MODE_OBSERVER);    
			Shader.SetGlobalFloat("shadowLerpValue", 1);
		}
    }

    public override void GameStart(int index)
    {
        base.GameStart(index);
        // The head UI is built asynchronously; `Update` skips rank work until `_carRank` is set.
        CoroutineManager.StartCoroutine(loadPlayerHead(index));
        timerUpdate = 0;
    }

    public override void GameEnd(float totalTime, bool isFinish)
    {
        base.GameEnd(totalTime, isFinish);
        // Deactivates the car object itself, then hides both heads.
        Transform transform = GetTransform();
        if (transform != null && transform.gameObject != null)
            UIUtils.SetActive(transform, false);
		
		if(_carRank!=null){
			_carRank.SetState(false);
		}
		if (carDistance != null)
		{
			carDistance.SetState(false);
		}
        _fightPanel = null;
    }

    public override List<int> GetAllNeedResID(bool bisLoading)
    {
        List<int> listResId = base.GetAllNeedResID(bisLoading);
        // Adds the racer's positive facade ids and texture id; the color id is added only outside
        // loading.
        if (InitRoleData.listFacade != null)
        {
            foreach (int nResId in InitRoleData.listFacade)
            {
                if (nResId > 0)
                {
                    listResId.Add(nResId);
                }
            }
        }

        if (InitRoleData._iTexTableId > 0)
        {
            listResId.Add(InitRoleData._iTexTableId);
        }

        if (!bisLoading)
        {
            listResId.Add(InitRoleData._iCurrentColorID);
        }

        return listResId;
    }

	/// <summary>
	/// Releases the head UI components but keeps the references, so the null checks elsewhere still
	/// pass.
	/// </summary>
	public override void Clear ()
	{
		base.Clear ();


		_fightPanel = null;

        if (_carRank != null)
        {
            _carRank.ClearDataComponent();
        }
        if (carDistance != null)
        {
            carDistance.ClearDataComponent();
        }
	}


    /// <summary>
    /// Either head may still be null if the coroutine has not run or was not in PVP.
    /// </summary>
    public void SetHeadUIState(bool state)
    {
        if (_carRank != null )
            _carRank.SetState(state);
        if (carDistance != null)
            carDistance.SetState(state);
    }

    /// <summary>
    /// Exits early for observers, when no fight panel exists, or when heads are already loaded. It
    /// creates the rank head hidden and waits one frame. Only in PVP does it then create the hidden
    /// distance head. `index` sets the depth of both heads.
    /// </summary>
    protected IEnumerator loadPlayerHead(int index)
    {
        if (InitRoleData.isObserver)
            yield break;
        _fightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        if (_fightPanel == null)
            yield break;
        if (isLoadHeadUI)
            yield break;
        isLoadHeadUI = true;

        GameObject head = _fightPanel.InstanceRankHead();
        _carRank = new UIFightCarRank(head.transform);
        _carRank.SetTarget(GetTargetTransf());
        _carRank.SetHeadFrame(InitRoleData.sPlayerIcon);
        _carRank.SetDepth(index);
        head.SetActive(false);
        yield return null;

        if (!_inControl.pvpControl.IsPVPMode)
        {
            yield break;
        }

        //距离排名
        head = _fightPanel.InstanceRankHead2();
        carDistance = new UIFightCarDistance(head.transform);
        carDistance.SetHeadIcon(InitRoleData.sPlayerIcon);
        carDistance.resetDepth(index);
        head.SetActive(false);

        yield return null;
    }

    #region Private Method
    /// <summary>
    /// Assumes `_carRank` is non-null; callers reach here only from `Update`, after that check.
    /// </summary>
    private void ShowRankUI(int iRank, int distance)
    {
        _carRank.SetState(true);
        _carRank.SetScale(distance);
        if (theNPC == null)
        {
            _carRank.RefreshRank(iRank, false);
        }
        else
        {
            _carRank.RefreshRank(iRank, theNPC.isBoss);
        }
    }

    /// <summary>
    /// Caches the local player from the scene model on first call; it stays null if the model has
    /// none yet.
    /// </summary>
    private Character_Me GetMe()
    {
        if (_Me == null)
        {
            _Me = ModelManager.GetModel<SceneObjManagerModel>()._MySelf;
        }
        return _Me;
    }
    /// <summary>
    /// Depends on `GetMe` returning a character; the cached transform is reused on later calls.
    /// </summary>
    private Transform GetPlayer()
    {
        if (_player == null)
        {
            Character_Me cMe = GetMe();
            _player = cMe.GetTransform();
        }
        return _player;
    }
    #endregion
}
