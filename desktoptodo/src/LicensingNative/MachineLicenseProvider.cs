/*
 * Derives dashed machine-bound key strings from hardware identifiers read through WMI and the
 * native adapter API, and supplies file, signature and single-call helper wrappers.
 * ComputeMachineCode takes the first hardware source that does not throw, combines it with KeyText
 * and a fixed suffix, passes the result through p92oBVJ6P and formats the first 16 bytes as
 * grouped hex into the shared ExpectedKey field. BuildLicenseKey calls ComputeMachineCode first,
 * then formats a resource string the same way into DefaultKey. Each WMI reader caches its answer
 * in a static field guarded by its own loaded flag, so the query runs at most once per process.
 * GetPayload and ComputeHash read and write named files through native CreateFile and throw on
 * failure, which TryReadPayload and TryComputeHash turn into "" and 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Management;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;
using System.IO;
using System.ComponentModel;

namespace LicensingNative
{
    internal partial class MachineLicenseProvider
    {
        /// <summary>
        /// Builds the key from a resource string rather than from hardware, but it calls
        /// ComputeMachineCode first, so ExpectedKey is refreshed as a side effect. The resource
        /// string, prefixed with KeyText when that is non-empty, goes through p92oBVJ6P. Only the
        /// first 16 bytes of the result's UTF-16 form are used, so the transformed text must be at
        /// least 8 characters or the indexing below throws IndexOutOfRangeException.
        /// </summary>
        internal static string BuildLicenseKey() {
            ComputeMachineCode();
            DefaultKey = StringTable.ResourceStrings.TpDvid1Ro(50888);
            if (KeyText.Length > 0) DefaultKey = KeyText + DefaultKey;
            DefaultKey = p92oBVJ6P(DefaultKey);
            byte[] source = System.Text.Encoding.Unicode.GetBytes(DefaultKey);
            DefaultKey = "";
            // Each byte becomes two uppercase hex digits, giving 32 characters. Encoding.Unicode
            // is little-endian UTF-16, so for any character below U+0100 the second of its two
            // pairs is "00".
            for (int i = 0; i < 16; i++) { DefaultKey = DefaultKey + source[i].ToString("X2"); }
            DefaultKey = "R2" + DefaultKey + "V8";
            // With the two-character prefix and suffix the text is 36 characters. Each insert
            // counts positions in the already-grown string, so the result is 40 characters in
            // groups of 9, 4, 4, 4 and 15, shaped like R2xxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxxxV8.
            DefaultKey = DefaultKey.Insert(9, "-");
            DefaultKey = DefaultKey.Insert(14, "-");
            DefaultKey = DefaultKey.Insert(19, "-");
            DefaultKey = DefaultKey.Insert(24, "-");
            return DefaultKey;
        }
        /// <summary>
        /// Writes into the shared ExpectedKey field step by step and also returns it. Callers can
        /// therefore read the field afterwards without calling this again.
        /// </summary>
        internal static string ComputeMachineCode()
        {
            ExpectedKey = "";
            // The next source is tried only when the previous one throws. An empty string returned
            // by a source is kept, and it does not cause a fallback.
            try { ExpectedKey = ReadCpuSignature(); }
            catch
            {
                try { ExpectedKey = ReadPhysicalMediaSerial(); }
                catch
                {
                    try { ExpectedKey = ReadBoardSerial(); }
                    catch
                    {
                        // When all three sources fail, the code depends only on the fixed suffix,
                        // KeyText and p92oBVJ6P.
                        ExpectedKey = "";
                    }
                }
            }
            ExpectedKey = ExpectedKey + "LOclos0c";
            if (KeyText.Length > 0) ExpectedKey = KeyText + ExpectedKey;
            ExpectedKey = p92oBVJ6P(ExpectedKey);
            byte[] source = System.Text.Encoding.Unicode.GetBytes(ExpectedKey);
            ExpectedKey = "";
            for (int i = 0; i < 16; i++) { ExpectedKey = ExpectedKey + source[i].ToString("X2"); }
            ExpectedKey = "3s" + ExpectedKey + "ZetA";
            // Here the text is "3s" plus 32 hex digits plus "ZetA", which is 38 characters. After
            // the four inserts it is 42 characters in groups of 9, 4, 4, 4 and 17, for example
            // 3sxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxxxZetA.
            ExpectedKey = ExpectedKey.Insert(9, "-");
            ExpectedKey = ExpectedKey.Insert(14, "-");
            ExpectedKey = ExpectedKey.Insert(19, "-");
            ExpectedKey = ExpectedKey.Insert(24, "-");
            return ExpectedKey;
        }
        /// <summary>
        /// ComputeHash takes its arguments in a different order. The third parameter becomes the
        /// text written to the file, and the first two form the file name. The method returns the
        /// byte count written, or 0 on any exception, so an empty write looks the same as a
        /// failure.
        /// </summary>
        internal static uint TryComputeHash(string sSignedData,string sS,string sHash)
        {
            try { return ComputeHash(sHash, sSignedData, sS); }
            catch { return 0; }
        }
        /// <summary>
        /// Returns "" on any failure, including a missing file.
        /// </summary>
        internal static string TryReadPayload(string sSignedString, string sSSNU)
        {
            try { return GetPayload(sSignedString, sSSNU); }
            catch { return ""; }
        }
        /// <summary>
        /// Has no exception handling, so anything FromXmlString throws for malformed key text
        /// reaches the caller.
        /// </summary>
        internal static CustomRsa LoadXmlKey(string publicKey)
        {
            CustomRsa rsaPub = new CustomRsa();
            rsaPub.FromXmlString(publicKey);
            return rsaPub;
        }
        /// <summary>
        /// Creates a new SHA512 instance by name on every call and passes it, with the data and
        /// signature, to dcF3tJ4Ab. That result is returned unchanged.
        /// </summary>
        internal static bool VerifySignature(CustomRsa rsaPub, byte[] str, byte[] signature)
        {
            return rsaPub.dcF3tJ4Ab(str, HashAlgorithm.Create("SHA512"), signature);
        }
        /// <summary>
        /// Opens the file with FileShare.Read, so other processes can read it but cannot write to
        /// it while it is open.
        /// </summary>
        internal static byte[] ReadFileBytes(string sFile)
        {
            byte[] fileData;
            using (FileStream fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int offset = 0;
                long len = fs.Length;
                // The length is cast to int, so this assumes the file is smaller than int.MaxValue
                // bytes.
                int fileSize = (int)len;
                fileData = new byte[fileSize];
                int count;
                // Stream.Read may return fewer bytes than requested. The loop therefore advances
                // offset and shrinks the remaining count until the whole file is in the buffer.
                while (fileSize > 0)
                {
                    count = fs.Read(fileData, offset, fileSize);
                    offset += count;
                    fileSize -= count;
                }
            }
            return fileData;
        }
        private static string GetPayload(string sSignedString, string sSSNU)
        {
            // The name passed to CreateFile is the first argument, then "][", then the second
            // argument. Disposition 3 is OPEN_EXISTING and share mode 1 is FILE_SHARE_READ. A
            // returned handle of uint.MaxValue is INVALID_HANDLE_VALUE, and in that case the first
            // argument is thrown as the exception message.
            uint dataStreamPointer = CreateFile(sSignedString + "][" + sSSNU, SignBitMask, 1u, IntPtr.Zero, 3u, 0u, IntPtr.Zero);
            if (dataStreamPointer != uint.MaxValue)
            {
                // With a null high-word pointer, GetFileSize reports only the low 32 bits of the
                // size, and the buffer is sized to that.
                uint dataStreamSize = GetFileSize(dataStreamPointer, IntPtr.Zero);
                byte[] bData = new byte[dataStreamSize];
                uint containerNameWritten = 0;
                // The count of bytes actually read goes into containerNameWritten, but the whole
                // buffer is decoded regardless.
                ReadFile(dataStreamPointer, bData, dataStreamSize, ref containerNameWritten, IntPtr.Zero);
                CloseHandle(dataStreamPointer);
                // The default ASCII decoder turns every byte above 0x7F into '?'.
                return System.Text.Encoding.ASCII.GetString(bData, 0,bData.Length);
            }
            else
                throw new Exception(sSignedString);
        }
        /// <summary>
        /// Creates or truncates the named file and writes the ASCII bytes of sKey to it.
        /// Disposition 2 is CREATE_ALWAYS and share mode 2 is FILE_SHARE_WRITE. The return value is
        /// the number of bytes written, and characters outside ASCII are written as '?'.
        /// </summary>
        private static uint ComputeHash(string sKey, string sMessage, string sSSNU)
        {
            byte[] KeyData = System.Text.Encoding.ASCII.GetBytes(sKey);
            uint HashSize = 0;
            uint CryptoHashPointer = CreateFile(sMessage + "][" + sSSNU, Bit30Mask, 2u, IntPtr.Zero, 2u, 0u, IntPtr.Zero);
            bool BSuccess = WriteFile(CryptoHashPointer, KeyData, (uint)KeyData.Length, ref HashSize, IntPtr.Zero);
            // The handle is closed before success is checked, so it is released on both paths. A
            // failed write is then reported as a Win32Exception.
            CloseHandle(CryptoHashPointer);

            if (!BSuccess) { throw new Win32Exception(Marshal.GetLastWin32Error()); }
            return HashSize;
        }
        /// <summary>
        /// Scans Win32_PhysicalMedia for the first instance with a non-empty SerialNumber. A null
        /// value throws inside the inner try and that instance is skipped. keyCached is set after
        /// the try whether or not the query succeeded, so later calls return cachedExpectedKey
        /// without querying again.
        /// </summary>
        private static string ReadBoardSerial()
        {
            if (keyCached != true)
            {
                try
                {
                    string result = string.Empty;

                    ManagementClass mc = new ManagementClass("Win32_PhysicalMedia");
                    ManagementObjectCollection moc = mc.GetInstances();
                    foreach (ManagementObject mo in moc)
                    {
                        if (result == string.Empty)
                        {
                            // An empty serial leaves result empty and the scan continues. A
                            // non-empty serial ends the loop.
                            try { result = mo.Properties["SerialNumber"].Value.ToString(); if (result.Length == 0) result = string.Empty; else break; }
                            catch { }
                        }
                    }
                    cachedExpectedKey = result;
                }
                catch { }
                keyCached = true;
            }
            if (cachedExpectedKey == string.Empty)
                cachedExpectedKey = "";
            return cachedExpectedKey;
        }
        /// <summary>
        /// The loaded flag is set before the query, so a failed query is not retried. The result
        /// joins the first ProcessorID, UniqueId and Name found, and a missing property adds "".
        /// For example, a processor that exposes only Name yields just its name.
        /// </summary>
        private static string ReadCpuSignature()
        {
            if (!cachedValue1Loaded)
            {
                cachedValue1Loaded = true;
                try
                {
                    // Each GetFirstPropertyValue call below enumerates this same collection from
                    // its start.
                    ManagementObjectCollection moc = QueryWmiInstances("SELECT * FROM CIM_Processor");
                    cachedValue1 = GetFirstPropertyValue(moc, "ProcessorID")
                      + GetFirstPropertyValue(moc, "UniqueId")
                      + GetFirstPropertyValue(moc, "Name");
                }
                catch { }
                if (cachedValue1 == string.Empty)
                    cachedValue1 = "";
            }
            return cachedValue1;
        }
        /// <summary>
        /// Produces an uppercase hex network address with no separators. Unlike the processor
        /// reader, the loaded flag is set only after the work.
        /// </summary>
        private static string ReadDiskSerial()
        {
            if (!cachedValue2Loaded)
            {
                try
                {
                    string sMAC = ReadMacAddress();
                    // WMI is consulted only when the native adapter query returns nothing.
                    if (sMAC.Length == 0)
                    {
                        sMAC = string.Empty;
                        ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                        ManagementObjectCollection moc = mc.GetInstances();
                        foreach (ManagementObject mo in moc)
                        {
                            if (sMAC != string.Empty) { break; }
                            try
                            {
                                // An adapter counts only if it has IP enabled and a non-empty
                                // address. If IPEnabled is null the cast throws, the exception is
                                // caught, and that adapter is skipped.
                                if (mo["MacAddress"] != null && (bool)mo["IPEnabled"] == true && mo["MacAddress"].ToString().Length > 0)
                                {
                                    sMAC = mo["MacAddress"].ToString().ToUpper();
                                    // Uppercasing and removing colons gives the same shape as
                                    // ReadMacAddress, so "00:1a:2b:3c:4d:5e" becomes
                                    // "001A2B3C4D5E".
                                    sMAC = sMAC.Replace(":", "");
                                }
                            }
                            catch { }
                        }
                    }
                    cachedValue2 = sMAC;
                }
                catch
                {
                }
                cachedValue2Loaded = true;
            }
            if (cachedValue2 == string.Empty)
                cachedValue2 = "";
            return cachedValue2;
        }
        /// <summary>
        /// Returns the ToString of PropName from the first instance whose value is not null. The
        /// break runs even when that string is empty. A missing class or failed query yields "".
        /// </summary>
        internal static string QueryWmiProperty(string ManagementPath, string PropName)
        {
            string result = "";
            try
            {
                ManagementClass mc = new ManagementClass(ManagementPath);
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                    if (result == "")
                    {
                        try
                        {
                            result = mo[PropName].ToString();
                            break;
                        }
                        catch { result = ""; }
                    }
            }
            catch { result = ""; }
            return result;
        }
        /// <summary>
        /// Works like QueryWmiProperty on a collection the caller already holds, so one query can
        /// serve several property lookups.
        /// </summary>
        internal static string GetFirstPropertyValue(ManagementObjectCollection moc, string Propname)
        {
            string result = "";
            try
            {
                foreach (ManagementObject mo in moc)
                    if (result == "")
                    {
                        try
                        {
                            result = mo[Propname].ToString();
                            break;
                        }
                        catch
                        {
                            result = "";
                        }
                    }
            }
            catch
            {
                result = "";
            }
            return result;
        }
        /// <summary>
        /// Builds a ManagementClass from the given text and returns all its instances. Exceptions
        /// are left to the caller, and both callers catch them.
        /// </summary>
        internal static ManagementObjectCollection QueryWmiInstances(string WMIPath)
        {
            ManagementClass mc = new ManagementClass(WMIPath);
            ManagementObjectCollection moc = mc.GetInstances();
            return moc;
        }
        /// <summary>
        /// Joins four Win32_BaseBoard properties in a fixed order: Manufacturer, Product,
        /// SerialNumber and PartNumber. The flag is set first inside the try, so a failure caches
        /// "" and is not retried.
        /// </summary>
        private static string ReadBiosSignature()
        {
            if (!cachedValue3Loaded)
            {
                try
                {
                    cachedValue3Loaded = true;
                    ManagementObjectCollection moc = QueryWmiInstances("SELECT * FROM Win32_BaseBoard");
                    cachedValue3 = GetFirstPropertyValue(moc, "Manufacturer")
                     + GetFirstPropertyValue(moc, "Product")
                     + GetFirstPropertyValue(moc, "SerialNumber")
                     + GetFirstPropertyValue(moc, "PartNumber");
                }
                catch { cachedValue3 = ""; }
            }
            return cachedValue3;
        }
        /// <summary>
        /// Reads SerialNumber from Win32_SystemEnclosure once, then returns the cached value.
        /// </summary>
        private static string ReadBaseboardSerial()
        {

            if (!cachedValue4Loaded)
            {
                try
                {
                    cachedValue4Loaded = true;
                    cachedValue4 = QueryWmiProperty("Win32_SystemEnclosure", "SerialNumber");
                }
                catch { cachedValue4 = ""; }
            }
            return cachedValue4;
        }
        /// <summary>
        /// Queries the physical-media path keyed 'ide' and keeps the first serial that passes the
        /// filters below. The flag is set before the query, so the result is computed at most once.
        /// </summary>
        private static string ReadPhysicalMediaSerial()
        {
            if (!cachedValue5Loaded)
            {
                cachedValue5Loaded = true;

                try
                {
                    string result = string.Empty;

                    ManagementClass mc = new ManagementClass(@"\\.\root\cimv2:win32_physicalmedia='ide'");
                    ManagementObjectCollection moc = mc.GetInstances();
                    foreach (ManagementObject mo in moc)
                    {
                        try
                        {
                            if (result == string.Empty)
                            {
                                if (mo.Properties["SerialNumber"] != null && mo.Properties["SerialNumber"].Value != null)
                                {
                                    result = mo.Properties["SerialNumber"].Value.ToString();
                                    // A serial that contains "VB" anywhere is discarded.
                                    if (result.Length > 0 && result.IndexOf("VB") >= 0) result = "";
                                    if (mo.Properties["DeviceID"] != null && mo.Properties["DeviceID"].Value != null)
                                    {
                                        // An entry whose DeviceID or Tag is \\.\PHYSICALDRIVE0 has
                                        // its serial discarded.
                                        if (mo.Properties["DeviceID"].Value.ToString() == @"\\.\PHYSICALDRIVE0") result = "";
                                        if (mo.Properties["Tag"].Value.ToString() == @"\\.\PHYSICALDRIVE0") result = "";
                                    }
                                    // An empty result keeps the scan going, and a non-empty one
                                    // stops it.
                                    if (result.Length == 0) result = string.Empty; else break;
                                }
                            }
                        }
                        catch { }
                    }

                    if (result == string.Empty) result = "";
                    cachedValue5 = result;
                    if (cachedValue5.Length > 0)
                    {
                        // Only the text after the last backslash is kept, so "A\B\XYZ123" becomes
                        // "XYZ123". A serial with no backslash is unchanged.
                        string[] ss = cachedValue5.Split(new char[] { '\\' });
                        cachedValue5 = ss[ss.Length - 1];
                    }
                }
                catch { cachedValue5 = ""; }
            }
            return cachedValue5;
        }
        /// <summary>
        /// Not cached itself. ReadDiskSerial is its caller here, and that method caches the
        /// combined result.
        /// </summary>
        internal static string ReadMacAddress()
        {
            string macAddresses = string.Empty;

            try
            {
                // The first call offers a buffer the size of one AdapterInfoBuffer.
                long ulFlags = System.Runtime.InteropServices.Marshal.SizeOf(typeof(AdapterInfoBuffer));
                IntPtr pOut = System.Runtime.InteropServices.Marshal.AllocHGlobal((IntPtr)ulFlags);
                int ret = GetAdaptersInfo(pOut, ref ulFlags);
                // 111 is ERROR_BUFFER_OVERFLOW, and ulFlags then holds the required size. The
                // buffer is regrown to that size and the call is retried once.
                if (ret == 111)
                {
                    pOut = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(pOut, (IntPtr)ulFlags);
                    ret = GetAdaptersInfo(pOut, ref ulFlags);
                }
                if (ret == 0)
                {
                    IntPtr pEnumBinds = pOut;
                    // Only the first adapter record is marshalled, so any later adapters in the
                    // returned list are ignored.
                    AdapterInfoBuffer st = (AdapterInfoBuffer)System.Runtime.InteropServices.Marshal.PtrToStructure(pEnumBinds, typeof(AdapterInfoBuffer));

                    // st.l0EFvu35H gives how many bytes of st.KKGN2KlNd are formatted, two
                    // uppercase hex digits each. For example, bytes 00 1A 2B 3C 4D 5E give
                    // "001A2B3C4D5E".
                    for (int i = 0; i < (long)st.l0EFvu35H; ++i)
                        macAddresses += st.KKGN2KlNd[i].ToString("X2");
                    // The unmanaged buffer is freed on both the success and the failure branch.
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pOut);
                }
                else
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pOut);
            }
            catch { }
            if (macAddresses == string.Empty)
                macAddresses = "";
            return macAddresses;
        }

        /// <summary>
        /// The only instance field. Every method in this class is static.
        /// </summary>
        private uint FormatVersion = 1;
        public MachineLicenseProvider()
            : base() {
        }

        /// <summary>
        /// Returns a constant and consults no state.
        /// </summary>
        internal static bool IsEnabled()
        {
            return true;
        }
        internal static bool IsDisabled()
        {
            return false;
        }

        /// <summary>
        /// Most members from here on cast object arguments to the expected type and make exactly
        /// one call. A wrong type throws InvalidCastException. NoInlining keeps each one a separate
        /// method at run time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyFullName(object obj) => ((Assembly)obj).FullName;

        /// <summary>
        /// SortedList returns null for a key it does not hold and throws for a null key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSortedListItem(object obj,
            object key) => ((SortedList)obj)[key];

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle x)
        {
        return Type.GetTypeFromHandle(x);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetReferencedAssemblies2(object obj) => ((Assembly)obj).GetReferencedAssemblies();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object obj) => ((Assembly)obj).GetName();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyNameText(object obj) => ((AssemblyName)obj).FullName;

        /// <summary>
        /// Compares string values after the casts, so two nulls are equal. A non-string argument
        /// throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object a,
            object b)
        {
        return (String)a == (String)b;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OpenManifestResource(object obj,
            object name) => ((Assembly)obj).GetManifestResourceStream((string)name);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBaseStream(object obj) => ((BinaryReader)obj).BaseStream;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStreamPosition(object obj,
            long value)
        {
        ((Stream)obj).Position = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object obj) => ((Stream)obj).Length;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadBytes2(object obj,
            int count) => ((BinaryReader)obj).ReadBytes(count);

        /// <summary>
        /// Builds a fresh key on each call. The hardware reads behind it are cached after their
        /// first run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLicenseKey()
        {
        return MachineLicenseProvider.BuildLicenseKey();
        }

        /// <summary>
        /// A null operand counts as an empty string in the concatenation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a,
            object b)
        {
        return (String)a + (string)b;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CheckLicense()
        {
        return MachineLicenseProvider.fGisB9UQs();
        }

        /// <summary>
        /// The bool requests write access. The result is null when the subkey does not exist.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OpenRegistrySubKey(object obj,
            object name,
            bool value) => ((RegistryKey)obj).OpenSubKey((string)name, value);

        /// <summary>
        /// Returns null when the named value is absent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRegistryValue(object obj,
            object name) => ((RegistryKey)obj).GetValue((string)name);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool VerifyHashWithKey(object obj,
            object a,
            object b,
            object c) => ((KeyedHashProvider)obj).BGlbRVNj9((string)a, (byte[])b, (byte[])c);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveString(object obj)
        {
        return StringTable.ResourceStrings.cODgk9yYt(obj);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object obj) => ((string)obj).Length;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FileExists(object obj)
        {
        return File.Exists((string)obj);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object obj)
        {
        return Path.GetDirectoryName((string)obj);
        }

        /// <summary>
        /// Returns "" on any failure through TryReadPayload.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TryReadPayloadObject(object a,
            object b)
        {
        return MachineLicenseProvider.TryReadPayload((string)a, (string)b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSpecialFolderPath(Environment.SpecialFolder obj) => Environment.GetFolderPath(obj);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object a,
            object b,
            object c)
        {
        return (string)a + (string)b + (string)c;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUnicodeEncoding()
        {
        return System.Text.Encoding.Unicode;
        }

        /// <summary>
        /// Unlike the payload reader, this lets exceptions from ReadFileBytes, such as a missing
        /// file, reach the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadFileBytes(object obj)
        {
        return ReadFileBytes((String)obj);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStringFromBytes(object a,
            object b)
        {
        return ((System.Text.Encoding)a).GetString((byte[])b);
        }

        /// <summary>
        /// Environment.TickCount is milliseconds since system start held in an int. It becomes
        /// negative after about 24.9 days of uptime.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetTickCount()
        {
        return Environment.TickCount;
        }

        /// <summary>
        /// Opens the subkey if it exists and creates it otherwise, returning it writable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateRegistrySubKey(object obj,
            object name) => ((RegistryKey)obj).CreateSubKey((string)name);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ComputeKeyedHash(object a,
            object b,
            object c) => ((KeyedHashProvider)a).KKGN2KlNd(((byte[])b), (byte[])c);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRegistryValue(object obj,
            object name,
            object value)
        {
        ((RegistryKey)obj).SetValue((string)name, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseRegistryKey(object obj)
        {
        ((RegistryKey)obj).Close();
        }

        /// <summary>
        /// Passes a, b and c to TryComputeHash in that order. So c is the text written and a + "]["
        /// + b is the file name, and the result is 0 on failure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ComputeHashValue(object a,
            object b,
            object c)
        {
        return MachineLicenseProvider.TryComputeHash((string)a, (string)b, (string)c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBytesFromString(object a,
            object b)
        {
        return ((System.Text.Encoding)a).GetBytes((string)b);
        }

        /// <summary>
        /// Writes d bytes of the array starting at offset c.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteBytes(object a,
            object b,
            int c,
            int d)
        {
        ((Stream)a).Write((byte[])b, c, d);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object obj)
        {
        ((Stream)obj).Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCipherMode(object obj,
            CipherMode value)
        {
        ((SymmetricAlgorithm)obj).Mode = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateEncryptor2(object obj,
            object a,
            object b) => ((SymmetricAlgorithm)obj).CreateEncryptor((byte[])a, (byte[])b);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAsciiEncoding()
        {
        return System.Text.Encoding.ASCII;
        }

        /// <summary>
        /// Forwards the six flags to f8gDmyPyP in the same order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateSymmetricKeyParams(bool Dev,
            bool Guid,
            bool MachineName,
            bool OSVersion,
            bool ProcessorCount,
            bool UserName)
        {
        return MachineLicenseProvider.f8gDmyPyP(Dev, Guid, MachineName, OSVersion, ProcessorCount, UserName);
        }

        /// <summary>
        /// FlushFinalBlock writes the last padded block. A second call on the same stream throws
        /// NotSupportedException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FlushFinalBlock2(object obj)
        {
        ((CryptoStream)obj).FlushFinalBlock();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToByteArray(object obj) => ((MemoryStream)obj).ToArray();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToBase64String(object obj)
        {
        return Convert.ToBase64String((byte[])obj);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FromBase64String(object obj)
        {
        return Convert.FromBase64String((String)obj);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDecryptor2(object obj,
            object a,
            object b) => ((SymmetricAlgorithm)obj).CreateDecryptor((byte[])a, (byte[])b);

        /// <summary>
        /// Decodes d bytes starting at index c.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStringFromBytesRange(object a,
            object b,
            int c,
            int d)
        {
        return ((System.Text.Encoding)a).GetString((byte[])b, c, d);
        }

        /// <summary>
        /// string.IndexOf(string) compares using the current culture. It returns -1 when b is not
        /// found and 0 when b is empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int IndexOfString(object a,
            object b) => ((string)a).IndexOf((string)b);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseReader(object obj)
        {
        ((BinaryReader)obj).Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool VerifyChecksum(object a,
            object b) => ((ChecksumVerifier)a).BGlbRVNj9((byte[])b);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ValidateChecksum(object a,
            object b) => ((ChecksumVerifier)a).TpDvid1Ro((byte[])b);

        /// <summary>
        /// Reads four bytes as a little-endian int. At end of stream it throws
        /// EndOfStreamException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadInt322(object obj)
        {
        return ((BinaryReader)obj).ReadInt32();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentEnvironment()
        {
        return HostProvider.ag.cODgk9yYt();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSerializedItem(object obj,
            HostState.Mode handler)
        {
        ((RIRMLKkt1FeALHoq18.af)obj).k8KQowIVo(handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteRecord(object obj,
            HostOperation.Status handler)
        {
        ((RIRMLKkt1FeALHoq18.af)obj).TpDvid1Ro(handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReadRecord(object obj,
            HostOperation.Status handler)
        {
        ((RIRMLKkt1FeALHoq18.af)obj).l0EFvu35H(handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ValidateRecord(object obj,
            HostOperation.Status handler)
        {
        ((RIRMLKkt1FeALHoq18.af)obj).wFr70sb5R(handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSortedListItem(object obj,
            object key,
            object value)
        {
        ((SortedList)obj)[key] = value;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the range runs past the end of the string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSubstring(object obj,
            int startIndex,
            int length) => ((string)obj).Substring(startIndex, length);

        /// <summary>
        /// The inverse of StringEquals, with the same cast rules.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringNotEquals(object a,
            object b)
        {
        return (String)a != (String)b;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static LicenseUsageMode GetLicenseUsageMode(object obj) => ((LicenseContext)obj).UsageMode;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentAppDomain()
        {
        return AppDomain.CurrentDomain;
        }

        /// <summary>
        /// Returns a snapshot array of the assemblies loaded at the moment of the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLoadedAssemblies(object obj) => ((AppDomain)obj).GetAssemblies();
    }
}
