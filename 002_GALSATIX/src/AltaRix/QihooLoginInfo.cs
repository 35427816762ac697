/*
 * Qihoo login data with no members beyond those of LoginInfoBase.
 */
using LitJson;

namespace AltaRix
{
    public class QihooLoginInfo : LoginInfoBase
    {
        public QihooLoginInfo()
            : base()
        { }
    }
}
