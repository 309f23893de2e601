/*
 * Holds the fields and native declarations of a license provider built on the framework's
 * LicenseProvider base, hidden from designers by DesignTimeVisible(false). Per-instance state is
 * five unsigned words, while the locks, sorted lists, byte buffers and cached strings are static
 * and so shared by every instance in the process. The imports cover enabling windows, raw file
 * reads and writes, listing network adapters, getting the module path and ending a process.
 */
namespace LicensingNative
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Text;

    [DesignTimeVisible(false)]
    internal partial class MachineLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// These equal 2^-31 and 2^-32, so multiplying a 31-bit or 32-bit unsigned value by one of
        /// them gives a fraction below 1.
        /// </summary>
        private const double InvTwoPow31 = 4.6566128730773926E-10;
        private const double InvTwoPow32 = 2.3283064365386963E-10;
        private const uint SeedA = 842502087;
        private const uint SeedB = 3579807591;
        private const uint SeedC = 273326509;
        /// <summary>
        /// These are 2^30 and 2^31, each a single-bit mask, the second being the top bit of a uint.
        /// </summary>
        private const uint Bit30Mask = 1073741824;
        private const uint SignBitMask = 2147483648;
        private const uint ValueOne = 1;
        private const uint ValueTwo = 2;
        private const uint ValueOneAlt = 1;
        private const uint ValueTwoAlt = 2;
        private const uint ValueThree = 3;
        private const uint ValueFour = 4;
        /// <summary>
        /// These five words are instance state, unlike the statics below, so each provider instance
        /// carries its own copy.
        /// </summary>
        private uint randomStateA;
        private uint randomStateB;
        private uint randomStateC;
        private uint randomStateD;
        private uint randomStateE;
        /// <summary>
        /// Both lock objects start null, and a C# lock statement on either of them throws
        /// ArgumentNullException until it is assigned.
        /// </summary>
        internal static object LockObject = null;
        internal static object ProviderLock = null;
        private static SortedList LicenseKeys;
        internal static byte[] PayloadBytes = null;
        internal static byte[] KeyBytes = null;
        private static SortedList CachedLicenses;
        internal static byte[] SignatureBytes = null;
        internal static string KeyText = null;
        private static string cachedKeyText = null;
        internal static string DefaultKey = null;
        internal static string ExpectedKey = null;
        private static string cachedExpectedKey = null;
        private static bool keyCached = false;
        /// <summary>
        /// Each cached string has its own loaded flag, so a value that is null can still be marked
        /// as already loaded.
        /// </summary>
        private static string cachedValue1 = null;
        private static bool cachedValue1Loaded = false;
        private static string cachedValue2 = null;
        private static bool cachedValue2Loaded = false;
        private static string cachedValue3 = null;
        private static bool cachedValue3Loaded = false;
        private static string cachedValue4 = null;
        private static bool cachedValue4Loaded = false;
        private static string cachedValue5 = null;
        private static bool cachedValue5Loaded = false;

        [DllImport("user32.dll", EntryPoint = "EnableWindow")]
        internal static extern bool EnableWindow(IntPtr P_0, bool P_1);
        /// <summary>
        /// This overload returns IntPtr, while the last one returns uint, which is the handle type
        /// that the WriteFile, ReadFile, GetFileSize and CloseHandle imports take.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "CreateFile")]
        private static extern IntPtr CreateFile(string P_0, uint P_1, int P_2, IntPtr P_3, int P_4, int P_5, IntPtr P_6);
        [DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet=CharSet.Ansi)]
        internal static extern int GetAdaptersInfo(IntPtr P_0, ref long P_1);
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess", CharSet=CharSet.Ansi, SetLastError=true)]
        internal static extern IntPtr GetCurrentProcess();
        [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", CharSet=CharSet.Auto)]
        internal static extern int GetModuleFileName(ModuleHandle P_0, StringBuilder P_1, int P_2);
        [DllImport("kernel32.dll", EntryPoint = "TerminateProcess", CharSet=CharSet.Auto, SetLastError=true)]
        internal static extern bool TerminateProcess(IntPtr P_0, int P_1);
        /// <summary>
        /// These imports take the file handle as a uint rather than an IntPtr.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WriteFile", SetLastError=true)]
        private static extern bool WriteFile(uint P_0, byte[] P_1, uint P_2, ref uint P_3, IntPtr P_4);
        [DllImport("kernel32", EntryPoint = "ReadFile", SetLastError=true)]
        private static extern uint ReadFile(uint P_0, byte[] P_1, uint P_2, ref uint P_3, IntPtr P_4);
        [DllImport("kernel32", EntryPoint = "GetFileSize", SetLastError=true)]
        private static extern uint GetFileSize(uint P_0, IntPtr P_1);
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError=true)]
        private static extern bool CloseHandle(uint P_0);
        /// <summary>
        /// This uses the same entry point as the earlier CreateFile, and C# overload resolution
        /// tells the two apart by this one's uint parameter types.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "CreateFile", SetLastError=true)]
        private static extern uint CreateFile(string P_0, uint P_1, uint P_2, IntPtr P_3, uint P_4, uint P_5, IntPtr P_6);
    }
}
