/*
 * Derives machine identification strings from hardware queries and exposes thin object-typed
 * wrappers over reflection, stream, registry, encoding and crypto calls for the licensing runtime.
 * GetFallbackMachineKey combines a hardware value with a table suffix, and GetMachineKey uses a
 * table string alone. Both run their text through HashText, format 16 bytes of the result and add
 * fixed separators. Each hardware query stores its result in a static field behind its own flag,
 * so it runs once per process and later calls return the stored text. The native helpers read or
 * write a file whose name is a path, a table separator and a name joined together.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Licensing
{
	internal partial class HostLicenseProvider : LicenseProvider
	{
		public HostLicenseProvider(){
		}
		/// <summary>
		/// Builds the primary key from a table string, with FirstText in front when it is
		/// non-empty; no hardware value enters this key.
		/// </summary>
		internal static string GetMachineKey()
		{
			// The return value is not used here; the call runs the hardware queries and sets
			// FourthText, so those cached fields are filled before this key is built.
			GetFallbackMachineKey();
			ThirdText = ResourceStrings.StringTable.GetString(3044);
			if (FirstText.Length > 0) ThirdText = FirstText + ThirdText;
			ThirdText = HashText(ThirdText);
			// UTF-16 gives two bytes per character, so the loop below reads the first 8 characters
			// of the hash; a hash shorter than 8 characters makes bytes[i] throw
			// IndexOutOfRangeException.
			byte[] bytes = Encoding.Unicode.GetBytes(ThirdText);
			ThirdText = "";
			// Each byte is formatted with a format string from the table and appended, so the key
			// length depends on that format.
			for (var i = 0; i < 16; i++) ThirdText += bytes[i].ToString(ResourceStrings.StringTable.GetString(3128));
			ThirdText = ResourceStrings.StringTable.GetString(3136) + ThirdText + ResourceStrings.StringTable.GetString(3142);
			// Each insert offset counts the prefix and every separator inserted before it. If
			// every separator were one character, the inserts at 9 and 14 would leave 4 characters
			// between them. A longer prefix or separator moves where the later separators land.
			ThirdText = ThirdText.Insert(9, ResourceStrings.StringTable.GetString(3148));
			ThirdText = ThirdText.Insert(14, ResourceStrings.StringTable.GetString(3154));
			ThirdText = ThirdText.Insert(19, ResourceStrings.StringTable.GetString(3160));
			ThirdText = ThirdText.Insert(24, ResourceStrings.StringTable.GetString(3166));
			return ThirdText;
		}
		internal static string GetFallbackMachineKey()
		{
			// Tries the sources in order. The next source is used only when the previous call
			// throws, not when it returns an empty string. GetProcessorIdentity catches its own
			// query errors, so an empty processor identity is kept rather than falling through to
			// the disk serial.
			FourthText = "";
			try { FourthText = GetProcessorIdentity(); }
			catch
			{
				try { FourthText = GetDiskSerial(); }
				catch
				{
					try { FourthText = GetWmiValueOnce(); }
					catch { FourthText = ""; }
				}
			}
			// The table suffix and the optional FirstText prefix are added before hashing, so the
			// same hardware value yields a different key when FirstText changes.
			FourthText += ResourceStrings.StringTable.GetString(3172);
			if (FirstText.Length > 0) FourthText = FirstText + FourthText;
			FourthText = HashText(FourthText);
			byte[] bytes = Encoding.Unicode.GetBytes(FourthText);
			FourthText = "";
			// Same formatting as in GetMachineKey; the hash must also have at least 8 characters
			// here.
			for (var i = 0; i < 16; i++) FourthText += bytes[i].ToString(ResourceStrings.StringTable.GetString(3256));
			FourthText = ResourceStrings.StringTable.GetString(3264) + FourthText + ResourceStrings.StringTable.GetString(3270);
			FourthText = FourthText.Insert(9, ResourceStrings.StringTable.GetString(3276));
			FourthText = FourthText.Insert(14, ResourceStrings.StringTable.GetString(3282));
			FourthText = FourthText.Insert(19, ResourceStrings.StringTable.GetString(3288));
			FourthText = FourthText.Insert(24, ResourceStrings.StringTable.GetString(3294));
			return FourthText;
		}
		/// <summary>
		/// Writes content through WriteNativeString and returns the byte count written. Any
		/// exception, including the Win32Exception from a failed write, becomes 0, so 0 means
		/// nothing was recorded.
		/// </summary>
		internal static uint TryComputeNativeHash(string path, string name, string content)
		{
			try { return WriteNativeString(content, path, name); }
			catch { return 0; }
		}
		/// <summary>
		/// Returns "" when the file cannot be opened or read, so callers cannot tell a missing file
		/// from an empty one.
		/// </summary>
		internal static string TryQueryNativeString(string path, string name)
		{
			try { return QueryNativeString(path, name); }
			catch { return ""; }
		}
		internal static PaddedRsa CreateRsaFromXml(string xml)
		{
			PaddedRsa rsa = new PaddedRsa();
			rsa.FromXmlString(xml);
			return rsa;
		}
		/// <summary>
		/// HashAlgorithm.Create returns null for a name it does not know; the result goes straight
		/// to VerifyHash.
		/// </summary>
		internal static bool VerifyRsaSignature(PaddedRsa rsa, byte[] data, byte[] signature)
		{
			HashAlgorithm hash = HashAlgorithm.Create(ResourceStrings.StringTable.GetString(3300));
			return rsa.VerifyHash(data, hash, signature);
		}
		internal static byte[] ReadAllFileBytes(string path)
		{
			byte[] buffer;
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				int offset = 0;
				long length = stream.Length;
				// The cast to int limits this to files below 2 GB; the buffer is sized once from
				// the stream length.
				int remaining = (int)length;
				buffer = new byte[remaining];
				int read;
				// Stream.Read may return fewer bytes than requested, so each pass advances offset
				// and shrinks remaining until the buffer is full.
				for (; remaining > 0; offset += read, remaining -= read) read = stream.Read(buffer, offset, remaining);
			}
			return buffer;
		}
		private static string QueryNativeString(string path, string name)
		{
			// Opens an existing file by the joined name. Under Win32 CreateFile, disposition 3
			// opens only an existing file, so a missing file gives an invalid handle rather than
			// creating one.
			uint handle = CreateFile(path + ResourceStrings.StringTable.GetString(3310) + name, MaskBit31, 1, IntPtr.Zero, 3, 0, IntPtr.Zero);
			// The handle is kept as uint, so INVALID_HANDLE_VALUE (-1) shows up as uint.MaxValue.
			if (handle != uint.MaxValue)
			{
				uint size = GetFileSize(handle, IntPtr.Zero);
				byte[] buffer = new byte[size];
				uint read = 0;
				ReadFile(handle, buffer, size, ref read, IntPtr.Zero);
				CloseHandle(handle);
				// The whole buffer is decoded as ASCII, so any byte above 0x7F becomes '?'.
				return Encoding.ASCII.GetString(buffer, 0, buffer.Length);
			}
			// The path becomes the exception message; TryQueryNativeString turns this into "".
			throw new Exception(path);
		}
		private static uint WriteNativeString(string content, string path, string name)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(content);
			uint written = 0;
			// Under Win32 CreateFile, disposition 2 creates the file or truncates an existing one,
			// so each call replaces the previous content.
			uint handle = CreateFile(path + ResourceStrings.StringTable.GetString(3316) + name, MaskBit30, 2, IntPtr.Zero, 2, 0, IntPtr.Zero);
			bool success = WriteFile(handle, bytes, (uint)bytes.Length, ref written, IntPtr.Zero);
			CloseHandle(handle);
			// The handle is closed before the failure check, so a failed write still releases it
			// before the Win32Exception is thrown.
			if (!success) throw new Win32Exception(Marshal.GetLastWin32Error());
			return written;
		}
		/// <summary>
		/// Returns the property text of the first instance whose lookup succeeds. An instance whose
		/// value is null throws on ToString, is caught, and the next one is tried. A value that
		/// converts to "" still breaks the loop, so later instances are not examined.
		/// </summary>
		internal static string GetFirstPropertyValue(ManagementObjectCollection instances, string propertyName)
		{
			string result = "";
			try
			{
				foreach (ManagementObject instance in instances)
					if (result == "")
					{
						try
						{
							result = instance[propertyName].ToString();
							break;
						}
						catch { result = ""; }
					}
			}
			catch { result = ""; }
			return result;
		}
		/// <summary>
		/// This does not catch errors; WMI failures propagate to the caller, and
		/// GetProcessorIdentity and GetSystemIdentity catch them.
		/// </summary>
		internal static ManagementObjectCollection GetWmiInstances(string className)
		{
			ManagementClass managementClass = new ManagementClass(className);
			return managementClass.GetInstances();
		}
		private static string GetWmiValueOnce()
		{
			// firstFlag is set after the try/catch, so a failed query is also cached and never
			// retried; fifthText then keeps its previous value.
			if (!firstFlag)
			{
				try
				{
					string value = string.Empty;
					ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(3322));
					ManagementObjectCollection instances = managementClass.GetInstances();
					foreach (ManagementObject instance in instances)
						if (value == string.Empty)
						{
							try
							{
								// An instance whose value is empty or throws leaves value as
								// string.Empty, so the loop moves on to the next instance; the
								// first non-empty value ends it.
								value = instance.Properties[ResourceStrings.StringTable.GetString(3356)].Value.ToString();
								if (value.Length == 0) value = string.Empty;
								else break;
							}
							catch { }
						}
					fifthText = value;
				}
				catch { }
				firstFlag = true;
			}
			if (fifthText == string.Empty) fifthText = "";
			return fifthText;
		}
		internal static string GetWmiPropertyValue(string className, string propertyName)
		{
			string result = "";
			try
			{
				ManagementClass managementClass = new ManagementClass(className);
				ManagementObjectCollection instances = managementClass.GetInstances();
				foreach (ManagementObject instance in instances)
					if (result == "")
					{
						try
						{
							result = instance[propertyName].ToString();
							break;
						}
						catch { result = ""; }
					}
			}
			catch { result = ""; }
			return result;
		}
		private static string GetProcessorIdentity()
		{
			if (!secondFlag)
			{
				// The flag is set before the query, so a query that throws is not repeated;
				// sixthText keeps whatever it held before.
				secondFlag = true;
				try
				{
					ManagementObjectCollection instances = GetWmiInstances(ResourceStrings.StringTable.GetString(3382));
					// The three lookups each enumerate the same collection again. A missing
					// property adds "", so the result can be a partial concatenation.
					sixthText = GetFirstPropertyValue(instances, ResourceStrings.StringTable.GetString(3416)) + GetFirstPropertyValue(instances, ResourceStrings.StringTable.GetString(3434)) + GetFirstPropertyValue(instances, ResourceStrings.StringTable.GetString(3462));
				}
				catch { }
				if (sixthText == string.Empty) sixthText = "";
			}
			return sixthText;
		}
		private static string GetMacAddress()
		{
			if (!thirdFlag)
			{
				try
				{
					// The adapter-table reading is tried first; WMI is used only when it returns
					// "".
					string address = ReadFirmwareTable();
					if (address.Length == 0)
					{
						address = string.Empty;
						ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(3490));
						ManagementObjectCollection instances = managementClass.GetInstances();
						foreach (ManagementObject instance in instances)
						{
							if (!(address == string.Empty)) break;
							try
							{
								// The instance needs one property non-null, a boolean property
								// true and another with non-empty text. A null boolean makes the
								// cast throw, and the catch then skips that instance.
								if (instance[ResourceStrings.StringTable.GetString(3560)] != null && (bool)instance[ResourceStrings.StringTable.GetString(3582)] && instance[ResourceStrings.StringTable.GetString(3604)] != null && instance[ResourceStrings.StringTable.GetString(3628)].ToString().Length > 0)
								{
									address = instance[ResourceStrings.StringTable.GetString(3652)].ToString().ToUpper();
									// The value is uppercased before a table substring is removed,
									// so the removal matches only the uppercase form.
									address = address.Replace(ResourceStrings.StringTable.GetString(3676), "");
								}
							}
							catch { }
						}
					}
					seventhText = address;
				}
				catch { }
				thirdFlag = true;
			}
			if (seventhText == string.Empty) seventhText = "";
			return seventhText;
		}
		private static string GetSystemIdentity()
		{
			if (!fourthFlag)
			{
				try
				{
					// The flag is set first inside the try, so a failed query is not retried and
					// eighthText becomes "".
					fourthFlag = true;
					ManagementObjectCollection instances = GetWmiInstances(ResourceStrings.StringTable.GetString(3682));
					// Four properties from one collection are concatenated in this fixed order;
					// reordering them changes the identity string.
					eighthText = GetFirstPropertyValue(instances, ResourceStrings.StringTable.GetString(3706)) + GetFirstPropertyValue(instances, ResourceStrings.StringTable.GetString(3734)) + GetFirstPropertyValue(instances, ResourceStrings.StringTable.GetString(3772)) + GetFirstPropertyValue(instances, ResourceStrings.StringTable.GetString(3798));
				}
				catch { eighthText = ""; }
			}
			return eighthText;
		}
		private static string GetCachedPropertyValue()
		{
			if (!fifthFlag)
			{
				try
				{
					fifthFlag = true;
					// GetWmiPropertyValue swallows its own errors, so this catch is reached only
					// if the table lookups throw.
					ninthText = GetWmiPropertyValue(ResourceStrings.StringTable.GetString(3816), ResourceStrings.StringTable.GetString(3862));
				}
				catch { ninthText = ""; }
			}
			return ninthText;
		}
		private static string GetDiskSerial()
		{
			if (!sixthFlag)
			{
				sixthFlag = true;
				try
				{
					string serial = string.Empty;
					ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(3890));
					ManagementObjectCollection instances = managementClass.GetInstances();
					foreach (ManagementObject instance in instances)
					{
						try
						{
							// Only the first accepted serial is kept; the serial == string.Empty
							// test skips the remaining checks once a value has been taken.
							if (serial == string.Empty && instance.Properties[ResourceStrings.StringTable.GetString(3924)] != null && instance.Properties[ResourceStrings.StringTable.GetString(3950)].Value != null)
							{
								serial = instance.Properties[ResourceStrings.StringTable.GetString(3976)].Value.ToString();
								// A serial containing a table substring is rejected and the loop
								// continues with the next instance.
								if (serial.Length > 0 && serial.IndexOf(ResourceStrings.StringTable.GetString(4002)) >= 0) serial = "";
								if (instance.Properties[ResourceStrings.StringTable.GetString(4020)] != null && instance.Properties[ResourceStrings.StringTable.GetString(4050)].Value != null)
								{
									// Either comparison of a second property against a table value
									// also rejects the serial, even if it passed the substring
									// check.
									if (instance.Properties[ResourceStrings.StringTable.GetString(4080)].Value.ToString() == ResourceStrings.StringTable.GetString(4110)) serial = "";
									if (instance.Properties[ResourceStrings.StringTable.GetString(4120)].Value.ToString() == ResourceStrings.StringTable.GetString(4150)) serial = "";
								}
								if (serial.Length == 0) serial = string.Empty;
								else break;
							}
						}
						catch { }
					}
					if (serial == string.Empty) serial = "";
					tenthText = serial;
					string[] parts;
					if (tenthText.Length > 0)
					{
						// Only the last segment after a backslash is kept; for example "A\B\C"
						// becomes "C", and text without a backslash stays as it is.
						parts = tenthText.Split('\\');
						tenthText = parts[parts.Length - 1];
					}
				}
				catch { tenthText = ""; }
			}
			return tenthText;
		}
		/// <summary>
		/// Reads the first adapter record returned by GetAdaptersInfo and formats
		/// header.FileAttributes bytes of header.Padding, one format string per byte. For example,
		/// 6 bytes with a two-character format give 12 characters. Any error yields "".
		/// </summary>
		internal static string ReadFirmwareTable()
		{
			string text = string.Empty;
			try
			{
				long size = Marshal.SizeOf(typeof(FirmwareTableHeader));
				IntPtr buffer = Marshal.AllocHGlobal(new IntPtr(size));
				int result = GetAdaptersInfo(buffer, ref size);
				// 111 is Win32 ERROR_BUFFER_OVERFLOW: the first call has written the needed size
				// into size, so the buffer is grown to that and the call repeated.
				if (result == 111)
				{
					buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(size));
					result = GetAdaptersInfo(buffer, ref size);
				}
				if (result == 0)
				{
					// Only the first record is read; any further adapters in the buffer are
					// ignored.
					IntPtr pointer = buffer;
					FirmwareTableHeader header = (FirmwareTableHeader)Marshal.PtrToStructure(pointer, typeof(FirmwareTableHeader));
					for (int i = 0; i < header.FileAttributes; i++) text += header.Padding[i].ToString(ResourceStrings.StringTable.GetString(4162));
					Marshal.FreeHGlobal(buffer);
				}
				else Marshal.FreeHGlobal(buffer);
			}
			catch { }
			if (text == string.Empty) text = "";
			return text;
		}
		private uint hashSeed = 1;
		internal static bool ReturnTrue()
		{
			return true;
		}
		internal static bool ReturnFalse()
		{
			return false;
		}
		/// <summary>
		/// From here on, each wrapper casts its object arguments to the expected type and makes a
		/// single call, so a wrong argument type surfaces as InvalidCastException. NoInlining keeps
		/// each one as its own call frame.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAssemblyFullName(object assembly)
		{
			return ((Assembly) assembly).FullName;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSortedListItem(object list, object key)
		{
			// SortedList returns null for a missing key rather than throwing.
			return ((SortedList) list)[key];
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetReferencedAssemblies2(object assembly)
		{
			return ((Assembly) assembly).GetReferencedAssemblies();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAssemblyName(object assembly)
		{
			return ((Assembly) assembly).GetName();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAssemblyNameText(object assemblyName)
		{
			return ((AssemblyName) assemblyName).FullName;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object left, object right)
		{
			// Both sides are cast to string, so this compares contents, and two nulls compare
			// equal.
			return (string) left == (string) right;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetManifestResourceStream2(object assembly, object name)
		{
			// GetManifestResourceStream returns null when no resource has that name.
			return ((Assembly) assembly).GetManifestResourceStream((string) name);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetBinaryReaderStream(object reader)
		{
			return ((BinaryReader) reader).BaseStream;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetStreamPosition(object stream, long position)
		{
			((Stream) stream).Position = position;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static long GetStreamLength(object stream)
		{
			return ((Stream) stream).Length;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReadBytes2(object reader, int count)
		{
			// ReadBytes returns a shorter array at end of stream instead of throwing.
			return ((BinaryReader) reader).ReadBytes(count);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetMachineKeyObject()
		{
			// The first call runs every hardware query through GetMachineKey; later calls reuse
			// the cached values.
			return GetMachineKey();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatTwoStrings(object first, object second)
		{
			return (string) first + (string) second;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool GetFlagValue()
		{
			return CheckLicenseFlag();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object OpenRegistrySubKey(object key, object name, bool writable)
		{
			// OpenSubKey returns null when the subkey does not exist.
			return ((Microsoft.Win32.RegistryKey) key).OpenSubKey((string) name, writable);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetRegistryValue(object key, object name)
		{
			// GetValue returns null when the value name is missing.
			return ((Microsoft.Win32.RegistryKey) key).GetValue((string) name);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool VerifyWithProvider(object provider, object name, object data, object signature)
		{
			return ((HmacProvider) provider).Verify((string) name, (byte[]) data, (byte[]) signature);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ResolveObject(object value)
		{
			return ResourceStrings.StringTable.Resolve(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetStringLength(object text)
		{
			// A null argument throws NullReferenceException here.
			return ((string) text).Length;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool FileExists(object path)
		{
			// File.Exists returns false for null or invalid paths instead of throwing.
			return File.Exists((string) path);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetDirectoryName(object path)
		{
			return Path.GetDirectoryName((string) path);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReadPlatformStringObject(object path, object name)
		{
			// Read failures come back as "" through TryQueryNativeString.
			return TryQueryNativeString((string) path, (string) name);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSpecialFolderPath(Environment.SpecialFolder folder)
		{
			return Environment.GetFolderPath(folder);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatThreeStrings(object first, object second, object third)
		{
			return (string) first + (string) second + (string) third;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetUnicodeEncoding2()
		{
			return Encoding.Unicode;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReadAllFileBytesObject(object path)
		{
			// Throws FileNotFoundException for a missing file because ReadAllFileBytes opens with
			// FileMode.Open.
			return ReadAllFileBytes((string) path);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object DecodeBytes(object encoding, object bytes)
		{
			return ((Encoding) encoding).GetString((byte[]) bytes);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetTickCount()
		{
			// TickCount is milliseconds since startup and wraps to negative after about 24.9 days,
			// so differences between readings can go negative.
			return Environment.TickCount;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateRegistrySubKey(object key, object name)
		{
			// CreateSubKey opens the subkey if it already exists, otherwise creates it.
			return ((Microsoft.Win32.RegistryKey) key).CreateSubKey((string) name);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ComputeSignature(object provider, object data, object key)
		{
			return ((HmacProvider) provider).Sign((byte[]) data, (byte[]) key);
		}
		/// <summary>
		/// SetValue picks the registry value kind from the runtime type of value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetRegistryValue(object key, object name, object value)
		{
			((Microsoft.Win32.RegistryKey) key).SetValue((string) name, value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseRegistryKey(object key)
		{
			((Microsoft.Win32.RegistryKey) key).Close();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint TryComputeNativeHashObject(object path, object name, object content)
		{
			// A result of 0 means the write failed or wrote nothing.
			return TryComputeNativeHash((string) path, (string) name, (string) content);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetEncodedBytes2(object encoding, object text)
		{
			return ((Encoding) encoding).GetBytes((string) text);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteStreamBytes(object stream, object buffer, int offset, int count)
		{
			((Stream) stream).Write((byte[]) buffer, offset, count);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseStream(object stream)
		{
			((Stream) stream).Close();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetCipherMode(object algorithm, CipherMode mode)
		{
			((SymmetricAlgorithm) algorithm).Mode = mode;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateEncryptor3(object algorithm, object key, object iv)
		{
			return ((SymmetricAlgorithm) algorithm).CreateEncryptor((byte[]) key, (byte[]) iv);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAsciiEncoding()
		{
			return Encoding.ASCII;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateCryptoStream(bool first, bool second, bool third, bool fourth, bool fifth, bool sixth)
		{
			return BuildCryptoStream(first, second, third, fourth, fifth, sixth);
		}
		/// <summary>
		/// FlushFinalBlock writes the final padded block; it has to run before the underlying
		/// MemoryStream is read, or the output is truncated.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void FlushFinalBlock3(object stream)
		{
			((CryptoStream) stream).FlushFinalBlock();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToByteArray2(object stream)
		{
			// MemoryStream.ToArray still works after the stream has been closed, so it can follow
			// FlushFinalBlock and Close.
			return ((MemoryStream) stream).ToArray();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToBase64String2(object bytes)
		{
			return Convert.ToBase64String((byte[]) bytes);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object FromBase64String(object text)
		{
			// Throws FormatException for text that is not valid Base64.
			return Convert.FromBase64String((string) text);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateDecryptor2(object algorithm, object key, object iv)
		{
			return ((SymmetricAlgorithm) algorithm).CreateDecryptor((byte[]) key, (byte[]) iv);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetStringFromBytes(object encoding, object bytes, int index, int count)
		{
			return ((Encoding) encoding).GetString((byte[]) bytes, index, count);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int IndexOfString(object text, object value)
		{
			// string.IndexOf(string) compares using the current culture, so results can differ
			// between machines with different culture settings.
			return ((string) text).IndexOf((string) value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseReader(object reader)
		{
			((BinaryReader) reader).Close();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool VerifyBytes(object provider, object data)
		{
			return ((HashProvider) provider).Verify((byte[]) data);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool ComputeHashBytes(object provider, object data)
		{
			return ((HashProvider) provider).TryCompute((byte[]) data);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int ReadInt322(object reader)
		{
			// ReadInt32 reads four little-endian bytes and throws EndOfStreamException when fewer
			// remain.
			return ((BinaryReader) reader).ReadInt32();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetResolvedObject()
		{
			return LicenseRuntime.InstanceHolder.GetInstance();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InvokeWithArgument(object manager, ThreadState.LicenseState state)
		{
			((Storage.LicenseManager2) manager).SetLicenseState(state);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InvokeWithValue(object manager, TimerCommand.LicenseDuration duration)
		{
			((Storage.LicenseManager2) manager).SetTrialDuration(duration);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InvokeWithBuffer(object manager, TimerCommand.LicenseDuration duration)
		{
			((Storage.LicenseManager2) manager).SetExpiryDuration(duration);
		}
	}
}
