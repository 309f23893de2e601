using System;
using System.ComponentModel;
using System.IO;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Licensing
{
    internal partial class HostLicenseProvider : LicenseProvider
    {
        #region Fields
        internal static readonly object primaryLock = new object();
        /// <summary>
        /// Prefixed to the texts the machine codes are made from.
        /// </summary>
        internal static string FirstText = "";
        /// <summary>
        /// The name of the trial record files (GetMachineKey).
        /// </summary>
        internal static string ThirdText = "";
        /// <summary>
        /// The machine code (GetFallbackMachineKey); it names the registry key of the trial record.
        /// </summary>
        internal static string FourthText = "";
        /// <summary>
        /// The key and IV of the trial record.
        /// </summary>
        internal static byte[] DataBlockB;
        internal static byte[] DataBlockC;
        // The cached hardware values and their computed flags.
        private static string fifthText, sixthText, seventhText, eighthText, ninthText, tenthText;
        private static bool firstFlag, secondFlag, thirdFlag, fourthFlag, fifthFlag, sixthFlag;
        private const uint MaskBit30 = 1073741824;
        private const uint MaskBit31 = 2147483648;
        #endregion

        #region Native methods
        [DllImport("user32.dll")]
        internal static extern bool EnableWindow(IntPtr hWnd, bool enable);
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        internal static extern IntPtr Rodvi2U2L();
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool TerminateProcess(IntPtr process, int exitCode);
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetAdaptersInfo(IntPtr buffer, ref long size);
        [DllImport("kernel32", SetLastError = true)]
        private static extern uint CreateFile(string name, uint access, uint share, IntPtr security, uint disposition, uint flags, IntPtr template);
        [DllImport("kernel32", SetLastError = true)]
        private static extern uint ReadFile(uint handle, byte[] buffer, uint count, ref uint read, IntPtr overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteFile(uint handle, byte[] buffer, uint count, ref uint written, IntPtr overlapped);
        [DllImport("kernel32", SetLastError = true)]
        private static extern uint GetFileSize(uint handle, IntPtr sizeHigh);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(uint handle);
        #endregion

        #region GetLicense
        /// <summary>
        /// Grants a licence only when the check verifies one; otherwise returns null, or throws
        /// LicenseException when allowExceptions is set.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            License license = null;
            lock (primaryLock)
            {
                try { license = CheckLicense(type); }
                catch { license = null; }
            }
            if (license == null && allowExceptions) throw new LicenseException(type);
            return license;
        }

        /// <summary>
        /// The signed settings resource, then a licence file signed for this machine's code, then
        /// the trial record, whose run count is checked now.
        /// </summary>
        private static License CheckLicense(Type type)
        {
            HashProvider settings = new HashProvider();
            byte[] data;
            using (BinaryReader reader = new BinaryReader(type.Assembly.GetManifestResourceStream(RegistryPaths.SettingsResource)))
                data = reader.ReadBytes((int)reader.BaseStream.Length);
            if (!settings.Verify(data) || !settings.TryCompute(data)) return null;

            FirstText = RegistryPaths.KeyText;
            GetMachineKey();
            string directory = Path.GetDirectoryName(type.Assembly.Location);
            string licenseFile = Path.Combine(directory, RegistryPaths.LicenseFile);
            if (File.Exists(licenseFile) && VerifyRsaSignature(CreateRsaFromXml(RegistryPaths.PublicKey), Encoding.Unicode.GetBytes(FourthText), ReadAllFileBytes(licenseFile)))
            {
                Storage.LicenseManager2 manager = LicenseRuntime.InstanceHolder.GetInstance();
                manager.SetTrialDuration(TimerCommand.LicenseDuration.Licensed);
                manager.SetIsRegistered(true);
                return new RuntimeLicense(type, FourthText);
            }
            if (!settings.TrialEnabled) return null;

            DataBlockB = Convert.FromBase64String(RegistryPaths.RecordKey);
            DataBlockC = Convert.FromBase64String(RegistryPaths.RecordIV);
            // The stores can lag one another, so the copy with the most runs wins.
            HmacProvider record = new HmacProvider();
            string[] texts = new string[3];
            try
            {
                RegistryKey hive = UseMachineHive() ? Registry.LocalMachine : Registry.CurrentUser;
                using (RegistryKey key = hive.OpenSubKey(RegistryPaths.Fragment01 + FourthText + ResourceStrings.StringTable.hddwcFDi9(9904), false))
                    if (key != null) texts[0] = (string)key.GetValue(ResourceStrings.StringTable.hddwcFDi9(9910));
            }
            catch { }
            texts[1] = TryQueryNativeString(directory, ThirdText);
            try
            {
                string shared = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + RegistryPaths.Fragment03 + ThirdText;
                if (File.Exists(shared)) texts[2] = Encoding.Unicode.GetString(ReadAllFileBytes(shared));
            }
            catch { }
            foreach (string text in texts)
            {
                HmacProvider stored = new HmacProvider();
                if (!string.IsNullOrEmpty(text) && stored.Load(text, DataBlockB, DataBlockC) && stored.Checksum > record.Checksum) record = stored;
            }

            LicenseRuntime.InstanceHolder.GetInstance().SetTrialDuration(TimerCommand.LicenseDuration.Trial);
            TrialTracker tracker = new TrialTracker(record, settings, DataBlockB, DataBlockC, type);
            tracker.CheckTimer = new System.Threading.Timer(tracker.OnTimerTick, null, Timeout.Infinite, Timeout.Infinite);
            tracker.OnTimerTick(null);
            if (LicenseRuntime.InstanceHolder.GetInstance().GetTrialDuration() == TimerCommand.LicenseDuration.Expired) return null;
            return new RuntimeLicense(type, ThirdText);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Trial data is kept machine-wide (HKEY_LOCAL_MACHINE) when the program runs with
        /// administrator rights.
        /// </summary>
        internal static bool UseMachineHive()
        {
            try { return new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator); }
            catch { return false; }
        }

        internal static bool ySCIWyYvG()
        {
            return UseMachineHive();
        }

        internal static bool CheckLicenseFlag()
        {
            return UseMachineHive();
        }

        internal static void ShowMessage(string message)
        {
            try { MessageBox.Show(message); }
            catch { }
        }

        internal static string ReadLicenseFile(string path, string name)
        {
            return TryQueryNativeString(path, name);
        }

        /// <summary>
        /// The AES-CBC encryption of the UTF-16 text, as Base64.
        /// </summary>
        internal static string HashText(string text)
        {
            byte[] input = Encoding.Unicode.GetBytes(text);
            using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC })
            using (ICryptoTransform encryptor = cipher.CreateEncryptor(new byte[32], new byte[16]))
                return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
        }

        /// <summary>
        /// The hardware id: each chosen source adds two bytes of the MD5 of its value, an unchosen
        /// one two bytes of the MD5 of the id built so far, the parts joined by dashes.
        /// </summary>
        internal static string ComposeLicenseKey(bool isDiskChecked, bool isMacChecked, bool isRamChecked, bool isBaseboardChecked, bool isCpuChecked, bool isMotherBoardChecked)
        {
            bool[] chosen = { isCpuChecked, isDiskChecked, isMacChecked, isRamChecked, isBaseboardChecked, isMotherBoardChecked };
            Func<string>[] sources = { GetProcessorIdentity, GetDiskSerial, GetMacAddress, GetWmiValueOnce, GetSystemIdentity, GetCachedPropertyValue };
            string result = "";
            using (MD5 md5 = MD5.Create())
                for (int i = 0; i < chosen.Length; i++)
                {
                    byte[] hash = md5.ComputeHash(Encoding.Unicode.GetBytes(chosen[i] ? sources[i]() ?? "" : result));
                    result += hash[chosen[i] ? 3 : 6].ToString("X2") + hash[chosen[i] ? 11 : 7].ToString("X2") + (i < chosen.Length - 1 ? "-" : "");
                }
            return result;
        }

        internal static string BuildCryptoStream(bool first, bool second, bool third, bool fourth, bool fifth, bool sixth)
        {
            return ComposeLicenseKey(first, second, third, fourth, fifth, sixth);
        }
        #endregion

        #region RegistryPaths class
        /// <summary>
        /// Named entries of the string table. Like the table, their text is not part of this
        /// repository, so each one refuses.
        /// </summary>
        internal static class RegistryPaths
        {
            internal static string Fragment01 => throw ResourceStrings.StringTable.Unavailable(nameof(Fragment01));
            internal static string Fragment03 => throw ResourceStrings.StringTable.Unavailable(nameof(Fragment03));
            internal static string Fragment12 => throw ResourceStrings.StringTable.Unavailable(nameof(Fragment12));
            internal static string Fragment15 => throw ResourceStrings.StringTable.Unavailable(nameof(Fragment15));
            internal static string Fragment23 => throw ResourceStrings.StringTable.Unavailable(nameof(Fragment23));
            internal static string Fragment24 => throw ResourceStrings.StringTable.Unavailable(nameof(Fragment24));
            internal static string SettingsResource => throw ResourceStrings.StringTable.Unavailable(nameof(SettingsResource));
            internal static string PublicKey => throw ResourceStrings.StringTable.Unavailable(nameof(PublicKey));
            internal static string LicenseFile => throw ResourceStrings.StringTable.Unavailable(nameof(LicenseFile));
            internal static string KeyText => throw ResourceStrings.StringTable.Unavailable(nameof(KeyText));
            internal static string RecordKey => throw ResourceStrings.StringTable.Unavailable(nameof(RecordKey));
            internal static string RecordIV => throw ResourceStrings.StringTable.Unavailable(nameof(RecordIV));
        }
        #endregion

        #region HashProvider class
        /// <summary>
        /// The signed settings. The resource holds a 4-byte signature length, the signature, then
        /// the settings as UTF-16 text of key|value pairs, keyed by field name.
        /// </summary>
        internal class HashProvider
        {
            internal bool TrialEnabled;
            /// <summary>
            /// The run limit of the trial.
            /// </summary>
            internal int cz;
            /// <summary>
            /// Whether the run-limit message (TmQ4F2xeM) is shown.
            /// </summary>
            internal bool shsppD3t2;
            internal string TmQ4F2xeM = "";
            /// <summary>
            /// Whether the process is ended on expiry.
            /// </summary>
            internal bool g4j3u0vEA;

            private static byte[] ReadPart(byte[] data, bool signature)
            {
                using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
                {
                    byte[] signatureBytes = reader.ReadBytes(reader.ReadInt32());
                    return signature ? signatureBytes : reader.ReadBytes(data.Length - 4 - signatureBytes.Length);
                }
            }

            /// <summary>
            /// True only when the settings carry a valid signature from the public key.
            /// </summary>
            internal bool Verify(byte[] data)
            {
                try { return VerifyRsaSignature(CreateRsaFromXml(RegistryPaths.PublicKey), ReadPart(data, false), ReadPart(data, true)); }
                catch { return false; }
            }

            /// <summary>
            /// Reads the settings; unknown keys are skipped, and any unreadable value fails the load.
            /// </summary>
            internal bool TryCompute(byte[] data)
            {
                try
                {
                    string[] fields = Encoding.Unicode.GetString(ReadPart(data, false)).Split('|');
                    for (int i = 0; i + 1 < fields.Length; i += 2)
                    {
                        string value = fields[i + 1];
                        switch (fields[i])
                        {
                            case nameof(TrialEnabled): TrialEnabled = bool.Parse(value); break;
                            case nameof(cz): cz = Convert.ToInt32(value); break;
                            case nameof(shsppD3t2): shsppD3t2 = bool.Parse(value); break;
                            case nameof(TmQ4F2xeM): TmQ4F2xeM = Encoding.Unicode.GetString(Convert.FromBase64String(value)).Trim(); break;
                            case nameof(g4j3u0vEA): g4j3u0vEA = bool.Parse(value); break;
                        }
                    }
                    return true;
                }
                catch { return false; }
            }
        }
        #endregion

        #region HmacProvider class
        /// <summary>
        /// The stored trial record: key|value text, AES-CBC encrypted under the record key and IV,
        /// as Base64.
        /// </summary>
        internal class HmacProvider
        {
            /// <summary>
            /// The runs counted so far.
            /// </summary>
            internal int Tally;
            internal string Token = "";

            /// <summary>
            /// Orders copies of the record: the one that has counted more runs is the newer.
            /// </summary>
            internal ulong Checksum => (ulong)Tally;

            internal string Serialize(byte[] key, byte[] iv)
            {
                byte[] plain = Encoding.Unicode.GetBytes(nameof(Tally) + "|" + Tally + "|" + nameof(Token) + "|" + Convert.ToBase64String(Encoding.Unicode.GetBytes(Token)));
                using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC })
                using (ICryptoTransform encryptor = cipher.CreateEncryptor(key, iv))
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }

            internal string Sign(byte[] key, byte[] iv) { return Serialize(key, iv); }
            internal string xwCR6K9LI(byte[] key, byte[] iv) { return Serialize(key, iv); }

            /// <summary>
            /// Decrypts and reads a stored record; false when it cannot be read.
            /// </summary>
            internal bool Load(string source, byte[] key, byte[] iv)
            {
                try
                {
                    byte[] encrypted = Convert.FromBase64String(source);
                    string[] fields;
                    using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC })
                    using (ICryptoTransform decryptor = cipher.CreateDecryptor(key, iv))
                        fields = Encoding.Unicode.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length)).Split('|');
                    for (int i = 0; i + 1 < fields.Length; i += 2)
                    {
                        if (fields[i] == nameof(Tally)) Tally = Convert.ToInt32(fields[i + 1]);
                        else if (fields[i] == nameof(Token)) Token = Encoding.Unicode.GetString(Convert.FromBase64String(fields[i + 1]));
                    }
                    return true;
                }
                catch { return false; }
            }

            internal bool Verify(string source, byte[] key, byte[] iv) { return Load(source, key, iv); }
        }
        #endregion

        #region TrialTracker class
        /// <summary>
        /// Counts a run of the trial, saves the record and ends the trial at the run limit.
        /// </summary>
        private partial class TrialTracker
        {
            internal System.Threading.Timer CheckTimer;
            private HmacProvider state;
            private HashProvider settings;
            private byte[] keyMaterial;
            private byte[] v9nj5Enke;
            private Type ownerType;

            public TrialTracker(HmacProvider state, HashProvider settings, byte[] keyMaterial, byte[] iv, Type ownerType)
            {
                this.state = state;
                this.settings = settings;
                this.keyMaterial = keyMaterial;
                this.v9nj5Enke = iv;
                this.ownerType = ownerType;
            }
        }
        #endregion

        #region TimerCallbackHost class
        /// <summary>
        /// Ends the process once the expiry notice has been up for its time.
        /// </summary>
        internal class TimerCallbackHost
        {
            internal static System.Threading.Timer hddwcFDi9;

            internal void vfYd05tXS(object state)
            {
                hddwcFDi9.Dispose();
                try { TerminateProcess(Rodvi2U2L(), 1); }
                catch { }
            }
        }
        #endregion

        #region LicenseEventArgs class
        [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
        internal class LicenseEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            internal LicenseEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public byte[] Result
            {
                get
                {
                    RaiseExceptionIfNecessary();
                    return (byte[])results[0];
                }
            }
        }
        #endregion

        #region PaddedRsa.HashKind
        internal partial class PaddedRsa
        {
            public enum HashKind
            {
                None = 0,
                Sha1 = 1,
                Md2 = 2,
                Md4 = 4,
                Md5 = 5
            }
        }
        #endregion

        #region BigNumber class
        /// <summary>
        /// A big integer read from and written as unsigned big-endian bytes; the arithmetic is
        /// System.Numerics.BigInteger's. sign holds the count of its 32-bit words in digits, least
        /// significant first.
        /// </summary>
        private partial class BigNumber
        {
            private readonly BigInteger value;

            public BigNumber(byte[] bigEndian) : this(new BigInteger(ToLittleEndian(bigEndian)))
            {
            }

            private BigNumber(BigInteger value)
            {
                this.value = value;
                byte[] bytes = BigInteger.Abs(value).ToByteArray();
                digits = new uint[Math.Max(1, (bytes.Length + 3) / 4)];
                for (int i = 0; i < bytes.Length; i++) digits[i / 4] |= (uint)bytes[i] << (8 * (i % 4));
                sign = (uint)digits.Length;
                while (sign > 1 && digits[sign - 1] == 0) sign--;
            }

            private static byte[] ToLittleEndian(byte[] bigEndian)
            {
                // The extra zero byte keeps the value positive.
                byte[] littleEndian = new byte[bigEndian.Length + 1];
                for (int i = 0; i < bigEndian.Length; i++) littleEndian[i] = bigEndian[bigEndian.Length - 1 - i];
                return littleEndian;
            }

            /// <summary>
            /// The value as big-endian bytes.
            /// </summary>
            public byte[] PIM2I7a9o()
            {
                byte[] littleEndian = value.ToByteArray();
                int length = littleEndian.Length;
                while (length > 1 && littleEndian[length - 1] == 0) length--;
                byte[] bigEndian = new byte[length];
                for (int i = 0; i < length; i++) bigEndian[i] = littleEndian[length - 1 - i];
                return bigEndian;
            }

            /// <summary>
            /// This value to the power exponent, modulo modulus.
            /// </summary>
            public BigNumber eLMfvygp1(BigNumber exponent, BigNumber modulus) => new BigNumber(BigInteger.ModPow(value, exponent.value, modulus.value));

            /// <summary>
            /// The greatest common divisor.
            /// </summary>
            public BigNumber v9nj5Enke(BigNumber other) => new BigNumber(BigInteger.GreatestCommonDivisor(value, other.value));

            public static implicit operator BigNumber(long value) => new BigNumber(new BigInteger(value));
            public static BigNumber operator -(BigNumber left, BigNumber right) => new BigNumber(left.value - right.value);
            public static BigNumber operator *(BigNumber left, BigNumber right) => new BigNumber(left.value * right.value);
            public static bool operator >=(BigNumber left, BigNumber right) => left.value >= right.value;
            public static bool operator <=(BigNumber left, BigNumber right) => left.value <= right.value;
            public static bool operator ==(BigNumber left, BigNumber right) => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
            public static bool operator !=(BigNumber left, BigNumber right) => !(left == right);
            public override bool Equals(object other) => other is BigNumber && ((BigNumber)other).value == value;
            public override int GetHashCode() => value.GetHashCode();

            private sealed partial class FibonacciHelper
            {
                /// <summary>
                /// The inverse of value modulo a one-word modulus.
                /// </summary>
                private static BigNumber ModInverse(BigNumber value, uint modulus)
                {
                    BigInteger oldRemainder = modulus, remainder = value.value % modulus, oldCoefficient = 0, coefficient = 1;
                    while (remainder != 0)
                    {
                        BigInteger quotient = oldRemainder / remainder, next = oldRemainder - quotient * remainder;
                        oldRemainder = remainder;
                        remainder = next;
                        next = oldCoefficient - quotient * coefficient;
                        oldCoefficient = coefficient;
                        coefficient = next;
                    }
                    if (oldRemainder != 1) throw new ArithmeticException();
                    return new BigNumber(oldCoefficient.Sign < 0 ? oldCoefficient + modulus : oldCoefficient);
                }

                /// <summary>
                /// Quotient and remainder.
                /// </summary>
                private static BigNumber[] DivideWithRemainder(BigNumber dividend, BigNumber divisor)
                {
                    return new BigNumber[] { new BigNumber(dividend.value / divisor.value), new BigNumber(dividend.value % divisor.value) };
                }
            }

            /// <summary>
            /// Arithmetic modulo a fixed modulus.
            /// </summary>
            private sealed class FibonacciMatrix
            {
                private readonly BigNumber modulus;

                public FibonacciMatrix(BigNumber modulus)
                {
                    this.modulus = modulus;
                }

                /// <summary>
                /// (left - right) mod modulus, never negative.
                /// </summary>
                public BigNumber SubtractMod(BigNumber left, BigNumber right)
                {
                    BigInteger difference = (left.value - right.value) % modulus.value;
                    return new BigNumber(difference.Sign < 0 ? difference + modulus.value : difference);
                }
            }
        }
        #endregion
    }
}

namespace ModuleInitializer
{
    internal static class LicenseBootstrapper
    {
        /// <summary>
        /// The module start-up hook. What it prepared, the string table's data, is not part of
        /// this repository, so there is nothing to do.
        /// </summary>
        internal static void SLV0fFIsptsZtjvFft17()
        {
        }
    }
}

namespace TimerCommand
{
    internal enum LicenseDuration { None, Licensed, Trial, Expired }
}

namespace ThreadState
{
    internal enum LicenseState { None, Active, Inactive }
}

namespace LicenseRuntime
{
    internal static class InstanceHolder
    {
        private static Storage.LicenseManager2 instance;

        /// <summary>
        /// The licence state of this process, made on first use.
        /// </summary>
        internal static Storage.LicenseManager2 GetInstance()
        {
            return instance ?? (instance = new Storage.LicenseManager2());
        }
    }
}

namespace uSlgpEtca2UlOQbad2
{
    internal static class U9Wf6BSviGViiwAGWr
    {
        internal static Storage.LicenseManager2 NFnyPd7DY()
        {
            return LicenseRuntime.InstanceHolder.GetInstance();
        }
    }
}

namespace Storage
{
    internal partial class LicenseManager2
    {
        internal void cdQZP6A4Q(int runsUsed) { SetUsageCount(runsUsed); }
        internal void BxJwt4EIf(TimerCommand.LicenseDuration status) { SetTrialDuration(status); }
        internal ThreadState.LicenseState P3eU7HCe6() { return GetLicenseState(); }
        internal string UbJdxSxCi() { return GetProductKey(); }

        /// <summary>
        /// Gives the licence back: it is no longer held, from the server (eLMfvygp1) or locally
        /// (AlHGoT03J).
        /// </summary>
        internal void eLMfvygp1(string productKey) { if (productKey == GetProductKey()) SetIsActivated(false); }
        internal void AlHGoT03J(string productKey) { if (productKey == GetProductKey()) SetIsActivated(false); }
    }
}

namespace ResourceStrings
{
    /// <summary>
    /// The obfuscated string table. Its data is not part of this repository, so it answers no id.
    /// </summary>
    internal static class StringTable
    {
        internal static Exception Unavailable(object id)
        {
            return new InvalidOperationException("String table entry " + id + " is not available.");
        }

        internal static string GetString(int id) { throw Unavailable(id); }
        internal static string hddwcFDi9(int id) { throw Unavailable(id); }
        internal static object y8JkjS3WK(System.Reflection.Assembly assembly) { return assembly.Location; }
        internal static object GetAssemblyLocation(System.Reflection.Assembly assembly) { return assembly.Location; }
        internal static object Resolve(object assembly) { return ((System.Reflection.Assembly)assembly).Location; }
    }
}
