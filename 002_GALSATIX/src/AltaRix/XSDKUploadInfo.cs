/*
 * Empty subclass of UploadInfoBase; XSDK fills its inherited fields and serializes it.
 */
namespace AltaRix
{
    public class XSDKUploadInfo : UploadInfoBase
    {
        public XSDKUploadInfo()
        {
        }
    }
}
