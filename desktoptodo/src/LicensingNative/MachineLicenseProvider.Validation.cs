/*
 * Decides whether a type may be used and, for a trial, keeps checking while it runs. GetLicense
 * serialises and caches the result of ValidateType. ValidateType first verifies the signed
 * settings resource, then accepts a licence file whose signature covers ExpectedKey. Failing that,
 * when the trial is enabled, it loads the most-used trial record from several stores, publishes
 * its counts to the shared state object and arms checker timers. The nested types read the signed
 * settings and the AES-encrypted record, build a hardware id from MD5 fragments, and verify PKCS
 * #1 v1.5 SHA-512 signatures with BigInteger arithmetic.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LicensingNative
{
    internal partial class MachineLicenseProvider
    {
        #region Static state
        /// <summary>
        /// Built once per process, before first use, so every GetLicense call shares one lock and
        /// one cache.
        /// </summary>
        static MachineLicenseProvider()
        {
            LockObject = new object();
            ProviderLock = new object();
            LicenseKeys = new SortedList();
            CachedLicenses = new SortedList();
        }
        #endregion

        #region GetLicense
        /// <summary>
        /// Grants a licence only when the check verifies one; otherwise returns null, or throws
        /// LicenseException when allowExceptions is set. Any failure along the way counts as
        /// nothing verified.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            // Validation is serialised, so two threads asking for the same type cannot both run
            // the check and start two sets of timers.
            lock (ProviderLock)
            {
                // The cache only ever stores granted licences. A refused type is checked again on
                // every call, while a granted one is returned from here without running the check
                // again.
                License license = (License)CachedLicenses[type.AssemblyQualifiedName];
                if (license == null)
                {
                    try { license = ValidateType(type); }
                    catch { license = null; }
                    if (license != null) CachedLicenses[type.AssemblyQualifiedName] = license;
                }
                if (license == null && allowExceptions) throw new LicenseException(type);
                return license;
            }
        }

        /// <summary>
        /// The check, in order: the signed settings resource, the machine code, a licence file
        /// signed for this machine, then the trial record, whose checkers are armed.
        /// </summary>
        private static License ValidateType(Type type)
        {
            // Both the signature check and the parse must pass before any shared state is touched.
            // A missing resource makes the BinaryReader constructor throw, and GetLicense turns
            // that into no licence.
            ChecksumVerifier settings = new ChecksumVerifier();
            byte[] data;
            using (BinaryReader reader = new BinaryReader(type.Assembly.GetManifestResourceStream(Constants.SettingsResource)))
                data = reader.ReadBytes((int)reader.BaseStream.Length);
            if (!settings.BGlbRVNj9(data) || !settings.TpDvid1Ro(data)) return null;

            KeyText = Constants.KeyText;
            BuildLicenseKey();
            RIRMLKkt1FeALHoq18.af host = HostProvider.Instance.GetHost();

            string licenseFile = Path.Combine(Path.GetDirectoryName(type.Assembly.Location), Constants.LicenseFile);
            // The file's bytes are the signature, and the signed message is ExpectedKey as UTF-16.
            // A file therefore verifies only for the ExpectedKey current at this point.
            if (File.Exists(licenseFile) && VerifySignature(LoadXmlKey(Constants.PublicKey), Encoding.Unicode.GetBytes(ExpectedKey), ReadFileBytes(licenseFile)))
            {
                // A valid licence file sets status Licensed and returns before any trial record is
                // read or any timer is created.
                host.SetStatus(HostOperation.Status.Licensed);
                return new TrialLicense(type, ExpectedKey);
            }
            // With no licence file and the trial disabled, GetLicense returns null, or throws when
            // allowExceptions is set.
            if (!settings.TrialEnabled) return null;

            // The record key and IV are stored in static fields first, because LoadTrialRecord
            // decrypts each stored copy with them.
            KeyBytes = Convert.FromBase64String(Constants.RecordKey);
            PayloadBytes = Convert.FromBase64String(Constants.RecordIV);
            KeyedHashProvider record = LoadTrialRecord(type);
            host.SetStatus(HostOperation.Status.Trial);
            host.SetRunsUsed(record.RunsUsed);
            host.SetDaysUsed(record.DaysUsed);

            // Each checker runs once now, so an expired trial is refused at once; the date and
            // day checks then repeat every minute.
            RunCountChecker dateChecker = new RunCountChecker(settings, record, type, KeyBytes, PayloadBytes);
            // The two checkers hold references to each other through DayChecker and usageChecker.
            DayCountChecker dayChecker = new DayCountChecker(settings, record, type, KeyBytes, PayloadBytes);
            dateChecker.DayChecker = dayChecker;
            dayChecker.usageChecker = dateChecker;
            // Both counts get the number of enabled time checks, 0, 1 or 2. For example,
            // CheckExpirationDate true and CheckDays false gives 1 to both.
            dateChecker.TargetRunCount = dayChecker.DayCount = (settings.CheckExpirationDate ? 1 : 0) + (settings.CheckDays ? 1 : 0);
            // The timers are created stopped (due time and period Infinite), so nothing fires
            // before the synchronous checks below have run.
            dateChecker.Timer = new System.Threading.Timer(dateChecker.OnTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
            dayChecker.Timer = new System.Threading.Timer(dayChecker.OnTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
            if (settings.CheckRuns)
            {
                LaunchCountChecker launchChecker = new LaunchCountChecker(settings, record, type, KeyBytes, PayloadBytes);
                launchChecker.Timer = new System.Threading.Timer(launchChecker.OnTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
                // The launch check runs only this once. Its timer is created but never started
                // here.
                launchChecker.OnTimerElapsed(null);
            }
            if (settings.CheckExpirationDate) dateChecker.OnTimerElapsed(null);
            if (settings.CheckDays) dayChecker.OnTimerElapsed(null);
            // A checker that leaves the shared status at Expired refuses the licence before any
            // periodic timer is started.
            if (host.GetStatus() == HostOperation.Status.Expired) return null;
            // A 60000 ms due time and period gives the first repeat one minute after start, then
            // one each minute.
            if (settings.CheckExpirationDate) dateChecker.Timer.Change(60000, 60000);
            if (settings.CheckDays) dayChecker.Timer.Change(60000, 60000);
            // RunMinutes is turned into milliseconds for a one-shot timer. For example, 30 gives
            // 1,800,000 ms, and the period is Infinite, so it fires once.
            if (settings.RunMinutes > 0)
            {
                StartupTimerHandler runTimer = new StartupTimerHandler(settings);
                runTimer.TpDvid1Ro = new System.Threading.Timer(runTimer.OnTimerElapsed, null, settings.RunMinutes * 60000, Timeout.Infinite);
            }
            // A trial licence carries DefaultKey, while a licence granted by file carries
            // ExpectedKey.
            return new TrialLicense(type, DefaultKey);
        }

        /// <summary>
        /// Reads the trial record from the registry entries, the file beside the program and the
        /// shared data file. The stores can lag one another, so the copy that records the most use
        /// wins; with none readable the trial starts now.
        /// </summary>
        private static KeyedHashProvider LoadTrialRecord(Type type)
        {
            ArrayList texts = new ArrayList();
            // This follows IsMachineWide, so an elevated run reads HKEY_LOCAL_MACHINE and any
            // other run HKEY_CURRENT_USER.
            RegistryKey root = IsMachineWide() ? Registry.LocalMachine : Registry.CurrentUser;
            // Each row pairs a string-table id for the subkey suffix with an id for the value
            // name.
            int[,] names = { { 57724, 57730 }, { 57736, 57742 }, { 57748, 57754 } };
            for (int i = 0; i < names.GetLength(0); i++)
            {
                // Any exception in a row, including from the string lookups, is swallowed, so a
                // failing row adds nothing. A missing value adds null, which the loop below skips.
                try
                {
                    using (RegistryKey key = root.OpenSubKey(Constants.RegistryRoot + ExpectedKey + StringTable.ResourceStrings.Get(names[i, 0]), false))
                        if (key != null) texts.Add(key.GetValue(StringTable.ResourceStrings.Get(names[i, 1])) as string);
                }
                catch { }
            }
            texts.Add(TryReadPayload(Path.GetDirectoryName(type.Assembly.Location), DefaultKey));
            try
            {
                // The path is built by plain concatenation, so DataFolder must begin with a path
                // separator.
                string shared = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.DataFolder + DefaultKey;
                if (File.Exists(shared)) texts.Add(Encoding.Unicode.GetString(ReadFileBytes(shared)));
            }
            catch { }

            // The starting record has zero counts and today's dates. With no readable copy, it is
            // returned as a fresh trial.
            KeyedHashProvider record = new KeyedHashProvider();
            foreach (string text in texts)
            {
                KeyedHashProvider stored = new KeyedHashProvider();
                // A copy is ranked by runs plus days, and on a tie the later store wins because of
                // >=. For example, a registry copy with 3 runs and 2 days and a shared-file copy
                // with 1 run and 4 days both total 5, so the shared-file copy is taken. A copy
                // that fails to decrypt or parse is ignored.
                if (!string.IsNullOrEmpty(text) && stored.BGlbRVNj9(text, KeyBytes, PayloadBytes) && stored.RunsUsed + stored.DaysUsed >= record.RunsUsed + record.DaysUsed)
                    record = stored;
            }
            return record;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Trial data is kept machine-wide (HKEY_LOCAL_MACHINE) when the program runs with
        /// administrator rights.
        /// </summary>
        internal static bool IsMachineWide()
        {
            // Any failure while reading the identity counts as not administrator, so trial data
            // falls back to the per-user registry.
            try { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
            catch { return false; }
        }

        internal static bool fGisB9UQs()
        {
            return IsMachineWide();
        }

        internal static void ShowMessage(string message)
        {
            // Display failures are swallowed so that showing a message never aborts the caller.
            try { MessageBox.Show(message); }
            catch { }
        }

        /// <summary>
        /// The hardware id: each chosen source adds two bytes of the MD5 of its value, an unchosen
        /// one two bytes of the MD5 of the id built so far, the parts joined by dashes.
        /// </summary>
        internal static string f8gDmyPyP(bool Dev, bool Guid, bool MachineName, bool OSVersion, bool ProcessorCount, bool UserName)
        {
            // The flags are put in the same order as the sources, so the flag and source at each
            // index belong together. For example, ProcessorCount selects ReadCpuSignature and Dev
            // selects ReadPhysicalMediaSerial.
            bool[] chosen = { ProcessorCount, Dev, Guid, MachineName, OSVersion, UserName };
            Func<string>[] sources = { ReadCpuSignature, ReadPhysicalMediaSerial, ReadDiskSerial, ReadBoardSerial, ReadBiosSignature, ReadBaseboardSerial };
            string result = "";
            using (MD5 md5 = MD5.Create())
                for (int i = 0; i < chosen.Length; i++)
                {
                    // A chosen source that returns null is hashed as an empty string. An unchosen
                    // slot hashes the id built so far, so its bytes depend on every earlier part.
                    byte[] hash = md5.ComputeHash(Encoding.Unicode.GetBytes(chosen[i] ? sources[i]() ?? "" : result));
                    // A chosen slot takes hash bytes 3 and 11, an unchosen one bytes 6 and 7. Six
                    // groups of four hex digits and five dashes give a 29-character id shaped
                    // XXXX-XXXX-XXXX-XXXX-XXXX-XXXX.
                    result += hash[chosen[i] ? 3 : 6].ToString("X2") + hash[chosen[i] ? 11 : 7].ToString("X2") + (i < chosen.Length - 1 ? "-" : "");
                }
            return result;
        }
        #endregion

        #region Constants class
        /// <summary>
        /// Named entries of the string table. Like the table, their text is not part of this
        /// repository, so each one refuses.
        /// </summary>
        internal static class Constants
        {
            internal static string RegistryRoot => throw StringTable.ResourceStrings.Unavailable(nameof(RegistryRoot));
            internal static string DataFolder => throw StringTable.ResourceStrings.Unavailable(nameof(DataFolder));
            internal static string SettingsResource => throw StringTable.ResourceStrings.Unavailable(nameof(SettingsResource));
            internal static string PublicKey => throw StringTable.ResourceStrings.Unavailable(nameof(PublicKey));
            internal static string LicenseFile => throw StringTable.ResourceStrings.Unavailable(nameof(LicenseFile));
            internal static string KeyText => throw StringTable.ResourceStrings.Unavailable(nameof(KeyText));
            internal static string RecordKey => throw StringTable.ResourceStrings.Unavailable(nameof(RecordKey));
            internal static string RecordIV => throw StringTable.ResourceStrings.Unavailable(nameof(RecordIV));
            internal static string ExpirationDateToken => throw StringTable.ResourceStrings.Unavailable(nameof(ExpirationDateToken));
            internal static string CurrentDateToken => throw StringTable.ResourceStrings.Unavailable(nameof(CurrentDateToken));
            internal static string DaysUsedToken => throw StringTable.ResourceStrings.Unavailable(nameof(DaysUsedToken));
            internal static string DaysLimitToken => throw StringTable.ResourceStrings.Unavailable(nameof(DaysLimitToken));
            internal static string DaysLeftToken => throw StringTable.ResourceStrings.Unavailable(nameof(DaysLeftToken));
            internal static string RunsUsedToken => throw StringTable.ResourceStrings.Unavailable(nameof(RunsUsedToken));
            internal static string RunsLimitToken => throw StringTable.ResourceStrings.Unavailable(nameof(RunsLimitToken));
            internal static string RunsLeftToken => throw StringTable.ResourceStrings.Unavailable(nameof(RunsLeftToken));
        }
        #endregion

        #region ChecksumVerifier class
        /// <summary>
        /// The signed settings. The resource holds a 4-byte signature length, the signature, then
        /// the settings as UTF-16 text of key|value pairs, keyed by field name.
        /// </summary>
        private class ChecksumVerifier
        {
            /// <summary>
            /// A key absent from the resource leaves its field at false, 0 or empty text, so an
            /// omitted setting disables its check.
            /// </summary>
            internal bool TrialEnabled;
            internal bool RequireAllChecks;
            internal bool CloseOnExpiry;
            internal bool CheckExpirationDate;
            internal DateTime ExpirationDate;
            internal bool ShowExpirationMessage;
            internal string ExpirationMessage = "";
            internal bool CheckDays;
            internal int DaysLimit;
            internal bool ShowDaysMessage;
            internal string DaysMessage = "";
            internal bool CheckRuns;
            internal int RunsLimit;
            internal bool ShowRunsMessage;
            internal string RunsMessage = "";
            internal int RunMinutes;
            internal bool ShowExpiredMessage;
            internal string ExpiredMessage = "";

            /// <summary>
            /// The length prefix is read as a little-endian Int32, as BinaryReader reads it. For a
            /// 100-byte resource with length 16, the signature is bytes 4 to 19 and the settings
            /// are the remaining 80 bytes. A negative length makes ReadBytes throw.
            /// </summary>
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
            internal bool BGlbRVNj9(byte[] data)
            {
                // The settings bytes are the signed message and the leading part is the signature.
                // Any exception from a malformed resource or key means not valid.
                try { return VerifySignature(LoadXmlKey(Constants.PublicKey), ReadPart(data, false), ReadPart(data, true)); }
                catch { return false; }
            }

            /// <summary>
            /// Reads the settings; unknown keys are skipped, and any unreadable value fails the load.
            /// </summary>
            internal bool TpDvid1Ro(byte[] data)
            {
                try
                {
                    string[] fields = Encoding.Unicode.GetString(ReadPart(data, false)).Split('|');
                    // Pairs are read two fields at a time, so a trailing key with no value is
                    // ignored. For example, "A|1|B" reads only A.
                    for (int i = 0; i + 1 < fields.Length; i += 2)
                    {
                        string value = fields[i + 1];
                        switch (fields[i])
                        {
                            case nameof(TrialEnabled): TrialEnabled = bool.Parse(value); break;
                            case nameof(RequireAllChecks): RequireAllChecks = bool.Parse(value); break;
                            case nameof(CloseOnExpiry): CloseOnExpiry = bool.Parse(value); break;
                            case nameof(CheckExpirationDate): CheckExpirationDate = bool.Parse(value); break;
                            // The value holds the year in its first four digits, then two digits
                            // of month and two of day. Short or non-numeric text throws and fails
                            // the whole load.
                            case nameof(ExpirationDate): ExpirationDate = new DateTime(Convert.ToInt32(value.Substring(0, 4)), Convert.ToInt32(value.Substring(4, 2)), Convert.ToInt32(value.Substring(6, 2))); break;
                            case nameof(ShowExpirationMessage): ShowExpirationMessage = bool.Parse(value); break;
                            case nameof(ExpirationMessage): ExpirationMessage = DecodeText(value); break;
                            case nameof(CheckDays): CheckDays = bool.Parse(value); break;
                            // Convert.ToInt32 throws on text that is not a number, which makes the
                            // load return false.
                            case nameof(DaysLimit): DaysLimit = Convert.ToInt32(value); break;
                            case nameof(ShowDaysMessage): ShowDaysMessage = bool.Parse(value); break;
                            case nameof(DaysMessage): DaysMessage = DecodeText(value); break;
                            case nameof(CheckRuns): CheckRuns = bool.Parse(value); break;
                            case nameof(RunsLimit): RunsLimit = Convert.ToInt32(value); break;
                            case nameof(ShowRunsMessage): ShowRunsMessage = bool.Parse(value); break;
                            case nameof(RunsMessage): RunsMessage = DecodeText(value); break;
                            case nameof(RunMinutes): RunMinutes = Convert.ToInt32(value); break;
                            case nameof(ShowExpiredMessage): ShowExpiredMessage = bool.Parse(value); break;
                            case nameof(ExpiredMessage): ExpiredMessage = DecodeText(value); break;
                        }
                    }
                    // A resource with no known key still succeeds, leaving every setting at its
                    // default, including TrialEnabled false.
                    return true;
                }
                catch { return false; }
            }

            /// <summary>
            /// Message texts are Base64 of UTF-16, so they may hold the '|' separator.
            /// </summary>
            private static string DecodeText(string value)
            {
                // Leading and trailing whitespace is trimmed after decoding.
                return Encoding.Unicode.GetString(Convert.FromBase64String(value)).Trim();
            }
        }
        #endregion

        #region KeyedHashProvider class
        /// <summary>
        /// The stored trial record: key|value text, AES-CBC encrypted under the record key and IV,
        /// as Base64.
        /// </summary>
        private class KeyedHashProvider
        {
            /// <summary>
            /// LastDay and LastCheck start at the construction time, so a stored record that lacks
            /// them keeps those values.
            /// </summary>
            internal int RunsUsed;
            internal int DaysUsed;
            internal DateTime LastDay = DateTime.Today;
            internal DateTime LastCheck = DateTime.Now;

            internal string Encrypt(byte[] key, byte[] iv)
            {
                // The dates are written as Ticks so that reading them back rebuilds the exact same
                // DateTime.
                string text = nameof(RunsUsed) + "|" + RunsUsed + "|" + nameof(DaysUsed) + "|" + DaysUsed + "|" + nameof(LastDay) + "|" + LastDay.Ticks + "|" + nameof(LastCheck) + "|" + LastCheck.Ticks;
                byte[] plain = Encoding.Unicode.GetBytes(text);
                // RijndaelManaged defaults to 128-bit blocks with PKCS7 padding, so the IV must be
                // 16 bytes and the key a valid AES length.
                using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC })
                using (ICryptoTransform encryptor = cipher.CreateEncryptor(key, iv))
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }

            internal string KKGN2KlNd(byte[] key, byte[] iv)
            {
                return Encrypt(key, iv);
            }

            /// <summary>
            /// Decrypts and reads a stored record; false when it cannot be read.
            /// </summary>
            internal bool BGlbRVNj9(string source, byte[] key, byte[] iv)
            {
                // On a false result some fields may already be assigned, so the caller discards
                // the object. Unknown names are skipped, so a decrypt that yields none of the four
                // keeps the defaults and still returns true.
                try
                {
                    byte[] encrypted = Convert.FromBase64String(source);
                    string[] fields;
                    using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC })
                    using (ICryptoTransform decryptor = cipher.CreateDecryptor(key, iv))
                        fields = Encoding.Unicode.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length)).Split('|');
                    for (int i = 0; i + 1 < fields.Length; i += 2)
                    {
                        switch (fields[i])
                        {
                            case nameof(RunsUsed): RunsUsed = Convert.ToInt32(fields[i + 1]); break;
                            case nameof(DaysUsed): DaysUsed = Convert.ToInt32(fields[i + 1]); break;
                            case nameof(LastDay): LastDay = new DateTime(Convert.ToInt64(fields[i + 1])); break;
                            case nameof(LastCheck): LastCheck = new DateTime(Convert.ToInt64(fields[i + 1])); break;
                        }
                    }
                    return true;
                }
                catch { return false; }
            }
        }
        #endregion

        #region StartupTimerHandler class
        /// <summary>
        /// Ends a trial run once its allowed minutes have passed.
        /// </summary>
        private partial class StartupTimerHandler
        {
            /// <summary>
            /// Set by ValidateType to a one-shot timer due RunMinutes after start.
            /// </summary>
            internal System.Threading.Timer TpDvid1Ro;
            private ChecksumVerifier settings;

            public StartupTimerHandler(ChecksumVerifier settings)
            {
                this.settings = settings;
            }
        }
        #endregion

        #region CustomRsa class
        internal partial class CustomRsa
        {
            /// <summary>
            /// DigestInfo header of a SHA-512 hash (PKCS #1).
            /// </summary>
            private static readonly byte[] Sha512DigestInfo = { 48, 81, 48, 13, 6, 9, 96, 134, 72, 1, 101, 3, 4, 2, 3, 5, 0, 4, 64 };

            /// <summary>
            /// Only Modulus and Exponent are required. Each private part stays null when the key
            /// does not supply it, so a public-only key imports without error.
            /// </summary>
            public override void ImportParameters(RSAParameters parameters)
            {
                modulus = new BigNumber(parameters.Modulus);
                publicExponent = new BigNumber(parameters.Exponent);
                primeP = parameters.P != null ? new BigNumber(parameters.P) : null;
                primeQ = parameters.Q != null ? new BigNumber(parameters.Q) : null;
                exponentP = parameters.DP != null ? new BigNumber(parameters.DP) : null;
                exponentQ = parameters.DQ != null ? new BigNumber(parameters.DQ) : null;
                inverseQ = parameters.InverseQ != null ? new BigNumber(parameters.InverseQ) : null;
                privateExponent = parameters.D != null ? new BigNumber(parameters.D) : null;
            }

            public override RSAParameters ExportParameters(bool includePrivateParameters)
            {
                // With includePrivateParameters true, a public-only key makes the private GetBytes
                // calls throw NullReferenceException.
                RSAParameters parameters = new RSAParameters { Modulus = modulus.GetBytes(), Exponent = publicExponent.GetBytes() };
                if (includePrivateParameters)
                {
                    parameters.P = primeP.GetBytes();
                    parameters.Q = primeQ.GetBytes();
                    parameters.DP = exponentP.GetBytes();
                    parameters.DQ = exponentQ.GetBytes();
                    parameters.InverseQ = inverseQ.GetBytes();
                    parameters.D = privateExponent.GetBytes();
                }
                return parameters;
            }

            /// <summary>
            /// PKCS #1 v1.5 verification with a SHA-512 hash: the signature raised to the public
            /// exponent must give 00 01 FF..FF 00, the DigestInfo header and the hash of the data.
            /// </summary>
            internal bool dcF3tJ4Ab(byte[] data, HashAlgorithm hash, byte[] signature)
            {
                byte[] digest = hash.ComputeHash(data);
                // For a 2048-bit key, keySizeBytes is 256 and the padding is 256 − 3 − 19 − 64 =
                // 170 bytes of FF.
                int padding = keySizeBytes - 3 - Sha512DigestInfo.Length - digest.Length;
                // The signature must be exactly the key length and the digest 64 bytes, which ties
                // the check to SHA-512. At least 8 padding bytes are required, as PKCS #1
                // requires.
                if (ReferenceEquals(modulus, null) || signature.Length != keySizeBytes || digest.Length != 64 || padding < 8) return false;
                BigNumber value = new BigNumber(signature);
                // A signature value not below the modulus is rejected before exponentiation.
                if (value >= modulus) return false;
                byte[] block = value.ModPow(publicExponent, modulus).GetBytes();
                byte[] expected = new byte[keySizeBytes];
                // Bytes 0 and padding+2 stay zero from array creation. The result is 00 01, then
                // FF from index 2, a 00, then DigestInfo starting at padding+3, then the digest.
                expected[1] = 1;
                for (int i = 0; i < padding; i++) expected[i + 2] = 255;
                Array.Copy(Sha512DigestInfo, 0, expected, padding + 3, Sha512DigestInfo.Length);
                Array.Copy(digest, 0, expected, padding + 3 + Sha512DigestInfo.Length, digest.Length);
                // The computed block drops the leading zero byte, so it is compared one byte in.
                if (block.Length != keySizeBytes - 1) return false;
                for (int i = 0; i < block.Length; i++)
                    if (block[i] != expected[i + 1]) return false;
                return true;
            }
        }
        #endregion

        #region BigNumber class
        /// <summary>
        /// A non-negative big integer read from and written as big-endian bytes; the arithmetic
        /// is System.Numerics.BigInteger's.
        /// </summary>
        private class BigNumber
        {
            private readonly BigInteger value;

            public BigNumber(byte[] bigEndian)
            {
                // The extra top zero byte stops BigInteger from reading a high first byte as
                // negative. For example, {0x80} becomes little-endian {0x80, 0x00}, which is 128,
                // not −128.
                byte[] littleEndian = new byte[bigEndian.Length + 1];
                for (int i = 0; i < bigEndian.Length; i++) littleEndian[i] = bigEndian[bigEndian.Length - 1 - i];
                value = new BigInteger(littleEndian);
            }

            private BigNumber(BigInteger value)
            {
                this.value = value;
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

            public BigNumber ModPow(BigNumber exponent, BigNumber modulus)
            {
                // BigInteger.ModPow returns a value in the range 0 to modulus − 1 for a positive
                // modulus.
                return new BigNumber(BigInteger.ModPow(value, exponent.value, modulus.value));
            }

            /// <summary>
            /// Only &gt;= and &lt;= are defined, and C# requires these two operators as a pair.
            /// </summary>
            public static bool operator >=(BigNumber left, BigNumber right) => left.value >= right.value;
            public static bool operator <=(BigNumber left, BigNumber right) => left.value <= right.value;
        }
        #endregion

        #region AdapterInfoBuffer structure
        /// <summary>
        /// One IP_ADAPTER_INFO record of GetAdaptersInfo: l0EFvu35H is the address length and
        /// KKGN2KlNd the address bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct AdapterInfoBuffer
        {
            /// <summary>
            /// LayoutKind.Sequential maps fields by position, so their order and fixed sizes must
            /// match the native record exactly. Next links to the following adapter's record.
            /// </summary>
            public IntPtr Next;
            public int ComboIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string AdapterName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
            public string Description;
            /// <summary>
            /// Only the first l0EFvu35H bytes of the 8-byte array hold the address.
            /// </summary>
            public uint l0EFvu35H;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] KKGN2KlNd;
            public int Index;
            public uint Type;
            public uint DhcpEnabled;
            public IntPtr CurrentIpAddress;
            public AddressString IpAddressList;
            public AddressString GatewayList;
            public AddressString DhcpServer;
            /// <summary>
            /// A bool field marshals by default as a 4-byte Win32 BOOL, which keeps the later
            /// offsets aligned with the native record.
            /// </summary>
            public bool HaveWins;
            public AddressString PrimaryWinsServer;
            public AddressString SecondaryWinsServer;
            public int LeaseObtained;
            public int LeaseExpires;
        }

        /// <summary>
        /// One entry of a linked list of addresses. Each string holds dotted IPv4 text in 16 fixed
        /// characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct AddressString
        {
            public IntPtr Next;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string IpAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string IpMask;
            public int Context;
        }
        #endregion
    }

    #region TypeResolver class
    internal static class TypeResolver
    {
        /// <summary>
        /// The type whose metadata token (table 02, TypeDef) is given, in this module.
        /// </summary>
        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            // Module.ResolveType throws for a token that does not name a type in this module.
            return typeof(TypeResolver).Module.ResolveType(token).TypeHandle;
        }
    }
    #endregion

    #region HostProvider class
    /// <summary>
    /// The licence state of this process, shared by the provider and its checkers.
    /// </summary>
    internal class HostProvider
    {
        /// <summary>
        /// The single static instance makes every GetHost call return the same state object, so
        /// status set by ValidateType is what the checkers see.
        /// </summary>
        internal static readonly HostProvider Instance = new HostProvider();
        private readonly RIRMLKkt1FeALHoq18.af host = new RIRMLKkt1FeALHoq18.af();

        internal RIRMLKkt1FeALHoq18.af GetHost()
        {
            return host;
        }

        internal static class ag
        {
            internal static object cODgk9yYt()
            {
                return Instance.GetHost();
            }
        }
    }
    #endregion
}

namespace RIRMLKkt1FeALHoq18
{
    /// <summary>
    /// The licence state: status, how the licence id is held (mode), and the use counted so far.
    /// </summary>
    internal class af
    {
        /// <summary>
        /// A new state object reads status None, mode None, an empty licence id and zero counts.
        /// </summary>
        private HostOperation.Status status;
        private HostOperation.Status expiryStatus;
        private HostOperation.Status renewalStatus;
        private HostState.Mode mode;
        private string licenseId = "";
        private int runsUsed;
        private int daysUsed;

        internal HostOperation.Status GetStatus() { return status; }
        internal void SetStatus(HostOperation.Status value) { status = value; }
        /// <summary>
        /// This writes the same field as SetStatus.
        /// </summary>
        internal void TpDvid1Ro(HostOperation.Status value) { status = value; }
        internal void l0EFvu35H(HostOperation.Status value) { expiryStatus = value; }
        internal void wFr70sb5R(HostOperation.Status value) { renewalStatus = value; }
        internal HostState.Mode GetMode() { return mode; }
        internal void k8KQowIVo(HostState.Mode value) { mode = value; }
        internal string GetLicenseId() { return licenseId; }
        internal void SetRunsUsed(int value) { runsUsed = value; }
        internal void SetDaysUsed(int value) { daysUsed = value; }

        /// <summary>
        /// Gives the licence id back: it is no longer held, locally or from the licence server.
        /// </summary>
        internal void ReleaseRemote(string id) { if (id == licenseId) { licenseId = ""; mode = HostState.Mode.None; } }
        /// <summary>
        /// Both release methods work the same way: only a matching id clears the held licence and
        /// resets mode. Any other id leaves it untouched.
        /// </summary>
        internal void ReleaseLocal(string id) { if (id == licenseId) { licenseId = ""; mode = HostState.Mode.None; } }
    }
}

namespace HostOperation
{
    /// <summary>
    /// None is the first member, value 0, so it is the default for a newly created state.
    /// </summary>
    internal enum Status { None, Licensed, Trial, Expired }
}

namespace HostState
{
    internal enum Mode { None, Local, Remote }
}

namespace StringTable
{
    /// <summary>
    /// The obfuscated string table. Its data is not part of this repository, so it answers no id.
    /// </summary>
    internal static class ResourceStrings
    {
        /// <summary>
        /// The method returns the exception instead of throwing it, so callers write "throw
        /// Unavailable(...)" and the compiler sees that the path ends.
        /// </summary>
        internal static Exception Unavailable(object id)
        {
            return new InvalidOperationException("String table entry " + id + " is not available.");
        }

        internal static string Get(int id) { throw Unavailable(id); }
        internal static string TpDvid1Ro(int id) { throw Unavailable(id); }

        internal static object GetAssemblyPath(System.Reflection.Assembly assembly) { return assembly.Location; }
        /// <summary>
        /// The cast throws InvalidCastException for an argument that is not an Assembly.
        /// </summary>
        internal static object cODgk9yYt(object assembly) { return ((System.Reflection.Assembly)assembly).Location; }
    }
}
