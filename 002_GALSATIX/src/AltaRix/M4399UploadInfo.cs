/*
 * Adds nothing to UploadInfoBase beyond a public parameterless constructor.
 */
namespace AltaRix
{
    public class M4399UploadInfo : UploadInfoBase
    {
        public M4399UploadInfo() : base() {}
    }
}
