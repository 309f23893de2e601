/*
 * Encodes the input string as bytes, writes them through a Rijndael CBC encryptor into an
 * in-memory buffer, and returns the buffer's bytes converted to text by ToBase64String.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace LicensingNative
{
    internal partial class MachineLicenseProvider : LicenseProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string p92oBVJ6P(string e)
        {
            // The 32-byte key and 16-byte IV sizes fit a 256-bit key and Rijndael's default
            // 128-bit block.
            byte[] key = new byte[32];
            byte[] iv = new byte[16];

            RijndaelManaged rijndael = new RijndaelManaged();
            SetCipherMode(rijndael, CipherMode.CBC);
            ICryptoTransform transform = (ICryptoTransform)CreateEncryptor2(rijndael, key, iv);

            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);

            object source = GetUnicodeEncoding();
            byte[] input = (byte[])GetBytesFromString(source, e);
            WriteBytes(cryptoStream, input, 0, input.Length);
            // This comes before the buffer is read, since a CBC encryptor produces its last padded
            // block only once the stream is finalized.
            FlushFinalBlock2(cryptoStream);

            byte[] output = (byte[])ToByteArray(memoryStream);
            CloseStream(memoryStream);
            CloseStream(cryptoStream);

            return (string)ToBase64String(output);
        }
    }
}
