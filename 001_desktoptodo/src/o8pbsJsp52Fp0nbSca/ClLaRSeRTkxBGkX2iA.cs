using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace o8pbsJsp52Fp0nbSca
{
    [DesignTimeVisible(false)]
    internal partial class ClLaRSeRTkxBGkX2iA : LicenseProvider
    {
        /// <summary>
        /// NoInlining stops the JIT from merging this method into its callers, so it always runs as
        /// its own call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string p92oBVJ6P(string e)
        {
            byte[] key = new byte[32];
            byte[] iv = new byte[16];

            RijndaelManaged rijndael = new RijndaelManaged();
            // CBC chains each 16-byte block to the previous one, so the IV must be exactly the one
            // used when the stored bytes were produced.
            y8Pved5HBy(rijndael, CipherMode.CBC);
            ICryptoTransform transform = (ICryptoTransform)semvzyYB6f(rijndael, key, iv);

            MemoryStream memoryStream = new MemoryStream();
            // In Write mode, transformed bytes land in memoryStream, so the result is read from
            // there rather than from cryptoStream.
            CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);

            object source = gWh1jIoH3w();
            byte[] input = (byte[])jx(source, e);
            LWl1vD17W9(cryptoStream, input, 0, input.Length);
            jy(cryptoStream);

            byte[] output = (byte[])v6q1g74r8n(memoryStream);
            hkr1FqpPgB(memoryStream);
            hkr1FqpPgB(cryptoStream);

            return (string)y6L1N96mZR(output);
        }
    }
}
