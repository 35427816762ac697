/*
 * Contract for objects that produce a PemObject through Generate.
 */
namespace Org.BouncyCastle.Utilities.IO.Pem
{
    public interface PemObjectGenerator
    {
        PemObject Generate();
    }
}
