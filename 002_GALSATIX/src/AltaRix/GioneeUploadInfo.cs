/*
 * Adds nothing to UploadInfoBase; its fields and serialization are inherited.
 */
using UnityEngine;
using LitJson;

namespace AltaRix
{
    public class GioneeUploadInfo : UploadInfoBase
    {

        public GioneeUploadInfo() { }
    }
}
