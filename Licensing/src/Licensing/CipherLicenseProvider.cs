/*
 * Turns license tokens into encrypted text and back, and reads license settings from a byte block.
 * LicenseToken.Encrypt builds key/value text in its payload field through AppendField and
 * AppendValue, encodes it as UTF-16, encrypts it with Rijndael in CBC mode and returns Base64.
 * LoadEncrypted decodes Base64, decrypts, splits the text on '|' and fills the token's properties
 * by matching keys against EncodedStrings names. LicenseSettings holds defaults that LoadFromBytes
 * overwrites from a length-prefixed IV followed by '|'-separated key/value text, while VerifyData
 * hands the same two parts to NwfLSG8cG.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.IO;

namespace Licensing
{
    internal partial class CipherLicenseProvider : LicenseProvider
    {
        #region License token
        internal partial class LicenseToken
        {
            /// <summary>
            /// Decrypt the source with the key and IV and read its fields.
            /// Return:
            ///     True  = The fields were read.
            ///     False = The fields could not be read.
            /// </summary>
            /// <param name="source"></param>
            /// <param name="desEncKey"></param>
            /// <param name="desEncIV"></param>
            /// <returns></returns>
            internal bool LoadEncrypted(string source, byte[] desEncKey, byte[] desEncIV)
            {
                //1. Decrypt

                byte[] bRet = Convert.FromBase64String(source);

                //Decrypt Rijndael from desEncKey and desEncIV
                System.Security.Cryptography.RijndaelManaged rm = new System.Security.Cryptography.RijndaelManaged();
                // CBC must match the mode Encrypt uses; padding and block size stay at the
                // RijndaelManaged defaults (PKCS7, 128-bit block) on both sides.
                rm.Mode = System.Security.Cryptography.CipherMode.CBC;
                // The key must be 16, 24 or 32 bytes and the IV 16 bytes (one block); any other
                // length makes CreateDecryptor throw. This happens outside the try below, so the
                // exception reaches the caller instead of becoming false.
                System.Security.Cryptography.ICryptoTransform ct = rm.CreateDecryptor(desEncKey, desEncIV);

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                byte[] bOut = new byte[0];

                // The CryptoStream writes decrypted bytes into ms; all ciphertext goes through in
                // one Write call.
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, ct, System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(bRet, 0, bRet.Length);
                // FlushFinalBlock processes the last block and strips padding. A wrong key or IV
                // usually leaves bad padding, which throws CryptographicException here, again
                // outside the try, so the caller sees an exception rather than false.
                cs.FlushFinalBlock();
                // The plaintext is read out before either stream is closed.
                bOut = ms.ToArray();
                ms.Close();
                cs.Close();
                // The decrypted bytes are read as UTF-16 (Encoding.Unicode), the same encoding
                // Encrypt uses, two bytes per character; source now holds the plain key/value
                // text.
                source = Encoding.Unicode.GetString(bOut, 0, bOut.Length);


                //2. Convert decrypted string
                try
                {
                    // The text alternates key and value, so even indexes are keys and odd indexes
                    // are values.
                    string[] fields = source.Split('|');

                    // Integer division drops a trailing unpaired field: with 5 fields, 5 / 2 = 2
                    // pairs are read and fields[4] is ignored. Keys that match no name are
                    // skipped, and if a key repeats, the later value wins.
                    for (int i = 0; i < fields.Length / 2; i++)
                    {
                        // Only the key names decide which property is set, so pairs may come in
                        // any order and missing pairs leave those properties unchanged.
                        if (fields[i * 2] == EncodedStrings.ModeName)
                            this.Level = ParseInt(fields[i * 2 + 1]);
                        else if (fields[i * 2] == EncodedStrings.kPTR9QY21)
                            this.Attempts = ParseInt(fields[i * 2 + 1]);
                        else if (fields[i * 2] == EncodedStrings.FilterText)
                            this.Interval = ParseInt(fields[i * 2 + 1]);
                        else if (fields[i * 2] == EncodedStrings.SeparatorText)
                            this.Flags = ParseInt(fields[i * 2 + 1]);
                        else if (fields[i * 2] == EncodedStrings.EncodingName)
                            this.Serial = ParseULong(fields[i * 2 + 1]);
                        else if (fields[i * 2] == EncodedStrings.SettingsFile)
                            this.IssueDate = ParseDate(fields[i * 2 + 1]);
                        else if (fields[i * 2] == EncodedStrings.PassPhrase)
                            this.ExpiryDate = ParseDate(fields[i * 2 + 1]);
                        else if (fields[i * 2] == EncodedStrings.ProfileName)
                            this.Owner = fields[i * 2 + 1];

                    }
                }
                catch
                {
                    // Only parsing failures land here: a bad number or date from ParseInt,
                    // ParseULong or ParseDate. Properties assigned before the failing pair keep
                    // their new values.
                    return false;
                }
                //--------------------------

                return true;
            }

            /// <summary>
            /// True only for an exact, case-sensitive match with one fixed string; any other input,
            /// including null, gives false.
            /// </summary>
            internal bool IsDefaultKey(string source)
            {
                if (source == Strings.FeatureSwitches.Ji3wNajNZ(2952))
                    return true;
                return false;
            }

            /// <summary>
            /// Convert a string into an integer.
            /// </summary>
            /// <param name="source"></param>
            /// <returns></returns>
            internal int ParseInt(string source)
            {
                // Convert.ToInt32 returns 0 for a null string, throws FormatException for empty or
                // non-numeric text and OverflowException outside the Int32 range.
                return Convert.ToInt32(source);
            }

            /// <summary>
            /// Convert.ToUInt64 rejects a leading minus sign with OverflowException, so a negative
            /// serial fails the load in LoadEncrypted.
            /// </summary>
            internal ulong ParseULong(string source)
            {
                return Convert.ToUInt64(source);
            }

            /// <summary>
            /// Expects at least eight characters laid out as four year digits, two month digits and
            /// two day digits; characters after index 7 are ignored.
            /// </summary>
            internal DateTime ParseDate(string source)
            {
                // Fewer than eight characters makes Substring throw ArgumentOutOfRangeException,
                // which LoadEncrypted catches and reports as false.
                string s1 = source.Substring(0, 4);
                string s2 = source.Substring(4, 2);
                string s3 = source.Substring(6, 2);

                // Out-of-range parts, such as month 13 or day 32, make the DateTime constructor
                // throw ArgumentOutOfRangeException; the time of day is always midnight.
                return new DateTime
                    (Convert.ToInt32(s1), Convert.ToInt32(s2), Convert.ToInt32(s3));
            }

            /// <summary>
            /// Encrypt this token
            /// </summary>
            /// <param name="desEncKey"></param>
            /// <param name="desEncIV"></param>
            /// <returns></returns>
            internal string Encrypt(byte[] desEncKey, byte[] desEncIV)
            {
                // payload is shared state: AppendField and AppendValue append to it, so it must be
                // emptied first or the previous token's text would stay at the front.
                payload = "";
                //1. Get data

                AppendField(EncodedStrings.ModeName);
                // Each AppendField is followed by exactly one AppendValue, so the text alternates
                // key and value, the layout LoadEncrypted reads back in pairs.
                AppendValue(Level);            //1
                AppendField(EncodedStrings.kPTR9QY21);
                AppendValue(Attempts);   //2
                AppendField(EncodedStrings.FilterText);
                AppendValue(Interval);      //3
                AppendField(EncodedStrings.SeparatorText);
                AppendValue(Flags);  //4
                AppendField(EncodedStrings.EncodingName);
                AppendValue(Serial);        //5
                AppendField(EncodedStrings.SettingsFile);
                // IssueDate and ExpiryDate go through the DateTime branch of AppendValue, which
                // writes year, month and day as separate numbers with no time part.
                AppendValue(IssueDate);
                AppendField(EncodedStrings.PassPhrase);
                AppendValue(ExpiryDate);    //6
                AppendField(EncodedStrings.ProfileName);
                // Owner goes through the string branch; a null Owner fails every type test in
                // AppendValue and reaches the throw at its end.
                AppendValue(Owner);
                //2. String to source data
                byte[] bSrc = Encoding.Unicode.GetBytes(payload);
                byte[] bEnc = new byte[0];

                //Encrypt Rijndael from desEncKey and desEncIV
                System.Security.Cryptography.RijndaelManaged rm = new System.Security.Cryptography.RijndaelManaged();
                rm.Mode = System.Security.Cryptography.CipherMode.CBC;
                // Key and IV follow the same length rules as in LoadEncrypted; the same key and IV
                // are needed there to decrypt this output.
                System.Security.Cryptography.ICryptoTransform ct = rm.CreateEncryptor(desEncKey, desEncIV);

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, ct, System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(bSrc, 0, bSrc.Length);
                // FlushFinalBlock adds PKCS7 padding, so the ciphertext is the UTF-16 length
                // rounded up to the next multiple of 16 bytes: 30 bytes become 32, and 32 bytes
                // become 48.
                cs.FlushFinalBlock();
                bEnc = ms.ToArray();
                ms.Close();
                cs.Close();

                // After this line payload holds the Base64 ciphertext, not the plain key/value
                // text built above.
                this.payload = Convert.ToBase64String(bEnc);


                return this.payload;

            }
            /// <summary>
            /// Add a key into encoding source
            /// </summary>
            /// <param name="key"></param>
            internal void AppendField(string key)
            {
                // A separator goes before a key only when payload already has content, so the
                // first key starts the text with no leading separator.
                if (this.payload.Length > 0)
                    this.payload += Strings.FeatureSwitches.Ji3wNajNZ(2958);
                // The key is written as given, with no escaping, so text containing the split
                // character would shift the pairs when read back.
                this.payload += key;
            }
            /// <summary>
            /// Add a value into encoding source
            /// </summary>
            /// <param name="val"></param>
            internal void AppendValue(object val)
            {
                // A separator always goes before the value, even when the value is empty.
                this.payload += Strings.FeatureSwitches.Ji3wNajNZ(2964);
                // Type tests run in order: Int32, DateTime, ulong, string; any other type, or
                // null, reaches the throw at the end.
                if (val is Int32)
                {
                    this.payload += ((int)val).ToString();
                }
                else if (val is DateTime)
                {
                    // Year, month and day are formatted with separate format strings and joined
                    // with nothing between them, giving the fixed-width layout that ParseDate cuts
                    // apart by position.
                    payload = payload
                        + ((DateTime)val).Year.ToString(Strings.FeatureSwitches.Ji3wNajNZ(2970))
                        + ((DateTime)val).Month.ToString(Strings.FeatureSwitches.Ji3wNajNZ(2978))
                        + ((DateTime)val).Day.ToString(Strings.FeatureSwitches.Ji3wNajNZ(2986));
                }
                else if (val is ulong)
                {
                    // ulong values are written in their plain decimal form, which ParseULong reads
                    // back.
                    payload += ((ulong)val).ToString();
                }
                else if (val is string)
                {
                    // Strings go in unchanged, so any character that the reader splits on would
                    // break the pairing.
                    payload += val.ToString();
                }
                else
                    throw new Exception(Strings.FeatureSwitches.Ji3wNajNZ(2994));
            }
        }
        #endregion

        #region License settings
        /// <summary>
        /// License settings
        /// </summary>
        private class LicenseSettings
        {
            /// <summary>
            /// Each field starts with a default; LoadFromBytes overwrites a field only when its key
            /// appears in the data, so keys absent from the data keep these values.
            /// </summary>
            internal string Notes = "";
            /// <summary>
            /// Entries is emptied by LoadFromBytes but never filled in this code.
            /// </summary>
            internal ArrayList Entries = new ArrayList();
            internal bool ShowDialog = true;
            internal bool AllowOffline = true;
            internal bool CheckOnStart = false;
            internal bool EnableLogging = false;
            internal bool ShowBanner = false;
            internal bool AllowRemote = true;
            internal bool RequireNetwork = false;
            internal bool UseCache = false;
            internal bool TrackUsage = true;
            internal bool ShowWarnings = false;
            internal bool AutoRenew = false;
            internal string Prefix = "";
            internal bool AllowExport = true;
            internal bool EnableTelemetry = false;
            internal bool AllowPrint = false;
            /// <summary>
            /// Several string defaults come from Strings.FeatureSwitches.Ji3wNajNZ with fixed
            /// numeric arguments.
            /// </summary>
            internal string ActivationReport = Strings.FeatureSwitches.Ji3wNajNZ(3030);
            internal string ProductName = EncodedStrings.KeyName;
            internal int MaxUseCount = 5;
            internal int GraceDays = 0;
            internal bool AllowDemo = false;
            internal bool ShowSplash = false;
            internal int TrialDays = 31;
            internal bool AllowTrial = false;
            /// <summary>
            /// Computed once, when the object is built, from local time plus one day; it changes
            /// only if the data carries an expiry key.
            /// </summary>
            internal DateTime ExpiresOn = DateTime.Now.AddDays(1);
            internal bool AllowExtension = false;
            internal int MaxSessions = 20;
            internal bool AllowSharing = false;
            internal int NoticeDays = 10;
            internal bool AllowOverride = false;
            internal int TimeoutSeconds = 60;
            internal bool ShowNotice = false;
            internal int MinVersion = 1;
            internal bool AllowRoaming = false;
            internal bool EnableCrashReport = true;
            internal bool AllowUpgrade = true;
            internal bool AllowDowngrade = true;
            internal bool CheckClock = true;
            internal bool EnableBackup = true;
            internal bool AllowCopy = true;
            internal bool AllowLan = true;
            internal bool ValidateHash = true;
            internal bool AllowPortable = true;
            internal bool AllowVirtual = true;
            internal bool AllowTunnel = true;
            internal bool AllowDebug = true;
            internal bool AllowMigration = false;

            internal string ContactEmail = Strings.FeatureSwitches.Ji3wNajNZ(3048);
            internal string SupportUrl = Strings.FeatureSwitches.Ji3wNajNZ(3360);
            internal string PurchaseUrl = Strings.FeatureSwitches.Ji3wNajNZ(3582);
            internal string ActivationUrl = Strings.FeatureSwitches.Ji3wNajNZ(4010);
            internal string ReminderText = Strings.FeatureSwitches.Ji3wNajNZ(4280);
            internal string RenewalUrl = Strings.FeatureSwitches.Ji3wNajNZ(4454);
            internal string WelcomeText = Strings.FeatureSwitches.Ji3wNajNZ(4788);
            internal string HelpUrl = Strings.FeatureSwitches.Ji3wNajNZ(4842);
            internal string CustomMessage = "";
            internal string FooterText = Strings.FeatureSwitches.Ji3wNajNZ(5004);

            /// <summary>
            /// Hashtable
            /// </summary>
            internal System.Collections.Hashtable Extras = new System.Collections.Hashtable();

            /// <summary>
            /// Creating an object does no loading; the defaults above are all it holds until
            /// LoadFromBytes runs.
            /// </summary>
            public LicenseSettings() { }
            #region Check Data
            /// <summary>
            /// Check the validity of user-entered key
            /// </summary>
            /// <param name="cData"></param>
            /// <returns></returns>
            internal bool VerifyData(byte[] cData)
            {
                // Every failure below, from a bad length prefix to an exception in the check,
                // becomes false.
                try
                {
                    MemoryStream ms = new MemoryStream(cData);
                    BinaryReader br = new BinaryReader(ms);
                    ms.Position = 0;
                    // The block starts with a little-endian Int32 giving the IV length, followed
                    // by that many IV bytes. A negative prefix makes ReadBytes throw, which gives
                    // false.
                    byte[] bIV = br.ReadBytes(br.ReadInt32());
                    // The rest of the block is the data: for a 100-byte block with prefix 16, the
                    // IV is 16 bytes and the data 100 - 4 - 16 = 80 bytes. A prefix larger than
                    // the block gives a short IV and a negative count, which throws.
                    byte[] bData = br.ReadBytes((int)(ms.Length - 4 - bIV.Length));
                    br.Close();
                    // The data and IV go to NwfLSG8cG together with the result of ktQnNZooG on a
                    // fixed string; only a true result from NwfLSG8cG counts as valid.
                    if (NwfLSG8cG(ktQnNZooG(Strings.FeatureSwitches.Ji3wNajNZ(5026)), bData, bIV) == true)
                        return true;

                    return false;
                }
                catch
                {
                    // Any exception during parsing or in the check means the data counts as
                    // invalid.
                    return false;
                }
            }
            /// <summary>
            /// Read the settings from the data
            /// </summary>
            /// <param name="cData"></param>
            /// <returns></returns>
            internal bool LoadFromBytes(byte[] cData)
            {
                try
                {
                    MemoryStream ms = new MemoryStream(cData);
                    BinaryReader br = new BinaryReader(ms);
                    ms.Position = 0;
                    // Same layout as in VerifyData: a length-prefixed IV, then the remaining bytes
                    // as data.
                    byte[] bIV = br.ReadBytes(br.ReadInt32());
                    byte[] bData = br.ReadBytes((int)(ms.Length - 4 - bIV.Length));
                    br.Close();

                    // The data bytes are read directly as UTF-16 text with no decryption step
                    // before splitting.
                    string dataSource = Encoding.Unicode.GetString(bData, 0, bData.Length);

                    //---------Convert data-----------
                    Entries.Clear();
                    // Clearing first means a second load does not keep values in Extras from an
                    // earlier one; Extras.Add below would otherwise also throw on keys seen
                    // before.
                    Extras.Clear();

                    // Keys and values alternate; values that hold text are Base64, which has no
                    // '|' in its alphabet, so they never break the split.
                    string[] fields = dataSource.Split('|');

                    // As in LoadEncrypted, an odd trailing field is ignored, unknown keys are
                    // skipped and a repeated key lets the later value win.
                    for (int i = 0; i < fields.Length / 2; i++)
                    {
                        string key = fields[i * 2];
                        string value = fields[i * 2 + 1];

                        // Each key is compared exactly, case-sensitively, against a fixed string;
                        // text fields go through DecodeText, numbers through ParseInt, dates
                        // through ParseDate, flags through IsTrue.
                        if (key == Strings.FeatureSwitches.Ji3wNajNZ(5860))
                            this.CheckOnStart = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(5904))
                            this.EnableLogging = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(5938))
                            this.ShowDialog = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(5960))
                            this.AllowOffline = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(5982))
                            this.ShowBanner = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6010))
                            this.AllowRemote = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6020))
                            this.RequireNetwork = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6030))
                            this.TrackUsage = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6042))
                            this.ShowWarnings = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6050))
                            this.AutoRenew = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6074))
                            this.Prefix = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6100))
                            this.UseCache = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6110))
                            this.AllowExport = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6132))
                            this.EnableTelemetry = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6160))
                            this.AllowPrint = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6180))
                            this.ActivationReport = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6210))
                            this.ProductName = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6234))
                            this.MaxUseCount = ParseInt(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6278))
                            this.GraceDays = ParseInt(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6310))
                            this.AllowDemo = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6348))
                            this.ShowSplash = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6380))
                            this.TrialDays = ParseInt(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6424))
                            this.AllowTrial = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6456))
                            this.ExpiresOn = ParseDate(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6500))
                            this.AllowExtension = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6524))
                            this.MaxSessions = ParseInt(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6560))
                            this.AllowSharing = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6578))
                            this.NoticeDays = ParseInt(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6608))
                            this.AllowOverride = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6632))
                            this.TimeoutSeconds = ParseInt(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6668))
                            this.ShowNotice = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6690))
                            this.MinVersion = ParseInt(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6724))
                            this.AllowRoaming = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6740))
                            this.EnableCrashReport = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6788))
                            this.AllowUpgrade = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6842))
                            this.AllowDowngrade = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6868))
                            this.CheckClock = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6902))
                            this.EnableBackup = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6950))
                            this.AllowCopy = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(6976))
                            this.AllowLan = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7002))
                            this.ValidateHash = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7040))
                            this.AllowVirtual = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7086))
                            this.AllowTunnel = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7122))
                            this.AllowDebug = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7152))
                            this.AllowMigration = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7176))
                            this.AllowPortable = IsTrue(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7208))
                            this.ContactEmail = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7246))
                            this.SupportUrl = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7284))
                            this.PurchaseUrl = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7334))
                            this.ActivationUrl = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7392))
                            this.ReminderText = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7440))
                            this.RenewalUrl = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7482))
                            this.HelpUrl = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7518))
                            this.WelcomeText = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7562))
                            this.CustomMessage = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7606))
                            this.FooterText = DecodeText(value);
                        else if (key == Strings.FeatureSwitches.Ji3wNajNZ(7632))
                        {
                            // The extras value is itself Base64 of a second '|'-separated list of
                            // name/value pairs, decoded and then split again.
                            string[] pairs = DecodeText(value).Split('|');
                            // An odd final entry is dropped; a repeated name makes Hashtable.Add
                            // throw ArgumentException, which the catch turns into false.
                            for (int j = 0; j < pairs.Length / 2; j++)
                                Extras.Add(pairs[j * 2], pairs[j * 2 + 1]);
                        }
                    }
                }
                catch
                {
                    // Fields set before the failing pair keep their new values, so a false result
                    // can leave the settings partly loaded.
                    return false;
                }

                return true;
            }
            /// <summary>
            /// Convert string to boolean
            /// </summary>
            /// <param name="source"></param>
            /// <returns></returns>
            internal bool IsTrue(string source)
            {
                // Only an exact match with one fixed string gives true; any other value, including
                // a different casing or an empty string, gives false.
                if (source == Strings.FeatureSwitches.Ji3wNajNZ(7662))
                    return true;
                return false;
            }
            /// <summary>
            /// Convert string to integer
            /// </summary>
            /// <param name="s1"></param>
            /// <returns></returns>
            internal int ParseInt(string s1)
            {
                // Same rules as Convert.ToInt32: null gives 0, empty or non-numeric text throws
                // FormatException, out-of-range text throws OverflowException.
                return Convert.ToInt32(s1);
            }
            /// <summary>
            /// Convert a Base64 string to text
            /// </summary>
            /// <param name="source"></param>
            /// <returns></returns>
            internal string DecodeText(string source)
            {
                // Empty input returns an empty string without a Base64 call, so an empty value
                // clears the field instead of failing.
                if (source.Length == 0)
                    return "";
                // Invalid Base64 throws FormatException, which LoadFromBytes catches and reports
                // as false.
                byte[] bRet = Convert.FromBase64String(source);
                // The bytes are read as UTF-16 and surrounding whitespace is trimmed, so padding
                // spaces in the stored text are lost.
                return Encoding.Unicode.GetString(bRet, 0, bRet.Length).Trim();
            }

            /// <summary>
            /// Convert string to dateTime
            /// </summary>
            /// <param name="source"></param>
            /// <returns></returns>
            internal DateTime ParseDate(string source)
            {
                // Expects four year digits, two month digits and two day digits; fewer than eight
                // characters throws ArgumentOutOfRangeException and extra characters are ignored.
                string s1 = source.Substring(0, 4);
                string s2 = source.Substring(4, 2);
                string s3 = source.Substring(6, 2);

                // Invalid parts make the constructor throw; the result is always midnight with no
                // time part.
                return new DateTime
                    (Convert.ToInt32(s1), Convert.ToInt32(s2), Convert.ToInt32(s3));
            }
            #endregion
        }
        #endregion
    }
}
