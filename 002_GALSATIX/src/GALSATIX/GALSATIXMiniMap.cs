/*
 * Draws a minimap inside an NGUI soft-clipped panel. Init sizes the panel, loads the map texture
 * and takes the world rectangle from a plane tagged "MiniMapPlane". FillPlayersSprite then adds
 * one marker per racer registered with RacingManager. Each frame, Update scrolls and rotates the
 * texture for the player or the watched character and places every other marker relative to it.
 * NPC collision events switch markers between normal and destroyed icons. The file also holds the
 * marker record, the collision payload and a helper that passes guide-ID events to GuideStatic and
 * GuideTeachStatic.
 */
using System.Collections.Generic;
using UnityEngine;
using Resource;

namespace GALSATIX
{
    public class GALSATIXMiniMap : GALSATIXBaseItem, EventManager.EventProcessInterface
    {
        /// <summary>
        /// Softness in pixels of the panel's clip edge, applied in Init.
        /// </summary>
        private static Vector2 ClipSoftness = new Vector2(20.0f, 20.0f);
        /// <summary>
        /// Pixel size forced on the map texture widget. It also scales 0-centred map fractions into
        /// local offsets in UpdateMapPosition and UpdateNPCPosition.
        /// </summary>
        private static Vector2 MiniMapTexSize = new Vector2(1024.0f, 1024.0f);
        private UIPanel _panel;
        private UITexture _mapTex;
        /// <summary>
        /// Parent of the map texture and of every marker, so rotating it in UpdateMapRotation turns
        /// the whole map.
        /// </summary>
        private Transform _texParTransform = null;
        private List<GALSATIXMiniMapSprite> _miniMapSpriteList = new List<GALSATIXMiniMapSprite>();
        /// <summary>
        /// Clip size. It stays 250x250 unless the panel's parent has a UIWidget, whose width and
        /// height replace it.
        /// </summary>
        private Vector2 _windowSize = new Vector2(250.0f, 250.0f);
        /// <summary>
        /// World corners of the map plane, of which only X and Z are used for mapping. Both stay
        /// zero when no tagged plane exists, and Init logs that case as an error.
        /// </summary>
        private Vector3 _leftBottomPosition = Vector3.zero;
        private Vector3 _rightTopPosition = Vector3.zero;
        /// <summary>
        /// Direction (-Z) from which camera and racer headings are measured in UpdateMapRotation.
        /// It is set in Init together with the corners.
        /// </summary>
        private Vector3 _bottomProjVec3 = Vector3.zero;
        private Vector3 _mapRotationEularAngle = Vector3.zero;
        /// <summary>
        /// In PVP mode, NPC markers use another icon and are shown only for nearby racers.
        /// </summary>
        private bool _isPVP = false;
        private SceneObjManagerModel sceneModel;
        /// <summary>
        /// Must run before FillPlayersSprite and Update, since both rely on the panel, texture
        /// parent and corners set here.
        /// </summary>
        public void Init(string mapName, bool isPVP)
        {
            _isPVP = isPVP;
            _panel = GetComponent<UIPanel>();
            sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
            _texParTransform = transform.Find("MapTexParent");

            _mapTex = GetComponentInChildren<UITexture>();
            // The panel's parent is treated as the window, and its widget size, if any, becomes
            // the clip size.
            Transform windowGo = _panel.transform.parent;
            if (null != windowGo)
            {
                UIWidget windowWget = windowGo.GetComponent<UIWidget>();
                if (null != windowWget)
                {
                    _windowSize = new Vector2(windowWget.width, windowWget.height);
                }
            }

            if (null != _mapTex)
            {
                // load minimap texture
                _mapTex.mainTexture = ResourceManager.LoadResource<Texture>("Picture/MiniMap/" + mapName + ".png", LoadedAssetType.AssetType_Picture_Picture);

                // The widget is forced to MiniMapTexSize whatever the image's size, so offsets
                // computed from MiniMapTexSize match what is drawn.
                _mapTex.width = (int)MiniMapTexSize.x;
                _mapTex.height = (int)MiniMapTexSize.y;
            }

            Vector2 windowSize = NGUITools.screenSize;
            // Clips to a window-sized rectangle at the panel origin, so only that part of the
            // large texture shows, fading over ClipSoftness.
            _panel.clipping = UIDrawCall.Clipping.SoftClip;
            _panel.transform.localPosition = Vector3.zero;
            _panel.SetRect(0, 0, _windowSize.x, _windowSize.y);
            _panel.clipOffset = new Vector2(0f, 0f);
            _panel.clipSoftness = ClipSoftness;
            GameObject miniMapPlaneGo = GameObject.FindGameObjectWithTag("MiniMapPlane");

            if (null != miniMapPlaneGo)
            {
                // Half extents are 0.5 * localScale * 10, so the plane spans 10 world units per
                // unit of scale, as Unity's built-in plane does; rotation is ignored. Example:
                // position.x 0 and scale.x 20 give x from -100 to 100.
                _leftBottomPosition = new Vector3
                    (miniMapPlaneGo.transform.position.x - 0.5f * miniMapPlaneGo.transform.localScale.x * 10,
                    miniMapPlaneGo.transform.position.y,
                    miniMapPlaneGo.transform.position.z - 0.5f * miniMapPlaneGo.transform.localScale.z * 10);

                _rightTopPosition = new Vector3(miniMapPlaneGo.transform.position.x + 0.5f * miniMapPlaneGo.transform.localScale.x * 10,
                    miniMapPlaneGo.transform.position.y,
                    miniMapPlaneGo.transform.position.z + 0.5f * miniMapPlaneGo.transform.localScale.z * 10);

                _bottomProjVec3 = new Vector3(0, 0, -1);
                GALSATIXLogs.ErrorFormat("正确的获取到了小地图映射的位置");
            }

            // Equal corners mean no plane was found, with both still zero, or the plane has zero
            // scale, so positions can't be mapped.
            if (_leftBottomPosition == _rightTopPosition)
            {
                GALSATIXLogs.ErrorFormat("获取到小地图映射的位置错误！");
            }
        }

        /// <summary>
        /// Returns without markers when RacingManager has no instance. Each call appends to the
        /// list, so a second call duplicates every marker.
        /// </summary>
        public void FillPlayersSprite()
        {
            if (null == RacingManager.Instance)
            {
                return;
            }

            // Prefab
            GameObject mapSpritePrefab = ResourceManager.LoadResource<GameObject>("MiniMapPlayerSprite", LoadedAssetType.AssetType_SceneUI);

            // Create Sprite
            foreach (GALSATIXRacerRegister racerReg in RacingManager.Instance.RacerRegisters)
            {
                // The marker is created under the panel, then moved under the texture parent so it
                // rotates with the map. Its scale is reset after the move.
                GameObject mapSp = Utils.InstantiateGameObjectToParentNode(mapSpritePrefab, _panel.transform);
                mapSp.transform.parent = _texParTransform;
                mapSp.transform.localScale = Vector3.one;
                // Markers start Normal at the parent origin with zero rotation, and SetSpriteName
                // picks their icon.
                GALSATIXMiniMapSprite miniMapSprite = new GALSATIXMiniMapSprite(mapSp.GetComponent<UISprite>(),
                    racerReg,
                    _isPVP,
                    eGALSATIXMiniMapSpriteState.Normal);

                miniMapSprite.SetSpriteName();
                _miniMapSpriteList.Add(miniMapSprite);
            }
        }

        /// <summary>
        /// Registers for NPC collision events here; OnDestroy unregisters them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            EventManager.RegisterEvent(eEventDefine.EventType_NPCCarCollision, this);
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Markers whose IsUpdating is false are skipped entirely.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            foreach (GALSATIXMiniMapSprite mapSp in _miniMapSpriteList)
            {
                if (false == mapSp.IsUpdating)
                {
                    continue;
                }

                // The player's own car, or the character the scene model is looking at, drives the
                // map. An NPC listed before it in the same frame is placed against the map
                // position from the previous frame.
                if (mapSp.RacerRegister.IsPlayer || mapSp.RacerRegister.CharacterRef == this.sceneModel.LookCharacter)
                {
                    UpdateMapPosition(mapSp);
                    UpdateMapRotation(mapSp);
                }
                else
                {
                    UpdateNPCPosition(mapSp);
                }
            }
        }

        /// <summary>
        /// Release only clears each marker's references; the marker GameObjects are not destroyed
        /// here.
        /// </summary>
        protected void OnDestroy()
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_NPCCarCollision, this);

            _panel = null;
            _mapTex = null;
            _texParTransform = null;

            if (!Utils.IsListNullOrEmpty(_miniMapSpriteList))
            {
                foreach (GALSATIXMiniMapSprite mapSp in _miniMapSpriteList)
                {
                    mapSp.Release();
                }

                _miniMapSpriteList.Clear();
            }
        }

        /// <summary>
        /// Moves the texture, not the marker, which stays at the parent origin. If GetLerpValue
        /// gives the fraction across each corner range, a racer at the plane centre gives offset 0,
        /// and one at the right-top corner gives (512, 512) with a 1024 texture.
        /// </summary>
        private void UpdateMapPosition(GALSATIXMiniMapSprite mapSp)
        {
            if (null == _mapTex)
            {
                return;
            }

            Vector3 pos = mapSp.RacerRegister.transform.position;
            float xPosLerp = GALSATIXMathUtils.GetLerpValue(_leftBottomPosition.x, _rightTopPosition.x, pos.x) - 0.5f;
            float zPosLerp = GALSATIXMathUtils.GetLerpValue(_leftBottomPosition.z, _rightTopPosition.z, pos.z) - 0.5f;
            _mapTex.transform.localPosition = new Vector3(xPosLerp * MiniMapTexSize.x, zPosLerp * MiniMapTexSize.y, 0.0f);
        }

        /// <summary>
        /// Turns the map with the camera and each tracked marker with its racer. A finished racer's
        /// marker is switched to ExitGame and hidden instead of rotated.
        /// </summary>
        private void UpdateMapRotation(GALSATIXMiniMapSprite mapSp)
        {
            if (null == _mapTex || null == GALSATIXCamera.Instance)
            {
                return;
            }

            // Map Tex Angle
            Quaternion rotationQuater = Quaternion.FromToRotation(_bottomProjVec3, GALSATIXCamera.Instance.transform.forward);
            // Only the yaw part, 0 to 360 degrees, of the -Z to camera-forward rotation is kept
            // and applied as the Z rotation of the texture parent.
            float anglethan900 = rotationQuater.eulerAngles.y;
            _texParTransform.eulerAngles = new Vector3(0, 0, anglethan900);

            if (mapSp.RacerRegister.IsRacerFinished)
            {
                // Process Racer Marker
                mapSp.SpriteState = eGALSATIXMiniMapSpriteState.ExitGame;
                mapSp.SetSpriteVisible();
            }
            else
            {
                // Racer Angle
                rotationQuater = Quaternion.FromToRotation(_bottomProjVec3, mapSp.RacerRegister.transform.forward);
                // The marker angle is camera yaw minus racer yaw, so the arrow shows heading
                // relative to the view. For example, camera 90 and racer 90 give 0.
                mapSp.MapSprite.transform.eulerAngles = new Vector3(0, 0, anglethan900 - rotationQuater.eulerAngles.y);
            }
        }

        /// <summary>
        /// Places the marker at the map texture's offset minus this racer's centred offset. An NPC
        /// at the same spot as the player therefore lands at the origin, on the player's marker.
        /// </summary>
        private void UpdateNPCPosition(GALSATIXMiniMapSprite mapSp)
        {
            if (null == mapSp)
            {
                return;
            }

            if (mapSp.RacerRegister.IsRacerFinished)
            {
                // Process Racer Marker
                mapSp.SpriteState = eGALSATIXMiniMapSpriteState.ExitGame;
                mapSp.SetSpriteVisible();
            }
            else
            {
                // In PVP, opponents show only while DistanceToPlayer is under 100; otherwise NPC
                // markers are always enabled.
                mapSp.MapSprite.enabled = _isPVP ? mapSp.RacerRegister.RacerData.DistanceToPlayer < 100.0f : true;
                Vector3 pos = mapSp.RacerRegister.transform.position;
                float xPosLerp = GALSATIXMathUtils.GetLerpValue(_leftBottomPosition.x, _rightTopPosition.x, pos.x) - 0.5f;
                float zPosLerp = GALSATIXMathUtils.GetLerpValue(_leftBottomPosition.z, _rightTopPosition.z, pos.z) - 0.5f;

                mapSp.MapSprite.transform.localPosition = new Vector3(_mapTex.transform.localPosition.x - xPosLerp * MiniMapTexSize.x,
                    _mapTex.transform.localPosition.y - zPosLerp * MiniMapTexSize.y, 0.0f);
            }
        }

        /// <summary>
        /// Updates the first marker whose racer transform is the colliding car, provided it is
        /// neither the player nor finished. It sets Destroyed or Normal, refreshes the icon and
        /// stops looking.
        /// </summary>
        public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
        {
            if (evt == eEventDefine.EventType_NPCCarCollision)
            {
                PRKNPCCarCollisionParam npcParam = param as PRKNPCCarCollisionParam; if (null == npcParam) { return; }

                foreach (GALSATIXMiniMapSprite mapSp in _miniMapSpriteList)
                {
                    if ((null != npcParam.NPCCarTransform)
                        && (mapSp.RacerRegister.transform == npcParam.NPCCarTransform)
                        && (!mapSp.RacerRegister.IsPlayer)
                        && (!mapSp.RacerRegister.IsRacerFinished))
                    {
                        mapSp.SpriteState = npcParam.IsDestroyed ? eGALSATIXMiniMapSpriteState.Destroyed : eGALSATIXMiniMapSpriteState.Normal;
                        mapSp.SetSpriteName();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-racer marker state used by GALSATIXMiniMap. IsUpdating defaults to true, so new markers
    /// are processed every frame.
    /// </summary>
    public class GALSATIXMiniMapSprite
    {
        public UISprite MapSprite;
        public eGALSATIXMiniMapSpriteState SpriteState;
        public GALSATIXRacerRegister RacerRegister;
        public bool IsPVP;
        public bool IsUpdating = true;

        public GALSATIXMiniMapSprite(UISprite mapSp, GALSATIXRacerRegister reg, bool isPVP, eGALSATIXMiniMapSpriteState spState = eGALSATIXMiniMapSpriteState.Normal)
        {
            MapSprite = mapSp;
            SpriteState = spState;
            RacerRegister = reg;
            IsPVP = isPVP;
            MapSprite.transform.localPosition = Vector3.zero;
            MapSprite.transform.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Only Normal and Destroyed make the sprite visible and choose an icon, and the player
        /// always gets playermark00. Other states leave the name empty, so the sprite's current
        /// name is kept.
        /// </summary>
        public void SetSpriteName()
        {
            string spriteName = string.Empty;

            switch (SpriteState)
            {
                case eGALSATIXMiniMapSpriteState.Normal:
                    SetSpriteVisible();
                    // For non-player racers the icon is playermark03 in PVP and playermark01
                    // otherwise.
                    spriteName = RacerRegister.IsPlayer ? "playermark00" : (IsPVP ? "playermark03" : "playermark01");
                    break;
                case eGALSATIXMiniMapSpriteState.Destroyed:
                    SetSpriteVisible();
                    spriteName = RacerRegister.IsPlayer ? "playermark00" : "playermark02";
                    break;
            }

            if (null != MapSprite && spriteName.Length > 0)
            {
                MapSprite.spriteName = spriteName;
            }
        }

        public void SetSpriteVisible()
        {
            // Hidden only in the ExitGame state.
            MapSprite.enabled = SpriteState != eGALSATIXMiniMapSpriteState.ExitGame;
        }

        /// <summary>
        /// Drops references only; the sprite's GameObject is left as is.
        /// </summary>
        public void Release()
        {
            MapSprite = null;
            RacerRegister = null;
        }
    }

    /// <summary>
    /// Payload of the NPC collision event: the car's transform and whether it is now destroyed.
    /// </summary>
    public class PRKNPCCarCollisionParam : EventManager.EventParamInterface
    {
        public Transform NPCCarTransform;
        public bool IsDestroyed;
    }

    /// <summary>
    /// Listens for the newer-guide and teach-guide ID events only while enabled.
    /// </summary>
    public class GALSATIXNewerGuideHelp : GALSATIXBaseItem, EventManager.EventProcessInterface {
        public void OnEnable() {
            EventManager.RegisterEvent(eEventDefine.EventType_NewerGuideID, this);
            EventManager.RegisterEvent(eEventDefine.EventType_TeachGuideID, this);           
        }
        public void OnDisable() {
            EventManager.UnRegisterEvent(eEventDefine.EventType_NewerGuideID, this);
            EventManager.UnRegisterEvent(eEventDefine.EventType_TeachGuideID, this);
        }

        /// <summary>
        /// Newer-guide events are ignored when CheckCourse is 0 or less. Teach events are ignored
        /// while GuideStatic reports a guide running. In both cases, backward or
        /// non-NewerGuideParam payloads do nothing.
        /// </summary>
        public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param) {
            if (evt == eEventDefine.EventType_NewerGuideID) {
                if (GuideStatic.CheckCourse() <= 0) {
                    return;
                }
                NewerGuideParam newerParam = param as NewerGuideParam;
                if (null != newerParam && !newerParam.IsBackward) {
                    int NextWantGuide = GuideStatic.GetWantNextGuide();
                    int CurGuide = GuideStatic.GetCurGuide();
                    int myID = newerParam.GuideID;
                    // The ID is scaled by operation mode, read from player prefs with 0 as
                    // default: times 10 for AutoAcce, times 100 for Wheel, unchanged otherwise.
                    // For example, guide 3 in Wheel becomes 300.
                    switch ((EOperationMode)(PlayerPrefsData.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0))) {
                        case EOperationMode.AutoAcce:
                            myID *= 10;
                            break;
                        case EOperationMode.Wheel:
                            myID *= 100;
                            break;
                    }
                    if (myID > 0) {
                        // The guide advances only when the scaled ID is at least the wanted-next
                        // ID and not below the current one.
                        if (myID >= NextWantGuide && CurGuide <= myID) {
                            GuideStatic.SetWantNextGuide(myID);
                            GuideStatic.checkOpenGuide();
                        }
                    } else if (newerParam.GuideID == 0) {
                        GuideStatic.StopOperateGuide();
                    }
                    CAppLogPrint.InfoFormat("Newer Guide ID = {0} isBack = {1}  ---CurGuide{2}", myID, newerParam.IsBackward, myID);
                }                
            }

            if (evt == eEventDefine.EventType_TeachGuideID) {
                if (GuideStatic.IsGuiding()) {
                    return;
                }
                NewerGuideParam newerParam = param as NewerGuideParam;
                if (null != newerParam && !newerParam.IsBackward) {
                    int NextWantGuide = GuideTeachStatic.GetWantNextGuide();
                    int CurGuide = GuideTeachStatic.GetCurGuide();
                    int myID = newerParam.GuideID;
                    switch ((EOperationMode)(PlayerPrefsData.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0))) {
                        case EOperationMode.AutoAcce:
                            myID *= 10;
                            break;
                        case EOperationMode.Wheel:
                            myID *= 100;
                            break;
                    }
                    if (myID > 0) {
                        if (myID >= NextWantGuide && CurGuide <= myID) {
                            GuideTeachStatic.SetNextWantId(myID);
                            GuideTeachStatic.CheckTeachGuide();
                        }
                    } else if (newerParam.GuideID == 0) {
                        GuideStatic.StopOperateGuide();                      
                    }
                    CAppLogPrint.InfoFormat("Teach ID = {0} isBack = {1}  CurGuide:{2}", myID, newerParam.IsBackward, myID);
                }
            }            
        }
    }
}
