/*
 * Empty subclass of PayInfoBase that adds no fields or behaviour.
 */
namespace AltaRix
{
    public class XSDKPayInfo : PayInfoBase
    {
        public XSDKPayInfo()
        {
        }

    }
}
