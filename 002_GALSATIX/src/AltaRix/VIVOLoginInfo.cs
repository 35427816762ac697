/*
 * Adds no members to LoginInfoBase; only the type name differs.
 */
namespace AltaRix
{
    public class VivoLoginInfo : LoginInfoBase
    {
        public VivoLoginInfo()
        {

        }
    }
}
