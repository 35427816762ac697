/*
 * Owns a dynamically created RGB24 texture without mipmaps, optionally shrinks it by an integer
 * factor, uploads it to the GPU, and destroys it on explicit disposal.
 */
using System;
using UnityEngine;

namespace WelreVio.MeshCombine
{
    public class TexturePacker : IDisposable
    {
        //动态生成的贴图
        public Texture2D DynamicTex2D;
        private bool disposedValue = false;
        private int _scale = 1;

        public TexturePacker(int width, int height, int nScale, string name)
        {
            DynamicTex2D = new Texture2D(width, height, TextureFormat.RGB24, false);
            DynamicTex2D.name = name;
            _scale = nScale;
        }

        public int Width
        {
            get { return DynamicTex2D == null ? 0 : DynamicTex2D.width; }
        }

        public int Height
        {
            get { return DynamicTex2D == null ? 0 : DynamicTex2D.height; }
        }

        public int Scale
        {
            get { return _scale; }
        }

        //按缩放比例缩放后提交贴图
        public void ApplyCopy()
        {
            if (_scale != 1)
            {
                // Integer division sets the target size: 512x256 with scale 2 gives 256x128, a
                // width of 100 with scale 3 gives 33, and a scale of 0 throws.
                TextureScale.Bilinear(DynamicTex2D, DynamicTex2D.width / _scale, DynamicTex2D.height / _scale);
            }
            // The second argument makes the texture unreadable from script afterwards, so all
            // pixel writes must happen before this call.
            DynamicTex2D.Apply(false, true);
            TextureScale.Release();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Utils.SafeDestroyGameObject(DynamicTex2D);
                }
                disposedValue = true;
            }
        }

        ~TexturePacker()
        {
            // The finalizer passes false, so the texture is destroyed only through an explicit
            // Dispose call.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
