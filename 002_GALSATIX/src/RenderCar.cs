/*
 * Builds and drives the rendering and physics side of one character's car. BulidCar fetches the
 * character's GameCarItem, creates the LOD helper and, for the local player only, the wear system.
 * It then adds a Rigidbody, tunes CarPhysics from the character's attributes and car table, and
 * caches the glass, flare and shadow objects. Update runs every frame for the darkening blend,
 * LOD, wear and flare light LOD. The material setters all walk the same three groups: the combined
 * body LOD items, every wheel part's LOD items and the glass part's LOD items. BulidCar must run
 * before Update, the setters or SetVisible, because they all read mcCar or mcarLOD.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using LostPolygon.SwiftShadows;

//---------------------------------------------------------
public class RenderCar
{
    //----------render car part--------

    #region  x-car  
    public GameObject _carPreFab;

    public GameObject _carHandle;

    public CarPhysics _carPhysics;

    public GameCarItem mcCar;

    //----------render car part--------

    public VehicleTireEffects _carWheelTrace;

    #endregion

    //character reference
    private Character _ObjCharacterRef;

    public GameObject _CarGlassGO;

    public Rigidbody _carRigidBody;
    private float fSaveCarRigidBodyMass;

    //声明汽车亮度渐变时间.
    private bool carShadowBlendTimeEnable = false;
    /// <summary>
    /// True while brightening back toward full (set by EndMakeCarDark), false while darkening (set
    /// by BeginMakeCarDark).
    /// </summary>
    private bool carShadowBlendTimegoOutsize = false;
    /// <summary>
    /// Length of the current blend in seconds; carShadowBlendTimeCountDown starts at the same value
    /// and runs down past zero, so their difference over this value is the blend progress from 0 to
    /// 1.
    /// </summary>
    private float carShadowBlendTime = 0f;
    private float carShadowBlendTimeCountDown = 0f;
    public float _EffectTime = 2.0f;

    //lod
    private carLOD mcarLOD;

    //car wear system
    private carWearSystem mcarWearSystem;

    //flare setup
    public FlareSetup _FlareSetup;

    private SwiftShadow mSwiftShadow;

    //-------------------------------------
    public RenderCar(Character CharObj)
    {
        if (CharObj != null)
        {
            _ObjCharacterRef = CharObj;
        }
    }

    public void Update()
    {
        //汽车亮度按时间逐渐变暗
        if (carShadowBlendTimeEnable)
        {
            // Progress is read before the countdown is lowered, so the first frame of a blend uses
            // progress 0. Example for BeginMakeCarDark(2): countdown 2 gives 0, countdown 1 gives
            // 0.5, countdown 0 or below gives 1 after the cap.
            carAmientColorFactor = (carShadowBlendTime - carShadowBlendTimeCountDown) / carShadowBlendTime;
            carShadowBlendTimeCountDown -= Time.smoothDeltaTime;
            if (carAmientColorFactor >= 1.0f)
            {
                carAmientColorFactor = 1.0f;
            }
            // A brightening blend ends itself once progress reaches 1. A darkening blend keeps
            // running and keeps applying the darkest value until EndMakeCarDark turns it round,
            // because the countdown only makes the capped progress stay at 1.
            if (carShadowBlendTimegoOutsize && carAmientColorFactor >= 1.0f)
            {
                carShadowBlendTimeEnable = false;
            }
            // While darkening, the factor runs 1 to 0 (for example, progress 0.5 gives 0.5).
            // SetCarAmientColorFactor then clamps it to at least 0.2, so the car never drops below
            // 20% of its saved ambient colour.
            if (!carShadowBlendTimegoOutsize)
            {
                carAmientColorFactor = 1 - carAmientColorFactor;
            }
            SetCarAmientColorFactor(carAmientColorFactor);
        }
        if (mcarLOD != null && null != SingletonManagers.InGameMainCamera)
        {
            mcarLOD.Update(SingletonManagers.InGameMainCamera.transform);
        }
        if (mcarWearSystem != null)
        {
            mcarWearSystem.UpdateWearSystem();
        }

        if (null != _FlareSetup && null != SingletonManagers.InGameMainCamera)
        {
            _FlareSetup.UpdateLightLOD(SingletonManagers.InGameMainCamera.transform.position);
        }
    }
    /// <summary>
    /// Last ambient brightness applied by the blend, from 0 to 1, before SetCarAmientColorFactor
    /// clamps it.
    /// </summary>
    private float carAmientColorFactor = 1.0f;

    // setup render_car which part of car-params
    public void BulidCar()
    {
        InGamingControl inGame = ControlManager.GetControl<InGamingControl>();
        string sCarTexName = inGame._initMatch.levelInfoData._strCarEnvTexture;

        // Everything below reads mcCar, so the car item must already exist for this character in
        // GameCarManager.
        mcCar = GameCarManager.GetCarItemByCharacter(_ObjCharacterRef);
        mcCar.UpdateSwiftShadow();
        _carHandle = mcCar.CarRoot.gameObject;

        // The LOD helper and wear system are built before the physics setup, so they exist even if
        // the CarPhysics lookup below fails and returns early.
        BuildCarLOD();

        BuildCarWearSystem();

        AddGameCarComponents();
        // setup car-phsics
        _carPhysics = UIUtils.GetCustomComponent<CarPhysics>(_carHandle);
        // On failure this logs and returns, which leaves _carRigidBody, _CarGlassGO, _FlareSetup
        // and mSwiftShadow unset; later calls that use them need a successful build.
        if (_carPhysics == null)
        {
            CAppLogPrint.ErrorFormat("_carPhysics is null {0} ", _ObjCharacterRef.GetCarDescribeInfo());
            return;
        }
        // Remote players' cars are flagged as net-controlled, and input comes from the character's
        // CarControl.
        _carPhysics.IsNetCtrl = _ObjCharacterRef.IsNetPlayer();
        _carRigidBody = _carHandle.GetComponent<Rigidbody>();
        _carPhysics.setCarControl(_ObjCharacterRef._carControl);
        _carPhysics.NitrogenMax = _ObjCharacterRef.GetMaxNitrogen();
        _carPhysics.SetDefaultNitrogen(TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_DefaultNitrogen));
        _carPhysics.m_Nitro = _ObjCharacterRef.GetMaxAttributeValue(ECarAttributeType.EAttribute_N2O);
        _carPhysics.SetDeceleratedMaxSpeed(_ObjCharacterRef.GetMaxAttributeValue(ECarAttributeType.EAttribute_MaxSpeed));
        _carPhysics.m_Acceleration = _ObjCharacterRef.GetMaxAttributeValue(ECarAttributeType.EAttribute_ACC);
        _carPhysics.m_Handling = _ObjCharacterRef.GetMaxAttributeValue(ECarAttributeType.EAttribute_Controllability);

        TableCarData tableCarData = _ObjCharacterRef.GetCarTable();
        if (tableCarData != null)
        {
            // The table needs at least three N2O cost entries; with fewer, nitro consumption is
            // left at whatever CarPhysics already holds.
            if(tableCarData.iN2OCostList.Count >= 3)
            {
                _carPhysics.SetNitroConsumptions(tableCarData.iN2OCostList[0], tableCarData.iN2OCostList[1], tableCarData.iN2OCostList[2]);
            }
            _carPhysics.m_TopRPM = tableCarData._iMaxRPM;
            _carPhysics.m_SoundRPM = tableCarData._iInitializeSoundRPM;
            _carPhysics.m_ShiftDuration = tableCarData._fShiftTime;
            _carPhysics.BackFireEffect = tableCarData._bBackFireEffect;
        }
        // The stored sensitivity is divided by 50, so a stored 50 gives 1.0 and the fallback value
        // 1 gives 0.02.
        int playerIntPrefs = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.Sensitivity, 1);
        _carPhysics.SetSensitivityValue((float)playerIntPrefs / 50f);
        // Only non-NPC cars get the "Player" tag; NPC cars keep their existing tag.
        if (_ObjCharacterRef.Get_ObjectType() == ECharacterBaseType.Character_Type_Npc)
        {
        }
        else
        {
            _carHandle.tag = "Player";
        }
        // Indexing the part dictionary requires the car to have a Glass part.
        _CarGlassGO = mcCar.CarPartItems[eGameCarPartSubType.Glass].ParentTransform.gameObject;

        // The flare setup and shadow are found by child name only once, so a rebuild keeps the
        // cached components.
        if (_FlareSetup == null)
        {
            _FlareSetup = _carHandle.transform.Find("FlareSetup").GetComponent<FlareSetup>();
        }

        if (mSwiftShadow == null)
        {
            mSwiftShadow = _carHandle.transform.Find("Shadow").GetComponent<SwiftShadow>();
        }
    }

    protected void AddGameCarComponents()
    {
        // Adds a Rigidbody only when one is missing, but always overwrites its mass, drag and
        // angular drag with these fixed values on every build.
        Rigidbody body = Utils.AddComponentIfNotExist<Rigidbody>(_carHandle);

        // Setting up the rigibody

        body.mass = 1500f;
        body.drag = 0.06f; 
        body.angularDrag = 0.05f;
    }

    public Dictionary<eGameCarPartSubType, Vector3> GetCarWheelsSize()
    {
        return mcCar != null ? mcCar.CarWheelSizeDic : null;
    }

    public void BuildCar3DUI()
    {
    }

    /// <summary>
    /// Needs a finished BulidCar, because it reads _carPhysics wheel info; on low quality it
    /// returns early and leaves _carWheelTrace null.
    /// </summary>
    public void BuildWheelTrace()
    {
        if (QualityManager.bIsLow)
        {
            return;
        }
        GameObject hangPoint = _carHandle.transform.Find("HangPoint").gameObject;
        _carWheelTrace = UIUtils.GetCustomComponent<VehicleTireEffects>(hangPoint);
        _carWheelTrace.Init(_carPhysics.GetWheelsInfo(), _ObjCharacterRef._carControl);
    }

    public Transform SetCameraFollow()
    {
        // The cached camera is looked up again from a fixed scene path when it is missing or no
        // longer Camera.main. The camera's transform is returned, not the car's.
        if (SingletonManagers.InGameMainCamera == null || SingletonManagers.InGameMainCamera != Camera.main)
        {
            GameObject cameraGO = GameObject.Find("RGK_Racer_Managr/_GameCamera");
            SingletonManagers.InGameMainCamera = cameraGO.GetComponent<Camera>();
        }
        GameObject gameObject = SingletonManagers.InGameMainCamera.gameObject;

        return gameObject.transform;
    }


    /// <summary>
    /// Shows or hides the cached glass object; it does nothing before the car is built or when no
    /// glass object was found.
    /// </summary>
    private void SetRenderCarGlass(bool bEnable)
    {
        if(mcCar == null)
        {
            return;
        }
        if (null == _CarGlassGO)
            return;

        _CarGlassGO.SetActive(bEnable);
    }

    public void SetCarRenderShader(int nLevel)
    {

    }

    //-------------current render paraments-------------
    public void SetCarRenderParam(Vector4 cameraPos)
    {
        // Pushes the camera position into the body, wheel and glass materials. These are the same
        // three groups the other material setters visit, and items without a material are skipped.
        foreach (var item in mcCar.CombinedLODItems)
        {
            if (null != item.TheMaterial)
            {
                item.TheMaterial.SetVector("camPos", cameraPos);
            }
        }

        foreach (var item in mcCar.CarPartItems)
        {
            if (item.Value.IsWheel())
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    if (null != lodItem.TheMaterial)
                    {
                        lodItem.TheMaterial.SetVector("camPos", cameraPos);
                    }
                }
            }
          }

        foreach (var item in mcCar.CarPartItems)
        {
            if (item.Key == eGameCarPartSubType.Glass)
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    if (null != lodItem.TheMaterial)
                    {
                        lodItem.TheMaterial.SetVector("camPos", cameraPos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Assigns one reflection texture to the body, wheel and glass materials.
    /// </summary>
    public void SetEnvTexture(Texture tex)
    {
        foreach (var item in mcCar.CombinedLODItems)
        {
            if (null != item.TheMaterial)
            {
                item.TheMaterial.SetTexture("reflectionMap", tex);
            }
        }


        foreach (var item in mcCar.CarPartItems)
        {
            if (item.Value.IsWheel())
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    if (null != lodItem.TheMaterial)
                    {
                        lodItem.TheMaterial.SetTexture("reflectionMap", tex);
                    }
                }
            }
        }
        foreach (var item in mcCar.CarPartItems)
        {
            if (item.Key == eGameCarPartSubType.Glass)
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    if (null != lodItem.TheMaterial)
                    {
                        lodItem.TheMaterial.SetTexture("reflectionMap", tex);
                    }
                }
            }
        }
    }

    // float Value [0 1]
    public void SetCarDirtyAmount(float fvalue)
    {
        // Values above 2 are ignored entirely. Other values are clamped to [0.2, 1], so 1.5
        // becomes 1 and 0 becomes 0.2. Glass materials are not touched.
        if (fvalue > 2)
        {
            return;
        }
        fvalue = Mathf.Clamp(fvalue, 0.2f, 1f);
        foreach (var item in mcCar.CombinedLODItems)
        {
            if (null != item.TheMaterial)
            {
                item.TheMaterial.SetFloat("dirtAmount", fvalue);
            }
        }


        foreach (var item in mcCar.CarPartItems)
        {
            if (item.Value.IsWheel())
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    if (null != lodItem.TheMaterial)
                    {
                        lodItem.TheMaterial.SetFloat("dirtAmount", fvalue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The default AreaColor values are captured from the materials on the first
    /// SetCarAmientColorFactor call. Every later call scales these saved vectors instead of the
    /// current material value, so dimming never compounds.
    /// </summary>
    bool bSaveOnceAreaColor = false;
    Vector4 carBodyDefaultGiAreaColor;
    Vector4 carGlassDefaultGiAreaColor;
    Vector4 carTireDefaultGiAreaColor;
    //1.[0 -- 1]
    private void SetCarAmientColorFactor(float fvalue)
    {
        // Only the first combined body LOD item is read and written, because the loop breaks after
        // one pass.
        fvalue = Mathf.Clamp(fvalue, 0.2f, 1f);
        foreach (var item in mcCar.CombinedLODItems)
        {
            if (null != item.TheMaterial)
            {
                if (!bSaveOnceAreaColor)
                {
                    carBodyDefaultGiAreaColor = item.TheMaterial.GetVector("AreaColor");
                }
                item.TheMaterial.SetVector("AreaColor", carBodyDefaultGiAreaColor * fvalue);
            }
            break;
        }


        foreach (var item in mcCar.CarPartItems)
        {
            if (item.Value.IsWheel())
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    if (null != lodItem.TheMaterial)
                    {
                        if (!bSaveOnceAreaColor)
                        {
                            carTireDefaultGiAreaColor = lodItem.TheMaterial.GetVector("AreaColor");
                        }
                        lodItem.TheMaterial.SetVector("AreaColor", carTireDefaultGiAreaColor * fvalue);
                    }
                }
            }
        }

        foreach (var item in mcCar.CarPartItems)
        {
            if (item.Key == eGameCarPartSubType.Glass )
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    if (null != lodItem.TheMaterial)
                    {
                        if (!bSaveOnceAreaColor)
                        {
                            carGlassDefaultGiAreaColor = lodItem.TheMaterial.GetVector("AreaColor");
                        }
                        lodItem.TheMaterial.SetVector("AreaColor", carGlassDefaultGiAreaColor * fvalue);
                    }
                }
            }
        }
        // The flag is set only after all three groups have captured their defaults in this same
        // call.
        if (!bSaveOnceAreaColor)
        {
            bSaveOnceAreaColor = true;
        }
    }

    ////////////////////////////////////////////////
    public void MakeCarWrecked(bool bWrecked)
    {
        // A wrecked car has its physics script disabled, its glass hidden and gravity enabled.
        // Restoring reverses all three and calls Reset on the physics.
        if (bWrecked)
        {
            _carPhysics.enabled = false;
            SetRenderCarGlass(false);
            _carRigidBody.useGravity = true;
        }
        else
        {
            _carPhysics.enabled = true;
            SetRenderCarGlass(true);
            _carRigidBody.useGravity = false;
            _carPhysics.Reset();
        }
    }

    /// <summary>
    /// mcarLOD exists only after BulidCar, so this method and IsVisible need the car to be built
    /// first.
    /// </summary>
    public void SetVisible(bool bVisible)
    {
        mcarLOD.SetVisible(bVisible);
    }

    public void StopRainning()
    {
    }

    public void ResumeRainning()
    {

    }

    /// <summary>
    /// Starts a darkening blend over fValue seconds; zero or negative lengths become 0.1 to avoid
    /// dividing by zero in Update. It also tells the character's flare setup that the car is in
    /// shadow.
    /// </summary>
    public void BeginMakeCarDark(float fValue)
    {
        if(fValue <= 0.0f)
        {
            fValue = 0.1f;
        }
        carShadowBlendTime = fValue;
        carShadowBlendTimeCountDown = fValue;
        carShadowBlendTimeEnable = true;
        carShadowBlendTimegoOutsize = false;
        if (_ObjCharacterRef != null && _ObjCharacterRef.GetFlareSetup() != null)
        {
            _ObjCharacterRef.GetFlareSetup().SetCarInShadow(true);
        }
    }

    /// <summary>
    /// Only reverses the direction of the blend and restarts its timer. It does not set the enable
    /// flag, so brightening runs only if BeginMakeCarDark has already enabled the blend.
    /// </summary>
    public void EndMakeCarDark(float fValue)
    {
        if (fValue <= 0.0f)
        {
            fValue = 0.1f;
        }
        carShadowBlendTime = fValue;
        carShadowBlendTimeCountDown = fValue;
        carShadowBlendTimegoOutsize = true;
        if (_ObjCharacterRef != null && _ObjCharacterRef.GetFlareSetup() != null)
        {
            _ObjCharacterRef.GetFlareSetup().SetCarInShadow(false);
        }
    }

    public bool IsVisible()
    {
        return mcarLOD.mbVisible;
    }

    //-------------------------
    private void BuildCarWearSystem()
    {
        // Built once, and only for the local player's car.
        if (mcarWearSystem != null || _ObjCharacterRef.IsMyself() == false)
            return;
        mcarWearSystem = new carWearSystem();
        mcarWearSystem.Build(_ObjCharacterRef);
    }

    public void ShowShadow(bool bShow)
    {
        if (mSwiftShadow == null)
            return;
        mSwiftShadow.enabled = bShow;
    }

    private void BuildCarLOD()
    {
        if(mcarLOD != null)
            return;
        mcarLOD = new carLOD();
        // For the local player's car, bManagerBycarLOD is set to false.
        if(_ObjCharacterRef.IsMyself())
        {
            mcarLOD.bManagerBycarLOD = false;
        }
        // Body LOD items are registered under MainBody with indexes 0, 1, 2 and so on. The index
        // restarts at 0 for each wheel part and for the glass part.
        int index = 0;
        foreach (var lodItem in mcCar.CombinedLODItems)
        {
            mcarLOD.AddCarPartIntoLOD(eGameCarPartSubType.MainBody, lodItem.TheMeshRender.transform, lodItem.TheMeshRender, index++);
        }

        foreach (var item in mcCar.CarPartItems)
        {
            index = 0;
            if (item.Value.IsWheel())
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    mcarLOD.AddCarPartIntoLOD(item.Key, lodItem.TheMeshRender.transform, lodItem.TheMeshRender, index++);
                }
            }
        }
        foreach (var item in mcCar.CarPartItems)
        {
            index = 0;
            if (item.Key == eGameCarPartSubType.Glass)
            {
                foreach (var lodItem in item.Value.LODItems)
                {
                    mcarLOD.AddCarPartIntoLOD(item.Key, lodItem.TheMeshRender.transform, lodItem.TheMeshRender, index++);
                }
            }
        }
    }
}
