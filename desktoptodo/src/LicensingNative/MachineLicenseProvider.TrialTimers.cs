/*
 * Enforces trial limits from System.Threading.Timer callbacks. A one-shot startup handler expires
 * the license outright. RunCountChecker, DayCountChecker and LaunchCountChecker tick against an
 * expiration date, a count of elapsed days and a launch count. Each checker takes
 * MachineLicenseProvider.LockObject and updates the shared KeyedHashProvider, then writes its
 * encrypted form to three places: a registry key, a file beside the host assembly (via
 * TryComputeHash), and a file under CommonApplicationData. Once a limit is crossed, the host is
 * marked Expired and the license released, the checker's timer is disposed, a message is
 * optionally shown, and with CloseOnExpiry the process is terminated with exit code 1. The run and
 * day checkers hold references to each other and bump each other's RunCount, which
 * RequireAllChecks compares against a target.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.Permissions;
using System.Threading;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LicensingNative {
    #region MachineLicenseProvider
    internal partial class MachineLicenseProvider : LicenseProvider {
        #region StartupTimerHandler class
        private partial class StartupTimerHandler {
            #region OnTimerElapsed(e)
            /// <summary>
            /// TpDvid1Ro is disposed in its own empty catch, so a failure there cannot stop the
            /// expiry steps that follow. From then on every step sits inside the outer catch, so no
            /// exception escapes to the timer thread.
            /// </summary>
            internal void OnTimerElapsed(Object e)
            {
                try
                {
                    this.TpDvid1Ro.Dispose();
                }
                catch {
                }
                
                try
                {
                    HostProvider.Instance.GetHost().SetStatus(HostOperation.Status.Expired);
                    // The host is in at most one mode, so at most one of the two release calls
                    // runs. In any other mode the license id is not released at all.
                    if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Remote) HostProvider.Instance.GetHost().ReleaseRemote(HostProvider.Instance.GetHost().GetLicenseId());
                    if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Local) HostProvider.Instance.GetHost().ReleaseLocal(HostProvider.Instance.GetHost().GetLicenseId());

                    if (this.settings.ShowExpiredMessage)
                    {
                        // The reminder fires 90000 ms from now and then every 30000 ms, and its
                        // handler terminates the process. It is scheduled whenever
                        // ShowExpiredMessage is set, even when CloseOnExpiry is false. So in that
                        // case the process still ends about 90 seconds after this point, whatever
                        // ShowMessage does.
                        MachineLicenseProvider.ReminderTimerHandler.Timer = new System.Threading.Timer( new System.Threading.TimerCallback(new ReminderTimerHandler().OnTimerElapsed), null, 90000, 30000);

                        if (this.settings.CloseOnExpiry)
                        {
                            try
                            {
                                IntPtr windowHandle;
                                windowHandle = Process.GetCurrentProcess().MainWindowHandle;
                                // EnableWindow(handle, false) blocks mouse and keyboard input to
                                // the main window while the message is up. MainWindowHandle is
                                // zero when the process has no main window, and any failure is
                                // ignored.
                                MachineLicenseProvider.EnableWindow(windowHandle, false);
                            }
                            catch { }
                        }
                        
                        string message = this.settings.ExpiredMessage;
                        MachineLicenseProvider.ShowMessage(message);
                    
                    }
                    
                    // Termination is checked separately from the message. With CloseOnExpiry set
                    // and ShowExpiredMessage clear, the process ends here with no message and no
                    // reminder.
                    if (this.settings.CloseOnExpiry)
                    {
                        try
                        {
                            IntPtr processHandle;
                            processHandle = MachineLicenseProvider.GetCurrentProcess();
                            MachineLicenseProvider.TerminateProcess(processHandle, 1);
                        }
                        catch { }
                    }
                    
                }
                catch { }
            }
            #endregion
        }
        #endregion
        #region ReminderTimerHandler class
        /// <summary>
        /// Timer is static, so each expiry path that schedules a reminder overwrites the same
        /// field. The callback disposes whatever timer the field holds at the time it fires.
        /// </summary>
        private class ReminderTimerHandler {
            internal static System.Threading.Timer Timer;
            #region OnTimerElapsed(e)
            internal void OnTimerElapsed(Object e)
            {

                // The timer is disposed before the termination attempt, so the 30-second period
                // does not fire again if TerminateProcess fails.
                Timer.Dispose();

                try
                {
                    IntPtr processHandle;
                    processHandle = MachineLicenseProvider.GetCurrentProcess();
                    MachineLicenseProvider.TerminateProcess(processHandle, 1);
                }
                catch { }
            }
            #endregion
        }
        #endregion
        #region RunCountChecker class
        /// <summary>
        /// Checks the configured expiration date on each timer tick. It also shares an expired-tick
        /// counter with its DayChecker so that RequireAllChecks can take both checks into account.
        /// </summary>
        private class RunCountChecker {
            internal System.Threading.Timer Timer;
            internal int TargetRunCount = 0;
            internal int RunCount = 0;
            /// <summary>
            /// DayChecker is dereferenced once the expiration date has passed, so it must be
            /// assigned before that happens.
            /// </summary>
            internal DayCountChecker DayChecker;
            #region RunCountChecker(settings, licenseInfo, hostType, keyData, iv)
            private ChecksumVerifier settings;
            private KeyedHashProvider licenseInfo;
            /// <summary>
            /// keyData and iv4 are passed unchanged to licenseInfo.Encrypt on every write, so all
            /// three stored copies are produced with the same key and IV.
            /// </summary>
            private Type hostType; private byte[] keyData = new byte[0]; private byte[] iv4 = new byte[0];
            public RunCountChecker(ChecksumVerifier settings, KeyedHashProvider licenseInfo, Type hostType, byte[] keyData, byte[] iv) {
                this.settings = settings;
                this.licenseInfo = licenseInfo;
                this.hostType = hostType; this.keyData = keyData; this.iv4 = iv;
            }
            internal void OnTimerElapsed(object e)
            {
                bool lockTaken = false;
                Object lockObject = default(Object);
    
                try
                {
                    // The Enter(obj, ref lockTaken) form sets lockTaken only when the lock is
                    // held, so the finally block exits only a lock that was actually taken. The
                    // shared LockObject keeps the checkers from changing licenseInfo at the same
                    // time.
                    Monitor.Enter(lockObject = MachineLicenseProvider.LockObject, ref lockTaken);
                    // LastCheck only moves forward. If the clock has been set back, nothing is
                    // updated or persisted. Example: LastCheck is 10 June and Now is 5 June, so
                    // this block is skipped and LastCheck stays at 10 June.
                    if (DateTime.Compare(System.DateTime.Now, this.licenseInfo.LastCheck) >= 0)
                    {
                        this.licenseInfo.LastCheck = System.DateTime.Now;

                        try
                        {
                            string registryPath, subKeyName;
                            registryPath = MachineLicenseProvider.Constants.RegistryRoot;
                            subKeyName = MachineLicenseProvider.ExpectedKey + StringTable.ResourceStrings.Get(57724);

                            RegistryKey root;
                            root = Registry.CurrentUser;
                            // IsMachineWide selects HKEY_LOCAL_MACHINE, otherwise
                            // HKEY_CURRENT_USER. The same choice is repeated before each open so
                            // every step addresses the same hive.
                            if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                            
                            RegistryKey key;
                            key = root.OpenSubKey(registryPath + subKeyName, false);
                            
                            // A read-only open that returns null means the key is missing, so it
                            // is created. The key is then reopened writable below, whichever path
                            // was taken.
                            if (key == null)
                            {
                                root = Registry.CurrentUser;
                                if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                                key = root.CreateSubKey(registryPath + subKeyName);
                            }

                            root = Registry.CurrentUser;
                            if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                            key = root.OpenSubKey(registryPath + subKeyName, true);

                            if (key != null)
                            {
                                // The value name comes from the resource string table. The stored
                                // value is the encrypted string of the whole licenseInfo, not a
                                // single field.
                                key.SetValue(StringTable.ResourceStrings.Get(57730), this.licenseInfo.Encrypt(keyData, iv4));
                                key.Close();
                            }
                        }
                        catch { }

                        try
                        {
                            // The assembly path is fetched up to three times. The write runs only
                            // when that path is non-empty and names an existing file, and it
                            // targets that file's directory using DefaultKey as the name.
                            if (StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString().Length > 0 && File.Exists(StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString()))
                                MachineLicenseProvider.TryComputeHash(Path.GetDirectoryName(StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString()), MachineLicenseProvider.DefaultKey, this.licenseInfo.Encrypt(keyData, iv4));
                        }
                        catch { }

                        try
                        {
                            // FileMode.Create truncates any existing file, so the file holds only
                            // the latest state. The path is plain string concatenation, so any
                            // separators between the folder, DataFolder and DefaultKey must
                            // already be part of those strings.
                            FileStream stream = new FileStream(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + MachineLicenseProvider.Constants.DataFolder + MachineLicenseProvider.DefaultKey, FileMode.Create, FileAccess.ReadWrite);

                            // Encoding.Unicode.GetBytes yields UTF-16 little-endian bytes with no
                            // byte order mark, two bytes per char.
                            byte[] data = Encoding.Unicode.GetBytes(this.licenseInfo.Encrypt(keyData, iv4));
                            stream.Write(data, 0, data.Length);

                            stream.Close();
                        }
                        catch { }
                    }
                    
                    if (this.licenseInfo.LastCheck >= this.settings.ExpirationDate)
                    {
                        // Both counters grow on every tick past the date. Without
                        // RequireAllChecks, a single tick here expires, because RunCount is then
                        // above 0. With it, RunCount must equal TargetRunCount exactly. Example:
                        // with a target of 2, one tick here plus one DayChecker tick past its
                        // limit gives 2; so do two ticks here alone.
                        this.DayChecker.RunCount++;
                        this.RunCount++;
                        
                        if ((this.settings.RequireAllChecks && this.TargetRunCount == this.RunCount) || (!this.settings.RequireAllChecks && this.RunCount > 0))
                        {
                            try
                            {
                                HostProvider.Instance.GetHost().SetStatus(HostOperation.Status.Expired);
                                if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Remote) HostProvider.Instance.GetHost().ReleaseRemote(HostProvider.Instance.GetHost().GetLicenseId());
                                if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Local) HostProvider.Instance.GetHost().ReleaseLocal(HostProvider.Instance.GetHost().GetLicenseId());

                                // The timer is disposed before the message is shown, so no further
                                // tick can run this expiry again.
                                this.Timer.Dispose();

                                if (this.settings.ShowExpirationMessage)
                                {
                                    string message;
                                    message = settings.ExpirationMessage;
                                    // The date tokens are filled with DateTime.ToString(), so
                                    // their format follows the current culture.
                                    message = message.Replace(MachineLicenseProvider.Constants.ExpirationDateToken, settings.ExpirationDate.ToString());
                                    message = message.Replace(MachineLicenseProvider.Constants.CurrentDateToken, System.DateTime.Now.ToString());

                                    if (settings.CloseOnExpiry)
                                    {
                                        // Unlike the startup handler, this path schedules the
                                        // 90-second reminder only when CloseOnExpiry is set.
                                        MachineLicenseProvider.ReminderTimerHandler.Timer = new System.Threading.Timer(new System.Threading.TimerCallback(new ReminderTimerHandler().OnTimerElapsed), null, 90000, 30000);

                                        try
                                        {
                                            IntPtr windowHandle;
                                            windowHandle = Process.GetCurrentProcess().MainWindowHandle;
                                            MachineLicenseProvider.EnableWindow(windowHandle, false);
                                        }
                                        catch { }
                                    }
                                    MachineLicenseProvider.ShowMessage(message);
                                }
                                

                                if (this.settings.CloseOnExpiry)
                                {
                                    try
                                    {
                                        IntPtr processHandle;
                                        processHandle = MachineLicenseProvider.GetCurrentProcess();
                                        MachineLicenseProvider.TerminateProcess(processHandle, 1);
                                    }
                                    catch { }
                                    // Returning skips nothing except the end of the method. The
                                    // finally block still releases the lock.
                                    return;
                                }
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(lockObject);
                }
            }
            #endregion
        }
        #endregion
        #region DayCountChecker class
        /// <summary>
        /// Counts whole days of use across ticks and expires once DaysUsed exceeds DaysLimit. It
        /// feeds its RunCountChecker's counter the same way that checker feeds this one.
        /// </summary>
        private class DayCountChecker {
            internal System.Threading.Timer Timer;
            #region DayCountChecker(settings, licenseInfo, hostType, keyData, iv)
            private ChecksumVerifier settings;
            private KeyedHashProvider licenseInfo;
            /// <summary>
            /// DayCount is the RequireAllChecks target, compared for equality with RunCount, which
            /// has already been incremented to at least 1 at that point.
            /// </summary>
            internal int DayCount = 0;
            internal int RunCount = 0;
            internal RunCountChecker usageChecker;
            private Type hostType; private byte[] keyData = new byte[0]; private byte[] iv3 = new byte[0];
            public DayCountChecker(ChecksumVerifier settings, KeyedHashProvider licenseInfo, Type hostType, byte[] keyData, byte[] iv) {
                this.settings = settings;
                this.licenseInfo = licenseInfo;
                this.hostType = hostType; this.keyData = keyData; this.iv3 = iv;
            }
            internal void OnTimerElapsed(Object e)
            {
                bool lockTaken = false;
                Object lockObject = default(Object);
    
                try
                {
                    Monitor.Enter(lockObject = MachineLicenseProvider.LockObject, ref lockTaken);
                    int previousDays = this.licenseInfo.DaysUsed;
                    
                    // The test is true whenever at least one whole day lies between LastDay and
                    // Now, in either direction, because Abs is taken. TimeSpan.Days truncates
                    // toward zero, so 23 hours counts as 0 and nothing is updated.
                    if (previousDays != this.licenseInfo.DaysUsed + System.Math.Abs(System.DateTime.Now.Subtract(this.licenseInfo.LastDay).Days))
                    {
                        // Days are added as an absolute value, so moving the clock back still adds
                        // usage. Example: LastDay 1 March 00:00 with Now 4 March 10:00 adds 3;
                        // with Now 27 February 10:00 the span is -1 day 14 hours, which adds 1.
                        this.licenseInfo.DaysUsed += System.Math.Abs(System.DateTime.Now.Subtract(this.licenseInfo.LastDay).Days);
                        // LastDay is reset to today's midnight, not Now, so the next measure
                        // starts at the day boundary. Example: after a tick at 4 March 10:00, a
                        // tick at 5 March 09:00 gives a span of 1 day 9 hours and adds 1.
                        System.DateTime today = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);

                        licenseInfo.LastDay = today;

                        // The new total goes to the host before persisting, so the host sees it
                        // even if every write below fails.
                        HostProvider.Instance.GetHost().SetDaysUsed(this.licenseInfo.DaysUsed);

                        try
                        {
                            string registryPath, subKeyName;
                            registryPath = MachineLicenseProvider.Constants.RegistryRoot;
                            subKeyName = MachineLicenseProvider.ExpectedKey + StringTable.ResourceStrings.Get(57736);

                            RegistryKey root;
                            root = Registry.CurrentUser;
                            if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                            
                            RegistryKey key;
                            key = root.OpenSubKey(registryPath + subKeyName, false);
                            
                            if (key == null)
                            {
                                root = Registry.CurrentUser;
                                if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                                key = root.CreateSubKey(registryPath + subKeyName);
                            }

                            root = Registry.CurrentUser;
                            if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                            key = root.OpenSubKey(registryPath + subKeyName, true);

                            if (key != null)
                            {
                                key.SetValue(StringTable.ResourceStrings.Get(57742), this.licenseInfo.Encrypt(keyData, iv3)); key.Close();
                            }
                        }
                        catch { }

                        try
                        {
                            if (StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString().Length > 0 && File.Exists(StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString()))
                                MachineLicenseProvider.TryComputeHash(Path.GetDirectoryName(StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString()), MachineLicenseProvider.DefaultKey, this.licenseInfo.Encrypt(keyData, iv3));
                        }
                        catch { }

                        try
                        {
                            FileStream stream = new FileStream(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + MachineLicenseProvider.Constants.DataFolder + MachineLicenseProvider.DefaultKey, FileMode.Create, FileAccess.ReadWrite);
                            byte[] data = Encoding.Unicode.GetBytes(this.licenseInfo.Encrypt(keyData, iv3));
                            stream.Write(data, 0, data.Length);
                            stream.Close();
                        }
                        catch { }
                    }
                    
                    // The test is strictly greater than the limit. Example: with DaysLimit 30,
                    // expiry happens when DaysUsed reaches 31.
                    if (this.licenseInfo.DaysUsed > this.settings.DaysLimit)
                    {
                        // This increments the linked RunCountChecker's RunCount as well as this
                        // one. That lets the RunCountChecker's RequireAllChecks test count this
                        // day limit as passed.
                        this.usageChecker.RunCount++;
                        this.RunCount++;
                        
                        if ((this.settings.RequireAllChecks && this.DayCount == this.RunCount) || (!this.settings.RequireAllChecks && this.RunCount > 0))
                        {
                            try
                            {
                                HostProvider.Instance.GetHost().SetStatus(HostOperation.Status.Expired);
                                if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Remote) HostProvider.Instance.GetHost().ReleaseRemote(HostProvider.Instance.GetHost().GetLicenseId());
                                if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Local) HostProvider.Instance.GetHost().ReleaseLocal(HostProvider.Instance.GetHost().GetLicenseId());

                                this.Timer.Dispose();

                                if (this.settings.ShowDaysMessage)
                                {
                                    int daysLeft;
                                    daysLeft = this.settings.DaysLimit - this.licenseInfo.DaysUsed;
                                    // In this branch DaysUsed exceeds DaysLimit, so the difference
                                    // is negative for ordinary values and the message shows 0 days
                                    // left.
                                    if (daysLeft < 0) daysLeft = 0;
                                    string message;
                                    message = this.settings.DaysMessage;
                                    message = message.Replace(MachineLicenseProvider.Constants.DaysUsedToken, this.licenseInfo.DaysUsed.ToString());
                                    message = message.Replace(MachineLicenseProvider.Constants.DaysLimitToken, this.settings.DaysLimit.ToString());
                                    message = message.Replace(MachineLicenseProvider.Constants.DaysLeftToken, daysLeft.ToString());

                                    if (settings.CloseOnExpiry)
                                    {
                                        MachineLicenseProvider.ReminderTimerHandler.Timer = new System.Threading.Timer(new System.Threading.TimerCallback(new ReminderTimerHandler().OnTimerElapsed), null, 90000, 30000);

                                        try
                                        {
                                            IntPtr windowHandle;
                                            windowHandle = Process.GetCurrentProcess().MainWindowHandle;
                                            MachineLicenseProvider.EnableWindow(windowHandle, false);
                                        }
                                        catch { }
                                    }
                                    MachineLicenseProvider.ShowMessage(message);
                                }

                                if (this.settings.CloseOnExpiry)
                                {
                                    try
                                    {
                                        IntPtr processHandle;
                                        processHandle = MachineLicenseProvider.GetCurrentProcess();
                                        MachineLicenseProvider.TerminateProcess(processHandle, 1);
                                    }
                                    catch { }
                                    return;
                                }
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(lockObject);
                }
            }
            #endregion
        }
        #endregion
        #region LaunchCountChecker class
        /// <summary>
        /// Counts launches. Every tick adds one to RunsUsed and persists the new value. There is no
        /// clock check and no RequireAllChecks handling, so reaching RunsLimit alone triggers
        /// expiry.
        /// </summary>
        private class LaunchCountChecker {
            internal System.Threading.Timer Timer;
            #region LaunchCountChecker(settings, licenseInfo, hostType, keyData, iv)
            private ChecksumVerifier settings;
            private KeyedHashProvider licenseInfo;
            private Type hostType; private byte[] keyData = new byte[0]; private byte[] iv2 = new byte[0];
            public LaunchCountChecker(ChecksumVerifier settings, KeyedHashProvider licenseInfo, Type hostType, byte[] keyData, byte[] iv) {
                this.settings = settings;
                this.licenseInfo = licenseInfo;
                this.hostType = hostType; this.keyData = keyData; this.iv2 = iv;
            }
            internal void OnTimerElapsed(Object e)
            {
                bool lockTaken = false;
                Object lockObject = default(Object);
    
                try
                {
                    Monitor.Enter(lockObject = MachineLicenseProvider.LockObject, ref lockTaken);
                    
                    // RunsUsed is incremented before any persistence, so the in-memory count grows
                    // even if all three writes fail.
                    this.licenseInfo.RunsUsed++;

                    HostProvider.Instance.GetHost().SetRunsUsed(this.licenseInfo.RunsUsed);

                    try
                    {
                        string registryPath, subKeyName;
                        registryPath = MachineLicenseProvider.Constants.RegistryRoot;
                        subKeyName = MachineLicenseProvider.ExpectedKey + StringTable.ResourceStrings.Get(57748);

                        RegistryKey root;
                        root = Registry.CurrentUser;
                        if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                        
                        RegistryKey key;
                        key = root.OpenSubKey(registryPath + subKeyName, false);
                        
                        if (key == null)
                        {
                            root = Registry.CurrentUser;
                            if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                            key = root.CreateSubKey(registryPath + subKeyName);
                        }

                        root = Registry.CurrentUser;
                        if (MachineLicenseProvider.IsMachineWide()) root = Registry.LocalMachine;
                        key = root.OpenSubKey(registryPath + subKeyName, true);

                        if (key != null)
                        {
                            key.SetValue(StringTable.ResourceStrings.Get(57754), this.licenseInfo.Encrypt(keyData, iv2));
                            key.Close();
                        }
                    }
                    catch { }

                    try
                    {
                        if (StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString().Length > 0 && File.Exists(StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString()))
                            MachineLicenseProvider.TryComputeHash(Path.GetDirectoryName(StringTable.ResourceStrings.GetAssemblyPath(this.hostType.Assembly).ToString()), MachineLicenseProvider.DefaultKey, this.licenseInfo.Encrypt(keyData, iv2));
                    }
                    catch { }

                    try
                    {
                        FileStream stream = new FileStream(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + MachineLicenseProvider.Constants.DataFolder + MachineLicenseProvider.DefaultKey, FileMode.Create, FileAccess.ReadWrite);
                        byte[] data = Encoding.Unicode.GetBytes(this.licenseInfo.Encrypt(keyData, iv2));
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                    catch { }

                    // The test is greater-or-equal. Example: with RunsLimit 5, the tick that takes
                    // RunsUsed from 4 to 5 expires.
                    if (this.licenseInfo.RunsUsed >= this.settings.RunsLimit)
                    {
                        HostProvider.Instance.GetHost().SetStatus(HostOperation.Status.Expired);
                        if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Remote) HostProvider.Instance.GetHost().ReleaseRemote(HostProvider.Instance.GetHost().GetLicenseId());
                        if (HostProvider.Instance.GetHost().GetMode() == HostState.Mode.Local) HostProvider.Instance.GetHost().ReleaseLocal(HostProvider.Instance.GetHost().GetLicenseId());

                        // Disposing here stops further ticks, so RunsUsed is not incremented again
                        // after expiry.
                        this.Timer.Dispose();

                        if (this.settings.ShowRunsMessage)
                        {
                            int runsLeft;
                            runsLeft = this.settings.RunsLimit - this.licenseInfo.RunsUsed;
                            // Here RunsUsed is at least RunsLimit, so the difference is at most 0
                            // for ordinary values and the message shows 0 runs left.
                            if (runsLeft < 0) runsLeft = 0;
                            string message;
                            message = this.settings.RunsMessage;
                            message = message.Replace(MachineLicenseProvider.Constants.RunsUsedToken, this.licenseInfo.RunsUsed.ToString());
                            message = message.Replace(MachineLicenseProvider.Constants.RunsLimitToken, this.settings.RunsLimit.ToString());
                            message = message.Replace(MachineLicenseProvider.Constants.RunsLeftToken, runsLeft.ToString());

                            if (this.settings.CloseOnExpiry)
                            {
                                MachineLicenseProvider.ReminderTimerHandler.Timer = new System.Threading.Timer(new System.Threading.TimerCallback(new ReminderTimerHandler().OnTimerElapsed), null, 90000, 30000);

                                try
                                {
                                    IntPtr windowHandle;
                                    windowHandle = Process.GetCurrentProcess().MainWindowHandle;
                                    MachineLicenseProvider.EnableWindow(windowHandle, false);
                                }
                                catch { }
                            }
                            MachineLicenseProvider.ShowMessage(message);
                        }

                        // There is no return after termination here; the method falls through to
                        // the finally block, which releases the lock.
                        if (this.settings.CloseOnExpiry)
                        {
                            try
                            {
                                IntPtr processHandle;
                                processHandle = MachineLicenseProvider.GetCurrentProcess();
                                MachineLicenseProvider.TerminateProcess(processHandle, 1);
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(lockObject);
                }
            
            }
            #endregion
        }
        #endregion
        #region ModuleHandle structure
        /// <summary>
        /// Pairs an object reference with a native pointer. The explicit IntPtr conversion and
        /// GetPointer both return Pointer, and ReferenceValue and PointerValue return the two
        /// fields as stored.
        /// </summary>
        [ComVisible(true)]
        internal struct ModuleHandle {
            internal System.Object Reference; internal System.IntPtr Pointer;
            #region ModuleHandle(reference, pointer)
            public ModuleHandle(Object reference, IntPtr pointer) {
                this.Reference = reference;
                this.Pointer = pointer;
            }
            [SpecialName]
            public System.Object ReferenceValue() {
                return this.Reference;
            }
            [SpecialName]
            public System.IntPtr PointerValue() {
                return this.Pointer;
            }
            public static explicit operator IntPtr(MachineLicenseProvider.ModuleHandle handle) {
                return handle.Pointer;
            }
            public static IntPtr GetPointer(MachineLicenseProvider.ModuleHandle handle) {
                return handle.Pointer;
            }
            #endregion
        }
        #endregion
        #region LicenseValidator class
        /// <summary>
        /// LicenseManager.Validate reads the LicenseProviderAttribute of the type it is given and
        /// throws LicenseException when no valid license is granted. The type passed here is the
        /// one returned by TypeResolver.ResolveTypeHandle.
        /// </summary>
        [LicenseProvider(typeof(MachineLicenseProvider))]
        private class LicenseValidator {
            private void ValidateLicense()
            {
                LicenseManager.Validate(Type.GetTypeFromHandle(TypeResolver.ResolveTypeHandle(33554548)));
            }
        }
        #endregion
        #region TrialLicense class
        /// <summary>
        /// A System.ComponentModel.License that carries only an owner reference and a key string.
        /// LicenseKey returns that string as given to the constructor.
        /// </summary>
        private class TrialLicense : License {
            #region TrialLicense(owner, licenseKey)
            private Object Owner; private string licenseKey;
            public TrialLicense(Object owner, string licenseKey) {
                this.Owner = owner;
                this.licenseKey = licenseKey;
            }
            
            #region LicenseKey
            public override string LicenseKey {
                    get { return this.licenseKey; }
                }
            #endregion

            /// <summary>
            /// Dispose has nothing to release, because the instance holds only a reference and a
            /// string.
            /// </summary>
            public override void Dispose() {
            
            }
            #endregion
        }
        #endregion
        #region CustomRsa class
        internal partial class CustomRsa : RSA {
            /// <summary>
            /// KeyFormatPlain and KeyFormatEncrypted are distinct codes, 1 and 2.
            /// </summary>
            private const int KeyFormatPlain = 1; private const int KeyFormatEncrypted = 2; private static byte[] DefaultModulus; private static byte[] DefaultExponent;
            /// <summary>
            /// The key size is stored in bytes, not bits.
            /// </summary>
            private Int32 keySizeBytes;
            private BigNumber primeP; private BigNumber primeQ; private BigNumber exponentP; private BigNumber exponentQ; private BigNumber inverseQ; private BigNumber privateExponent; private BigNumber publicExponent; private BigNumber modulus;
            #region CustomRsa()
            public CustomRsa() {
                // The default of 256 bytes corresponds to a 2048-bit key.
                this.keySizeBytes = 256;
            }
            #endregion
            public CustomRsa(Int32 keySize) {
                // Integer division truncates any leftover bits. Example: 1024 gives 128 bytes, and
                // 1001 gives 125 bytes, the same as 1000.
                this.keySizeBytes = keySize / 8;
            }
        }
        #endregion
    }
    #endregion
}
