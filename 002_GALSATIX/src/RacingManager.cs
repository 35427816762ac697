/*
 * Sets up and runs one race scene. Awake reads the current match's level data to find spawn
 * points, waypoints, routes and nitro data, and removes scene objects the match does not use.
 * FillCharacterList attaches racer components to every car and builds the route lists; through
 * InitRace it then places the cars on spawn points and sets the race to Ready. StartGame picks
 * race type and lap count from the game mode and switches to Going. From then on DoUpdate
 * refreshes each racer, reorders standings by remaining distance every 0.2 seconds and keeps the
 * race clock. SetGameEnd, KickOneCharacter and match-end events set knockout and finish flags that
 * the ranking pass and GetListRacers read.
 */
using System.Collections.Generic;
using UnityEngine;
using GALSATIX;

public class RacingManager : GALSATIXBaseItem, EventManager.EventProcessInterface
{
    /// <summary>
    /// Set in Awake; the last RacingManager to wake replaces any earlier one.
    /// </summary>
    public static RacingManager Instance = null;
    /// <summary>
    /// Minimum seconds between two ranking passes in CalculateStandingsByDistance.
    /// </summary>
    private const float RankingInterval = 0.2f;

    public GameObject Waypoints; 

    public GameObject SpawnPoints; //出生点列表
    public eRacingGameType RacingGameType; // 游戏类型
    public ePathDirection PathDirection; //比赛路标的方向
    /// <summary>
    /// Filled in InitAllRouteData from the size of the filtered start-to-end route list.
    /// </summary>
    public int DrivableRouteCount;
    /// <summary>
    /// Filled in InitAllRouteData from the size of the full sorted route list, before filtering.
    /// </summary>
    public int FullRouteCount;
    /// <summary>
    /// 玩家控制的车的GameObject
    /// 实例化玩家车辆之后赋值
    /// </summary>
    public GameObject HumanRacerInstance;

	/// <summary>
	/// AI racers GameObject instances
	/// 实例化几个AI车辆,然后填充本list
	/// </summary>
	public List<GameObject> AIRacerInstances = new List<GameObject>();

	/// <summary>
	/// Instance of main player character 
	/// </summary>
	public PRKAICarCharacter PlayerCharacter;

    /// <summary>
    /// true:AI完成比赛后继续,不会停车
    /// </summary>
    public bool AiContinuesAfterFinish;

    /// <summary>
    /// Indicate whehter player continues or stops when he finishes the game 
    /// </summary>
    public bool PlayerContinuesAfterFinish = true;

	/// <summary>
	/// 主控制车玩家结束以后,是否停止所有比赛
	/// 在RacingManager的prefab中,默认是true
	/// 仅在调试的时候,有用.
	/// </summary>
	public bool StopRaceOnPlayerFinish;

    /// <summary>
    /// Racer register management components
	/// 每一组参数对应一个参赛车
    /// </summary>
    private List<GALSATIXRacerRegister> _listRacerRegisters = new List<GALSATIXRacerRegister>();

    /// <summary>
    /// AI or user car character scripts list
	/// 比赛击中的车辆列表,一般就是1+n个
    /// </summary>
    public List<PRKAICarCharacter> AllCharacters = new List<PRKAICarCharacter>();


    /// <summary>
    /// Active racers list during the game
	/// 当前还可以继续比赛的车辆列表
    /// </summary>
    private List<GALSATIXRacerData> _activeListRacers = new List<GALSATIXRacerData>(10);

	/// <summary>
	/// All racers list 
	/// 本场比赛的所有队员列表
	/// </summary>
	public List<GALSATIXRacerData> _listRacers = new List<GALSATIXRacerData>(10);

    /// <summary>
    /// 可行的路线列表
    /// </summary>
    private List<RouteItem> _drivableRouteList = new List<RouteItem>();

    /// <summary>
    /// 可行的和不可行的路线列表
    /// </summary>
    private List<RouteItem> _fullRouteList = new List<RouteItem>();

    /// <summary>
    /// Overwritten in InitAllRouteData with the level's start waypoint name; the serialized value
    /// is used only until then.
    /// </summary>
    [SerializeField]
    private string _startPointName = string.Empty;

    [SerializeField]
    private string _endPointName = string.Empty;

    /// <summary>
    /// Current game state
	/// 比赛状态
    /// </summary>
    public eGamingState GamingState;

    /// <summary>
    /// 是否启动比赛,这句话要在awake()函数中进行设置
	/// 在RacingManager的prefab中,默认是false
    /// </summary>
    public bool RaceStartsOnStartup;

    /// <summary>
    /// 比赛总长度(按时间计算);单位:分钟;电竞比赛预计是1-2分钟
    /// </summary>
    public float TimeTotal;

    /// <summary>
    /// 当前比赛实际进行的比赛总时间;单位:分钟
    /// </summary>
    public float TimeCurrent;

    /// <summary>
    /// Subtracted from TimeTotal to give TimeCurrent in StartTimer; nothing shown here sets it.
    /// </summary>
    public float CurrentTimeFixForPlayer;

    /// <summary>
    /// Recorded by StartTimer when it is called outside the Going state.
    /// </summary>
    private float TimeStart;
    /// <summary>
    /// Race start stamp in Time.time seconds; TimeTotal is measured from it while the race is
    /// Going.
    /// </summary>
    private float TimeTotalFix;

    /// <summary>
    /// Copied from the level data in Init.
    /// </summary>
    public int CheckPointIndex = -1;

    /// <summary>
    /// 比赛开始之后,玩家就默认参加了的路程积分了
    /// </summary>
    public int RaceActiveLap = 1;

    private GALSATIXCamera GameCamereComponent;

    /// <summary>
    /// 当参赛车到达终点之时(一共N轮),调用的Event
    /// 带有参数;GALSATIXRacerData
    /// </summary>
    public System.Action<GALSATIXRacerData> OneRacerReachedFinishPointOnce;

    /// <summary>
    /// 所有参赛车都到达终点之后,进行的动作
    /// </summary>
    public System.Action AllRacersFinishGame;

    /// <summary>
    /// Clamped to at least 1 in InitRace and overwritten per game mode in StartGame.
    /// </summary>
    public int RaceLaps = 1;

    /// <summary>
    /// 车辆数量
    /// 默认值为2;2+C#脚本上的值
    /// </summary>
    public int RacePlayersCount = 2;

    /// <summary>
    /// Starts at the interval value, so the first ranking pass runs on the first update with a
    /// positive DeltaTime.
    /// </summary>
    private float _rankingTimer = 0.2f;
    /// <summary>
    /// Set once by a MatchEnd event or by SetGameEnd, whichever comes first while Going; after that
    /// SetGameEnd does nothing.
    /// </summary>
    private bool _isRaceFinishPushed = false;

    /// <summary>
    /// minimap of this racing game
    /// </summary>
    public GALSATIXMiniMap MiniMap;

    /// <summary>
    /// Returns the live list, so callers see and can change the manager's own registrations.
    /// </summary>
    public List<GALSATIXRacerRegister> RacerRegisters
    {
        get { return _listRacerRegisters; }
    }

    public List<GALSATIXRacerData> ListRacers
    {
        get { return _listRacers; }
        set { _listRacers = value; }
    }

    public List<RouteItem> DrivableRouteList
    {
        get { return _drivableRouteList; }
        set { _drivableRouteList = value; }
    }

    public List<RouteItem> FullRouteList
    {
        get { return _fullRouteList; }
        set { _fullRouteList = value; }
    }

    public string StartPointName
    {
        get { return _startPointName; }
        set { _startPointName = value; }
    }

    public string EndPointName
    {
        get { return _endPointName; }
        set { _endPointName = value; }
    }

    #region --------------- Initializing ---------------
    /// <summary>
    /// Order matters: Init needs the match data from InGamingControl and sets up the waypoints
    /// before the camera paths are built. The flags set at the end override whatever the prefab or
    /// inspector held.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        Init();

        CheckNewerGuide();

        CamPathManager.Instance.InitCamPath();

        showGizoms = true;

        Updating = true;

        TickInterval = 0f;

        // Forced off here, so InitRace never starts the race by itself; StartGame has to be called
        // from outside.
        RaceStartsOnStartup = false;

        StopRaceOnPlayerFinish = true;
    }

    /// <summary>
    /// Drops references and empties the racer and route lists so a torn-down scene leaves nothing
    /// reachable from the static Instance.
    /// </summary>
    void OnDestroy()
    {
        if (null != LostPolygon.SwiftShadows.ShadowManager.Instance)
        {
            LostPolygon.SwiftShadows.ShadowManager.Instance.Clear();
        }

        Waypoints = null;
        SpawnPoints = null;
        HumanRacerInstance = null;

        if (!Utils.IsListNullOrEmpty(AIRacerInstances))
        {
            AIRacerInstances.Clear();
        }
        if (!Utils.IsListNullOrEmpty(AllCharacters))
        {
            AllCharacters.Clear();
        }
        PlayerCharacter = null;
        if (!Utils.IsListNullOrEmpty(_listRacerRegisters))
        {
            _listRacerRegisters.Clear();
        }
        if (!Utils.IsListNullOrEmpty(_activeListRacers))
        {
            _activeListRacers.Clear();
        }
        if (!Utils.IsListNullOrEmpty(_listRacers))
        {
            _listRacers.Clear();
        }
        Utils.DisposeList(_drivableRouteList);
        Utils.DisposeList(_fullRouteList);

        GameCamereComponent = null;
        MiniMap = null;
    }

    /// <summary>
    /// Init the racing manager and all others the game needed
    /// </summary>
    private void Init()
    {
        // Must run first: it resolves Waypoints and SpawnPoints, and the route manager call below
        // reads Waypoints.transform.
        InitKeyPoints();

        var inGamingControl = ControlManager.GetControl<InGamingControl>();
        RouteManager.InitRouteManager(Waypoints.transform, inGamingControl._initMatch.levelInfoData._strRouteName);
        CheckPointIndex = inGamingControl._initMatch.levelInfoData._nCheckPointFXIndex;

        var nitroContainer = Utils.AddComponentIfNotExist<GALSATIXNitroContainer>(gameObject);
        nitroContainer.Init(inGamingControl._initMatch.levelInfoData._strNitroDataName);

        // Runs after the route and nitro setup, so those see the scene before unused spawn groups
        // are removed.
        RemoveUnusedGameObject();

        CheckQuality();
    }

    /// <summary>
    /// 场景移除不使用的
    /// </summary>
    void RemoveUnusedGameObject()
    {
        var playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
        int nGrade = playerAttriModel.GetPlayerGrade();
        int carNum = TableInit.Exp[nGrade].mquickMatchPlayer;

        // The simple path group is removed when the guide course check returns a positive value,
        // or when the table row for the player's grade gives zero quick-match players.
        if (GuideStatic.CheckCourse() > 0 || carNum == 0)
        {
            Utils.SafeDestroyGameObject(GameObject.Find("_SimplePathGroup"));
        }

        var inGamingControl = ControlManager.GetControl<InGamingControl>();
        int nSceneId = inGamingControl._initMatch.GetCurSceneId();
        if (nSceneId > 0)
        {
            Table_SceneData tableData = TableInit.SceneData[nSceneId];
            if (tableData != null)
            {
                SpawnPointManager[] spawnManagers =
                    transform.GetComponentsInChildren<SpawnPointManager>();
                if (!Utils.IsArrayNullOrEmpty(spawnManagers))
                {
                    foreach (var spawnManager in spawnManagers)
                    {
                        // Keeps only the SpawnPointManager child whose name equals the scene
                        // table's spawn-point name; every other spawn group is destroyed.
                        if (spawnManager.name != tableData._strSpwanPoints)
                        {
                            Utils.SafeDestroyGameObject(spawnManager.gameObject);
                        }
                    }
                }
            }
        }
    }

    void CheckNewerGuide()
    {
        var curControl = ControlManager.GetControl<InGamingControl>();
        // True when the current table id matches any of the three guide levels, which adds a
        // helper object for the guide.
        bool bIsNewerGuide = (CUrlManager.FirstLevel == curControl._iTablelId 
            || CUrlManager.SecondLevel == curControl._iTablelId
            || CUrlManager.ThridLevel == curControl._iTablelId) ? true : false;

        if (bIsNewerGuide)
        {
            GameObject objHelper = new GameObject("NewerGuideHelper");
            objHelper.AddComponent<GALSATIXNewerGuideHelp>();
        }
    }
    public void CheckQuality()
    {
        if (null != SingletonManagers.InGameMainCamera)
        {
            var amplifyColor = SingletonManagers.InGameMainCamera.GetComponent<AmplifyColorEffect>();
            if (null != amplifyColor)
            {
                // The color-grading effect on the main camera follows the quality setting;
                // StartGame calls this again so a changed setting applies at race start.
                amplifyColor.enabled = QualityManager.OpenAmplifyColor();
            }
        }
    }

    /// <summary>
    /// Fill up the racer list
    /// 参赛车列表
    /// </summary>
    /// <param name="_playerList"></param>
    public void FillCharacterList(List<Character> _playerList)
    {
        // The player count is taken from the incoming list, including entries that the loop below
        // skips.
        RacePlayersCount = _playerList.Count;

        InitAllRouteData(PathDirection);

        // nWayPointIndex counts every racer actually registered and gives each one its waypoint
        // slot. nIndex counts only the non-human racers and is passed to InitComponents. Example:
        // human, NPC, NPC gives waypoint slots 0, 1, 2 and AI indexes 0, 1.
        int nWayPointIndex = 0;
        int nIndex = 0;
        foreach (Character player in _playerList)
        {
            if (ECharacterBaseType.Character_Type_Me == player.Get_ObjectType())
            {
                // A "Me" character on the neutral team is skipped and gets no racer components and
                // no waypoint slot.
                if (player.teamColor != Character.ENUM_TEAM_COLOR.TEAM_COLOR_NEUTRAL)
                {
                    //当前可控车辆初始化
                    HumanRacerInstance = player._carControl._renderCar._carHandle;
                    HumanRacerInstance.transform.eulerAngles = Vector3.zero;
                    var racerSetup = Utils.AddComponentIfNotExist<GALSATIXRacerSetup>(HumanRacerInstance);
                    racerSetup.InitComponents(player, true, true, 0);
                    racerSetup.SetWayPoint(nWayPointIndex);

                    var racerController = HumanRacerInstance.GetComponent<GALSATIXRacerRegister>();
                    _listRacerRegisters.Add(racerController);
                    _listRacers.Add(racerController.RacerData);
                    AllCharacters.Add(racerSetup.AICharacter);
                    // The local human's character is both in AllCharacters and kept separately as
                    // PlayerCharacter.
                    PlayerCharacter = racerSetup.AICharacter;

                    nWayPointIndex++;
                }
            }
            else if(ECharacterBaseType.Character_Type_Npc == player.Get_ObjectType())
            {
                //机器人车辆初始化
                GameObject playerInstance = player._carControl._renderCar._carHandle;
                playerInstance.transform.eulerAngles = Vector3.zero;
                AIRacerInstances.Add(playerInstance);

                var racerSetup = Utils.AddComponentIfNotExist<GALSATIXRacerSetup>(playerInstance);
                racerSetup.InitComponents(player, false, false, nIndex);
                racerSetup.SetWayPoint(nWayPointIndex);

                var racerController = playerInstance.GetComponent<GALSATIXRacerRegister>();
                _listRacers.Add(racerController.RacerData);
                _listRacerRegisters.Add(racerController);
                AllCharacters.Add(racerSetup.AICharacter);

                nIndex++;
                nWayPointIndex++;
            }
            else if (ECharacterBaseType.Character_Type_Other == player.Get_ObjectType())
            {
                //玩家车辆初始化
                GameObject playerInstance = player._carControl._renderCar._carHandle;
                playerInstance.transform.eulerAngles = Vector3.zero;
                // Other players' cars go into AIRacerInstances like NPCs, so InitRace places them
                // on spawn points and the camera treats them the same way.
                AIRacerInstances.Add(playerInstance);

                var racerSetup = Utils.AddComponentIfNotExist<GALSATIXRacerSetup>(playerInstance);
                racerSetup.InitComponents(player, false, true, nIndex);//这里不能用true
                racerSetup.SetWayPoint(nWayPointIndex);

                var racerController = playerInstance.GetComponent<GALSATIXRacerRegister>();
                _listRacers.Add(racerController.RacerData);
                _listRacerRegisters.Add(racerController);
                AllCharacters.Add(racerSetup.AICharacter);

                nIndex++;
                nWayPointIndex++;
            }
        }

        // InitRace needs HumanRacerInstance and AIRacerInstances, so it must run after the loop
        // has filled them.
        InitRace();

        // Passes the highest waypoint slot. Example: 6 registered racers give 5. With no racers -1
        // is passed, and the setter raises it to 0.
        InitOrderManger(nWayPointIndex - 1);
    }

    /// <summary>
    /// Adds the order manager to this object if needed and sets both cycle limits to the same
    /// maximum.
    /// </summary>
    void InitOrderManger(int maxIndex)
    {
        var order = Utils.AddComponentIfNotExist<UpdatingOrderManager>(transform);
        if (null != order)
        {
            order.MaxUpdatingIndex = maxIndex;
            order.MaxFixedUpdatingIndex = maxIndex;
        }
    }

    /// <summary>
    /// Put racers to the start position
	/// 根据选手数量(2或6),设置相应的各个选手对象的初始位置
    /// </summary>
    public void InitRace()
	{
		// check how many race laps we have 
		if (RaceLaps < 1)
		{
			RaceLaps = 1;
		}

		// check how many race players we have 
		if (RacePlayersCount < 1)
		{
			RacePlayersCount = 1;
		}

		// find main camera script 
		GameObject goCamera = GameObject.Find("_GameCamera");
		if (goCamera != null)
		{
			GameCamereComponent = goCamera.GetComponent<GALSATIXCamera>();

            // The camera follows the human car and keeps the other cars as extra targets, in the
            // order they were registered.
            if(null != HumanRacerInstance)
			    GameCamereComponent.SelfTarget = HumanRacerInstance.transform;

            for (int i = 0; i < AIRacerInstances.Count; i++)
            {
                GameCamereComponent.TargetsList.Add(AIRacerInstances[i].transform);
            }
        }
        else
		{
            // Without the camera object the method returns here, so GamingState is not set to
            // Ready and StartGame will not start the timer or the racers.
            Debug.LogWarning("RACING GAME KIT WARNING\r\nGameCamera is missing! Racing Game Kit requires a camera script that implement iRGKCamera");
			Debug.DebugBreak();
			return;
		}

		//当出生点不为空的时候
		if (SpawnPoints != null)
		{
			//根据子节点("Spawn_?")的名字排序
			List<Transform> spawns = GetSortChildTransforms(SpawnPoints.transform);
			// RacePlayersCount is at least 1 at this point, so an empty or missing spawn list
			// always throws here.
			if (spawns.Count < RacePlayersCount)
			{
				GALSATIXLogs.ThrowExceptionFormat("Count of Spawn Points;{0} is less than that of Players:{1}", spawns.Count, RacePlayersCount);
			}

            //位置和朝向调整;需要考虑玩家自身是否显示
            var pvpControl = ControlManager.GetControl<PVPManagerControl>();
            if (pvpControl.IsPVPMode)
            {
                SceneObjManagerModel sceneObjModel = ModelManager.GetModel<SceneObjManagerModel>();
                if (null != sceneObjModel)
                {
                    List<Character> allCharList = sceneObjModel.GetAllCharacter();
                    if (null != allCharList)
                    {
                        Transform carTrans = null;
                        for (int i = 0, iMax = allCharList.Count; i < iMax; ++i)
                        {
                            carTrans = allCharList[i].GetTransform();
                            if (null != carTrans)
                            {
                                // In PVP every character is placed by its assigned spawn index,
                                // and its starting rank is that index plus one. Example: spawn 0
                                // gives rank 1, spawn 3 gives rank 4.
                                allCharList[i].SetCarRanking(allCharList[i].InitRoleData.spawnPoint+1, false);
                                carTrans.position = spawns[allCharList[i].InitRoleData.spawnPoint].position;
                                carTrans.rotation = spawns[allCharList[i].InitRoleData.spawnPoint].rotation;

                                if (allCharList[i].IsMyself())
                                {
                                    //玩家自己
                                    InitRoadIndex(carTrans, spawns[allCharList[i].InitRoleData.spawnPoint], false);//注意是spawns,而不是spawn
                                }
                                else
                                {
                                    InitRoadIndex(carTrans, spawns[allCharList[i].InitRoleData.spawnPoint], true);//注意是spawns,而不是spawn
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside PVP the non-human cars take spawns 0, 1, 2... in list order, and the
                // human car takes the next one. Example: 5 AI cars put the human at spawns[5].
                int nCount = 0;
                for (int i = 0; i < spawns.Count && i < AIRacerInstances.Count; i++)
                {
                    //位置和朝向调整
                    AIRacerInstances[i].transform.position = spawns[i].position;
                    AIRacerInstances[i].transform.rotation = spawns[i].rotation;
                    InitRoadIndex(AIRacerInstances[i].transform, spawns[i], true);//注意是spawns,而不是spawn
                    nCount++;
                }

                if (null != HumanRacerInstance)
                {
                    HumanRacerInstance.transform.position = spawns[nCount].position;
                    HumanRacerInstance.transform.rotation = spawns[nCount].rotation;
                    InitRoadIndex(HumanRacerInstance.transform, spawns[nCount], false);//注意是spawns,而不是spawn
                }
            }

        }
        else
        {
            GALSATIXLogs.ThrowExceptionFormat("RACING GAME KIT WARNING\r\nSpawnpints object is missing! ");
        }

        //完成比赛初始化,进入准备状态
		GamingState = eGamingState.Ready;

        //一般情况下RaceStartsOnStartup都是false;只有其他场景(例如车辆选择界面)才会是true
		if (RaceStartsOnStartup)
		{
			StartGame();
		}
	}

    /// <summary>
    /// Gives the racer the road lane index stored on its spawn point. Both branches call the same
    /// setter, so isAI does not change the result. Throws if either object lacks the required
    /// component.
    /// </summary>
    void InitRoadIndex(Transform racerTrans, Transform spawnPointTrans, bool isAI)
    {
        var racerSetup = racerTrans.GetComponent<GALSATIXRacerSetup>();
        if (null == racerSetup)
        {
            GALSATIXLogs.ThrowExceptionFormat("{0}:GetComponent<GALSATIXRacerSetup> is error!", racerTrans.name);
        }

        var spawnPointItem = spawnPointTrans.GetComponent<SpawnPointItem>();
        if (null == spawnPointItem)
        {
            GALSATIXLogs.ThrowExceptionFormat("{0}:GetComponent<SpawnPointItem> is error!", spawnPointTrans.name);
        }

        if (isAI)
        {
            racerSetup.SetInitRoadLaneIndex(spawnPointItem.RoadLaneIndex);
        }
        else
        {
            racerSetup.SetInitRoadLaneIndex(spawnPointItem.RoadLaneIndex);
        }
    }

    /// <summary>
    /// 初始化所有路径(所有的车都走此函数准备)
    /// </summary>
    private void InitAllRouteData(ePathDirection pathDir)
    {
        //所有的WayPoints进行初始化(路标设置初始化)
        WayPointManager[] wayManagerArr = RouteManager.GetWayPointManagers();
        foreach (WayPointManager item in wayManagerArr)
        {
            // Each waypoint manager prepares its route data over its whole waypoint range, from
            // index 0 to the last, in the race direction.
            item.GetRouteWayData(0, item.WayPointList.Count - 1, pathDir);
        }

        //获得起点、终点的路标的名字(格式:***)
        var inGamingControl = ControlManager.GetControl<InGamingControl>();
        _startPointName = inGamingControl._initMatch.levelInfoData._strStartWayPointName;
        _endPointName = inGamingControl._initMatch.levelInfoData._strEndWayPointName;

        // This parses as (root exists and is circular) or (start equals end). In either case
        // routes are searched from the start point back to itself; otherwise the search runs from
        // "001" to "001".
        if (null != RouteManager.RootWPMgr && RouteManager.RootWPMgr.IsCirclePath || _startPointName == _endPointName)
        {
            _fullRouteList = RouteManager.GetAllDrivablePaths(FileUtils.FormatPath(_startPointName), 
                                                                    FileUtils.FormatPath(_startPointName),
                                                                    pathDir);//所.有可行路线
        }
        else
        {
            _fullRouteList = RouteManager.GetAllDrivablePaths(FileUtils.FormatPath("001"),
                                            FileUtils.FormatPath("001"),
                                            pathDir);//所.有可行路线
        }
        //沿着路线顺序,将路线排列好(先排好路线,然后,将RouteItem中也进行相应的路线编好,这样每个RouteItem都有了编号了)
        _fullRouteList = RouteManager.Sorting(_fullRouteList, ePathSortedStyle.EffectiveLengthAscending);
        
        //分别为每个路线编号
        RouteManager.SetRouteItemIndex(_fullRouteList);

        GALSATIXLogs.ErrorFormat("cnt = {0}", _fullRouteList.Count);
        //获得指定的路线(这个函数很讨厌,只能判断路线名称,如果不是从起点开始或不是从终点结束,那就不符合预定的车辆总数要求了)
        _drivableRouteList = RouteManager.CheckRouteItem(_fullRouteList, _startPointName, _endPointName);
        FullRouteCount = _fullRouteList.Count;
        DrivableRouteCount = _drivableRouteList.Count;

        //打印路线信息
        foreach (var item in _drivableRouteList)
        {
            item.PrintFormatPath();
        }

        if (Utils.IsListNullOrEmpty(_drivableRouteList))
        {
            GALSATIXLogs.ThrowExceptionFormat("There is no path from: {0} to: {1}", _startPointName, _endPointName);
        }
    }

    /// <summary>
    /// 初始化小地图
    /// </summary>
    public void InitMiniMap()
    {
        // When the fight panel is not open, MiniMap is left as it was and FillMiniMapPlayers skips
        // filling it.
        var uifightRoot = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        if (null != uifightRoot)
        {
            Transform miniMapPanelTrans = uifightRoot.transform.Find("MiniMap/MiniMapPanel");
            MiniMap = Utils.AddComponentIfNotExist<GALSATIXMiniMap>(miniMapPanelTrans.gameObject);

            var inGamingControl = ControlManager.GetControl<InGamingControl>();
            MiniMap.Init(inGamingControl._initMatch.levelInfoData._strMiniMapName, inGamingControl.pvpControl.IsPVPMode);
        }
    }

    /// <summary>
    /// 设置小地图上参赛者的图标
    /// </summary>
    public void FillMiniMapPlayers()
    {
        InitMiniMap();

        if (null != MiniMap)
        {
            MiniMap.FillPlayersSprite();
        }
    }

    /// <summary>
    /// 初始化关键点
    /// 设定比赛路标路径的方向;正着方向呢?还是反着方向T?
    /// </summary>
    public void InitKeyPoints()
    {
        // 设定比赛路标路径的方向;正着方向呢?还是反着方向T?
        var inGamingControl = ControlManager.GetControl<InGamingControl>();

        // Both lookups search under this object's transform. SpawnPoints uses the name from the
        // level data, and Waypoints uses the fixed name "_WayPoints".
        SpawnPoints = Utils.FindGameObject(transform, inGamingControl._initMatch.levelInfoData._strSpwanPoints);
        Waypoints = Utils.FindGameObject(transform, "_WayPoints");

        PathDirection = inGamingControl._initMatch.levelInfoData._ePathDirection;

        GALSATIXLogs.ErrorFormat("出生点名称 = {0}", SpawnPoints.name);
    }
    #endregion

    #region --------------- Game controls related ---------------
    /// <summary>
    /// 开始游戏
    /// 参赛者的AI开始生效
    /// </summary>
    public void StartGame()
    {
        CheckQuality();

        FillMiniMapPlayers();

        var galsaTixGameControl = ControlManager.GetControl<InGamingControl>();
        // Racing and Timer modes run a circuit with the level's lap count. Elimination runs a
        // time-knockout race fixed at 20 laps, and Quick runs a single point-to-point lap. Any
        // other mode keeps the current type and laps.
        switch (galsaTixGameControl._CompetitionRule.GetEnumGameMode())
        {
            case EMatchType.Match_Racing:
            case EMatchType.Match_Timer:
                RacingGameType = eRacingGameType.Circuit;
                RaceLaps = galsaTixGameControl._initMatch.levelInfoData._iCircleNum;
                break;
            case EMatchType.Match_Elimination:
                RacingGameType = eRacingGameType.TimeKnockout;
                RaceLaps = 20;
                break;
            case EMatchType.Match_Quick:
                RacingGameType = eRacingGameType.PointToPoint;
                RaceLaps = 1;
                break;
            default:
                break;
        }

        var state = new RacingGameProgressState();
        state.GamingState = eGamingState.Going;
        // The Going progress event is posted even when the state check below fails and the race
        // does not actually start.
        EventManager.PostEvent(eEventDefine.EventType_GamingProgressState, state);

        if(SingletonManagers.InGameMainCamera.GetComponent<GALSATIXCamera>() != null)
        {
            SingletonManagers.InGameMainCamera.GetComponent<GALSATIXCamera>().Target = GALSATIXCamera.Instance.Target;
        }

        // Only a Ready or BeforeStart race starts, so a second StartGame call during Going does
        // not reset the clock or restart racers.
        if (GamingState == eGamingState.Ready || GamingState == eGamingState.BeforeStart)
        {
            // Called before the state turns Going, StartTimer marks the race's start time.
            StartTimer();
            GamingState = eGamingState.Going;

            foreach (var item in _listRacerRegisters)
            {
                item.RacerStart();
            }
        }
    }

    /// <summary>
    /// 处理比赛结束消息
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        // MatchEnd only marks the finish as pushed once while Going, which blocks a later
        // SetGameEnd; RacingGameFinish is received and ignored.
        switch (evt)
        {
            case eEventDefine.EventType_MatchEnd:
                {
                    if (GamingState == eGamingState.Going
                        && false == _isRaceFinishPushed)
                    {
                        GALSATIXLogs.InfoFormat("Receive game end msg!");

                        _isRaceFinishPushed = true;
                    }
                }
                break;
            case eEventDefine.EventType_RacingGameFinish:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Updates racing manager states and Vehicles in each frame
    /// </summary>
    protected override void DoUpdate()
    {
        base.DoUpdate();

        // Every registered racer refreshes its data on each tick, in any game state.
        foreach (GALSATIXRacerRegister racer in _listRacerRegisters)
        {
            racer.UpdateData();
        }

        if (GamingState == eGamingState.Going)
        {
            if (RacingGameType == eRacingGameType.PointToPoint || RacingGameType == eRacingGameType.Circuit
                || RacingGameType == eRacingGameType.TimeKnockout)
            {
                // The ranking pass limits itself to one run per RankingInterval. StartTimer,
                // called in Going, refreshes TimeTotal and TimeCurrent on every tick.
                CalculateStandingsByDistance();
                StartTimer();

                bool isAllFinish = true;
                bool isPlayerFinish = false;
                foreach (var item in _listRacerRegisters)
                {
                    if (item.IsPlayer && item.RacerData.IsFinished)
                    {
                        isPlayerFinish = true;
                    }

                    if (!item.IsPlayer && !item.RacerData.IsFinished)
                    {
                        isAllFinish = false;    
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the first racer whose CharacterRef matches as knocked out and leaves it in the list.
    /// The next ranking pass zeroes its distances and drops it from the active list. Null input and
    /// unknown characters change nothing.
    /// </summary>
    public void KickOneCharacter(Character character)
    {
        if (character == null)
        {
            return;
        }

        foreach (var item in _listRacers)
        {
            if (item.CharacterRef == character)
            {
                GALSATIXLogs.WarningFormat("淘汰赛删除:{0}", character.GetCarPhysics().name);
                item.IsKnockout = true;
                break;
            }
        }
    }

    /// <summary>
    /// 根据结束状态(是自动结束,还是时间到了结束)给排名
    /// </summary>
    /// <param name="isGameEnding"></param>
    /// <returns></returns>
    public List<GALSATIXRacerData> GetListRacers(bool isGameEnding)
    {
        // When the game is ending, the full list is sorted in place by standing and returned, so
        // the shared field is reordered too. Otherwise the active list from the last ranking pass
        // is returned.
        if (isGameEnding)
        {
            //游戏完成状态下用;按照排名排序;前几名是已通过终点线的,其他的都是没通过的
            _listRacers.Sort(0, _listRacers.Count, _racerCompareByStanding);
            return _listRacers;
        }
        else
        {
            return _activeListRacers;
        }
    }

    // 计算剩余距离,并按时排序
    private void CalculateStandingsByDistance()
    {
        // DeltaTime comes from the base class tick, and the pass runs only after more than
        // RankingInterval has built up.
        _rankingTimer += DeltaTime;
        if (_rankingTimer > RankingInterval)
        {
            _rankingTimer = 0f;

            int nFinishCnt = 0;
            int nKickOutCnt = 0;
            //已经通过终点线的车辆数量
            foreach (var item in _listRacers)
            {
                if (item.IsDestroyed)
                {
                    continue;
                }

                if (item.IsFinished)
                {
                    nFinishCnt++;

                    if (item.IsKnockout)
                    {
                        nKickOutCnt++;
                    }
                }
            }

            //还有没通过终点线的车;修改操作
            //有新车通过终点线
            if (nFinishCnt < ListRacers.Count)
            {
                //从排名最后的排名开始(pos1),进行距离排序;当前排完的名次排名保持不变
                _listRacers.Sort(nFinishCnt - nKickOutCnt, ListRacers.Count - nFinishCnt, _racerCompareByLeftDis);

                for (int i = nFinishCnt - nKickOutCnt; i < _listRacers.Count; i++)
                {
                    if (ListRacers[i].IsFinished 
                        || ListRacers[i].IsDestroyed)
                    {
                        continue;
                    }
                    _listRacers[i].RacerStanding = i + 1;
                }
                // After re-sorting by standing, knocked-out racers get zero remaining distance and
                // are left out of the active list. Every other racer is renumbered 1, 2, 3... in
                // sorted order.
                _listRacers.Sort(0, _listRacers.Count, _racerCompareByStanding);
                _activeListRacers.Clear();
                int nRanking = 1;
                foreach (var item in _listRacers)
                {
                    if (item.IsKnockout)
                    {
                        item.TotalLapLeftDistance = 0f;
                        item.ThisLapLeftDistance = 0f;
                    }
                    else
                    {
                        item.RacerStanding = nRanking;
                        nRanking++;
                        _activeListRacers.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void SetGameEnd(EGameEndState gameEndState)
    {
        // Runs at most once, and only while Going; a prior MatchEnd event also blocks it.
        if (GamingState == eGamingState.Going && false == _isRaceFinishPushed)
        {
            GALSATIXLogs.ErrorFormat("SetGameEnd");

            Utils.SafeDestroyGameObject(GameObject.Find("_SimplePathGroup"));

            _isRaceFinishPushed = true;


            if (gameEndState == EGameEndState.FaileEnd
                || gameEndState == EGameEndState.OverTimeEnd)
            {
                GALSATIXLogs.WarningFormat("非正常结束;gameEndState = {0}", gameEndState);

                // Every racer is knocked out, and the player is pushed to last place. Racers after
                // the player in list order move up one. Example: A1, P2, B3, C4 with 4 players
                // become A1, P4, B2, C3, and the sort gives A, B, C, P.
                bool changed = false;
                foreach (var item in _listRacers)
                {
                    if (item.IsFinished)
                    {
                        item.TotalLapLeftDistance = 0f;
                        item.ThisLapLeftDistance = 0f;
                    }
                    item.IsKnockout = true;

                    if (changed)
                    {
                        item.RacerStanding --;
                    }

                    if (item.IsPlayer)
                    {
                        item.RacerStanding = RacePlayersCount;
                        changed = true;
                    }
                }

                _listRacers.Sort(0, _listRacers.Count, _racerCompareByStanding);
            }
        }
    }

    // 开始计时
    private void StartTimer()
    {
        // While Going this refreshes elapsed Time.time seconds since the recorded start. In any
        // other state it records the start instead, which is why StartGame calls it before
        // switching to Going.
        if (GamingState == eGamingState.Going)
        {
            TimeTotal = Time.time - TimeTotalFix;
            TimeCurrent = TimeTotal - CurrentTimeFixForPlayer;
        }
        else
        {
            TimeStart = Time.time;
            TimeTotalFix = Time.time;
        }
    }
    #endregion

    #region --------------- Others ---------------
    /// <summary>
    /// Comparers reused by every sort so the ranking pass does not allocate new ones.
    /// </summary>
    private GALSATIXRacerCompareByTotalLeftDistance _racerCompareByLeftDis = new GALSATIXRacerCompareByTotalLeftDistance();
    private GALSATIXRacerCompareByStanding _racerCompareByStanding = new GALSATIXRacerCompareByStanding();

    private List<Transform> GetSortChildTransforms(Transform RootTransform)
    {
        // A missing root yields an empty list, which makes InitRace throw on its spawn-count
        // check.
        if (RootTransform == null)
        {
            return new List<Transform>();
        }

        return RacerUtils.GetDirectResortChildrenTransforms(RootTransform.gameObject);
    }
    #endregion
}
