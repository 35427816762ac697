/*
 * Caches picture textures under their resolved MD5-path key. The cache is filled either by loading
 * through ResourceManager or, when picture updates are on without bundle mode, by reading the
 * picture's asset bundle from the local data directory. LoadPicture fills the cache and GetPicture
 * only reads it, so GetPicture returns null for a picture until a LoadPicture for it has finished.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using AssetBundles;

namespace Resource
{
    public class LoadABPictures : Singleton<LoadABPictures>
    {
        /// <summary>
        /// Keys are ResourceManager MD5-path keys, and values are Texture2D objects stored as
        /// UnityEngine.Object.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> pictureABCache = new Dictionary<string, UnityEngine.Object>();

        KeyValuePair<string, string> _picName = new KeyValuePair<string, string>();

        public LoadABPictures()
        {

        }

        public Texture2D GetPicture(string picture, LoadedAssetType laType)
        {
            // In update or bundle mode the name gets the png suffix unless it already ends with
            // it, so lookups match the keys LoadPicture stored.
            if (ConfigData.pictureUpdate || ConfigData.eResSource == EResSource.Res_Ab)
            {
                if (picture.EndsWith(Macros.Png_Suffix) == false)
                    picture = picture + Macros.Png_Suffix;
            }

            KeyValuePair<string, string> picDicName = ResourceManager.GetLocalResMD5Path(picture, laType);

            UnityEngine.Object picObj = null;
            if (pictureABCache.TryGetValue(picDicName.Key, out picObj))
            {
                return picObj as Texture2D;
            }
            return null;
        }

        //obj必须是UnityEngine.Object派生类型 否则无法从缓存中读取
        public IEnumerator LoadPicture(string picture, LoadedAssetType laType)
        {
            if (ConfigData.pictureUpdate || ConfigData.eResSource == EResSource.Res_Ab)
            {
                if (picture.EndsWith(Macros.Png_Suffix) == false)
                    picture = picture + Macros.Png_Suffix;
            }

            // The resolved key is kept in a field, so each call overwrites the value left by the
            // previous one.
            _picName = ResourceManager.GetLocalResMD5Path(picture, laType);
            UnityEngine.Object picObj = null;
            if (pictureABCache.TryGetValue(_picName.Key, out picObj))
            {
                // A cached texture is yielded as the coroutine's value; a miss yields only the
                // download wait, or nothing at all.
                yield return picObj as Texture2D;
            }
            else
            {
                // Downloading is used only with picture updates on and non-bundle resources.
                // Otherwise the texture loads synchronously and is cached only when it is found.
                if (ConfigData.pictureUpdate && ConfigData.eResSource == EResSource.Res_NoAB)
                {
                    yield return DownloadPicBundle(_picName);
                }
                else
                {
                    Texture2D tex = null;
                    tex = ResourceManager.LoadResource<Texture2D>(picture, laType);
                    if (tex != null)
                        pictureABCache.Add(_picName.Key, tex);

                }
            }
        }

        public void CleanCacheDic()
        {
            pictureABCache.Clear();

            CAppLogPrint.InfoFormat("loadabpictures 清楚缓存列表,缓存列表长度:{0}", pictureABCache.Count);
        }

        public IEnumerator DownloadPicBundle(KeyValuePair<string, string> picDicName)
        {

            // The bundle is read as a file URL from the local data directory: the platform folder,
            // then the pictures folder, then the MD5 file name.
            string filePathName = "File:///" + FileUtils.LocalDataDir
                + ABHelp.GetPlatformFolderForAssetBundles(Application.platform)
                + FileUtils.DirectorySeparatorString + FileUtils._PicturesDir + FileUtils.DirectorySeparatorString + picDicName.Value;

            CAppLogPrint.InfoFormat("filePathName-----{0}------ namePath{1}", filePathName, picDicName.Key);


            DownloadItem paramFileDown = DownloadManager.GetDownload(filePathName ,picDicName.Key);

            // Polls each frame until the download item reports done.
            yield return new WaitUntil(()=> { return paramFileDown.IsDone == true; });

            OnPicFileDown(paramFileDown);


        }

        void OnPicFileDown(DownloadItem item)
        {
            // A missing item or bundle ends here with a log, and nothing is cached.
            if (item == null || item.ab == null)
            {
                CAppLogPrint.InfoFormat("下载AB资源失败或重复，realfilename:{0}", item == null ? string.Empty : item.realfilename);
                return;
            }

            Texture2D tPic = null;
            tPic = item.ab.LoadAsset<Texture2D>(item.realfilename);
            // Unloading with false frees the bundle but keeps the texture just loaded from it.
            item.ab.Unload(false);

            // Dictionary.Add throws if this name is already cached.
            if (tPic != null)
                pictureABCache.Add(item.realfilename, tPic);

            CAppLogPrint.InfoFormat("OnPicFileDown----- {0}", item.realfilename);
            // The finished download item is dropped from DownloadManager's cache by its URL.
            DownloadManager.RemoveDownloadItemFromCache(item.url);
        }
    }
}
