/*
 * Bakes a car's texture pieces into two square atlases, one drawn with IsBaseTex true and one with
 * it false. Each piece is drawn with a shared material, and an orthographic camera renders them
 * into a render texture whose pixels are copied into a Texture2D. GameCarAtlasMerge.Init builds
 * both GameCarAtlasItem objects from one item list. OnRenderObject then renders the main atlas on
 * one call and the normal atlas on a later one. WaitRenderToTexture hands both finished textures
 * to a callback once both flags are set, and OnDestroy releases the render textures.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Security;
using System.Security.Cryptography;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Security.Policy;

namespace Resource
{
    public class GameCarAtlasItem
    {
        public int EdgeLength;
        public List<GameTexturePackerSubItem> TexPackerList;
        public RenderTexture RenderTex = null;
        public Texture2D AtlasTex = null;
        public Camera RenderCam = null;
        public Material RenderMat = null;
        public bool RenderFinish = false;
        public bool IsBaseTex;
        public GameCarAtlasItem(bool isBaseTex, int eLen, Camera cam, Material rMat, List<GameTexturePackerSubItem> texPackerList, bool bisSelf)
        {
            IsBaseTex = isBaseTex;
            EdgeLength = eLen;
            RenderCam = cam;
            RenderMat = rMat;
            // The list is copied, so the sort below leaves the caller's order unchanged; it sorts
            // by _iRenderQueue, highest first, so higher queues are drawn first.
            TexPackerList = new List<GameTexturePackerSubItem>(texPackerList);
            TexPackerList.Sort(new Comparison<GameTexturePackerSubItem>((a, b) =>
            {
                return b.TabCarUVData._iRenderQueue.CompareTo(a.TabCarUVData._iRenderQueue);
            }));
            var format = RenderTextureFormat.ARGB32;
            RenderTex = new RenderTexture(EdgeLength, EdgeLength, 0, format, RenderTextureReadWrite.Linear);
            RenderTex.filterMode = FilterMode.Point;
            // Mipmaps are off when bisSelf is true and on otherwise; AtlasTex takes the same
            // setting so its layout matches what ReadPixels copies.
            RenderTex.useMipMap = bisSelf ? false : true;
            AtlasTex = new Texture2D(EdgeLength, EdgeLength, TextureFormat.RGB24, RenderTex.useMipMap);
        }

        public void Render()
        {
            SetCameraProperty();
            // The camera is disabled so it renders only through the explicit Render call below;
            // active is set so ReadPixels reads this render texture.
            RenderCam.enabled = false;
            RenderCam.targetTexture = RenderTex;
            RenderTexture.active = RenderCam.targetTexture;
            DrawTexture();
            RenderCam.Render();
            // Copies the whole square from the active render texture; Apply then uploads the
            // copied pixels.
            AtlasTex.ReadPixels(new Rect(0, 0, EdgeLength, EdgeLength), 0, 0);
            AtlasTex.Apply();
            RenderTexture.active = null;
            RenderCam.targetTexture = null;
            RenderFinish = true;
        }
        public void DrawTexture()
        {
            foreach (var item in TexPackerList)
            {
                item.DrawTexture(new Vector2(EdgeLength, EdgeLength), RenderMat, IsBaseTex);
            }
        }
        private void SetCameraProperty()
        {
            // Half the edge as orthographic size plus a centred position frames exactly
            // 0..EdgeLength: for 1024, size 512 at (512, 512, 3).
            RenderCam.orthographicSize = EdgeLength >> 1;
            RenderCam.transform.localPosition = new Vector3(EdgeLength >> 1, EdgeLength >> 1, 3);
            RenderCam.transform.localRotation = Quaternion.Euler(0, 180, 180);
        }
        public void ClearCache()
        {
            if (TexPackerList != null)
            {
                TexPackerList.Clear();
            }
            Utils.SafeDestroyGameObject(RenderTex);
        }
    }
    public class GameCarAtlasMerge : MonoBehaviour
    {
        public Material RenderMat;
        public Camera RenderCam;
        GameCarAtlasItem MainTex = null;
        GameCarAtlasItem NormalTex = null;

        /// <summary>
        /// Renders at most one atlas per call, main first, so the two bakes happen on separate
        /// calls.
        /// </summary>
        void OnRenderObject()
        {
            if (MainTex != null && !MainTex.RenderFinish)
            {
                MainTex.Render();
            }
            else if (NormalTex != null && !NormalTex.RenderFinish)
            {
                NormalTex.Render();
            }
        }
        public void Init(List<GameTexturePackerSubItem> subItems, bool isSelf)
        {
            if (null == RenderCam)
            {
                RenderCam = GetComponentInChildren<Camera>();
            }
            if (null == RenderMat)
            {
                RenderMat =
                    Resource.ResourceManager.LoadResource<Material>("AtlasModule", LoadedAssetType.AssetType_AtlasMaterial);
            }
            RenderCam.enabled = false;
            // Level 1 keeps 1024 pixels when compression is off; a level of 2 gives 512, and a
            // level of 0 throws on the division.
            var mainLevel = 1;
            var normalLevel = 1;
            if (ConfigData.bCompressCarTexture)
            {
                mainLevel = isSelf ? QualityManager.GetInt(QulityType.Car_My_MainTex) : QualityManager.GetInt(QulityType.Car_Other_MainTex);
                normalLevel = isSelf ? QualityManager.GetInt(QulityType.Car_My_MaskTex) : QualityManager.GetInt(QulityType.Car_Other_MaskTex);
            }
            MainTex = new GameCarAtlasItem(true, 1024 / mainLevel, RenderCam, RenderMat, subItems, isSelf);
            NormalTex = new GameCarAtlasItem(false, 1024 / normalLevel, RenderCam, RenderMat, subItems, isSelf);
        }

        public void WaitRenderToTexture(Action<Texture2D, Texture2D> action)
        {
            StartCoroutine(WaitTextureFinish(action));
        }
        private IEnumerator WaitTextureFinish(Action<Texture2D, Texture2D> action)
        {
            // Polls each frame; if Init was never called both items stay null and the wait never
            // ends.
            yield return new WaitUntil(() => { return (MainTex != null && MainTex.RenderFinish) && (NormalTex != null && NormalTex.RenderFinish); });
            if (action != null)
            {
                action(MainTex == null ? null : MainTex.AtlasTex, NormalTex == null ? null : NormalTex.AtlasTex);
            }
            
        }

        void OnDestroy()
        {
            // Only the render textures are released; AtlasTex, handed to the callback, is not
            // destroyed here.
            if (MainTex != null)
            {
                MainTex.ClearCache();
            }
            if (NormalTex != null)
            {
                NormalTex.ClearCache();
            }
        }
    }
}
