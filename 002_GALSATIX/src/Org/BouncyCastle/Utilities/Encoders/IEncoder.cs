using System.IO;

namespace Org.BouncyCastle.Utilities.Encoders
{
    /**
    * Encode and decode byte arrays (typically from binary to 7-bit ASCII
    * encodings).
    */
    public interface IEncoder
    {
        /// <summary>
        /// Writes the encoded form of data[off .. off+length) to outStream and returns the number
        /// of bytes written.
        /// </summary>
        int Encode(
       byte[]      data,
       int         off,
       int         length,
       Stream outStream);

        /// <summary>
        /// Writes the decoded bytes of data[off .. off+length) to outStream and returns how many
        /// bytes were written.
        /// </summary>
        int Decode(
            byte[] data,
            int off,
            int length,
            Stream outStream);

        int DecodeString(
            string data,
            Stream outStream);
    }
}
