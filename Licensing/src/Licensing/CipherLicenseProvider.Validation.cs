using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace Licensing
{
    internal partial class CipherLicenseProvider : LicenseProvider
    {
        #region Fields
        internal static readonly object SyncRoot = new object();
        /// <summary>
        /// The hardware id of this machine; it names the registry key of the trial record.
        /// </summary>
        internal static string LicenseOwner = "";
        /// <summary>
        /// The name of the trial record files.
        /// </summary>
        internal static string LicenseKey2 = "";
        #endregion

        #region Native methods
        [DllImport("user32.dll")]
        internal static extern bool EnableWindow(IntPtr hWnd, bool enable);
        [DllImport("kernel32.dll")]
        internal static extern IntPtr GetCurrentProcess();
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool TerminateProcess(IntPtr process, int exitCode);
        [DllImport("kernel32", EntryPoint = "CreateFile", SetLastError = true)]
        private static extern uint CreateFile(string name, uint access, uint share, IntPtr security, uint disposition, uint flags, IntPtr template);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteFile(uint handle, byte[] buffer, uint count, ref uint written, IntPtr overlapped);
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
            lock (SyncRoot)
            {
                try { license = CheckLicense(type); }
                catch { license = null; }
            }
            if (license == null && allowExceptions) throw new LicenseException(type);
            return license;
        }

        /// <summary>
        /// The signed settings resource, then a licence file signed for this machine's hardware
        /// id, then the trial record, whose run count is checked now.
        /// </summary>
        private static License CheckLicense(Type type)
        {
            LicenseSettings settings = new LicenseSettings();
            byte[] data;
            using (BinaryReader reader = new BinaryReader(type.Assembly.GetManifestResourceStream(EncodedStrings.SettingsResource)))
                data = reader.ReadBytes((int)reader.BaseStream.Length);
            if (!settings.VerifyData(data) || !settings.LoadFromBytes(data)) return null;

            LicenseOwner = rLjOZM6ms(true, true, true, true, true, true);
            string directory = Path.GetDirectoryName(type.Assembly.Location);
            string licenseFile = Path.Combine(directory, EncodedStrings.LicenseFile);
            if (File.Exists(licenseFile) && NwfLSG8cG(ktQnNZooG(Strings.FeatureSwitches.Ji3wNajNZ(5026)), Encoding.Unicode.GetBytes(LicenseOwner), File.ReadAllBytes(licenseFile)))
            {
                UsageTracking.UsageMonitor.GetInstance().SetStatus(UsageTracking.UsageStatus.Licensed);
                return new RuntimeLicense(type, LicenseOwner);
            }
            if (!settings.AllowTrial) return null;

            LicenseKey2 = EncodedStrings.RecordName;
            byte[] key = Convert.FromBase64String(EncodedStrings.RecordKey);
            byte[] iv = Convert.FromBase64String(EncodedStrings.RecordIV);
            // The stores can lag one another, so the copy with the most runs wins.
            LicenseToken token = new LicenseToken();
            LicenseToken stored = new LicenseToken();
            try
            {
                string shared = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + EncodedStrings.TokenHeader + LicenseKey2;
                if (File.Exists(shared) && stored.LoadEncrypted(Encoding.Unicode.GetString(File.ReadAllBytes(shared)), key, iv)) token = stored;
            }
            catch { }
            try
            {
                RegistryKey hive = UseLocalMachine() ? Registry.LocalMachine : Registry.CurrentUser;
                using (RegistryKey entry = hive.OpenSubKey(EncodedStrings.ConfigKey + LicenseOwner + Strings.FeatureSwitches.GetString(7752), false))
                {
                    stored = new LicenseToken();
                    if (entry != null && stored.LoadEncrypted((string)entry.GetValue(Strings.FeatureSwitches.GetString(7758)), key, iv) && stored.Attempts > token.Attempts) token = stored;
                }
            }
            catch { }

            UsageTracking.UsageMonitor.GetInstance().SetStatus(UsageTracking.UsageStatus.Trial);
            TrialReminder reminder = new TrialReminder(token, settings, key, iv, type);
            reminder.ReminderTimer = new System.Threading.Timer(reminder.RunTrialCheck, null, Timeout.Infinite, Timeout.Infinite);
            reminder.RunTrialCheck(null);
            if (UsageTracking.UsageMonitor.GetInstance().GetStatus() == UsageTracking.UsageStatus.Expired) return null;
            return new RuntimeLicense(type, LicenseKey2);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Trial data is kept machine-wide (HKEY_LOCAL_MACHINE) when the program runs with
        /// administrator rights.
        /// </summary>
        internal static bool UseLocalMachine()
        {
            try { return new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator); }
            catch { return false; }
        }

        internal static void ShowMessage(string message)
        {
            try { MessageBox.Show(message); }
            catch { }
        }

        /// <summary>
        /// Writes content as ASCII to the file directory + "][" + name; returns the bytes written,
        /// 0 on any failure.
        /// </summary>
        internal static uint WriteLicenseFile(string directory, string name, string content)
        {
            try
            {
                byte[] bytes = Encoding.ASCII.GetBytes(content);
                uint written = 0;
                // GENERIC_WRITE, FILE_SHARE_WRITE, CREATE_ALWAYS.
                uint handle = CreateFile(directory + "][" + name, 0x40000000, 2, IntPtr.Zero, 2, 0, IntPtr.Zero);
                bool success = WriteFile(handle, bytes, (uint)bytes.Length, ref written, IntPtr.Zero);
                CloseHandle(handle);
                return success ? written : 0;
            }
            catch { return 0; }
        }

        internal static PaddedRsa ktQnNZooG(string publicKey)
        {
            PaddedRsa rsa = new PaddedRsa();
            rsa.FromXmlString(publicKey);
            return rsa;
        }

        internal static bool NwfLSG8cG(PaddedRsa rsa, byte[] data, byte[] signature)
        {
            return rsa.VerifyData(data, new SHA1CryptoServiceProvider(), signature);
        }

        /// <summary>
        /// The hardware id: each chosen source adds two bytes of the MD5 of its value, an unchosen
        /// one two bytes of the MD5 of the id built so far, the parts joined by dashes.
        /// </summary>
        internal static string rLjOZM6ms(bool isDiskChecked, bool isMacChecked, bool isRamChecked, bool isBaseboardChecked, bool isCpuChecked, bool isMotherBoardChecked)
        {
            bool[] chosen = { isCpuChecked, isDiskChecked, isMacChecked, isRamChecked, isBaseboardChecked, isMotherBoardChecked };
            string[,] sources = { { "Win32_Processor", "ProcessorId" }, { "Win32_DiskDrive", "SerialNumber" }, { "Win32_NetworkAdapterConfiguration", "MacAddress" }, { "Win32_PhysicalMemory", "Capacity" }, { "Win32_BaseBoard", "SerialNumber" }, { "Win32_SystemEnclosure", "SerialNumber" } };
            string result = "";
            using (MD5 md5 = MD5.Create())
                for (int i = 0; i < chosen.Length; i++)
                {
                    byte[] hash = md5.ComputeHash(Encoding.Unicode.GetBytes(chosen[i] ? ReadWmiValue(sources[i, 0], sources[i, 1]) : result));
                    result += hash[chosen[i] ? 3 : 6].ToString("X2") + hash[chosen[i] ? 11 : 7].ToString("X2") + (i < chosen.Length - 1 ? "-" : "");
                }
            return result;
        }

        /// <summary>
        /// The first non-empty value of the property among the class's instances; "" when WMI
        /// gives none.
        /// </summary>
        private static string ReadWmiValue(string className, string propertyName)
        {
            try
            {
                foreach (ManagementObject instance in new ManagementClass(className).GetInstances())
                    if (instance[propertyName] != null && instance[propertyName].ToString().Length > 0) return instance[propertyName].ToString();
            }
            catch { }
            return "";
        }
        #endregion

        #region EncodedStrings class
        /// <summary>
        /// Named entries of the string table. Like the table, their text is not part of this
        /// repository, so each one refuses.
        /// </summary>
        private static class EncodedStrings
        {
            internal static string ModeName => throw Strings.FeatureSwitches.Unavailable(nameof(ModeName));
            internal static string kPTR9QY21 => throw Strings.FeatureSwitches.Unavailable(nameof(kPTR9QY21));
            internal static string FilterText => throw Strings.FeatureSwitches.Unavailable(nameof(FilterText));
            internal static string SeparatorText => throw Strings.FeatureSwitches.Unavailable(nameof(SeparatorText));
            internal static string EncodingName => throw Strings.FeatureSwitches.Unavailable(nameof(EncodingName));
            internal static string SettingsFile => throw Strings.FeatureSwitches.Unavailable(nameof(SettingsFile));
            internal static string PassPhrase => throw Strings.FeatureSwitches.Unavailable(nameof(PassPhrase));
            internal static string ProfileName => throw Strings.FeatureSwitches.Unavailable(nameof(ProfileName));
            internal static string KeyName => throw Strings.FeatureSwitches.Unavailable(nameof(KeyName));
            internal static string ConfigKey => throw Strings.FeatureSwitches.Unavailable(nameof(ConfigKey));
            internal static string TokenHeader => throw Strings.FeatureSwitches.Unavailable(nameof(TokenHeader));
            internal static string ScopeLabel => throw Strings.FeatureSwitches.Unavailable(nameof(ScopeLabel));
            internal static string LimitLabel => throw Strings.FeatureSwitches.Unavailable(nameof(LimitLabel));
            internal static string ErrorPrefix => throw Strings.FeatureSwitches.Unavailable(nameof(ErrorPrefix));
            internal static string SettingsResource => throw Strings.FeatureSwitches.Unavailable(nameof(SettingsResource));
            internal static string LicenseFile => throw Strings.FeatureSwitches.Unavailable(nameof(LicenseFile));
            internal static string RecordName => throw Strings.FeatureSwitches.Unavailable(nameof(RecordName));
            internal static string RecordKey => throw Strings.FeatureSwitches.Unavailable(nameof(RecordKey));
            internal static string RecordIV => throw Strings.FeatureSwitches.Unavailable(nameof(RecordIV));
        }
        #endregion

        #region License token fields
        internal partial class LicenseToken
        {
            internal int Level;
            /// <summary>
            /// The runs counted so far.
            /// </summary>
            internal int Attempts;
            internal int Interval;
            internal int Flags;
            internal ulong Serial;
            internal DateTime IssueDate = DateTime.Today;
            internal DateTime ExpiryDate = DateTime.Today;
            internal string Owner = "";
            private string payload = "";
        }
        #endregion

        #region TrialReminder class
        /// <summary>
        /// Counts a run of the trial, saves the record and ends the trial at the run limit.
        /// </summary>
        private partial class TrialReminder
        {
            internal System.Threading.Timer ReminderTimer;
            private LicenseToken state;
            private LicenseSettings settings;
            private byte[] encryptedKeyBlob;
            private byte[] encryptedKeyIv;
            private Type licensedType;

            public TrialReminder(LicenseToken state, LicenseSettings settings, byte[] encryptedKeyBlob, byte[] encryptedKeyIv, Type licensedType)
            {
                this.state = state;
                this.settings = settings;
                this.encryptedKeyBlob = encryptedKeyBlob;
                this.encryptedKeyIv = encryptedKeyIv;
                this.licensedType = licensedType;
            }
        }
        #endregion

        #region ExpiryNotifier class
        /// <summary>
        /// Ends the process once the expiry notice has been up for its time.
        /// </summary>
        internal class ExpiryNotifier
        {
            internal static System.Threading.Timer ReminderTimer;

            internal void Notify(object state)
            {
                ReminderTimer.Dispose();
                try { TerminateProcess(GetCurrentProcess(), 1); }
                catch { }
            }
        }
        #endregion

        #region PaddedRsa helpers
        internal partial class PaddedRsa
        {
            static PaddedRsa()
            {
                // The DigestInfo headers (PKCS #1) of MD5, whose byte 13 names the MD kind, and SHA-1.
                md5DigestInfo = new byte[] { 48, 32, 48, 12, 6, 8, 42, 134, 72, 134, 247, 13, 2, 0, 5, 0, 4, 16 };
                sha1DigestInfo = new byte[] { 48, 33, 48, 9, 6, 5, 43, 14, 3, 2, 26, 5, 0, 4, 20 };
            }

            private bool TryReadElement(XmlReader reader, string elementName, string expectedName, ref BigNumber target)
            {
                if (string.Compare(elementName, expectedName, true) != 0) return false;
                target = new BigNumber(Convert.FromBase64String(reader.ReadString()));
                return true;
            }

            private static byte[] PadToLength(byte[] data, int length)
            {
                if (data.Length >= length) return data;
                byte[] result = new byte[length];
                Array.Copy(data, 0, result, length - data.Length, data.Length);
                return result;
            }

            private static HashKind HashKindFromAlgorithm(HashAlgorithm hash)
            {
                if (hash is MD5) return HashKind.Md5;
                if (hash is SHA1) return HashKind.Sha1;
                throw new ArgumentException("Only MD5 and SHA-1 hashes are supported.", nameof(hash));
            }
        }
        #endregion

        #region BigNumber class
        /// <summary>
        /// A big integer read from and written as unsigned big-endian bytes; the arithmetic is
        /// System.Numerics.BigInteger's. rGgnd82Ng and qT2dy1ncI give its 32-bit words, least
        /// significant first.
        /// </summary>
        private partial class BigNumber
        {
            private readonly BigInteger value;
            internal int rGgnd82Ng;
            internal uint[] qT2dy1ncI;

            public BigNumber(byte[] bigEndian) : this(new BigInteger(ToLittleEndian(bigEndian)))
            {
            }

            private BigNumber(BigInteger value)
            {
                this.value = value;
                byte[] bytes = BigInteger.Abs(value).ToByteArray();
                qT2dy1ncI = new uint[Math.Max(1, (bytes.Length + 3) / 4)];
                for (int i = 0; i < bytes.Length; i++) qT2dy1ncI[i / 4] |= (uint)bytes[i] << (8 * (i % 4));
                rGgnd82Ng = qT2dy1ncI.Length;
                while (rGgnd82Ng > 1 && qT2dy1ncI[rGgnd82Ng - 1] == 0) rGgnd82Ng--;
            }

            private static byte[] ToLittleEndian(byte[] bigEndian)
            {
                // The extra zero byte keeps the value positive.
                byte[] littleEndian = new byte[bigEndian.Length + 1];
                for (int i = 0; i < bigEndian.Length; i++) littleEndian[i] = bigEndian[bigEndian.Length - 1 - i];
                return littleEndian;
            }

            public byte[] GetBytes()
            {
                byte[] littleEndian = value.ToByteArray();
                int length = littleEndian.Length;
                while (length > 1 && littleEndian[length - 1] == 0) length--;
                byte[] bigEndian = new byte[length];
                for (int i = 0; i < length; i++) bigEndian[i] = littleEndian[length - 1 - i];
                return bigEndian;
            }

            public BigNumber ModPow(BigNumber exponent, BigNumber modulus) => new BigNumber(BigInteger.ModPow(value, exponent.value, modulus.value));
            public BigNumber Gcd(BigNumber other) => new BigNumber(BigInteger.GreatestCommonDivisor(value, other.value));

            public static implicit operator BigNumber(long value) => new BigNumber(new BigInteger(value));
            public static BigNumber operator -(BigNumber left, BigNumber right) => new BigNumber(left.value - right.value);
            public static BigNumber operator *(BigNumber left, BigNumber right) => new BigNumber(left.value * right.value);
            public static BigNumber operator /(BigNumber left, BigNumber right) => new BigNumber(left.value / right.value);
            public static BigNumber operator %(BigNumber left, BigNumber right) => new BigNumber(left.value % right.value);
            public static uint operator %(BigNumber left, uint right) => (uint)(left.value % right);
            public static bool operator >=(BigNumber left, BigNumber right) => left.value >= right.value;
            public static bool operator <=(BigNumber left, BigNumber right) => left.value <= right.value;
            public static bool operator ==(BigNumber left, BigNumber right) => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
            public static bool operator !=(BigNumber left, BigNumber right) => !(left == right);
            public override bool Equals(object other) => other is BigNumber && ((BigNumber)other).value == value;
            public override int GetHashCode() => value.GetHashCode();

            internal sealed partial class LargeNumberOps
            {
                /// <summary>
                /// Quotient and remainder.
                /// </summary>
                private static BigNumber[] qT2dy1ncI(BigNumber dividend, BigNumber divisor)
                {
                    return new BigNumber[] { dividend / divisor, dividend % divisor };
                }
            }

            /// <summary>
            /// Arithmetic modulo a fixed modulus.
            /// </summary>
            internal sealed class ModularReducer
            {
                private readonly BigNumber modulus;

                public ModularReducer(BigNumber modulus)
                {
                    this.modulus = modulus;
                }

                /// <summary>
                /// (left - right) mod modulus, never negative.
                /// </summary>
                public BigNumber tPC24Xkc5(BigNumber left, BigNumber right)
                {
                    BigInteger difference = (left.value - right.value) % modulus.value;
                    return new BigNumber(difference.Sign < 0 ? difference + modulus.value : difference);
                }
            }
        }
        #endregion

        #region CompletedEventArgs class
        [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
        internal class CompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            internal CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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
    }
}

namespace Strings
{
    /// <summary>
    /// The obfuscated string table. Its data is not part of this repository, so it answers no id.
    /// </summary>
    internal static class FeatureSwitches
    {
        internal static Exception Unavailable(object id)
        {
            return new InvalidOperationException("String table entry " + id + " is not available.");
        }

        internal static string Ji3wNajNZ(int id) { throw Unavailable(id); }
        internal static string GetString(int id) { throw Unavailable(id); }
        internal static object GetAssemblyPath(System.Reflection.Assembly assembly) { return assembly.Location; }
    }
}

namespace UsageTracking
{
    internal enum UsageStatus { None, Licensed, Trial, Expired }

    internal enum ReminderMode { None, Blocking, Warning }

    /// <summary>
    /// The licence state of this process: status, how the session is held (mode), the runs used.
    /// </summary>
    internal class UsageMonitor
    {
        private static readonly UsageMonitor instance = new UsageMonitor();
        private UsageStatus status;
        private ReminderMode mode;
        private string session = "";
        private int usageCount;

        internal static UsageMonitor GetInstance() { return instance; }
        internal UsageStatus GetStatus() { return status; }
        internal void SetStatus(UsageStatus value) { status = value; }
        internal ReminderMode GetMode() { return mode; }
        internal string GetSession() { return session; }
        internal void SetUsageCount(int value) { usageCount = value; }

        /// <summary>
        /// Gives the session back; it is no longer held.
        /// </summary>
        internal void EndSession(string id) { if (id == session) { session = ""; mode = ReminderMode.None; } }
        internal void SuspendSession(string id) { if (id == session) { session = ""; mode = ReminderMode.None; } }
    }
}
