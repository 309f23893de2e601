using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace Licensing
{
    internal partial class HostLicenseProvider : LicenseProvider
    {
        private partial class BigNumber
        {
            private sealed partial class FibonacciHelper
            {
                public static BigNumber ComputeFibonacci(BigNumber value, BigNumber modulus)
                {
                    if (modulus.sign == 1u)
                        return ModInverse(value, modulus.digits[0]);

                    BigNumber[] coefficients = new BigNumber[] { 0, 1 };
                    BigNumber[] quotients = new BigNumber[2];
                    BigNumber[] remainders = new BigNumber[] { 0, 0 };
                    int step = 0;
                    BigNumber dividend = modulus;
                    BigNumber divisor = value;
                    FibonacciMatrix reducer = new FibonacciMatrix(modulus);

                    while (divisor != 0u)
                    {
                        if (step > 1)
                        {
                            BigNumber next = reducer.SubtractMod(coefficients[0], coefficients[1] * quotients[0]);
                            coefficients[0] = coefficients[1];
                            coefficients[1] = next;
                        }

                        BigNumber[] division = DivideWithRemainder(dividend, divisor);
                        quotients[0] = quotients[1];
                        quotients[1] = division[0];
                        remainders[0] = remainders[1];
                        remainders[1] = division[1];
                        dividend = divisor;
                        divisor = division[1];
                        step++;
                    }

                    if (remainders[0] != 1u)
                        throw new ArithmeticException(ResourceStrings.StringTable.GetString(11144));

                    return reducer.SubtractMod(coefficients[0], coefficients[1] * quotients[0]);
                }
            }
        }

        internal struct FirmwareTableHeader
        {
            public IntPtr Handle;
            public Int32 Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x104)]
            public String FileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x84)]
            public String AlternateFileName;
            public UInt32 FileAttributes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] Padding;
            public Int32 Size;
            public UInt32 Flags;
            public UInt32 Count;
            public IntPtr Buffer;
            public NativeTimeZoneInfo Created;
            public NativeTimeZoneInfo Accessed;
            public NativeTimeZoneInfo Written;
            public Boolean IsLocked;
            public NativeTimeZoneInfo Changed;
            public NativeTimeZoneInfo Archived;
            public Int32 Depth;
            public Int32 Version;
        }

        [GeneratedCode("wsdl", "2.0.50727.42")]
        internal delegate void LicenseChangedHandler(Object sender, LicenseEventArgs e);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct FixedString16
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String Text;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct NativeTimeZoneInfo
        {
            public IntPtr Bias;
            public FixedString16 StandardName;
            public FixedString16 DaylightName;
            public Int32 DaylightBias;
        }
    }
}

namespace Attributes
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, Inherited = false, AllowMultiple = true)]
    [ComVisible(true)]
    internal sealed class FeatureAccessAttribute : Attribute
    {
        private bool enabled;
        private bool logged;
        private bool verbose;

        public bool GetEnabled()
        {
            return enabled;
        }

        public void SetEnabled(bool value)
        {
            enabled = value;
        }

        public bool GetLogged()
        {
            return logged;
        }

        public void SetLogged(bool value)
        {
            logged = value;
        }

        public bool GetVerbose()
        {
            return verbose;
        }

        public void SetVerbose(bool value)
        {
            verbose = value;
        }

        public FeatureAccessAttribute()
        {
            enabled = true;
            logged = true;
            verbose = true;
        }
    }
}

namespace Helpers
{
    internal class LicenseKeyBuilder
    {
        public static string BuildLicenseKey(bool first, bool second, bool third, bool fourth, bool fifth, bool sixth)
        {
            return Licensing.HostLicenseProvider.ComposeLicenseKey(first, third, fourth, second, fifth, sixth);
        }
    }
}

namespace Storage
{
    internal partial class LicenseManager2
    {
        private DateTime lastChecked;
        private Boolean isRegistered;
        private Boolean isTrial;
        private Int32 trialDaysLeft;
        private Int32 graceDaysLeft;
        private Int32 maxUsers;
        private Int32 sessionCount;
        private Int32 usageCount;
        private Boolean isOffline;
        private Boolean isLocked;
        private Int32 failureCount;
        private Boolean isValidated;
        private Int32 retryCount;
        private Int32 lastErrorCode;
        private Int32 serverVersion;
        private Boolean isSynced;
        private Boolean isExpired;
        private Boolean isDirty;
        private String licensee;
        private SortedList features;
        private TimerCommand.LicenseDuration trialDuration;
        private TimerCommand.LicenseDuration expiryDuration;
        private TimerCommand.LicenseDuration renewalDuration;
        private ThreadState.LicenseState licenseState;
        private Boolean isActivated;
        private String productKey;
        private Boolean isPremium;
        private Boolean isEnterprise;
        private Boolean isDeveloper;
        private Boolean isSupported;
        private Boolean isBlocked;
        private Boolean isNetworkChecked;
        private Boolean isTampered;
        internal Licensing.HostLicenseProvider.HmacProvider CurrentLicense;

        internal LicenseManager2()
        {
            lastChecked = DateTime.Now;
            licensee = Licensing.HostLicenseProvider.RegistryPaths.Fragment12;
            features = new SortedList();
            productKey = ResourceStrings.StringTable.GetString(11170);
        }

        public TimerCommand.LicenseDuration GetTrialDuration()
        {
            return trialDuration;
        }

        public void SetTrialDuration(TimerCommand.LicenseDuration value)
        {
            trialDuration = value;
        }

        public TimerCommand.LicenseDuration GetExpiryDuration()
        {
            return expiryDuration;
        }

        public void SetExpiryDuration(TimerCommand.LicenseDuration value)
        {
            expiryDuration = value;
        }

        public TimerCommand.LicenseDuration GetRenewalDuration()
        {
            return renewalDuration;
        }

        public void SetRenewalDuration(TimerCommand.LicenseDuration value)
        {
            renewalDuration = value;
        }

        public ThreadState.LicenseState GetLicenseState()
        {
            return licenseState;
        }

        public void SetLicenseState(ThreadState.LicenseState value)
        {
            licenseState = value;
        }

        public bool GetIsActivated()
        {
            return isActivated;
        }

        public void SetIsActivated(bool value)
        {
            isActivated = value;
        }

        public string GetProductKey()
        {
            return productKey;
        }

        public void SetProductKey(string value)
        {
            productKey = value;
        }

        public DateTime GetLastChecked()
        {
            return lastChecked;
        }

        public void SetLastChecked(DateTime value)
        {
            lastChecked = value;
        }

        public bool GetIsRegistered()
        {
            return isRegistered;
        }

        public void SetIsRegistered(bool value)
        {
            isRegistered = value;
        }

        public bool GetIsTrial()
        {
            return isTrial;
        }

        public void SetIsTrial(bool value)
        {
            isTrial = value;
        }

        public int GetTrialDaysLeft()
        {
            return trialDaysLeft;
        }

        public void SetTrialDaysLeft(int value)
        {
            trialDaysLeft = value;
        }

        public int GetGraceDaysLeft()
        {
            return graceDaysLeft;
        }

        public void SetGraceDaysLeft(int value)
        {
            graceDaysLeft = value;
        }

        public int GetMaxUsers()
        {
            return maxUsers;
        }

        public void SetMaxUsers(int value)
        {
            maxUsers = value;
        }

        public int GetUsageCount()
        {
            return usageCount;
        }

        public void SetUsageCount(int value)
        {
            usageCount = value;
        }

        public bool GetIsOffline()
        {
            return isOffline;
        }

        public void SetIsOffline(bool value)
        {
            isOffline = value;
        }

        public bool GetIsLocked()
        {
            return isLocked;
        }

        public void SetIsLocked(bool value)
        {
            isLocked = value;
        }

        public int GetFailureCount()
        {
            return failureCount;
        }

        public void SetFailureCount(int value)
        {
            failureCount = value;
        }

        public bool GetIsValidated()
        {
            return isValidated;
        }

        public void SetIsValidated(bool value)
        {
            isValidated = value;
        }

        public int GetRetryCount()
        {
            return retryCount;
        }

        public void SetRetryCount(int value)
        {
            retryCount = value;
        }

        public int GetLastErrorCode()
        {
            return lastErrorCode;
        }

        public void SetLastErrorCode(int value)
        {
            lastErrorCode = value;
        }

        public int GetServerVersion()
        {
            return serverVersion;
        }

        public void SetServerVersion(int value)
        {
            serverVersion = value;
        }

        public bool GetIsSynced()
        {
            return isSynced;
        }

        public void SetIsSynced(bool value)
        {
            isSynced = value;
        }

        public bool GetIsExpired()
        {
            return isExpired;
        }

        public void SetIsExpired(bool value)
        {
            isExpired = value;
        }

        public string GetToken()
        {
            try
            {
                lock (Licensing.HostLicenseProvider.primaryLock)
                {
                    Licensing.HostLicenseProvider.GetMachineKey();
                    Licensing.HostLicenseProvider.HmacProvider newest = null;

                    try
                    {
                        string keyRoot = Licensing.HostLicenseProvider.RegistryPaths.Fragment01;
                        string keyPath = Licensing.HostLicenseProvider.FourthText + ResourceStrings.StringTable.GetString(11188);
                        RegistryKey hive = Registry.CurrentUser;
                        if (Licensing.HostLicenseProvider.UseMachineHive())
                            hive = Registry.LocalMachine;
                        RegistryKey key = hive.OpenSubKey(keyRoot + keyPath, false);
                        if (key != null)
                        {
                            var fromRegistry = new Licensing.HostLicenseProvider.HmacProvider();
                            fromRegistry.Load((string)key.GetValue(ResourceStrings.StringTable.GetString(11194)), Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC);
                            if (newest == null)
                                newest = fromRegistry;
                            if (fromRegistry.Checksum > newest.Checksum)
                                newest = fromRegistry;
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        string assemblyLocation = ResourceStrings.StringTable.GetAssemblyLocation(GetType().Assembly).ToString();
                        if (assemblyLocation.Length > 0 && File.Exists(assemblyLocation))
                        {
                            var besideProgram = new Licensing.HostLicenseProvider.HmacProvider();
                            besideProgram.Load(Licensing.HostLicenseProvider.ReadLicenseFile(Path.GetDirectoryName(assemblyLocation), Licensing.HostLicenseProvider.ThirdText), Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC);
                            if (newest == null)
                                newest = besideProgram;
                            if (besideProgram.Checksum > newest.Checksum)
                                newest = besideProgram;
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        string sharedPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Licensing.HostLicenseProvider.RegistryPaths.Fragment03 + Licensing.HostLicenseProvider.ThirdText;
                        if (File.Exists(sharedPath))
                        {
                            var fromShared = new Licensing.HostLicenseProvider.HmacProvider();
                            fromShared.Load(Encoding.Unicode.GetString(Licensing.HostLicenseProvider.ReadAllFileBytes(sharedPath)), Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC);
                            if (newest == null)
                                newest = fromShared;
                            if (fromShared.Checksum > newest.Checksum)
                                newest = fromShared;
                        }
                    }
                    catch
                    {
                    }

                    if (newest == null)
                        newest = new Licensing.HostLicenseProvider.HmacProvider();
                    return newest.Token;
                }
            }
            catch
            {
            }
            return "";
        }

        public void SetToken(string value)
        {
            try
            {
                lock (Licensing.HostLicenseProvider.primaryLock)
                {
                    Licensing.HostLicenseProvider.GetMachineKey();
                    Licensing.HostLicenseProvider.HmacProvider newest = null;

                    try
                    {
                        string keyRoot = Licensing.HostLicenseProvider.RegistryPaths.Fragment01;
                        string keyPath = Licensing.HostLicenseProvider.FourthText + ResourceStrings.StringTable.GetString(11200);
                        RegistryKey hive = Registry.CurrentUser;
                        if (Licensing.HostLicenseProvider.UseMachineHive())
                            hive = Registry.LocalMachine;
                        RegistryKey key = hive.OpenSubKey(keyRoot + keyPath, false);
                        if (key != null)
                        {
                            var fromRegistry = new Licensing.HostLicenseProvider.HmacProvider();
                            fromRegistry.Load((string)key.GetValue(ResourceStrings.StringTable.GetString(11206)), Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC);
                            if (newest == null)
                                newest = fromRegistry;
                            if (fromRegistry.Checksum > newest.Checksum)
                                newest = fromRegistry;
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        string assemblyLocation = ResourceStrings.StringTable.GetAssemblyLocation(GetType().Assembly).ToString();
                        if (assemblyLocation.Length > 0 && File.Exists(assemblyLocation))
                        {
                            var besideProgram = new Licensing.HostLicenseProvider.HmacProvider();
                            besideProgram.Load(Licensing.HostLicenseProvider.ReadLicenseFile(Path.GetDirectoryName(assemblyLocation), Licensing.HostLicenseProvider.ThirdText), Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC);
                            if (newest == null)
                                newest = besideProgram;
                            if (besideProgram.Checksum > newest.Checksum)
                                newest = besideProgram;
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        string sharedPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Licensing.HostLicenseProvider.RegistryPaths.Fragment03 + Licensing.HostLicenseProvider.ThirdText;
                        if (File.Exists(sharedPath))
                        {
                            var fromShared = new Licensing.HostLicenseProvider.HmacProvider();
                            fromShared.Load(Encoding.Unicode.GetString(Licensing.HostLicenseProvider.ReadAllFileBytes(sharedPath)), Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC);
                            if (newest == null)
                                newest = fromShared;
                            if (fromShared.Checksum > newest.Checksum)
                                newest = fromShared;
                        }
                    }
                    catch
                    {
                    }

                    if (newest == null)
                        newest = new Licensing.HostLicenseProvider.HmacProvider();
                    newest.Token = value;

                    try
                    {
                        string keyRoot = Licensing.HostLicenseProvider.RegistryPaths.Fragment01;
                        string keyPath = Licensing.HostLicenseProvider.FourthText + ResourceStrings.StringTable.GetString(11212);
                        RegistryKey hive = Registry.CurrentUser;
                        if (Licensing.HostLicenseProvider.UseMachineHive())
                            hive = Registry.LocalMachine;
                        RegistryKey key = hive.OpenSubKey(keyRoot + keyPath, false);
                        if (key == null)
                        {
                            hive = Registry.CurrentUser;
                            if (Licensing.HostLicenseProvider.UseMachineHive())
                                hive = Registry.LocalMachine;
                            key = hive.CreateSubKey(keyRoot + keyPath);
                        }
                        hive = Registry.CurrentUser;
                        if (Licensing.HostLicenseProvider.UseMachineHive())
                            hive = Registry.LocalMachine;
                        key = hive.OpenSubKey(keyRoot + keyPath, true);
                        if (key != null)
                        {
                            key.SetValue(ResourceStrings.StringTable.GetString(11218), newest.Serialize(Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC));
                            key.Close();
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        string assemblyLocation = ResourceStrings.StringTable.GetAssemblyLocation(GetType().Assembly).ToString();
                        if (assemblyLocation.Length > 0 && File.Exists(assemblyLocation))
                            Licensing.HostLicenseProvider.TryComputeNativeHash(Path.GetDirectoryName(assemblyLocation), Licensing.HostLicenseProvider.ThirdText, newest.Serialize(Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC));
                    }
                    catch
                    {
                    }

                    try
                    {
                        FileStream stream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Licensing.HostLicenseProvider.RegistryPaths.Fragment03 + Licensing.HostLicenseProvider.ThirdText, FileMode.Create, FileAccess.ReadWrite);
                        byte[] data = Encoding.Unicode.GetBytes(newest.Serialize(Licensing.HostLicenseProvider.DataBlockB, Licensing.HostLicenseProvider.DataBlockC));
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        public bool GetIsDirty()
        {
            return isDirty;
        }

        public void SetIsDirty(bool value)
        {
            isDirty = value;
        }

        public string GetLicensee()
        {
            return licensee;
        }

        public void SetLicensee(string value)
        {
            licensee = value;
        }

        public SortedList GetFeatures()
        {
            return features;
        }

        public void SetFeatures(SortedList value)
        {
            features = value;
        }

        public bool GetIsPremium()
        {
            return isPremium;
        }

        public void SetIsPremium(bool value)
        {
            isPremium = value;
        }

        public bool GetIsEnterprise()
        {
            return isEnterprise;
        }

        public void SetIsEnterprise(bool value)
        {
            isEnterprise = value;
        }

        public bool GetIsDeveloper()
        {
            return isDeveloper;
        }

        public void SetIsDeveloper(bool value)
        {
            isDeveloper = value;
        }

        public bool GetIsSupported()
        {
            return isSupported;
        }

        public void SetIsSupported(bool value)
        {
            isSupported = value;
        }

        public bool GetIsBlocked()
        {
            return isBlocked;
        }

        public void SetIsBlocked(bool value)
        {
            isBlocked = value;
        }

        public bool GetIsNetworkChecked()
        {
            return isNetworkChecked;
        }

        public void SetIsNetworkChecked(bool value)
        {
            isNetworkChecked = value;
        }

        public bool GetIsTampered()
        {
            return isTampered;
        }

        public void SetIsTampered(bool value)
        {
            isTampered = value;
        }

        public int GetSessionCount()
        {
            return sessionCount;
        }

        public void SetSessionCount(int value)
        {
            sessionCount = value;
        }
    }
}
