/*
 * Read access to an X.509 object's extensions, with the OID sets split into critical and
 * non-critical.
 */
using System;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
    public interface IX509Extension
    {
        ISet GetCriticalExtensionOids();
        ISet GetNonCriticalExtensionOids();

        /// <summary>
        /// Calling the string overload raises an obsolete warning that points callers to the
        /// DerObjectIdentifier overload.
        /// </summary>
        [Obsolete("Use version taking a DerObjectIdentifier instead")]
        Asn1OctetString GetExtensionValue(string oid);
        Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
    }
}
