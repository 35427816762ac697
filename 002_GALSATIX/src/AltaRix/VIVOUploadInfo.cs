/*
 * Adds nothing to UploadInfoBase; VivoSDK uses it to build role uploads.
 */
using LitJson;
using UnityEngine;

namespace AltaRix
{
    public class VivoUploadInfo : UploadInfoBase
    {
        public VivoUploadInfo()
        {

        }
    }
}
