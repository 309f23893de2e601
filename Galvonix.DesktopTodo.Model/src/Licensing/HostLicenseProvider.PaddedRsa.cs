/*
 * Counts trial ticks and ends the trial, and also holds an RSA implementation with PKCS#1 v1.5
 * block padding. Each TrialTracker.OnTimerTick runs under HostLicenseProvider.primaryLock and
 * increments state.Tally, then reports it. It then writes the value returned by state.xwCR6K9LI to
 * a registry key, passes it to TryComputeNativeHash and writes it to a file under the common
 * application data folder, each step in its own try. Once Tally reaches settings.cz the tick marks
 * the license expired and disposes CheckTimer. Depending on settings flags it then shows a
 * message, disables the main window and ends the process. PaddedRsa derives from RSA over
 * BigNumber values: keys load from XML or RSAParameters, and the raw operations, which enforce a
 * fixed block width, sit under type 2 padding for encryption and type 1 padding for signatures.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace Licensing
{
    internal partial class HostLicenseProvider : LicenseProvider
    {
        private partial class TrialTracker
        {
            /// <summary>
            /// The (object) signature matches System.Threading.TimerCallback; timerState is not
            /// read.
            /// </summary>
            internal void OnTimerTick(object timerState)
            {
                // Holding primaryLock keeps the increment, the three writes and the expiry check
                // from interleaving with other code that locks the same object.
                lock (HostLicenseProvider.primaryLock)
                {
                    // Tally is incremented before anything is written, so every stored copy
                    // already includes this tick.
                    state.Tally++;
                    // Passes the new tally to cdQZP6A4Q on the object that NFnyPd7DY returns.
                    uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().cdQZP6A4Q(state.Tally);
                    try
                    {
                        // The key path is basePath followed by subPath; subPath is FourthText plus
                        // a string-table entry.
                        string basePath = RegistryPaths.Fragment01;
                        string subPath = HostLicenseProvider.FourthText + ResourceStrings.StringTable.hddwcFDi9(9904);
                        RegistryKey root = Registry.CurrentUser;
                        // The root is HKEY_CURRENT_USER unless ySCIWyYvG() returns true, in which
                        // case it is HKEY_LOCAL_MACHINE; the same choice is made again before each
                        // later open.
                        if (HostLicenseProvider.ySCIWyYvG()) root = Registry.LocalMachine;
                        // A read-only open is used only to test whether the key exists, so
                        // CreateSubKey runs only when it is missing.
                        RegistryKey key = root.OpenSubKey(basePath + subPath, false);
                        if (key == null)
                        {
                            root = Registry.CurrentUser;
                            if (HostLicenseProvider.ySCIWyYvG()) root = Registry.LocalMachine;
                            key = root.CreateSubKey(basePath + subPath);
                        }
                        root = Registry.CurrentUser;
                        if (HostLicenseProvider.ySCIWyYvG()) root = Registry.LocalMachine;
                        // The key is reopened with write access because the handle from the first
                        // open was read-only, or null if the key did not exist.
                        key = root.OpenSubKey(basePath + subPath, true);
                        if (key != null)
                        {
                            // The value written is whatever state.xwCR6K9LI returns for
                            // keyMaterial and v9nj5Enke, stored under a name from the string
                            // table.
                            key.SetValue(ResourceStrings.StringTable.hddwcFDi9(9910), state.xwCR6K9LI(keyMaterial, v9nj5Enke));
                            key.Close();
                        }
                    }
                    catch
                    {
                    }
                    // Each persistence step has its own empty catch, so a failure such as denied
                    // access to HKEY_LOCAL_MACHINE or a missing folder skips only that step, and
                    // the expiry check below still runs.
                    try
                    {
                        // Runs only when y8JkjS3WK returns a non-empty path to an existing file;
                        // its directory, ThirdText and the same encoded state are passed on.
                        if (ResourceStrings.StringTable.y8JkjS3WK(ownerType.Assembly).ToString().Length > 0 && System.IO.File.Exists(ResourceStrings.StringTable.y8JkjS3WK(ownerType.Assembly).ToString()))
                            HostLicenseProvider.TryComputeNativeHash(Path.GetDirectoryName(ResourceStrings.StringTable.y8JkjS3WK(ownerType.Assembly).ToString()), HostLicenseProvider.ThirdText, state.xwCR6K9LI(keyMaterial, v9nj5Enke));
                    }
                    catch
                    {
                    }
                    try
                    {
                        // FileMode.Create replaces any existing file, so the file holds only the
                        // latest state; the path is the common application data folder, then
                        // RegistryPaths.Fragment03, then ThirdText.
                        FileStream stream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + HostLicenseProvider.RegistryPaths.Fragment03 + HostLicenseProvider.ThirdText, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                        // Encoding.Unicode.GetBytes yields UTF-16 little-endian bytes with no byte
                        // order mark.
                        byte[] data = Encoding.Unicode.GetBytes(state.xwCR6K9LI(keyMaterial, v9nj5Enke));
                        stream.Write(data, 0, data.Length); stream.Close();
                    }
                    catch
                    {
                    }
                    // Expiry fires on the first tick where Tally is equal to or greater than
                    // settings.cz, and on any later tick if one still arrives.
                    if (state.Tally >= settings.cz)
                    {
                        // Sets the duration to Expired on the object from NFnyPd7DY before the
                        // state-dependent calls below.
                        uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().BxJwt4EIf(TimerCommand.LicenseDuration.Expired);
                        // P3eU7HCe6 is read again on the next line, so if eLMfvygp1 leaves the
                        // state Inactive, the AlHGoT03J call also runs on the same tick.
                        if (uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().P3eU7HCe6() == ThreadState.LicenseState.Active) uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().eLMfvygp1(uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().UbJdxSxCi());
                        if (uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().P3eU7HCe6() == ThreadState.LicenseState.Inactive) uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().AlHGoT03J(uSlgpEtca2UlOQbad2.U9Wf6BSviGViiwAGWr.NFnyPd7DY().UbJdxSxCi());
                        // Disposing CheckTimer stops further scheduled ticks from that timer.
                        CheckTimer.Dispose();
                        if (settings.shsppD3t2)
                        {
                            // Inside this branch Tally is at least cz, so the difference is zero
                            // or negative; with cz 30 and Tally 31 it is -1, and the clamp reports
                            // 0.
                            int remaining = settings.cz - state.Tally;
                            if (remaining < 0) remaining = 0;
                            // Each placeholder token in the template, taken from RegistryPaths, is
                            // replaced by the tally, by cz and by the clamped remainder.
                            string message = settings.TmQ4F2xeM;
                            message = message.Replace(RegistryPaths.Fragment23, state.Tally.ToString());
                            message = message.Replace(RegistryPaths.Fragment24, settings.cz.ToString());
                            message = message.Replace(RegistryPaths.Fragment15, remaining.ToString());
                            if (settings.g4j3u0vEA)
                            {
                                // The new timer first calls vfYd05tXS after 90000 ms and then
                                // every 30000 ms; keeping it in the static field
                                // TimerCallbackHost.hddwcFDi9 holds a reference to it.
                                HostLicenseProvider.TimerCallbackHost.hddwcFDi9 = new System.Threading.Timer(new HostLicenseProvider.TimerCallbackHost().vfYd05tXS, null, 90000, 30000);
                                try
                                {
                                    // EnableWindow with false blocks mouse and keyboard input to
                                    // the main window while the message is shown; any failure is
                                    // ignored.
                                    HostLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                                }
                                catch
                                {
                                }
                            }
                            // Runs only when shsppD3t2 is set, after the placeholders are filled
                            // and, with g4j3u0vEA set, after the window has been disabled.
                            HostLicenseProvider.ShowMessage(message);
                        }
                        // This block depends only on g4j3u0vEA, so the process is ended even when
                        // no message was shown.
                        if (settings.g4j3u0vEA)
                        {
                            try
                            {
                                // Ends the process identified by the handle from Rodvi2U2L with
                                // exit code 1, after ShowMessage has returned.
                                HostLicenseProvider.TerminateProcess(HostLicenseProvider.Rodvi2U2L(), 1);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs an object with a native handle; both the explicit conversion and ToHandle return
        /// only Handle.
        /// </summary>
        [ComVisible(true)]
        internal struct ModuleHandle
        {
            internal object Wrapper;

            internal IntPtr Handle;

            /// <summary>
            /// The bootstrap call runs before either field is assigned, in the same way as in the
            /// other constructors of these nested types.
            /// </summary>
            public ModuleHandle(object wrapper, System.IntPtr handle)
            {
                ModuleInitializer.LicenseBootstrapper.SLV0fFIsptsZtjvFft17();
                Wrapper = wrapper;
                Handle = handle;
            }

            [SpecialName]
            public object GetWrapper()
            {
                return Wrapper;
            }

            [SpecialName]
            public System.IntPtr GetHandle()
            {
                return Handle;
            }

            public static explicit operator IntPtr(HostLicenseProvider.ModuleHandle value)
            {
                return value.Handle;
            }

            public static System.IntPtr ToHandle(HostLicenseProvider.ModuleHandle value)
            {
                return value.Handle;
            }
        }

        /// <summary>
        /// The attribute names HostLicenseProvider as the provider that LicenseManager uses for
        /// this class.
        /// </summary>
        [LicenseProvider(typeof(Licensing.HostLicenseProvider))]
        private class LicenseValidatorHost
        {
            private void ValidateLicense()
            {
                // Validates the HostLicenseProvider type itself, not this class;
                // LicenseManager.Validate(Type) throws LicenseException when no valid license is
                // granted.
                LicenseManager.Validate(typeof(Licensing.HostLicenseProvider));
            }

            public LicenseValidatorHost()
            {
                ModuleInitializer.LicenseBootstrapper.SLV0fFIsptsZtjvFft17();
            }
        }

        /// <summary>
        /// A License whose key is the string given at construction; Dispose releases nothing.
        /// </summary>
        private class RuntimeLicense : License
        {
            private object owner;

            private string licenseKeyValue;

            public RuntimeLicense(object owner, string licenseKey)
            {
                ModuleInitializer.LicenseBootstrapper.SLV0fFIsptsZtjvFft17();
                this.owner = owner;
                licenseKeyValue = licenseKey;
            }

            public override string LicenseKey
            {
                get
                {
                    return licenseKeyValue;
                }
            }

            public override void Dispose()
            {
            }
        }

        internal partial class PaddedRsa : RSA
        {
            /// <summary>
            /// Block-type byte written at offset 1 of signature blocks by SignPaddedHash and
            /// checked by VerifyPaddedHash.
            /// </summary>
            private const int signPaddingType = 1;

            /// <summary>
            /// Block-type byte written at offset 1 of encryption blocks by EncryptPkcs1 and checked
            /// by DecryptPkcs1.
            /// </summary>
            private const int encryptPaddingType = 2;

            private static byte[] md5DigestInfo;

            private static byte[] sha1DigestInfo;

            /// <summary>
            /// Width in bytes of every block, both in and out; the RSA key size in bits is this
            /// value times 8.
            /// </summary>
            private int keySizeBytes;

            private HostLicenseProvider.BigNumber modulus;

            private HostLicenseProvider.BigNumber exponent;

            private HostLicenseProvider.BigNumber primeP;

            private HostLicenseProvider.BigNumber primeQ;

            private HostLicenseProvider.BigNumber exponentP;

            private HostLicenseProvider.BigNumber exponentQ;

            private HostLicenseProvider.BigNumber coefficient;

            private HostLicenseProvider.BigNumber privateExponent;

            /// <summary>
            /// Defaults to 256-byte blocks, which is a 2048-bit key.
            /// </summary>
            public PaddedRsa()
            {
                ModuleInitializer.LicenseBootstrapper.SLV0fFIsptsZtjvFft17();
                keySizeBytes = 256;
            }

            public PaddedRsa(int keySizeBits)
            {
                ModuleInitializer.LicenseBootstrapper.SLV0fFIsptsZtjvFft17();
                // Integer division drops extra bits; for example 1025 gives 128 bytes.
                keySizeBytes = keySizeBits / 8;
            }

            /// <summary>
            /// Clears every component first, so a component missing from the XML stays null instead
            /// of keeping an earlier key's value.
            /// </summary>
            public override void FromXmlString(string xmlString)
            {
                StringReader stringReader = new StringReader(xmlString);
                XmlTextReader reader = new XmlTextReader(stringReader);
                // A null XmlResolver means no external resource is resolved while parsing.
                reader.XmlResolver = null;
                modulus = exponent = primeP = primeQ = exponentP = exponentQ = coefficient = privateExponent = null;
                while (true)
                {
                    switch (reader.MoveToContent())
                    {
                        case XmlNodeType.None:
                            // Reaching the end of input is the only normal exit from the loop.
                            return;
                        case XmlNodeType.Element:
                            string name = reader.Name;
                            // Element names are matched without regard to case; if a name repeats,
                            // the later value overwrites the earlier one.
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(9916), ref modulus)) continue;
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(9934), ref exponent)) continue;
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(9954), ref primeP)) continue;
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(9960), ref primeQ)) continue;
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(9966), ref exponentP)) continue;
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(9974), ref exponentQ)) continue;
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(9982), ref coefficient)) continue;
                            if (TryReadComponent(reader, name, ResourceStrings.StringTable.hddwcFDi9(10002), ref privateExponent)) continue;
                            // Unknown elements have their text skipped and parsing continues.
                            reader.ReadString();
                            continue;
                        case XmlNodeType.EndElement:
                            reader.ReadEndElement();
                            continue;
                        default:
                            // Any other node type that MoveToContent stops on ends parsing with
                            // ArgumentException.
                            throw new ArgumentException();
                    }
                }
            }

            /// <summary>
            /// Modulus and Exponent are always wrapped; each private component stays null when its
            /// array is null, which makes the key public-only.
            /// </summary>
            public override void ImportParameters(RSAParameters parameters)
            {
                modulus = new HostLicenseProvider.BigNumber(parameters.Modulus);
                exponent = new HostLicenseProvider.BigNumber(parameters.Exponent);
                primeP = !object.ReferenceEquals(parameters.P, null) ? new HostLicenseProvider.BigNumber(parameters.P) : null;
                primeQ = !object.ReferenceEquals(parameters.Q, null) ? new HostLicenseProvider.BigNumber(parameters.Q) : null;
                exponentP = !object.ReferenceEquals(parameters.DP, null) ? new HostLicenseProvider.BigNumber(parameters.DP) : null;
                exponentQ = !object.ReferenceEquals(parameters.DQ, null) ? new HostLicenseProvider.BigNumber(parameters.DQ) : null;
                coefficient = !object.ReferenceEquals(parameters.InverseQ, null) ? new HostLicenseProvider.BigNumber(parameters.InverseQ) : null;
                privateExponent = !object.ReferenceEquals(parameters.D, null) ? new HostLicenseProvider.BigNumber(parameters.D) : null;
            }

            /// <summary>
            /// With includePrivateParameters true, every private component must have been loaded;
            /// on a public-only key they are null.
            /// </summary>
            public override RSAParameters ExportParameters(bool includePrivateParameters)
            {
                RSAParameters parameters;
                parameters = default(RSAParameters);
                parameters.Modulus = modulus.PIM2I7a9o();
                parameters.Exponent = exponent.PIM2I7a9o();
                if (includePrivateParameters)
                {
                    parameters.P = primeP.PIM2I7a9o();
                    parameters.Q = primeQ.PIM2I7a9o();
                    parameters.DP = exponentP.PIM2I7a9o();
                    parameters.DQ = exponentQ.PIM2I7a9o();
                    parameters.InverseQ = coefficient.PIM2I7a9o();
                    parameters.D = privateExponent.PIM2I7a9o();
                }
                return parameters;
            }

            /// <summary>
            /// The input must be exactly keySizeBytes long and lower than the modulus, which makes
            /// the operation a one-to-one map on fixed-width blocks.
            /// </summary>
            public byte[] RawPublicEncrypt(byte[] data)
            {
                if (data.Length != keySizeBytes) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10008));
                if (object.ReferenceEquals(modulus, null)) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10080));
                HostLicenseProvider.BigNumber value = new HostLicenseProvider.BigNumber(data);
                if (value >= modulus) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10106));
                // Transforms the value with exponent and modulus through BigNumber.eLMfvygp1.
                value = value.eLMfvygp1(exponent, modulus);
                byte[] result = value.PIM2I7a9o();
                // Left-pads with zeros when the byte form is shorter than keySizeBytes, so the
                // output width always equals the input width.
                return PadToLength(result, keySizeBytes);
            }

            /// <summary>
            /// Uses only privateExponent, not the prime-based components, so a key that has D but
            /// no P or Q still works.
            /// </summary>
            public byte[] RawPrivateDecrypt(byte[] data)
            {
                if (data.Length != keySizeBytes) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10152));
                if (object.ReferenceEquals(privateExponent, null)) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10224));
                HostLicenseProvider.BigNumber value = new HostLicenseProvider.BigNumber(data);
                if (value >= modulus) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10266));
                value = value.eLMfvygp1(privateExponent, modulus);
                byte[] result = value.PIM2I7a9o();
                return PadToLength(result, keySizeBytes);
            }

            /// <summary>
            /// Requires primeP and primeQ to be loaded; they must multiply to the modulus, and
            /// exponent.v9nj5Enke of (p-1)(q-1) must equal 1.
            /// </summary>
            public bool IsKeyConsistent()
            {
                HostLicenseProvider.BigNumber product = primeP * primeQ;
                if (product != modulus) return false;
                HostLicenseProvider.BigNumber pMinusOne = primeP - (HostLicenseProvider.BigNumber)1;
                HostLicenseProvider.BigNumber qMinusOne = primeQ - (HostLicenseProvider.BigNumber)1;
                // Example: p 61 and q 53 give modulus 3233 and phi 60 times 52, which is 3120.
                HostLicenseProvider.BigNumber phi = pMinusOne * qMinusOne;
                HostLicenseProvider.BigNumber inverse = exponent.v9nj5Enke(phi);
                if (inverse != 1u) return false;
                return true;
            }

            public byte[] EncryptPkcs1(byte[] data, bool useOaep)
            {
                // Only type 2 block padding is supported; asking for OAEP throws.
                if (useOaep) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10312));
                int dataLength = data.Length;
                // Three bytes are fixed markers, so with a 128-byte key and 20 data bytes there
                // are 105 padding bytes; at least 8 are required, so the data can be at most
                // keySizeBytes minus 11 bytes.
                int paddingLength = keySizeBytes - 3 - dataLength;
                if (paddingLength < 8) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10382));
                byte[] block = new byte[keySizeBytes];
                block[0] = 0;
                block[1] = 2;
                byte[] padding = new byte[paddingLength];
                System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider();
                random.GetBytes(padding);
                for (int index = 0; index < paddingLength; index++)
                {
                    // No padding byte may be zero, because the first zero marks where the data
                    // starts; a zero is replaced by its index, and every index whose low byte is 0
                    // is set to 1.
                    if (padding[index] == 0) padding[index] = (byte)index;
                    if ((byte)index == 0) padding[index] = 1;
                }
                Array.Copy(padding, 0, block, 2, paddingLength);
                // Layout for the example: 00 02 at offsets 0 and 1, padding at 2 to 106, a zero
                // separator at 107, data at 108 to 127.
                block[paddingLength + 2] = 0;
                Array.Copy(data, 0, block, paddingLength + 3, dataLength);
                return RawPublicEncrypt(block);
            }

            public byte[] DecryptPkcs1(byte[] data, bool useOaep)
            {
                if (useOaep) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10414));
                // RawPrivateDecrypt enforces the length and the modulus bound before the markers
                // are checked.
                byte[] block = RawPrivateDecrypt(data);
                if (block[0] != 0 || block[1] != 2) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10484));
                int blockLength = block.Length;
                // The first zero from offset 2 onward ends the padding; the last byte is never
                // treated as a separator, so the result has at least one byte.
                for (int index = 2; index < blockLength - 1; index++)
                    if (block[index] == 0)
                    {
                        index++;
                        int resultLength = blockLength - index;
                        byte[] result = new byte[resultLength];
                        Array.Copy(block, index, result, 0, resultLength);
                        return result;
                    }
                // A block with no zero separator throws instead of returning data.
                throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10534));
            }

            /// <summary>
            /// Compares the OID, ignoring case, with the OIDs that CryptoConfig maps from two
            /// string-table names; any other OID throws.
            /// </summary>
            public HostLicenseProvider.PaddedRsa.HashKind ParseHashOid(string oid)
            {
                if (string.Compare(oid, System.Security.Cryptography.CryptoConfig.MapNameToOID(ResourceStrings.StringTable.hddwcFDi9(10568)), true) == 0) return HostLicenseProvider.PaddedRsa.HashKind.Md5;
                else if (string.Compare(oid, System.Security.Cryptography.CryptoConfig.MapNameToOID(ResourceStrings.StringTable.hddwcFDi9(10578)), true) == 0) return HostLicenseProvider.PaddedRsa.HashKind.Sha1;
                else throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10590));
            }

            public byte[] SignWithOid(byte[] hash, string oid)
            {
                HostLicenseProvider.PaddedRsa.HashKind kind = ParseHashOid(oid);
                return this.SignPaddedHash(hash, kind);
            }

            /// <summary>
            /// The 34 and 35 below are the prefix plus the hash: 18 plus 16 bytes for the MD kinds
            /// and 15 plus 20 for Sha1.
            /// </summary>
            public byte[] SignPaddedHash(byte[] hash, HostLicenseProvider.PaddedRsa.HashKind kind)
            {
                int hashLength = hash.Length;
                int paddingLength = 0;
                switch (kind)
                {
                    case HostLicenseProvider.PaddedRsa.HashKind.None:
                        // None signs the given bytes with no prefix, so their length only has to
                        // leave at least 8 padding bytes.
                        paddingLength = keySizeBytes - 3 - hashLength;
                        break;
                    case HostLicenseProvider.PaddedRsa.HashKind.Md2:
                    case HostLicenseProvider.PaddedRsa.HashKind.Md4:
                    case HostLicenseProvider.PaddedRsa.HashKind.Md5:
                        if (hashLength != 16) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10646));
                        paddingLength = keySizeBytes - 3 - 34;
                        break;
                    case HostLicenseProvider.PaddedRsa.HashKind.Sha1:
                        if (hashLength != 20) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10714));
                        paddingLength = keySizeBytes - 3 - 35;
                        break;
                }
                // A kind not listed in the switch leaves paddingLength at 0 and therefore throws
                // here.
                if (paddingLength < 8) throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10784));
                byte[] block = new byte[keySizeBytes];
                block[0] = 0;
                block[1] = 1;
                // Example with a 128-byte key and Sha1: 90 bytes of 255 at offsets 2 to 91, zero
                // at 92, prefix at 93 to 107, hash at 108 to 127.
                for (int index = 0; index < paddingLength; index++) block[index + 2] = 255;
                block[paddingLength + 2] = 0;
                switch (kind)
                {
                    case HostLicenseProvider.PaddedRsa.HashKind.None:
                        Array.Copy(hash, 0, block, paddingLength + 3, hashLength);
                        break;
                    case HostLicenseProvider.PaddedRsa.HashKind.Md2:
                    case HostLicenseProvider.PaddedRsa.HashKind.Md4:
                    case HostLicenseProvider.PaddedRsa.HashKind.Md5:
                        Array.Copy(md5DigestInfo, 0, block, paddingLength + 3, 18);
                        // The byte at offset 13 of the copied prefix is replaced by the numeric
                        // HashKind, so one table serves Md2, Md4 and Md5.
                        block[paddingLength + 3 + 13] = (byte)kind;
                        Array.Copy(hash, 0, block, paddingLength + 3 + 18, hashLength);
                        break;
                    case HostLicenseProvider.PaddedRsa.HashKind.Sha1:
                        Array.Copy(sha1DigestInfo, 0, block, paddingLength + 3, 15);
                        Array.Copy(hash, 0, block, paddingLength + 3 + 15, hashLength);
                        break;
                }
                // Signing applies the private-exponent operation to the padded block.
                return RawPrivateDecrypt(block);
            }

            public bool VerifyPkcs1Oid(byte[] hash, string oid, byte[] signature)
            {
                HostLicenseProvider.PaddedRsa.HashKind kind = ParseHashOid(oid);
                return VerifyPaddedHash(hash, signature, kind);
            }

            public bool VerifyPaddedHash(byte[] hash, byte[] signature, HostLicenseProvider.PaddedRsa.HashKind kind)
            {
                int signatureLength = signature.Length;
                // A wrong-length signature returns false, but a signature not below the modulus
                // makes RawPublicEncrypt throw instead.
                if (signatureLength != keySizeBytes) return false;
                byte[] block = RawPublicEncrypt(signature);
                if (block[0] != 0 || block[1] != 1) return false;
                int blockLength = block.Length;
                for (int index = 2; index < blockLength - 1; index++)
                {
                    byte current = block[index];
                    if (current == 0)
                    {
                        index++;
                        int remaining = blockLength - index;
                        // The number of bytes after the separator selects the layout: 34 for the
                        // MD kinds, 35 for Sha1, or the hash length for None.
                        if (remaining == 34)
                        {
                            if (block[index + 13] != (byte)kind) return false;
                            // This byte is compared with the expected kind and then zeroed so that
                            // it matches the zero the table holds at that offset.
                            block[index + 13] = 0;
                            if (!ByteRangeEquals(block, index, md5DigestInfo, 0, 18)) return false;
                            return ByteRangeEquals(block, index + 18, hash, 0, 16);
                        }
                        else if (remaining == 35 && kind == HostLicenseProvider.PaddedRsa.HashKind.Sha1)
                        {
                            if (!ByteRangeEquals(block, index, sha1DigestInfo, 0, 15)) return false;
                            return ByteRangeEquals(block, index + 15, hash, 0, 20);
                        }
                        else if (remaining == hash.Length && kind == HostLicenseProvider.PaddedRsa.HashKind.None)
                            return ByteRangeEquals(block, index, hash, 0, remaining);
                        else
                            return false;
                    }
                    else if (current != 255)
                    {
                        // Any byte other than 255 before the separator rejects the signature.
                        break;
                    }
                }
                return false;
            }

            /// <summary>
            /// Hashes the data with the given algorithm and then signs the digest; the algorithm
            /// must be one GetHashKind accepts.
            /// </summary>
            public byte[] SignHash(byte[] data, HashAlgorithm hashAlgorithm)
            {
                HostLicenseProvider.PaddedRsa.HashKind kind = GetHashKind(hashAlgorithm);
                byte[] hash = hashAlgorithm.ComputeHash(data);
                return this.SignPaddedHash(hash, kind);
            }

            public bool VerifyHash(byte[] data, HashAlgorithm hashAlgorithm, byte[] signature)
            {
                HostLicenseProvider.PaddedRsa.HashKind kind = GetHashKind(hashAlgorithm);
                byte[] hash = hashAlgorithm.ComputeHash(data);
                return VerifyPaddedHash(hash, signature, kind);
            }

            /// <summary>
            /// EncryptValue and DecryptValue use the raw operations with no padding, so the input
            /// must already be one full block.
            /// </summary>
            public override byte[] EncryptValue(byte[] rgb)
            {
                return this.RawPublicEncrypt(rgb);
            }

            public override byte[] DecryptValue(byte[] rgb)
            {
                return this.RawPrivateDecrypt(rgb);
            }

            public override string KeyExchangeAlgorithm
            {
                get
                {
                    return ResourceStrings.StringTable.hddwcFDi9(10816);
                }
            }

            public override string SignatureAlgorithm
            {
                get
                {
                    return ResourceStrings.StringTable.hddwcFDi9(10850);
                }
            }

            /// <summary>
            /// The key size is fixed at construction; setting it always throws.
            /// </summary>
            public override int KeySize
            {
                get
                {
                    return keySizeBytes * 8;
                }
                set
                {
                    throw new ArgumentException();
                }
            }

            /// <summary>
            /// Drops every key component, so any later operation on this instance fails.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                modulus = exponent = primeP = primeQ = exponentP = exponentQ = coefficient = privateExponent = null;
            }

            /// <summary>
            /// Returns at the first mismatch; both ranges must lie inside their arrays.
            /// </summary>
            private bool ByteRangeEquals(byte[] left, int leftOffset, byte[] right, int rightOffset, int count)
            {
                for (int index = 0; index < count; index++)
                    if (left[index + leftOffset] != right[index + rightOffset]) return false;
                
                return true;
            }

            private byte[] PadToLength(byte[] data, int length)
            {
                int dataLength = data.Length;
                // An array that is already long enough is returned as is, not copied.
                if (dataLength >= length) return data;
                byte[] result = new byte[length];
                int padding = length - dataLength;
                for (int index = 0; index < padding; index++) result[index] = 0;
                Array.Copy(data, 0, result, padding, dataLength);
                return result;
            }

            private string ToBase64(HostLicenseProvider.BigNumber value)
            {
                byte[] bytes = value.PIM2I7a9o();
                return Convert.ToBase64String(bytes);
            }

            private bool TryReadComponent(XmlReader reader, string elementName, string expectedName, ref HostLicenseProvider.BigNumber target)
            {
                if (string.Compare(elementName, expectedName, true) != 0) return false;
                string text = reader.ReadString();
                // Element text must be Base64; otherwise Convert.FromBase64String throws
                // FormatException and the load is cut short.
                byte[] bytes = Convert.FromBase64String(text);
                HostLicenseProvider.BigNumber value = new HostLicenseProvider.BigNumber(bytes);
                target = value;
                return true;
            }

            private HostLicenseProvider.PaddedRsa.HashKind GetHashKind(System.Security.Cryptography.HashAlgorithm hashAlgorithm)
            {
                // Matches the exact runtime type, so other MD5 or SHA-1 implementations and
                // subclasses of these two throw.
                Type type = hashAlgorithm.GetType();
                if (object.ReferenceEquals(type, typeof(MD5CryptoServiceProvider))) return HostLicenseProvider.PaddedRsa.HashKind.Md5;
                if (object.ReferenceEquals(type, typeof(SHA1CryptoServiceProvider))) return HostLicenseProvider.PaddedRsa.HashKind.Sha1;
                throw new ArgumentException(ResourceStrings.StringTable.hddwcFDi9(10938));
            }

            /// <summary>
            /// The table lengths, 18 and 15, match the fixed offsets used by SignPaddedHash and
            /// VerifyPaddedHash.
            /// </summary>
            static PaddedRsa()
            {
                ModuleInitializer.LicenseBootstrapper.SLV0fFIsptsZtjvFft17();

                md5DigestInfo = new byte[] {
                    48, 32, 48, 12, 6, 8, 42, 134,
                    72, 134, 247, 13, 2, 0, 5, 0,
                    4, 16
                };
                sha1DigestInfo = new byte[] {
                    48, 33, 48, 9, 6, 5, 43, 14,
                    3, 2, 26, 5, 0, 4, 20
                };
            }
        }

        private partial class BigNumber
        {
            private uint sign;

            private uint[] digits;
        }
    }
}
