/*
 * Adds nothing to UploadInfoBase; its fields and serialization are inherited.
 */
using LitJson;

namespace AltaRix
{
    public class HuaWeiUploadInfo : UploadInfoBase
    {
        public HuaWeiUploadInfo() { }
    }
}
