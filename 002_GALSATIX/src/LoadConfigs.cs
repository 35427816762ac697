using System;
using System.Collections.Generic;
using Resource;
using UnityEngine;

/// <summary>
/// 配置表加载和管理
/// </summary>
public class LoadConfigs
{
    public static bool Init()
    {
        Language.InitLocal(true);
        WordFilter.InitLocal();
        return true;
    }

    public static System.Collections.IEnumerator LoadConfigFromABLocal()
    {
        CAppLogPrint.InfoFormat(" 启动加载本地数据表   ------ local !!!!!");
        yield return CoroutineManager.StartCoroutine(TableInit.LoadMinConfig());
    }

    public static System.Collections.IEnumerator LoadLocalConfig(string directoryName)
    {
        // 读数包
        if (directoryName.Equals("gametable.bytes"))
        {
            TableInit.ReadAssetBundleInit();

            CAppLogPrint.InfoFormat("LoadLocalConfig IsOpenActivateCode11111-----{0}", TableInit.ConstantData.GetIntConstantById(EConstant_ID.IsOpenActivateCode));
            yield return new WaitForSeconds(0.02f);
        }

            // 语言包
        else if (directoryName.Equals("languages.bytes"))
        {
            Language.InitLocal(true);
            yield return new WaitForSeconds(0.02f);
        }

            // 敏感词
        else if (directoryName.Equals("words.assetbundle"))
        {
            WordFilter.InitLocal();
            yield return new WaitForSeconds(0.02f);
        }

    }

    public static System.Collections.IEnumerator DownloadConfigBundle(string directoryName, bool bisLocal = false)
    {
        if (!ConfigData.configUpdate || bisLocal)
        {
            yield return CoroutineManager.StartCoroutine(LoadLocalConfig(directoryName));
        }
        else
        {
            string filePathName = "File:///" + FileUtils.LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/Config/" + directoryName;
            CAppLogPrint.InfoFormat("filePathName-----{0}", filePathName);

            DownloadItem paramFileDown = DownloadManager.GetDownload(filePathName, filePathName);

            if (directoryName.Equals("gametable.bytes"))
            {
                paramFileDown.LoadCompletedEvent += OnGameTableFileDown;
            }
            else if (directoryName.Equals("languages.bytes"))
            {
                paramFileDown.LoadCompletedEvent += OnLanguagesFileDown;
            }
            else if (directoryName.Equals("words.assetbundle"))
            {
                paramFileDown.LoadCompletedEvent += OnWordsFileDown;
            }


            while (!paramFileDown.IsDone)
            {
                yield return null;
            }
        }


        yield return true;
    }

    private static void OnGameTableFileDown(DownloadItem item)
    {
        CAppLogPrint.InfoFormat("{0} -------------------------START", "gametable.bytes");
        UnityEngine.Object[] assets = item.www.assetBundle.LoadAllAssets();
        CAppLogPrint.InfoFormat("{0} -------------------------END", "gametable.bytes");

        TableInit.CloseFile();
        //数据初期化
        TableInit.InitCreate(assets);

        CAppLogPrint.InfoFormat("IsOpenActivateCode2222-----{0}", TableInit.ConstantData.GetIntConstantById(EConstant_ID.IsOpenActivateCode));
    }

    private static void OnLanguagesFileDown(DownloadItem item)
    {
        CAppLogPrint.InfoFormat("{0} -------------------------START", "languages.bytes");
        UnityEngine.Object[] assets = item.www.assetBundle.LoadAllAssets();
        CAppLogPrint.InfoFormat("{0} -------------------------END", "languages.bytes");

        Language.InitCreateByBytes(assets, false);
    }

    private static void OnWordsFileDown(DownloadItem item)
    {
        CAppLogPrint.InfoFormat("{0} -------------------------START", "languages.bytes");
        UnityEngine.Object[] assets = item.www.assetBundle.LoadAllAssets();
        CAppLogPrint.InfoFormat("{0} -------------------------END", "languages.bytes");

        WordFilter.InitCreateAB(assets);
    }

    private static void OnUiConfigFileDown(DownloadItem item)
    {
        CAppLogPrint.InfoFormat("ui -------------------------START");
        CAppLogPrint.InfoFormat("ui -------------------------END");
    }

    private static void OnUpdateinfoFileDown(DownloadItem item)
    {
        CAppLogPrint.InfoFormat("updateinfo -------------------------START");
        CAppLogPrint.InfoFormat("updateinfo -------------------------END");
    }
}
