using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Support;

namespace Licensing
{
    internal partial class StringCipher : LicenseProvider
    {
        #region Fields
        private static readonly object LicenseLock = new object();
        private static readonly object FingerprintLock = new object();
        private static string programPath;

        // XOR shift state: stateX takes the seed, the other words start from fixed values.
        private const uint SeedY = 842502087;
        private const uint SeedZ = 3579807591;
        private const uint SeedW = 273326509;
        /// <summary>
        /// One over 2^31 and one over 2^32, turning a draw into a fraction below 1.
        /// </summary>
        private const double ScaleFactor = 4.6566128730773926E-10;
        private const double NegativeScaleFactor = 2.3283064365386963E-10;
        private const uint TopBit = 2147483648;
        private uint stateX;
        private uint stateY = SeedY;
        private uint stateZ = SeedZ;
        private uint stateW = SeedW;
        /// <summary>
        /// NextBit's position in lastOutput; 1 means the next call draws anew.
        /// </summary>
        private uint bitMask = 1;
        private uint lastOutput;
        #endregion

        #region Native methods
        [DllImport("user32.dll")]
        internal static extern bool EnableWindow(IntPtr hWnd, bool enable);
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        internal static extern IntPtr GetCurrentProcessHandle();
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool TerminateProcess(IntPtr process, int exitCode);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        internal static extern int GetModuleFileName(ModuleReference module, StringBuilder fileName, int size);
        #endregion

        #region Validation
        /// <summary>
        /// The check: the signed settings resource, then a licence (the key given, or the licence
        /// file) signed for this machine's fingerprint, then a trial that runs until its end date.
        /// Returns null, or throws LicenseException when allowExceptions is set, when nothing is
        /// verified.
        /// </summary>
        private License ValidateLicense(LicenseContext context, Type type, object instance, bool allowExceptions, bool isDiskChecked, bool isMacChecked, bool isRamChecked, string settingsResource, string licenseFile, string licenseKey, bool isBaseboardChecked, bool isCpuChecked, bool isMotherBoardChecked)
        {
            License license = null;
            try
            {
                LicenseData data = new LicenseData();
                byte[] settings;
                using (BinaryReader reader = new BinaryReader(type.Assembly.GetManifestResourceStream(settingsResource)))
                    settings = reader.ReadBytes((int)reader.BaseStream.Length);
                if (data.IsValidLicense(settings) && data.LoadLicense(settings))
                {
                    string fingerprint = ComputeFingerprint(isDiskChecked, isMacChecked, isRamChecked, isBaseboardChecked, isCpuChecked, isMotherBoardChecked);
                    string path = Path.Combine(Path.GetDirectoryName(type.Assembly.Location), licenseFile);
                    byte[] signature = licenseKey != null ? Convert.FromBase64String(licenseKey) : File.Exists(path) ? File.ReadAllBytes(path) : null;
                    if (signature != null && VerifySignature(GetPublicKey(MigrationText.GetString(6994)), Encoding.Unicode.GetBytes(fingerprint), signature))
                    {
                        LicenseHost.LicenseManager.GetInstance().SetActivationState(Activation.ActivationInfo.Licensed);
                        license = new RuntimeLicense(fingerprint);
                    }
                    else if (data.IsTrial && DateTime.Now < data.TrialEnd)
                    {
                        // The job ends the session when the trial end passes while the program runs.
                        LicenseHost.LicenseManager.GetInstance().SetActivationState(Activation.ActivationInfo.Trial);
                        LicenseCheckJob job = new LicenseCheckJob(data, type.Assembly);
                        job.Timer = new System.Threading.Timer(job.OnTimerElapsed, null, (long)Math.Min(int.MaxValue, (data.TrialEnd - DateTime.Now).TotalMilliseconds), Timeout.Infinite);
                        license = new RuntimeLicense(fingerprint);
                    }
                }
            }
            catch { license = null; }
            if (license == null && allowExceptions) throw new LicenseException(type);
            return license;
        }

        private static RSACryptoServiceProvider GetPublicKey(string publicKey)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(publicKey);
            return rsa;
        }

        /// <summary>
        /// PKCS #1 v1.5 signature over the SHA-512 hash of the data.
        /// </summary>
        private static bool VerifySignature(RSACryptoServiceProvider rsa, byte[] data, byte[] signature)
        {
            return rsa.VerifyData(data, "SHA512", signature);
        }
        #endregion

        #region Hardware values
        private static string GetCPUId() { return ReadWmiValue("Win32_Processor", "ProcessorId"); }
        private static string GetDiskVolumeSerialNumber() { return ReadWmiValue("Win32_LogicalDisk", "VolumeSerialNumber"); }
        private static string GetMACAddress() { return ReadWmiValue("Win32_NetworkAdapterConfiguration", "MacAddress"); }
        private static string GetEcmRamCapacity() { return ReadWmiValue("Win32_PhysicalMemory", "Capacity"); }
        private static string GetBaseboardSerialNumber() { return ReadWmiValue("Win32_BaseBoard", "SerialNumber"); }
        private static string GetMotherBoardSerialNumber() { return ReadWmiValue("Win32_SystemEnclosure", "SerialNumber"); }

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

        #region StringTable class
        /// <summary>
        /// Named entries of the string table. Like the table, their text is not part of this
        /// repository, so each one refuses.
        /// </summary>
        private static class StringTable
        {
            private static Exception Unavailable(string name)
            {
                return new InvalidOperationException("String table entry " + name + " is not available.");
            }

            internal static string MajorKey => throw Unavailable(nameof(MajorKey));
            internal static string MinorKey => throw Unavailable(nameof(MinorKey));
            internal static string TypeKey => throw Unavailable(nameof(TypeKey));
            internal static string SeatsKey => throw Unavailable(nameof(SeatsKey));
            internal static string CounterKey => throw Unavailable(nameof(CounterKey));
            internal static string StartKey => throw Unavailable(nameof(StartKey));
            internal static string EndKey => throw Unavailable(nameof(EndKey));
            internal static string MessageTextKey => throw Unavailable(nameof(MessageTextKey));
            internal static string MinorVersionKey => throw Unavailable(nameof(MinorVersionKey));
        }
        #endregion

        #region LicenseRecord fields
        internal partial class LicenseRecord
        {
            internal int MajorVersion;
            internal int Edition;
            internal int LicenseType;
            internal int Seats;
            internal ulong Counter;
            internal DateTime IssueDate = DateTime.Today;
            internal DateTime EndDate = DateTime.Today;
            internal string CompanyName = "";
            private string pendingText = "";
        }
        #endregion

        #region RuntimeLicense class
        private class RuntimeLicense : License
        {
            private string licenseKey;

            public RuntimeLicense(string licenseKey)
            {
                this.licenseKey = licenseKey;
            }

            public override string LicenseKey
            {
                get { return licenseKey; }
            }

            public override void Dispose()
            {
            }
        }
        #endregion

        #region CheckTimerHolder class
        /// <summary>
        /// Ends the process once the expiry notice has been up for its time.
        /// </summary>
        private partial class CheckTimerHolder
        {
            internal void OnTimerTick(object state)
            {
                CheckTimer.Dispose();
                try { TerminateProcess(GetCurrentProcessHandle(), 1); }
                catch { }
            }
        }
        #endregion

        #region ModuleReference structure
        /// <summary>
        /// A module handle with the object that owns it.
        /// </summary>
        [ComVisible(true)]
        internal struct ModuleReference
        {
            internal object Wrapper;
            internal IntPtr Handle;

            public ModuleReference(object wrapper, IntPtr handle)
            {
                Wrapper = wrapper;
                Handle = handle;
            }
        }
        #endregion

        internal delegate void ActivateCompletedEventHandler(object sender, ActivateCompletedEventArgs e);
    }
}

namespace Activation
{
    internal enum ActivationInfo { None, Licensed, Trial, Checked }
}

namespace LicenseStatus
{
    internal enum ContextStatus { None, Valid, Expired }
}

namespace LicenseHost
{
    /// <summary>
    /// The licence state of this process: activation state, how the licence is held (status),
    /// and its id.
    /// </summary>
    internal class LicenseManager
    {
        private static readonly LicenseManager instance = new LicenseManager();
        private Activation.ActivationInfo activationState;
        private LicenseStatus.ContextStatus status;
        private string license = "";

        internal static LicenseManager GetInstance() { return instance; }
        internal void SetActivationState(Activation.ActivationInfo value) { activationState = value; }
        internal LicenseStatus.ContextStatus GetStatus() { return status; }
        internal string GetLicense() { return license; }

        /// <summary>
        /// Gives the licence back: it is no longer held.
        /// </summary>
        internal void HandleExpired(string id) { if (id == license) { license = ""; status = LicenseStatus.ContextStatus.None; } }
        internal void HandleValid(string id) { if (id == license) { license = ""; status = LicenseStatus.ContextStatus.None; } }
    }
}
