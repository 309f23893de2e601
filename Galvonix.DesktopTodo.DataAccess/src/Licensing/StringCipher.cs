/*
 * Implements a license provider that validates under a lock, plus a xorshift random generator,
 * assembly-attribute lookups, message display, program-path discovery and a hardware fingerprint.
 * The random methods share four state words (stateX to stateW). Seed sets them first, and every
 * Next call advances them by one xorshift step, so the order of calls fixes every later value. The
 * attribute, path and message helpers catch their own failures and fall back to empty strings or a
 * plain MessageBox instead of throwing. ComputeFingerprint builds its result component by
 * component, so each skipped component depends on the text appended before it.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using Support;

namespace Licensing {
    internal partial class StringCipher : LicenseProvider {
        #region Methods
        public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions) {
            // LicenseLock serializes callers, so only one ValidateLicense run is in progress at a
            // time for any caller locking the same object.
            lock (LicenseLock) {
                return ValidateLicense(context, type, instance, allowExceptions, false, false, false, MigrationText.GetString(3284), MigrationText.GetString(3416), null, false, false, false);
            }
        }
        #endregion

        #region XOR Shift Random Class
        // XOR Shift Seed
        internal void Seed(int seed) {
            // Only stateX comes from the caller; the other three words start from fixed fields, so
            // equal seeds always replay the same sequence.
            stateX = (uint)seed;
            stateY = SeedY;
            stateZ = SeedZ;
            stateW = SeedW;
        }

        // Next random integer
        internal int NextInt() {
            // One xorshift step: t mixes the oldest word, the words shift down one place, and the
            // new stateW combines the previous stateW with t.
            var t = stateX ^ (stateX << 11);
            stateX = stateY;
            stateY = stateZ;
            stateZ = stateW;
            stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8));
            // Masking drops the sign bit, giving 0..int.MaxValue; the int.MaxValue case is
            // redrawn, so results lie in 0..int.MaxValue-1.
            var v = stateW & int.MaxValue;
            if (v == int.MaxValue)
                return NextInt();
            else
                return (int)v;
        }

        // Next random integer smaller than param number
        internal int NextBelow(int iUpperBound) {
            // Only negative bounds are rejected; a bound of 0 passes and yields 0, because the
            // product below is then 0.
            if (iUpperBound < 0) throw new Exception(MigrationText.GetString(2148) + iUpperBound + MigrationText.GetString(2174));

            var t = stateX ^ (stateX << 11);
            stateX = stateY;
            stateY = stateZ;
            stateZ = stateW;
            // The new word is masked to 31 bits, multiplied by ScaleFactor and the bound, then
            // truncated toward zero by the int cast.
            double v = ScaleFactor * (int.MaxValue & (int)(stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8)))) * iUpperBound;
            return (int)v;
        }

        // Next random integer between lower bound and upper bound (inclusive) 
        internal int NextInRange(int iLowerBound, int iUpperBound) {
            // Any result outside the bounds, for example from rounding in the scaled product, is
            // replaced by iUpperBound rather than redrawn.
            int result = NextInRangeCore(iLowerBound, iUpperBound);
            if (result < iLowerBound || result > iUpperBound)
                return iUpperBound;
            else
                return result;
        }

        // Next random integer between lower bound and upper bound
        private int NextInRangeCore(int iLowerBound, int iUpperBound) {
            // Equal bounds are allowed and give a range of 0, so lower + 0 is returned.
            if (iLowerBound > iUpperBound) throw new Exception(MigrationText.GetString(2226));
            var t = stateX ^ (stateX << 11);
            stateX = stateY;
            stateY = stateZ;
            stateZ = stateW;
            // In the default unchecked context this difference wraps when the span exceeds
            // int.MaxValue; e.g. lower -2,000,000,000 and upper 2,000,000,000 give 4,000,000,000,
            // which wraps to -294,967,296.
            int range = iUpperBound - iLowerBound;
            if (range < 0) {
                // The wrapped case recomputes the span as a long and scales the full unsigned
                // 32-bit word by NegativeScaleFactor instead of the masked 31-bit value.
                double v = NegativeScaleFactor * (stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8))) * ((long)iUpperBound - iLowerBound);
                return iLowerBound + (int)v;
            } else {
                double v = ScaleFactor * (int.MaxValue & (int)(stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8)))) * range;
                return iLowerBound + (int)v;
            }
        }

        // Next random double
        internal double NextDouble() {
            var t = stateX ^ (stateX << 11);
            stateX = stateY;
            stateY = stateZ;
            stateZ = stateW;
            // Uses the same masked 31-bit value as NextBelow, scaled by ScaleFactor alone.
            return ScaleFactor * (int.MaxValue & (int)(stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8))));
        }

        // Random Bytes
        internal void NextBytes2(byte[] buffer) {
            // Works on local copies and writes them back at the end, so the shared state advances
            // exactly once per 4 bytes produced.
            var x = this.stateX;
            var y = this.stateY;
            var z = this.stateZ;
            var w = this.stateW;
            int i = 0;
            // bound = Length - 3 lets the loop run only while 4 whole bytes remain; e.g. Length 6
            // gives bound 3, one pass fills bytes 0..3, and i ends at 4.
            for (int bound = buffer.Length - 3; i < bound;) {
                // Generate 4 bytes per loop.
                // The byte casts drop the higher order bits, so no mask is needed.
                var t = x ^ (x << 11);
                x = y;
                y = z;
                z = w;
                w = w ^ (w >> 19) ^ (t ^ (t >> 8));

                // Bytes are taken from the new word lowest-first.
                buffer[i++] = (byte)w;
                buffer[i++] = (byte)(w >> 8);
                buffer[i++] = (byte)(w >> 16);
                buffer[i++] = (byte)(w >> 24);
            }

            // Handles the 1 to 3 leftover bytes with one extra step and discards the unused high
            // bytes; with Length 6 this writes bytes 4 and 5. An empty buffer skips both blocks
            // and leaves the state unchanged.
            if (i < buffer.Length) {
                // Generate 4 bytes.
                var t = x ^ (x << 11);
                x = y;
                y = z;
                z = w;
                w = w ^ (w >> 19) ^ (t ^ (t >> 8));

                buffer[i++] = (byte)w;
                if (i < buffer.Length) {
                    buffer[i++] = (byte)(w >> 8);
                    if (i < buffer.Length) {
                        buffer[i++] = (byte)(w >> 16);
                        if (i < buffer.Length) {
                            buffer[i] = (byte)(w >> 24);
                        }
                    }
                }
            }
            this.stateX = x;
            this.stateY = y;
            this.stateZ = z;
            this.stateW = w;
        }

        // Next Random
        internal uint NextUInt() {
            var t = stateX ^ (stateX << 11);
            stateX = stateY;
            stateY = stateZ;
            stateZ = stateW;
            // Returns the whole 32-bit word, unlike the masked int variants.
            return stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8));
        }

        // Next Random
        internal int NextNonNegativeInt() {
            var t = stateX ^ (stateX << 11);
            stateX = stateY;
            stateY = stateZ;
            stateZ = stateW;
            // Unlike NextInt, int.MaxValue is not redrawn here, so the full range 0..int.MaxValue
            // can be returned.
            return int.MaxValue & (int)(stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8)));
        }

        // Next Random Bit 
        internal bool NextBit() {
            // A new word is drawn only once the mask has shifted down to 1; until then each call
            // tests the next lower bit of lastOutput.
            if (bitMask == 1) {
                var t = stateX ^ (stateX << 11);
                stateX = stateY;
                stateY = stateZ;
                stateZ = stateW;
                lastOutput = stateW = stateW ^ (stateW >> 19) ^ (t ^ (t >> 8));
                bitMask = TopBit;
                // The result is true when the tested bit is clear, not when it is set.
                return (lastOutput & bitMask) == 0;
            }
            return (lastOutput & (bitMask >>= 1)) == 0;
        }
        #endregion

        #region Helper Methods
        private void ClearState() {
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Returns the text of the assembly's first attribute of the requested type, or the
        /// assembly name when type is AssemblyName.
        /// </summary>
        private string GetAssemblyAttribute(Assembly assembly, Type type) {
            try {
                if (type == typeof(AssemblyCompanyAttribute)) {
                    // When the assembly lacks the attribute, indexing [0] throws and the catch
                    // below turns that into "".
                    AssemblyCompanyAttribute attribute = (AssemblyCompanyAttribute)assembly.GetCustomAttributes(type, false)[0];
                    return attribute.Company.ToString();
                } else if (type == typeof(AssemblyCopyrightAttribute)) {
                    AssemblyCopyrightAttribute attribute = (AssemblyCopyrightAttribute)assembly.GetCustomAttributes(type, false)[0];
                    return attribute.Copyright.ToString();
                } else if (type == typeof(AssemblyDescriptionAttribute)) {
                    AssemblyDescriptionAttribute attribute = (AssemblyDescriptionAttribute)assembly.GetCustomAttributes(type, false)[0];
                    return attribute.Description.ToString();
                } else if (type == typeof(AssemblyProductAttribute)) {
                    AssemblyProductAttribute attribute = (AssemblyProductAttribute)assembly.GetCustomAttributes(type, false)[0];
                    return attribute.Product.ToString();
                } else if (type == typeof(AssemblyTitleAttribute)) {
                    AssemblyTitleAttribute attribute = (AssemblyTitleAttribute)assembly.GetCustomAttributes(type, false)[0];
                    return attribute.Title.ToString();
                } else if (type == typeof(AssemblyTrademarkAttribute)) {
                    AssemblyTrademarkAttribute attribute = (AssemblyTrademarkAttribute)assembly.GetCustomAttributes(type, false)[0];
                    return attribute.Trademark.ToString();
                } else if (type == typeof(AssemblyVersionAttribute)) {
                    // The version comes from the assembly name, not from an
                    // AssemblyVersionAttribute instance; two MigrationText strings are removed
                    // from its text before returning.
                    Version version = assembly.GetName().Version;
                    return version.ToString().Replace(MigrationText.GetString(2536), "").Replace(MigrationText.GetString(2544), "");
                } else if (type == typeof(AssemblyName))
                    return assembly.GetName().Name;
            } catch { return ""; }
            // Reached for any type not handled above.
            return "";
        }
        private bool MatchAssemblyAttribute(Type type, string value) {
            // Returns true at the first loaded assembly in the current AppDomain whose attribute
            // text equals value; with no match in any assembly it returns false.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                // The per-assembly catch skips assemblies without the attribute and continues the
                // scan instead of failing.
                try {
                    if (type == typeof(AssemblyCompanyAttribute)) {
                        AssemblyCompanyAttribute attribute = (AssemblyCompanyAttribute)assembly.GetCustomAttributes(type, false)[0];
                        if (attribute.Company.ToString() == value)
                            return true;
                    } else if (type == typeof(AssemblyCopyrightAttribute)) {
                        AssemblyCopyrightAttribute attribute = (AssemblyCopyrightAttribute)assembly.GetCustomAttributes(type, false)[0];
                        if (attribute.Copyright.ToString() == value)
                            return true;
                    } else if (type == typeof(AssemblyDescriptionAttribute)) {
                        AssemblyDescriptionAttribute attribute = (AssemblyDescriptionAttribute)assembly.GetCustomAttributes(type, false)[0];
                        if (attribute.Description.ToString() == value)
                            return true;
                    } else if (type == typeof(AssemblyProductAttribute)) {
                        AssemblyProductAttribute attribute = (AssemblyProductAttribute)assembly.GetCustomAttributes(type, false)[0];
                        if (attribute.Product.ToString() == value)
                            return true;
                    } else if (type == typeof(AssemblyTitleAttribute)) {
                        AssemblyTitleAttribute attribute = (AssemblyTitleAttribute)assembly.GetCustomAttributes(type, false)[0];
                        if (attribute.Title.ToString() == value)
                            return true;
                    } else if (type == typeof(AssemblyTrademarkAttribute)) {
                        AssemblyTrademarkAttribute attribute = (AssemblyTrademarkAttribute)assembly.GetCustomAttributes(type, false)[0];
                        if (attribute.Trademark.ToString() == value)
                            return true;
                    } else if (type == typeof(AssemblyVersionAttribute)) {
                        Version version = assembly.GetName().Version;
                        // Both sides have two MigrationText strings removed before the comparison.
                        if (version.ToString().Replace(MigrationText.GetString(2550), "").Replace(MigrationText.GetString(2558), "") == value.Replace(MigrationText.GetString(2564), "").Replace(MigrationText.GetString(2572), ""))
                            return true;
                    } else if (type == typeof(AssemblyName))
                        if (assembly.GetName().Name.ToString() == value)
                            return true;
                } catch { }
            }
            return false;
        }
        internal static bool IsLegacyWindows() {
            OperatingSystem OS = System.Environment.OSVersion;

            // Win32Windows returns true; of the NT family, only major version 5 with minor version
            // 1 falls through to the final true.
            if (OS.Platform == PlatformID.Win32Windows)
                return true;
            else if (OS.Platform == PlatformID.Win32NT) {
                if (OS.Version.Major == 4)
                    return false;
                else if (OS.Version.Major == 5) {
                    if (OS.Version.Minor != 1)
                        return false;
                } else
                    return false;
            } else
                return false;
            return true;
        }
        internal static void ShowMessage(string message) {
            try {
                try {
                    // Scans every type in this assembly for an attribute whose type full name
                    // equals the literal; the first match handles the message.
                    Type[] types = typeof(StringCipher).Assembly.GetTypes();
                    for (int i = 0; i < types.Length; i++) {
                        foreach (Attribute attribute in types[i].GetCustomAttributes(false)) {
                            if (attribute.GetType().FullName == "JOUGWM2PDQ4DUKKuei.wJVTS716p9g13tTA85") {
                                // A null target with InvokeMethod calls a static method, named by
                                // the MigrationText string, passing the message as its only
                                // argument.
                                types[i].InvokeMember(MigrationText.GetString(2578), BindingFlags.InvokeMethod, null, null, new object[] { message });
                                return;
                            }
                        }
                    }
                } catch { }
                // Fallback when no marked type exists or reflection threw; the outer catch also
                // swallows a failing MessageBox.
                MessageBox.Show(message);
            } catch { }
        }
        #endregion

        #region Functions
        private static string GetProgramPath() {
            try {
                // The result is cached in the static programPath after the first success; a
                // failure returns "" and leaves the cache null, so the next call tries again.
                if (programPath == null) {
                    Assembly entryAssembly = Assembly.GetEntryAssembly();
                    if (entryAssembly == null) {
                        // 260 characters is the buffer capacity passed to GetModuleFileName; this
                        // branch runs when Assembly.GetEntryAssembly() returns null.
                        StringBuilder FileName = new StringBuilder(260);
                        GetModuleFileName(new ModuleReference(null, IntPtr.Zero), FileName, FileName.Capacity);
                        programPath = Path.GetFullPath(FileName.ToString());
                    } else {
                        string codeBase = entryAssembly.EscapedCodeBase;
                        Uri uri = new Uri(codeBase);
                        // Only a code base whose scheme equals the MigrationText string is turned
                        // into a local path; any other scheme keeps the URI text.
                        if (uri.Scheme == MigrationText.GetString(2604))
                            programPath = ToLocalFilePath(codeBase);
                        else
                            programPath = uri.ToString();
                    }
                }
                return programPath;
            } catch { return ""; }
        }
        #endregion

        #region Utility Methods
        internal static string ToLocalFilePath(string fileURLIn) {
            Uri uri = new Uri(fileURLIn);
            // Uri puts text after '#' into Fragment rather than LocalPath, so appending it keeps
            // that part of the path.
            return uri.LocalPath + uri.Fragment;
        }
        #endregion

        #region Advanced Methods
        internal static string ComputeFingerprint(bool isDiskChecked, bool isMacChecked, bool isRamChecked, bool isBaseboardChecked, bool isCpuChecked, bool isMotherBoardChecked) {
            // FingerprintLock makes concurrent callers compute one at a time.
            lock (FingerprintLock) {
                string allCombined = "";

                // Each component contributes two bytes of a 16-byte MD5 hash of its UTF-16 text,
                // each byte formatted with a MigrationText format string.
                MD5 md5 = new MD5CryptoServiceProvider();
                // Cpu
                if (isCpuChecked) {
                    byte[] bytCpu = md5.ComputeHash(Encoding.Unicode.GetBytes(GetCPUId()));
                    // A separator string follows each of the first five components; the
                    // motherboard part below ends without one.
                    allCombined += bytCpu[3].ToString(MigrationText.GetString(2616)) + bytCpu[11].ToString(MigrationText.GetString(2624)) + MigrationText.GetString(2632);
                } else
                    allCombined += MigrationText.GetString(2638);

                // Disk
                if (isDiskChecked) {
                    byte[] bytDisk = md5.ComputeHash(Encoding.Unicode.GetBytes(GetDiskVolumeSerialNumber()));
                    allCombined += bytDisk[3].ToString(MigrationText.GetString(2652));
                    allCombined += bytDisk[11].ToString(MigrationText.GetString(2660)) + MigrationText.GetString(2668);
                } else {
                    // A skipped component hashes the text built so far and takes different byte
                    // indices, so its placeholder depends on all the earlier components and flags.
                    byte[] bytDisk = md5.ComputeHash(Encoding.Unicode.GetBytes(allCombined));
                    allCombined += bytDisk[6].ToString(MigrationText.GetString(2674));
                    allCombined += bytDisk[7].ToString(MigrationText.GetString(2682)) + MigrationText.GetString(2690);
                }

                // Mac
                if (isMacChecked) {
                    byte[] bytMac = md5.ComputeHash(Encoding.Unicode.GetBytes(GetMACAddress()));
                    allCombined += bytMac[3].ToString(MigrationText.GetString(2696));
                    allCombined += bytMac[11].ToString(MigrationText.GetString(2704)) + MigrationText.GetString(2712);
                } else {
                    byte[] bytMac = md5.ComputeHash(Encoding.Unicode.GetBytes(allCombined));
                    allCombined += bytMac[15].ToString(MigrationText.GetString(2718));
                    allCombined += bytMac[7].ToString(MigrationText.GetString(2726)) + MigrationText.GetString(2734);
                }

                // Ram
                if (isRamChecked) {
                    byte[] bytRam = md5.ComputeHash(Encoding.Unicode.GetBytes(GetEcmRamCapacity()));
                    allCombined += bytRam[3].ToString(MigrationText.GetString(2740));
                    allCombined += bytRam[11].ToString(MigrationText.GetString(2748)) + MigrationText.GetString(2756);
                } else {
                    byte[] bytRam = md5.ComputeHash(Encoding.Unicode.GetBytes(allCombined));
                    allCombined += bytRam[2].ToString(MigrationText.GetString(2762));
                    allCombined += bytRam[14].ToString(MigrationText.GetString(2770)) + MigrationText.GetString(2778);
                }

                // Baseboard Serial Number
                if (isBaseboardChecked) {
                    byte[] bytBaseboardSerialNumber = md5.ComputeHash(Encoding.Unicode.GetBytes(GetBaseboardSerialNumber()));
                    allCombined += bytBaseboardSerialNumber[3].ToString(MigrationText.GetString(2784));
                    allCombined += bytBaseboardSerialNumber[11].ToString(MigrationText.GetString(2792)) + MigrationText.GetString(2800);
                } else {
                    byte[] bytBaseboardSerialNumber = md5.ComputeHash(Encoding.Unicode.GetBytes(allCombined));
                    allCombined += bytBaseboardSerialNumber[1].ToString(MigrationText.GetString(2806));
                    allCombined += bytBaseboardSerialNumber[9].ToString(MigrationText.GetString(2814)) + MigrationText.GetString(2822);
                }

                // Mother Board Serial Number
                if (isMotherBoardChecked) {
                    byte[] bytMotherBoardSerialNumber = md5.ComputeHash(Encoding.Unicode.GetBytes(GetMotherBoardSerialNumber()));
                    allCombined += bytMotherBoardSerialNumber[3].ToString(MigrationText.GetString(2828));
                    // The string returned is the concatenation, in order, of the CPU, disk, MAC,
                    // RAM, baseboard and motherboard parts; equal inputs and flags always give
                    // equal output.
                    allCombined += bytMotherBoardSerialNumber[11].ToString(MigrationText.GetString(2836));
                } else {
                    byte[] bytMotherBoardSerialNumber = md5.ComputeHash(Encoding.Unicode.GetBytes(allCombined));
                    allCombined += bytMotherBoardSerialNumber[6].ToString(MigrationText.GetString(2844));
                    allCombined += bytMotherBoardSerialNumber[8].ToString(MigrationText.GetString(2852));
                }

                return allCombined;
            }
        }
        #endregion
    }
}
