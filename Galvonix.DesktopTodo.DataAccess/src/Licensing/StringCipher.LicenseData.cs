/*
 * Builds, protects and reads license data, and runs a license check on a timer. LicenseRecord
 * builds key/value text in its pendingText field, encrypts it with Rijndael in CBC mode and
 * returns it as Base64. LicenseData splits a signed blob into signature and content, checks the
 * signature in IsValidLicense, and in LoadLicense applies the content's pipe-separated pairs over
 * the defaults set in its constructor. ActivationClient sends a license blob to a SOAP service and
 * returns the reply bytes, either synchronously or asynchronously. LicenseCheckJob runs once from
 * a timer, acts on the status held by the LicenseManager singleton, and may start a repeating
 * timer or end the process.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Diagnostics;

namespace Licensing
{
	internal partial class StringCipher : LicenseProvider
	{
        internal partial class LicenseRecord
        {
            /// <summary>
            /// Resets pendingText and then fills it with eight key/value pairs in a fixed order.
            /// The text is turned into UTF-16 bytes and encrypted with the caller's key and IV,
            /// using the default PKCS7 padding. The Base64 result is returned and also left in
            /// pendingText. A key or IV of a size Rijndael rejects throws from CreateEncryptor. Any
            /// property whose type AppendValue does not handle throws before encryption starts.
            /// </summary>
            internal string EncryptPayload(byte[] key, byte[] iv)
            {
                // AppendSeparated tests this field for emptiness, so it must start empty, or the
                // first key would get a leading separator and the text of an earlier call would
                // carry over.
                pendingText = "";
                AppendSeparated(StringTable.MajorKey);
                AppendValue(this.MajorVersion);
                AppendSeparated(StringTable.MinorKey);
                AppendValue(this.Edition);
                AppendSeparated(StringTable.TypeKey);
                AppendValue(this.LicenseType);
                AppendSeparated(StringTable.SeatsKey);
                AppendValue(this.Seats);
                AppendSeparated(StringTable.CounterKey);
                AppendValue(this.Counter);
                AppendSeparated(StringTable.StartKey);
                AppendValue(this.IssueDate);
                AppendSeparated(StringTable.EndKey);
                AppendValue(this.EndDate);
                AppendSeparated(StringTable.MessageTextKey);
                AppendValue(this.CompanyName);
                byte[] plain = Encoding.Unicode.GetBytes(pendingText);
                RijndaelManaged cipher = new RijndaelManaged();
                cipher.Mode = CipherMode.CBC;
                ICryptoTransform encryptor = cipher.CreateEncryptor(key, iv);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
                cryptoStream.Write(plain, 0, plain.Length);
                // Writes the last padded block. Without this call output would miss its final
                // block and could not be decrypted.
                cryptoStream.FlushFinalBlock();
                byte[] encrypted = output.ToArray();
                output.Close();
                cryptoStream.Close();
                pendingText = Convert.ToBase64String(encrypted);
                return pendingText;
            }

            /// <summary>
            /// Puts the separator before every key except the first. For three keys A, B and C this
            /// yields "A", then A sep B, then A sep B sep C.
            /// </summary>
            internal void AppendSeparated(string text)
            {
                if (pendingText.Length > 0) pendingText += Support.MigrationText.GetString(4926);
                pendingText += text;
            }

            /// <summary>
            /// Appends a fixed prefix and then the value's text. The prefix goes on even when the
            /// type check fails and the method throws. Types are tested in a fixed order: int,
            /// DateTime, UInt64, string. Any other type, including null, reaches the throw.
            /// </summary>
            internal void AppendValue(object value)
            {
                pendingText += Support.MigrationText.GetString(4932);
                if (value is int)
                {
                    pendingText += ((int)value).ToString();
                    return;
                }
                if (value is DateTime)
                {
                    // Builds the date from separate year, month and day parts, each with its own
                    // format string, and adds no separator between them. ParseDate in LicenseData
                    // reads back eight characters in year, month, day order.
                    pendingText = pendingText + ((DateTime)value).Year.ToString(Support.MigrationText.GetString(4938)) + ((DateTime)value).Month.ToString(Support.MigrationText.GetString(4946)) + ((DateTime)value).Day.ToString(Support.MigrationText.GetString(4954));
                    return;
                }
                if (value is UInt64)
                {
                    pendingText += ((UInt64)value).ToString();
                    return;
                }
                if (value is string)
                {
                    pendingText += value.ToString();
                    return;
                }
                throw new Exception(Support.MigrationText.GetString(4962));
            }
        }

        /// <summary>
        /// Holds license settings with defaults and overwrites them from a signed, UTF-16 text
        /// blob. Fields the constructor does not set start as false, 0 or null, and keep those
        /// values unless the blob names them.
        /// </summary>
        private class LicenseData
        {
            /// <summary>
            /// Maps each key string to its switch case in LoadLicense. It is static, so the first
            /// LoadLicense call that finds it null builds it and later instances reuse it.
            /// </summary>
            private static Dictionary<string, int> fieldIndexes;

            internal string Signature;

            internal ArrayList Records;

            internal bool CheckOnline;

            internal bool CheckHardware;

            internal bool AllowTrial;

            internal bool AllowEvaluation;

            internal bool AllowRemoteUse;

            internal bool ShowSplash;

            internal bool AllowMultipleInstances;

            internal bool CheckAssembly;

            internal bool EnforceExpiry;

            internal bool ShowWarning;

            internal bool RestartOnFail;

            internal string Company;

            internal bool AllowNetworkCheck;

            internal bool AllowDebugging;

            internal bool AllowVirtualMachine;

            internal string LicenseeName;

            internal string ProductName;

            internal int GracePeriodDays;

            internal int PublicKeyId;

            internal bool RequireSignature;

            internal bool AllowSharedUse;

            internal int TrialDays;

            internal bool IsTrial;

            internal DateTime TrialEnd;

            internal bool CheckSystemTime;

            internal int WarningDays;

            internal bool ShowActivationPrompt;

            internal int MaxRetries;

            internal bool AllowProxy;

            internal int TimeoutSeconds;

            internal bool AllowReactivation;

            internal int MaxActivations;

            internal bool LogEvents;

            internal bool AllowOfflineActivation;

            internal bool ShowLicenseInfo;

            internal bool AllowUpgrade;

            internal bool HideWindowOnCheck;

            internal bool AllowExport;

            internal bool AllowPrint;

            internal bool AllowSync;

            internal bool AllowBackup;

            internal bool EnablePeriodicCheck;

            internal bool AllowLocalization;

            internal bool AllowPlugins;

            internal bool AllowUpdates;

            internal bool AllowTelemetry;

            internal string ActivationUrl;

            internal string SupportEmail;

            internal string HomepageUrl;

            internal string SupportUrl;

            internal string PurchaseUrl;

            internal string RenewUrl;

            internal string NotificationMessage;

            internal string ContactInfo;

            internal string Notes;

            internal string CopyrightText;

            internal Hashtable Attributes;
            /// <summary>
            /// Sets the defaults that LoadLicense keeps for any key missing from the blob. TrialEnd
            /// is worked out when the object is built, as one day after the local time at that
            /// moment.
            /// </summary>
            public LicenseData()
            {
                Signature = "";
                Records = new ArrayList();
                CheckOnline = true;
                CheckHardware = true;
                ShowSplash = true;
                EnforceExpiry = true;
                Company = "";
                AllowNetworkCheck = true;
                LicenseeName = Support.MigrationText.GetString(4998);
                ProductName = StringTable.MinorVersionKey;
                GracePeriodDays = 5;
                TrialDays = 31;
                TrialEnd = DateTime.Now.AddDays(1.0);
                WarningDays = 20;
                MaxRetries = 10;
                TimeoutSeconds = 60;
                MaxActivations = 1;
                AllowOfflineActivation = true;
                ShowLicenseInfo = true;
                AllowUpgrade = true;
                HideWindowOnCheck = true;
                AllowExport = true;
                AllowPrint = true;
                AllowSync = true;
                AllowBackup = true;
                EnablePeriodicCheck = true;
                AllowLocalization = true;
                AllowPlugins = true;
                AllowUpdates = true;
                ActivationUrl = Support.MigrationText.GetString(5016);
                SupportEmail = Support.MigrationText.GetString(5328);
                HomepageUrl = Support.MigrationText.GetString(5550);
                SupportUrl = Support.MigrationText.GetString(5978);
                PurchaseUrl = Support.MigrationText.GetString(6248);
                RenewUrl = Support.MigrationText.GetString(6422);
                NotificationMessage = Support.MigrationText.GetString(6756);
                ContactInfo = Support.MigrationText.GetString(6810);
                Notes = "";
                CopyrightText = Support.MigrationText.GetString(6972);
                Attributes = new Hashtable();
            }

            /// <summary>
            /// Reads this layout: a 4-byte little-endian length N, then N signature bytes, then the
            /// rest as content. For a 300-byte blob with N = 128, the content is 300 - 4 - 128 =
            /// 168 bytes. Any exception becomes false, whether from a negative or oversized N or
            /// from the key lookup.
            /// </summary>
            internal bool IsValidLicense(byte[] license)
            {
                try
                {
                    MemoryStream stream = new MemoryStream(license);
                    BinaryReader reader = new BinaryReader(stream);
                    stream.Position = 0L;
                    byte[] signature = reader.ReadBytes(reader.ReadInt32());
                    // Uses the number of signature bytes actually read, not N. A short blob
                    // therefore gives a short signature and empty content instead of a negative
                    // count.
                    byte[] content = reader.ReadBytes((int)(stream.Length - 4L - signature.Length));
                    reader.Close();
                    if (VerifySignature(GetPublicKey(Support.MigrationText.GetString(6994)), content, signature)) return true;
                    return false;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Parses the same layout as IsValidLicense but does not check the signature; callers
            /// needing that must call IsValidLicense as well. Fields are assigned while parsing
            /// goes on. If a later step throws, the method returns false, but the fields already
            /// set stay changed and Records and Attributes stay cleared.
            /// </summary>
            internal bool LoadLicense(byte[] license)
            {
                try
                {
                    MemoryStream stream = new MemoryStream(license);
                    BinaryReader reader = new BinaryReader(stream);
                    stream.Position = 0L;
                    byte[] signature = reader.ReadBytes(reader.ReadInt32());
                    byte[] content = reader.ReadBytes((int)(stream.Length - 4L - signature.Length));
                    reader.Close();
                    string text = Encoding.Unicode.GetString(content, 0, content.Length);
                    Records.Clear();
                    Attributes.Clear();
                    // The content is read as alternating key and value parts. Integer division
                    // drops a trailing odd part: five parts make two pairs and the fifth is
                    // ignored.
                    string[] parts = text.Split(new char[]
					{
						'|'
					});
                    if (fieldIndexes == null)
                    {
                        // An entry's position in this array is its case number below. For example,
                        // the string at index 10 selects case 10, which sets Company.
                        int[] keyIds = new int[]
                        {
                            7828, 7872, 7906, 7928, 7950, 7978, 7988, 7998, 8010, 8018,
                            8042, 8068, 8078, 8100, 8128, 8148, 8178, 8202, 8246, 8278,
                            8316, 8348, 8392, 8424, 8468, 8492, 8528, 8546, 8576, 8600,
                            8636, 8658, 8692, 8708, 8756, 8810, 8836, 8870, 8918, 8944,
                            8970, 9008, 9054, 9090, 9120, 9144, 9176, 9214, 9252, 9302,
                            9360, 9408, 9450, 9486, 9530, 9574, 9600
                        };
                        Dictionary<string, int> indexes = new Dictionary<string, int>(keyIds.Length);
                        // Dictionary.Add throws if two ids give the same string. The outer catch
                        // then returns false, and fieldIndexes stays null, so the next call tries
                        // again.
                        for (int k = 0; k < keyIds.Length; k++) indexes.Add(Support.MigrationText.GetString(keyIds[k]), k);
                        fieldIndexes = indexes;
                    }
                    for (int i = 0; i < parts.Length / 2; i++)
                    {
                        string key = parts[i * 2];
                        string value = parts[i * 2 + 1];
                        int index;
                        // Unknown keys are skipped, so new keys in a blob do not break older
                        // readers. When a key repeats, the last value wins for every case except
                        // 56.
                        if (!fieldIndexes.TryGetValue(key, out index)) continue;
                        switch (index)
                        {
                            case 0: AllowTrial = ParseBool(value); break;
                            case 1: AllowEvaluation = ParseBool(value); break;
                            case 2: CheckOnline = ParseBool(value); break;
                            case 3: CheckHardware = ParseBool(value); break;
                            case 4: AllowRemoteUse = ParseBool(value); break;
                            case 5: ShowSplash = ParseBool(value); break;
                            case 6: AllowMultipleInstances = ParseBool(value); break;
                            case 7: EnforceExpiry = ParseBool(value); break;
                            case 8: ShowWarning = ParseBool(value); break;
                            case 9: RestartOnFail = ParseBool(value); break;
                            case 10: Company = DecodeText(value); break;
                            case 11: CheckAssembly = ParseBool(value); break;
                            case 12: AllowNetworkCheck = ParseBool(value); break;
                            case 13: AllowDebugging = ParseBool(value); break;
                            case 14: AllowVirtualMachine = ParseBool(value); break;
                            case 15: LicenseeName = DecodeText(value); break;
                            case 16: ProductName = DecodeText(value); break;
                            case 17: GracePeriodDays = ParseInt(value); break;
                            case 18: PublicKeyId = ParseInt(value); break;
                            case 19: RequireSignature = ParseBool(value); break;
                            case 20: AllowSharedUse = ParseBool(value); break;
                            case 21: TrialDays = ParseInt(value); break;
                            case 22: IsTrial = ParseBool(value); break;
                            case 23: TrialEnd = ParseDate(value); break;
                            case 24: CheckSystemTime = ParseBool(value); break;
                            case 25: WarningDays = ParseInt(value); break;
                            case 26: ShowActivationPrompt = ParseBool(value); break;
                            case 27: MaxRetries = ParseInt(value); break;
                            case 28: AllowProxy = ParseBool(value); break;
                            case 29: TimeoutSeconds = ParseInt(value); break;
                            case 30: AllowReactivation = ParseBool(value); break;
                            case 31: MaxActivations = ParseInt(value); break;
                            case 32: LogEvents = ParseBool(value); break;
                            case 33: AllowOfflineActivation = ParseBool(value); break;
                            case 34: ShowLicenseInfo = ParseBool(value); break;
                            case 35: AllowUpgrade = ParseBool(value); break;
                            case 36: HideWindowOnCheck = ParseBool(value); break;
                            case 37: AllowExport = ParseBool(value); break;
                            case 38: AllowPrint = ParseBool(value); break;
                            case 39: AllowSync = ParseBool(value); break;
                            case 40: AllowBackup = ParseBool(value); break;
                            case 41: AllowLocalization = ParseBool(value); break;
                            case 42: AllowPlugins = ParseBool(value); break;
                            case 43: AllowUpdates = ParseBool(value); break;
                            case 44: AllowTelemetry = ParseBool(value); break;
                            case 45: EnablePeriodicCheck = ParseBool(value); break;
                            case 46: ActivationUrl = DecodeText(value); break;
                            case 47: SupportEmail = DecodeText(value); break;
                            case 48: HomepageUrl = DecodeText(value); break;
                            case 49: SupportUrl = DecodeText(value); break;
                            case 50: PurchaseUrl = DecodeText(value); break;
                            case 51: RenewUrl = DecodeText(value); break;
                            case 52: ContactInfo = DecodeText(value); break;
                            case 53: NotificationMessage = DecodeText(value); break;
                            case 54: Notes = DecodeText(value); break;
                            case 55: CopyrightText = DecodeText(value); break;
                            case 56:
                                // The attribute value is Base64 text that decodes to its own
                                // pipe-separated key/value list. A trailing odd part is dropped,
                                // as in the outer loop.
                                string[] pairs = DecodeText(value).Split(new char[]
								{
									'|'
								});
                                // Hashtable.Add throws on a repeated attribute key, and the whole
                                // load then returns false.
                                for (int j = 0; j < pairs.Length / 2; j++) Attributes.Add(pairs[j * 2], pairs[j * 2 + 1]);
                                break;
                        }
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Only an exact, case-sensitive, ordinal match with one table string counts as true.
            /// Every other value, including an empty one, reads as false, never as an error.
            /// </summary>
            internal bool ParseBool(string value)
            {
                if (value == Support.MigrationText.GetString(9630)) return true;
                return false;
            }

            /// <summary>
            /// Non-numeric or out-of-range text throws FormatException or OverflowException.
            /// LoadLicense's catch turns either into a false result.
            /// </summary>
            internal int ParseInt(string value)
            {
                return Convert.ToInt32(value);
            }

            /// <summary>
            /// An empty value gives an empty string without decoding. Otherwise the Base64 is
            /// decoded as UTF-16 and outer whitespace is trimmed. Invalid Base64 throws
            /// FormatException.
            /// </summary>
            internal string DecodeText(string value)
            {
                if (value.Length != 0)
                {
                    byte[] bytes = Convert.FromBase64String(value);
                    return Encoding.Unicode.GetString(bytes, 0, bytes.Length).Trim();
                }
                return "";
            }

            /// <summary>
            /// Reads fixed positions: characters 0 to 3 are the year, 4 and 5 the month, 6 and 7
            /// the day. Characters after the eighth are ignored. A shorter string throws
            /// ArgumentOutOfRangeException, and an impossible month or day throws from the DateTime
            /// constructor.
            /// </summary>
            internal DateTime ParseDate(string value)
            {
                string year = value.Substring(0, 4);
                string month = value.Substring(4, 2);
                string day = value.Substring(6, 2);
                return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
            }
        }

        /// <summary>
        /// SOAP client with a single operation that sends a byte array and receives a byte array,
        /// both as base64Binary in literal, wrapped document style.
        /// </summary>
        [DesignerCategory("code"), DebuggerStepThrough, GeneratedCode("wsdl", "2.0.50727.42"), WebServiceBinding(Name = "ActivationServiceSoap", Namespace = "http://tempuri.org/")]
        internal class ActivationClient : SoapHttpClientProtocol
        {
            /// <summary>
            /// Created on the first ActivateAsync call and reused for every later call, so all
            /// completions go through OnActivateOperationCompleted.
            /// </summary>
            private SendOrPostCallback activateOperationCompleted;

            public ActivationClient(string url)
            {
                base.Url = url;
            }

            public event ActivateCompletedEventHandler ActivateCompleted;

			[SoapDocumentMethod("http://tempuri.org/Activate", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
			[return: XmlElement(DataType = "base64Binary")]
			public byte[] Activate([XmlElement(DataType = "base64Binary")] byte[] license)
			{
				// Invoke returns the response parts in order. The first part is the returned
				// bytes, and the cast throws if it holds any other type.
				object[] results = base.Invoke(Support.MigrationText.GetString(9636), new object[]
				{
					license
				});
				return (byte[])results[0];
			}

			public IAsyncResult BeginActivate(byte[] license, AsyncCallback callback, object asyncState)
			{
				return base.BeginInvoke(Support.MigrationText.GetString(9656), new object[]
				{
					license
				}, callback, asyncState);
			}

			/// <summary>
			/// Must be given the IAsyncResult from BeginActivate. A fault in the call is rethrown
			/// here, not in BeginActivate.
			/// </summary>
			public byte[] EndActivate(IAsyncResult asyncResult)
			{
				object[] results = base.EndInvoke(asyncResult);
				return (byte[])results[0];
			}

			public void ActivateAsync(byte[] license)
			{
				this.ActivateAsync(license, null);
			}

			public void ActivateAsync(byte[] license, object userState)
			{
				if (this.activateOperationCompleted == null)
				{
					this.activateOperationCompleted = new SendOrPostCallback(this.OnActivateOperationCompleted);
				}
				base.InvokeAsync(Support.MigrationText.GetString(9676), new object[]
				{
					license
				}, this.activateOperationCompleted, userState);
			}

			/// <summary>
			/// Converts the framework's completion arguments into ActivateCompletedEventArgs. With
			/// no subscriber the result is dropped, and errors are never raised.
			/// </summary>
			private void OnActivateOperationCompleted(object arg)
			{
				if (this.ActivateCompleted != null)
				{
					InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
					this.ActivateCompleted(this, new ActivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
				}
			}

			/// <summary>
			/// Hides the base method with new and only forwards userState. The token must match the
			/// one passed to ActivateAsync for that call to be cancelled.
			/// </summary>
			public new void CancelAsync(object userState)
			{
				base.CancelAsync(userState);
			}
		}

        [DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, GeneratedCode("wsdl", "2.0.50727.42")]
        internal class ActivateCompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;
            internal ActivateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            /// <summary>
            /// RaiseExceptionIfNecessary throws if the call failed or was cancelled, so results[0]
            /// is read only after a successful call.
            /// </summary>
            public byte[] Result
            {
                get
                {
                    base.RaiseExceptionIfNecessary();
                    return (byte[])results[0];
                }
            }
        }

        /// <summary>
        /// Timer callback target that holds the LicenseData whose flags decide what happens after
        /// the check. The caller must assign Timer before the callback fires, or the dispose step
        /// fails silently.
        /// </summary>
        private class LicenseCheckJob
        {
            internal System.Threading.Timer Timer;

            private LicenseData licenseData;

            private Assembly assembly;
            public LicenseCheckJob(LicenseData licenseData, Assembly assembly)
            {
                this.assembly = assembly;
                this.licenseData = licenseData;
            }

            /// <summary>
            /// Every step sits in a try with an empty catch, so no exception escapes onto the timer
            /// thread. An unhandled exception there would end the process.
            /// </summary>
            internal void OnTimerElapsed(object state)
            {
                try
                {
                    // Disposing the timer first makes this a one-shot check, even if the timer was
                    // created with a period.
                    Timer.Dispose();
                }
                catch
                {
                }
                try
                {
                    LicenseHost.LicenseManager.GetInstance().SetActivationState(Activation.ActivationInfo.Checked);
                    if (LicenseHost.LicenseManager.GetInstance().GetStatus() == LicenseStatus.ContextStatus.Expired)
                    {
                        LicenseHost.LicenseManager.GetInstance().HandleExpired(LicenseHost.LicenseManager.GetInstance().GetLicense());
                    }
                    // GetStatus is read a second time, not reused, so this test sees any status
                    // change made by HandleExpired.
                    if (LicenseHost.LicenseManager.GetInstance().GetStatus() == LicenseStatus.ContextStatus.Valid)
                    {
                        LicenseHost.LicenseManager.GetInstance().HandleValid(LicenseHost.LicenseManager.GetInstance().GetLicense());
                    }
                    if (licenseData.EnablePeriodicCheck)
                    {
                        // Starts a repeating callback: the first tick after 90,000 ms, then every
                        // 30,000 ms. The timer is kept in a static field so it stays reachable and
                        // is not collected. A second run replaces the reference without disposing
                        // the earlier timer.
                        CheckTimerHolder.CheckTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new CheckTimerHolder().OnTimerTick), null, 90000, 30000);
                        if (licenseData.HideWindowOnCheck)
                        {
                            try
                            {
                                // MainWindowHandle is zero when the process has no main window.
                                // Any failure here is ignored, and the message is still shown.
                                EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                            }
                            catch
                            {
                            }
                        }
                        string message = licenseData.NotificationMessage;
                        ShowMessage(message);
                    }
                    // This test is independent of EnablePeriodicCheck and of the license status.
                    // When the flag is set, the process is ended with exit code 1 even after
                    // HandleValid has run.
                    if (licenseData.HideWindowOnCheck)
                    {
                        try
                        {
                            TerminateProcess(GetCurrentProcessHandle(), 1);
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
        }

        private partial class CheckTimerHolder
        {
            /// <summary>
            /// Static holder for the repeating timer that OnTimerElapsed starts. It is shared by
            /// all instances and keeps the timer from being garbage collected.
            /// </summary>
            internal static System.Threading.Timer CheckTimer;
        }
    }
}
