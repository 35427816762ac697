/*
 * Reads every config table into a static, name-keyed map and then runs the loaders over it. Tables
 * enter by one of three routes: the packaged Resources bytes, a name-to-bytes map, or text assets.
 * Each becomes a DBCFile stored under its file name without extension. LoadAllStep then calls
 * LoadData on each loader in AllLoaders order, either all at once through LoadAll or one loader
 * per step with progress reported. After the loaders, each table named with the AI name prefix and
 * a SystemLanguage name gets a loader of its own. Only CloseFile empties the map; InitCreate and
 * InitTableWithCallback add to whatever is already in it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 配置表: the static registry of the config tables. Each table is a tab-separated text file that
/// DBCFile reads, named after the table (T_Vip...); each loader reads its table through GetDB and
/// keeps the rows. The tables come from the game's package (Resources "Config/gametable", packed
/// as FileUtils.ParseBytes reads it) or, after an update, as the files or assets that LoadConfigs
/// and CheckUpdateRes hand over.
/// </summary>
public static class TableInit
{
    /// <summary>
    /// Resources path of the tables packed with the game.
    /// </summary>
    private const string LocalTablePath = "Config/gametable";

    /// <summary>
    /// The rest of the table name must parse as a SystemLanguage. For example, T_AiName_French
    /// loads for French.
    /// </summary>
    private const string AiNameTablePrefix = "T_AiName_";

    /// <summary>
    /// Tables stay here across loads until CloseFile clears them. A later table with the same name
    /// replaces the earlier one.
    /// </summary>
    private static Dictionary<string, DBCFile> _dicDBFile = new Dictionary<string, DBCFile>();

    /// <summary>
    /// Each loader is created once, on the class's first use, and kept for the life of the process,
    /// so every reload calls LoadData on the same instances.
    /// </summary>
    public static ConstantData_TableLoader ConstantData { get; } = new ConstantData_TableLoader();
    public static Item_TableLoader ItemsInfo { get; } = new Item_TableLoader();
    public static Scene_TableLoader SceneData { get; } = new Scene_TableLoader();
    public static DropList_TableLoader DropList { get; } = new DropList_TableLoader();
    public static PvpPlay_TableLoader pvpPlay { get; } = new PvpPlay_TableLoader();
    public static EquipmentData_TableLoader EquipmentInfo { get; } = new EquipmentData_TableLoader();
    public static FacadePart_TableLoader FacadePart { get; } = new FacadePart_TableLoader();
    public static CarData_TableLoader CarDataInfo { get; } = new CarData_TableLoader();
    public static AIBrainLevel_TableLoader AIBrainLevel { get; } = new AIBrainLevel_TableLoader();
    public static AILevels_TableLoader AILevels { get; } = new AILevels_TableLoader();
    public static AiName_TableLoader AiName { get; } = new AiName_TableLoader();
    public static Applique_TableLoader Applique { get; } = new Applique_TableLoader();
    public static AtlasPath_TableLoader AtlasPath { get; } = new AtlasPath_TableLoader();
    public static Avatar_TableLoader Avatar { get; } = new Avatar_TableLoader();
    public static CarFirm_TableLoader CarFirmInfo { get; } = new CarFirm_TableLoader();
    public static CarUV_TableLoader CarUV { get; } = new CarUV_TableLoader();
    public static Cinematic_TableLoader Cinematic { get; } = new Cinematic_TableLoader();
    public static Colour_TableLoader Colour { get; } = new Colour_TableLoader();
    public static ColourConfigData_TableLoader ColourConfig { get; } = new ColourConfigData_TableLoader();
    public static ConsumeItemData_TableLoader ConsumeItemData { get; } = new ConsumeItemData_TableLoader();
    public static ContaineRcountDown_TableLoader ContaineRcountDown { get; } = new ContaineRcountDown_TableLoader();
    public static Debris_TableLoader Debris { get; } = new Debris_TableLoader();
    public static Dialog_TableLoader Dialog { get; } = new Dialog_TableLoader();
    public static DropGroup_TableLoader DropGroup { get; } = new DropGroup_TableLoader();
    public static Exp_TableLoader Exp { get; } = new Exp_TableLoader();
    public static FacadeEquipments_TableLoader FacadeEquipments { get; } = new FacadeEquipments_TableLoader();
    public static FacadeEquipmentsAttribute_TableLoader FacadeEquipmentsAttribute { get; } = new FacadeEquipmentsAttribute_TableLoader();
    public static FacadeEquipmentsDebug_TableLoader FacadeEquipmentsDebug { get; } = new FacadeEquipmentsDebug_TableLoader();
    public static FuncOpen_TableLoader FuncOpen { get; } = new FuncOpen_TableLoader();
    public static GameChannel_TableLoader GameChannel { get; } = new GameChannel_TableLoader();
    public static ItemGift_TableLoader Gift { get; } = new ItemGift_TableLoader();
    public static CGoods_TableLoader GoodsInfo { get; } = new CGoods_TableLoader();
    public static Guide_TableLoader Guide { get; } = new Guide_TableLoader();
    public static ItemAdvanced_TableLoader ItemAdvancedInfo { get; } = new ItemAdvanced_TableLoader();
    public static ItemStrengthen_TableLoader ItemStrengthenInfo { get; } = new ItemStrengthen_TableLoader();
    public static Level_TableLoader LevelData { get; } = new Level_TableLoader();
    public static LevelReward_TableLoader LevelRewardData { get; } = new LevelReward_TableLoader();
    public static Mail_TableLoader Mail { get; } = new Mail_TableLoader();
    public static MapGroup_TableLoader MapGroup { get; } = new MapGroup_TableLoader();
    public static Recharge_TableLoader Recharge { get; } = new Recharge_TableLoader();
    public static Refresh_TableLoader Refresh { get; } = new Refresh_TableLoader();
    public static ResConfig_TableLoader ResConfig { get; } = new ResConfig_TableLoader();
    public static Ruleexplain_TableLoader Rule { get; } = new Ruleexplain_TableLoader();
    public static SceneProp_TableLoader SceneProp { get; } = new SceneProp_TableLoader();
    public static ShaderProperties_TableLoader ShaderProperties { get; } = new ShaderProperties_TableLoader();
    public static SignIn_TableLoader SignIn { get; } = new SignIn_TableLoader();
    public static SkillBaseData_TableLoader SkillBaseData { get; } = new SkillBaseData_TableLoader();
    public static SkillEffect_TableLoader SkillEffect { get; } = new SkillEffect_TableLoader();
    public static SkillTrigger_TableLoader SkillTrigger { get; } = new SkillTrigger_TableLoader();
    public static StaticCarComponent_TableLoader StaticCarComponent { get; } = new StaticCarComponent_TableLoader();
    public static Task_TableLoader TaskData { get; } = new Task_TableLoader();
    public static Tip_TableLoader Tips { get; } = new Tip_TableLoader();
    public static TorPhy_TableLoader Torphy { get; } = new TorPhy_TableLoader();
    public static UtilityCar_TableLoader UtilityCar { get; } = new UtilityCar_TableLoader();
    public static VIP_TableLoader VIP { get; } = new VIP_TableLoader();
    public static XiLian_TableLoader XiLian { get; } = new XiLian_TableLoader();
    public static Achievement_TableLoader achievementInfo { get; } = new Achievement_TableLoader();
    public static ActivityGift_TableLoader activeGift { get; } = new ActivityGift_TableLoader();
    public static ActivityButton_TableLoader activityBtn { get; } = new ActivityButton_TableLoader();
    public static ActivityTimeLimitOpen_TableLoader activityLimitOpen { get; } = new ActivityTimeLimitOpen_TableLoader();
    public static ActivityTimeLimit_TableLoader activityTimeLimit { get; } = new ActivityTimeLimit_TableLoader();
    public static Advertisement_TableLoader advertisement { get; } = new Advertisement_TableLoader();
    public static CarControlSound_TableLoader carControlSound { get; } = new CarControlSound_TableLoader();
    public static CarParams_TableLoader carParams { get; } = new CarParams_TableLoader();
    public static Container_TableLoader container { get; } = new Container_TableLoader();
    public static ContainerPosition_TableLoader containerPosition { get; } = new ContainerPosition_TableLoader();
    public static ContainerShop_TableLoader containerShop { get; } = new ContainerShop_TableLoader();
    public static DynamicSpecialEffect_TableLoader dynamicSpecialEffect { get; } = new DynamicSpecialEffect_TableLoader();
    public static GiftShow_TableLoader giftShow { get; } = new GiftShow_TableLoader();
    public static GoodsShop_TableLoader goodsShop { get; } = new GoodsShop_TableLoader();
    public static HandHint_TableLoader handHint { get; } = new HandHint_TableLoader();
    public static LevelTask_TableLoader levelTask { get; } = new LevelTask_TableLoader();
    public static MobileType_TableLoader mobileType { get; } = new MobileType_TableLoader();
    public static PveConsume_TableLoader pveConsume { get; } = new PveConsume_TableLoader();
    public static PvpEntrance_TableLoader pvpEntrance { get; } = new PvpEntrance_TableLoader();
    public static PvpRoomList_TableLoader pvpRoomList { get; } = new PvpRoomList_TableLoader();
    public static PvpSceneParam_TableLoader pvpScene { get; } = new PvpSceneParam_TableLoader();
    public static PvpSummary_TableLoader pvpSummary { get; } = new PvpSummary_TableLoader();
    public static PvpType_TableLoader pvpType { get; } = new PvpType_TableLoader();
    public static RankedGrading_TableLoader rankedGrade { get; } = new RankedGrading_TableLoader();
    public static RankedSeason_TableLoader rankedSeason { get; } = new RankedSeason_TableLoader();
    public static StaminaMatch_TableLoader stainaMatch { get; } = new StaminaMatch_TableLoader();
    public static Statistics_TableLoader statisticsInfo { get; } = new Statistics_TableLoader();
    public static TorphyReward_TableLoader torphyReward { get; } = new TorphyReward_TableLoader();
    public static Track_TableLoader track { get; } = new Track_TableLoader();


    /// <summary>
    /// Every loader, in load order: a loader that reads another table while it loads comes after it.
    /// </summary>
    private static CTextBaseProcessor[] AllLoaders
    {
        // A new array is built on every read. A loader property added above must also be listed
        // here, or LoadAllStep never loads it.
        get
        {
            return new CTextBaseProcessor[]
            {
                ConstantData,
                ItemsInfo,
                SceneData,
                DropList,
                pvpPlay,
                EquipmentInfo,
                FacadePart,
                CarDataInfo,
                AIBrainLevel,
                AILevels,
                AiName,
                Applique,
                AtlasPath,
                Avatar,
                CarFirmInfo,
                CarUV,
                Cinematic,
                Colour,
                ColourConfig,
                ConsumeItemData,
                ContaineRcountDown,
                Debris,
                Dialog,
                DropGroup,
                Exp,
                FacadeEquipments,
                FacadeEquipmentsAttribute,
                FacadeEquipmentsDebug,
                FuncOpen,
                GameChannel,
                Gift,
                GoodsInfo,
                Guide,
                ItemAdvancedInfo,
                ItemStrengthenInfo,
                LevelData,
                LevelRewardData,
                Mail,
                MapGroup,
                Recharge,
                Refresh,
                ResConfig,
                Rule,
                SceneProp,
                ShaderProperties,
                SignIn,
                SkillBaseData,
                SkillEffect,
                SkillTrigger,
                StaticCarComponent,
                TaskData,
                Tips,
                Torphy,
                UtilityCar,
                VIP,
                XiLian,
                achievementInfo,
                activeGift,
                activityBtn,
                activityLimitOpen,
                activityTimeLimit,
                advertisement,
                carControlSound,
                carParams,
                container,
                containerPosition,
                containerShop,
                dynamicSpecialEffect,
                giftShow,
                goodsShop,
                handHint,
                levelTask,
                mobileType,
                pveConsume,
                pvpEntrance,
                pvpRoomList,
                pvpScene,
                pvpSummary,
                pvpType,
                rankedGrade,
                rankedSeason,
                stainaMatch,
                statisticsInfo,
                torphyReward,
                track
            };
        }
    }

    /// <summary>
    /// The table of that name, or null when no table of that name was handed over.
    /// </summary>
    public static DBCFile GetDB(string name)
    {
        DBCFile db = null;
        // When the name is missing, TryGetValue leaves db null, so a loader asking for an absent
        // table gets null rather than an exception.
        _dicDBFile.TryGetValue(name, out db);
        return db;
    }

    /// <summary>
    /// Forgets the tables read so far, before a new set is handed over.
    /// </summary>
    public static void CloseFile()
    {
        // Only the name map is cleared; the loaders themselves are not reset here.
        _dicDBFile.Clear();
    }

    /// <summary>
    /// The tables ship as plain text, so their bytes are read as they are.
    /// </summary>
    public static void DecodingDataTable(ref byte[] bytes)
    {
    }

    /// <summary>
    /// Loads every table from the game's package, over a few frames.
    /// </summary>
    public static IEnumerator LoadMinConfig()
    {
        // Clears first, so tables from an earlier load do not linger. InitCreate and the public
        // InitTableWithCallback overloads add to the map as it is.
        CloseFile();
        // When run as a Unity coroutine, the yielded enumerator runs to its end before this one
        // continues, so LoadMinConfig finishes only after the last loader.
        yield return InitTableWithCallback(ReadLocalTables(), null);
    }

    /// <summary>
    /// Loads every table from the game's package at once.
    /// </summary>
    public static void ReadAssetBundleInit()
    {
        CloseFile();
        // All loaders run inside this call, with no frames passing between them.
        AddFiles(ReadLocalTables());
        LoadAll();
    }

    /// <summary>
    /// Loads every table from the text assets of a table bundle, each named after its table.
    /// </summary>
    public static void InitCreate(UnityEngine.Object[] assets)
    {
        AddAssets(assets);
        LoadAll();
    }

    public static IEnumerator InitTableWithCallback(UnityEngine.Object[] assets, Action<int, int> callback)
    {
        AddAssets(assets);
        // This method is not an iterator itself, so AddAssets runs at once when it is called. The
        // loaders run only as the returned enumerator is advanced.
        return LoadAllStep(callback);
    }

    public static IEnumerator InitTableWithCallback(Dictionary<string, byte[]> files, Action<int, int> callback)
    {
        AddFiles(files);
        return LoadAllStep(callback);
    }

    private static Dictionary<string, byte[]> ReadLocalTables()
    {
        TextAsset asset = Resources.Load<TextAsset>(LocalTablePath);
        // With no packaged asset the map stays empty, so every GetDB call during loading returns
        // null.
        if (asset == null)
        {
            CAppLogPrint.ErrorFormat("TableInit: {0} not found", LocalTablePath);
            return new Dictionary<string, byte[]>();
        }
        return FileUtils.ParseBytes(asset.bytes);
    }

    private static void AddAssets(UnityEngine.Object[] assets)
    {
        for (int i = 0; i < assets.Length; i++)
        {
            // Anything that is not a TextAsset is skipped, so a bundle may carry other assets.
            TextAsset asset = assets[i] as TextAsset;
            if (asset != null)
            {
                AddFile(asset.name, asset.bytes);
            }
        }
    }

    private static void AddFiles(Dictionary<string, byte[]> files)
    {
        foreach (KeyValuePair<string, byte[]> file in files)
        {
            AddFile(file.Key, file.Value);
        }
    }

    private static void AddFile(string name, byte[] bytes)
    {
        // The bytes are passed by ref so they could be replaced. The body is empty, so they reach
        // DBCFile unchanged.
        DecodingDataTable(ref bytes);
        // The DBCFile is numbered by the map's size before insertion. For example, the third table
        // added gets 2.
        DBCFile db = new DBCFile(_dicDBFile.Count);
        db.OpenFromBuffer(bytes);
        // Directory and extension are dropped, so "Config/T_Vip.txt" is stored as "T_Vip". The
        // indexer overwrites a repeated name instead of throwing.
        _dicDBFile[Path.GetFileNameWithoutExtension(name)] = db;
    }

    private static void LoadAll()
    {
        IEnumerator step = LoadAllStep(null);
        // Drains the enumerator in one go; each yield return null just hands control back to this
        // loop.
        while (step.MoveNext())
        {
        }
    }

    /// <summary>
    /// Loads one loader a step, then the AI names of the other languages; callback gets the count
    /// of loaders and how many are done.
    /// </summary>
    private static IEnumerator LoadAllStep(Action<int, int> callback)
    {
        CTextBaseProcessor[] loaders = AllLoaders;
        for (int i = 0; i < loaders.Length; i++)
        {
            loaders[i].LoadData();
            if (callback != null)
            {
                // i + 1 is the number done so far. With the 85 loaders, the first call reports
                // (85, 1) and the last (85, 85).
                callback(loaders.Length, i + 1);
            }
            // The callback runs before the yield. LoadAiNameLanguages runs on the final advance,
            // after the last loader's yield.
            yield return null;
        }
        LoadAiNameLanguages();
    }

    /// <summary>
    /// Each table T_AiName_(language) loads into a loader of its own, which AiName uses for that
    /// language.
    /// </summary>
    private static void LoadAiNameLanguages()
    {
        foreach (string name in _dicDBFile.Keys)
        {
            // For example, "T_AiName_German" passes and "T_Vip" is skipped.
            if (!name.StartsWith(AiNameTablePrefix))
            {
                continue;
            }
            SystemLanguage lan;
            try
            {
                // Enum.Parse here is case-sensitive and also accepts a number, so a suffix of "6"
                // parses to whichever language has that value. An unknown name throws
                // ArgumentException, and that table is skipped.
                lan = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), name.Substring(AiNameTablePrefix.Length));
            }
            catch (ArgumentException)
            {
                continue;
            }
            // A fresh loader for each language, separate from the AiName property's instance; this
            // class keeps no reference to it after LoadData.
            AiName_TableLoader loader = new AiName_TableLoader();
            loader.SetParam(lan);
            loader.LoadData();
        }
    }
}
