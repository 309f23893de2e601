/*
 * Supplies the RSA engine and small helper types used by CipherLicenseProvider. PaddedRsa loads
 * key values from XML or RSAParameters into BigNumber fields and runs raw modular exponentiation.
 * It wraps that in PKCS#1 v1.5 padding: type 2 for encryption, and type 1 with a DigestInfo prefix
 * for signatures, where signing uses the private exponent and verifying uses the public one.
 * TrialReminder's timer callback counts checks under the provider's shared lock, saves encrypted
 * state to the registry and two files, and ends or suspends the session once the count reaches the
 * configured limit.
 */
#pragma warning disable 1591

namespace Licensing
{
	#region Imports
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Text;
	using System.Threading;
	using Microsoft.Win32;
	#endregion

	#region License Provider
	internal partial class CipherLicenseProvider : LicenseProvider
	{
		#region LicenseProvider Members
		/// <summary>
		/// The attribute ties this class to CipherLicenseProvider, so LicenseManager.Validate on
		/// this type asks that provider for a license and throws LicenseException when none is
		/// granted.
		/// </summary>
		[LicenseProviderAttribute(typeof(CipherLicenseProvider))]
		private class LicenseValidator
		{
			public LicenseValidator()
			{
			}

			private void ValidateLicense()
			{
				LicenseManager.Validate(typeof(LicenseValidator));
			}
		}

		/// <summary>
		/// License that hands back the key string it was built with; Dispose has nothing to
		/// release.
		/// </summary>
		private class RuntimeLicense : License
		{
			private object owner;
			private string key;
			public RuntimeLicense(object owner, string key)
			{
				this.owner = owner;
				this.key = key;
			}
			public override string LicenseKey
			{
				get
				{
					return key;
				}
			}
			public override void Dispose()
			{
			}
		}

		private partial class TrialReminder
		{
			/// <summary>
			/// Timer callback; every step runs inside CipherLicenseProvider.SyncRoot, so concurrent
			/// ticks cannot double-count Attempts or interleave writes to the same stores.
			/// </summary>
			internal void RunTrialCheck(object timerState)
			{
				string registryPath, subKeyName;
				RegistryKey hive, key;
				FileStream stream;
				byte[] bytes;
				int remaining;
				string message;
				lock (CipherLicenseProvider.SyncRoot)
				{
					state.Attempts++;
					UsageTracking.UsageMonitor.GetInstance().SetUsageCount(state.Attempts);

					// The three stores are written in separate try/catch blocks, so if the
					// registry or a file cannot be written, the remaining writes and the expiry
					// check below still run.
					try
					{
						registryPath = EncodedStrings.ConfigKey;

						subKeyName = CipherLicenseProvider.LicenseOwner + Strings.FeatureSwitches.GetString(7752);
						if (CipherLicenseProvider.UseLocalMachine())
							hive = Registry.LocalMachine;
						else
							hive = Registry.CurrentUser;
						// Opens the key read-only first and creates it only if it is missing; the
						// writable handle needed for SetValue is then opened separately below.
						key = hive.OpenSubKey(registryPath + subKeyName, false);
						if (key == null)
						{
							if (CipherLicenseProvider.UseLocalMachine())
								hive = Registry.LocalMachine;
							else
								hive = Registry.CurrentUser;
							key = hive.CreateSubKey(registryPath + subKeyName);
						}
						if (CipherLicenseProvider.UseLocalMachine())
							hive = Registry.LocalMachine;
						else
							hive = Registry.CurrentUser;
						key = hive.OpenSubKey(registryPath + subKeyName, true);
						if (key != null)
						{
							key.SetValue(Strings.FeatureSwitches.GetString(7758), state.Encrypt(encryptedKeyBlob, encryptedKeyIv));
							key.Close();
						}
					}
					catch { }
					try
					{
						// Writes the encrypted state beside the licensed type's assembly, but only
						// when that assembly path is non-empty and points to an existing file.
						if (Strings.FeatureSwitches.GetAssemblyPath(licensedType.Assembly).ToString().Length > 0 && File.Exists(Strings.FeatureSwitches.GetAssemblyPath(licensedType.Assembly).ToString()))
							CipherLicenseProvider.WriteLicenseFile(Path.GetDirectoryName(Strings.FeatureSwitches.GetAssemblyPath(licensedType.Assembly).ToString()),
							CipherLicenseProvider.LicenseKey2, state.Encrypt(encryptedKeyBlob, encryptedKeyIv));
					}
					catch { }
					try
					{
						// FileMode.Create replaces any earlier copy, so this file holds only the
						// latest state, stored as UTF-16 bytes.
						stream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + EncodedStrings.TokenHeader +
							CipherLicenseProvider.LicenseKey2, FileMode.Create, FileAccess.ReadWrite);
						bytes = Encoding.Unicode.GetBytes((state.Encrypt(encryptedKeyBlob, encryptedKeyIv)));
						stream.Write(bytes, 0, bytes.Length);
						stream.Close();
					}
					catch { }
					// Each call adds one to Attempts, so the limit is reached on the call where
					// the count first equals TimeoutSeconds.
					if (state.Attempts >= settings.TimeoutSeconds)
					{
						UsageTracking.UsageMonitor.GetInstance().SetStatus(UsageTracking.UsageStatus.Expired);
						if (UsageTracking.UsageMonitor.GetInstance().GetMode() == UsageTracking.ReminderMode.Blocking)
							UsageTracking.UsageMonitor.GetInstance().EndSession(UsageTracking.UsageMonitor.GetInstance().GetSession());
						if (UsageTracking.UsageMonitor.GetInstance().GetMode() == UsageTracking.ReminderMode.Warning)
							UsageTracking.UsageMonitor.GetInstance().SuspendSession(UsageTracking.UsageMonitor.GetInstance().GetSession());

						// Disposing the reminder timer stops further ticks once expiry has been
						// handled.
						ReminderTimer.Dispose();
						if (settings.AllowDebug)
						{
							// In this branch Attempts is already at least TimeoutSeconds, so the
							// difference is zero or negative and is clamped to 0; with
							// TimeoutSeconds 30 and Attempts 31, remaining is 0, not -1.
							remaining = settings.TimeoutSeconds - state.Attempts;
							if (remaining < 0) remaining = 0;
							message = settings.RenewalUrl;
							message = message.Replace(EncodedStrings.ScopeLabel, state.Attempts.ToString());
							message = message.Replace(EncodedStrings.LimitLabel, settings.TimeoutSeconds.ToString());
							message = message.Replace(EncodedStrings.ErrorPrefix, remaining.ToString());
							if (settings.CheckClock)
							{
								// Starts a notifier whose first call comes after 90 seconds and
								// then every 30 seconds, and then disables the main window.
								CipherLicenseProvider.ExpiryNotifier.ReminderTimer = new System.Threading.Timer(new TimerCallback(new CipherLicenseProvider.ExpiryNotifier().Notify),
									null, 90000, 30000);
								try
								{
									CipherLicenseProvider.EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
								}
								catch { }
							}
							CipherLicenseProvider.ShowMessage(message);
						}
						if (settings.CheckClock)
						{
							// Ends the process with exit code 1; any failure of the call is
							// ignored.
							try { CipherLicenseProvider.TerminateProcess(CipherLicenseProvider.GetCurrentProcess(), 1); }
							catch { }
						}
					}
				}
			}
		}

		/// <summary>
		/// Pairs an object with a native pointer; the explicit cast and ToPointer both return only
		/// the pointer.
		/// </summary>
		[ComVisible(true)]
		internal struct ModuleHandle
		{
			internal object Target;
			internal IntPtr Pointer;

			public ModuleHandle(object target, IntPtr pointer)
			{
				Target = target;
				Pointer = pointer;
			}
			[SpecialName]
			public object GetTarget()
			{
				return Target;
			}
			[SpecialName]
			public IntPtr GetPointer()
			{
				return Pointer;
			}

			public static explicit operator IntPtr(ModuleHandle handle)
			{
				return handle.Pointer;
			}

			public static IntPtr ToPointer(ModuleHandle handle)
			{
				return handle.Pointer;
			}
		}
		#endregion

		#region Misc Classes
		internal partial class PaddedRsa : RSA
		{
			/// <summary>
			/// Block-type bytes from PKCS#1 v1.5: type 1 is filled with 0xFF and used for
			/// signatures, type 2 is filled with random nonzero bytes and used for encryption.
			/// </summary>
			private const int PkcsBlockTypePrivate = 1;
			private const int PkcsBlockTypePublic = 2;
			/// <summary>
			/// DigestInfo prefixes written ahead of the digest: SignDigest copies 0x12 bytes of the
			/// MD prefix and 15 bytes of the SHA-1 prefix.
			/// </summary>
			private static byte[] md5DigestInfo;
			private static byte[] sha1DigestInfo;

			/// <summary>
			/// Fixed block length in bytes; every raw input and padded block must be exactly this
			/// long.
			/// </summary>
			private int modulusBytes;
			private BigNumber modulus;
			private BigNumber exponent;
			private BigNumber primeP;
			private BigNumber primeQ;
			private BigNumber dp;
			private BigNumber dq;
			private BigNumber inverseQ;
			private BigNumber privateD;

			public PaddedRsa()
			{
				modulusBytes = 2048 / 8;
			}

			/// <summary>
			/// Integer division drops any remainder, so a keyLength of 1020 gives 127 bytes.
			/// </summary>
			public PaddedRsa(int keyLength)
			{
				modulusBytes = keyLength / 8;
			}

			/// <summary>
			/// Resets every key field first, so no values from a previously loaded key remain when
			/// the XML omits them.
			/// </summary>
			public override void FromXmlString(string xmlString)
			{
				StringReader stringReader = new StringReader(xmlString);
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stringReader);
				// With no resolver, the reader does not fetch external DTDs or entities.
				reader.XmlResolver = null;
				// All of these locals refer to this same instance.
				PaddedRsa rsa = this;
				PaddedRsa rsaa = this;
				PaddedRsa rsab = this;
				PaddedRsa rsac = this;
				PaddedRsa rsad = this;
				PaddedRsa rsae = this;
				PaddedRsa rsaf = this;
				PaddedRsa rsag = this;

				rsag.privateD = null;
				rsa.modulus = rsaa.exponent = rsab.primeP = rsac.primeQ = rsad.dp = rsae.dq = rsaf.inverseQ = null;

				while (true)
				{
					switch (reader.MoveToContent())
					{
						case System.Xml.XmlNodeType.None:
							return;
						case System.Xml.XmlNodeType.Element:
							{
								string elementName = reader.Name;
								// Each element name is tried in turn against the key fields; a
								// match returns true and the loop reads the next node, while an
								// unknown element has its text skipped with ReadString.
								if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7764), ref modulus)) { continue; }
								else if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7782), ref exponent)) { continue; }
								else if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7802), ref primeP)) { continue; }
								else if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7808), ref primeQ)) { continue; }
								else if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7814), ref dp)) { continue; }
								else if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7822), ref dq)) { continue; }
								else if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7830), ref inverseQ)) { continue; }
								else if (TryReadElement(reader, elementName, Strings.FeatureSwitches.GetString(7850), ref privateD)) { continue; }
								else { reader.ReadString(); }
							}
							continue;
						case System.Xml.XmlNodeType.EndElement:
							reader.ReadEndElement();
							continue;
						// Any node type other than an element, an end element or the end of input
						// makes the whole load fail.
						default:
							throw new ArgumentException();
					}
				}
			}

			/// <summary>
			/// Modulus and Exponent are always converted; each private part is converted only when
			/// present and otherwise set to null, so a public-only import leaves privateD null.
			/// </summary>
			public override void ImportParameters(RSAParameters parameters)
			{
				modulus = new BigNumber(parameters.Modulus);
				exponent = new BigNumber(parameters.Exponent);
				primeP = (!object.ReferenceEquals(parameters.P, null)) ? new BigNumber(parameters.P) : null;
				primeQ = (!object.ReferenceEquals(parameters.Q, null)) ? new BigNumber(parameters.Q) : null;
				dp = (!object.ReferenceEquals(parameters.DP, null)) ? new BigNumber(parameters.DP) : null;
				dq = (!object.ReferenceEquals(parameters.DQ, null)) ? new BigNumber(parameters.DQ) : null;
				inverseQ = (!object.ReferenceEquals(parameters.InverseQ, null)) ? new BigNumber(parameters.InverseQ) : null;
				privateD = (!object.ReferenceEquals(parameters.D, null)) ? new BigNumber(parameters.D) : null;
			}

			public override RSAParameters ExportParameters(bool includePrivateParameters)
			{
				RSAParameters parameters;
				parameters = new RSAParameters();
				parameters.Modulus = modulus.GetBytes();
				parameters.Exponent = exponent.GetBytes();
				// Exporting private values requires that all six private fields were loaded,
				// because each is read without a null check.
				if (includePrivateParameters)
				{
					parameters.P = primeP.GetBytes();
					parameters.Q = primeQ.GetBytes();
					parameters.DP = dp.GetBytes();
					parameters.DQ = dq.GetBytes();
					parameters.InverseQ = inverseQ.GetBytes();
					parameters.D = privateD.GetBytes();
				}
				return parameters;
			}

			public byte[] RawPublicEncrypt(byte[] value)
			{
				// The length must match modulusBytes exactly, so callers must keep leading zero
				// bytes.
				if (value.Length != modulusBytes)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(7856));

				if (object.ReferenceEquals(modulus, null))
					throw new ArgumentException(Strings.FeatureSwitches.GetString(7928));

				BigNumber number = new BigNumber(value);
				// A value not smaller than the modulus would lose information under the modulus
				// operation, so it is rejected.
				if (number >= modulus)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(7954));

				number = number.ModPow(exponent, modulus);
				byte[] output = number.GetBytes();
				return PadToLength(output, modulusBytes);
			}

			/// <summary>
			/// Uses only privateD and the modulus; the CRT values dp, dq and inverseQ are not read
			/// here.
			/// </summary>
			public byte[] RawPrivateDecrypt(byte[] value)
			{
				if (value.Length != modulusBytes)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8000));

				if (object.ReferenceEquals(privateD, null))
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8072));

				BigNumber number = new BigNumber(value);
				if (number >= modulus)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8114));

				number = number.ModPow(privateD, modulus);
				byte[] output = number.GetBytes();
				return PadToLength(output, modulusBytes);
			}

			/// <summary>
			/// Checks that p*q equals the modulus and that the public exponent is coprime to
			/// (p-1)(q-1); for example p=5 and q=11 give 55 and phi 40, which passes with exponent
			/// 3 but fails with 5 because their gcd is 5. Both primes must be loaded.
			/// </summary>
			public bool IsValidKeyPair()
			{
				BigNumber product = primeP * primeQ;
				if (product != modulus)
					return false;

				BigNumber pMinusOne = primeP - 1;
				BigNumber qMinusOne = primeQ - 1;
				BigNumber phi = pMinusOne * qMinusOne;

				BigNumber gcd = exponent.Gcd(phi);
				if (gcd != 1)
					return false;

				return true;
			}

			/// <summary>
			/// Builds 00 02, the padding bytes, a 00 separator, then the data, and encrypts the
			/// block with the public key. With 256-byte blocks, data may be at most 245 bytes,
			/// since at least 8 padding bytes are required.
			/// </summary>
			public byte[] PadType2(byte[] value, bool bPublic)
			{
				if (bPublic)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8160));

				int valueLength = value.Length;
				int paddingLength = modulusBytes - 3 - valueLength;
				if (paddingLength < 8)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8230));

				byte[] block = new byte[modulusBytes];
				block[0] = 0x00;
				block[1] = 0x02;

				byte[] padding = new byte[paddingLength];
				RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
				random.GetBytes(padding);

				// Removes zero bytes from the padding: a zero becomes the index byte, and any
				// position whose index byte is 0 becomes 0x01. The first 00 after the header is
				// then always the separator that UnpadType2 looks for.
				for (int i = 0; i < paddingLength; i++)
				{
					if (padding[i] == 0)
						padding[i] = (byte)i;

					if ((byte)i == 0)
						padding[i] = 0x01;
				}

				Array.Copy(padding, 0, block, 2, paddingLength);
				block[paddingLength + 2] = 0x00;

				Array.Copy(value, 0, block, paddingLength + 3, valueLength);
				return RawPublicEncrypt(block);
			}

			public byte[] UnpadType2(byte[] value, bool bPublic)
			{
				if (bPublic)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8262));

				byte[] block = RawPrivateDecrypt(value);
				if (block[0] != 0x00 || block[1] != 0x02)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8332));

				int blockLength = block.Length;
				// Everything after the first zero byte at or past index 2 is returned as data; if
				// there is no zero before the final byte, the input is rejected.
				for (int i = 2; i < blockLength - 1; i++) if (block[i] == 0)
					{
						i++;
						int dataLength = blockLength - i;
						byte[] data = new byte[dataLength];
						Array.Copy(block, i, data, 0, dataLength);
						return data;
					}

				throw new ArgumentException(Strings.FeatureSwitches.GetString(8382));
			}

			/// <summary>
			/// The MD values equal the byte that SignDigest writes at offset 13 of the MD prefix,
			/// so one prefix serves MD2, MD4 and MD5.
			/// </summary>
			public enum HashKind
			{
				None = 0,
				Sha1 = 1,
				Md2 = 2,
				Md4 = 4,
				Md5 = 5
			}

			/// <summary>
			/// Compares the name, ignoring case, with the OIDs that CryptoConfig maps from two
			/// names. Callers therefore pass an OID string, and only MD5 and SHA-1 are accepted.
			/// </summary>
			public HashKind HashKindFromName(string name)
			{
				if (String.Compare(name, CryptoConfig.MapNameToOID(Strings.FeatureSwitches.GetString(8416)), true) == 0)
					return HashKind.Md5;
				else if (String.Compare(name, CryptoConfig.MapNameToOID(Strings.FeatureSwitches.GetString(8426)), true) == 0)
					return HashKind.Sha1;
				else
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8438));
			}

			public byte[] SignHashByName(byte[] input, string hashName)
			{
				HashKind hashAlg = HashKindFromName(hashName);
				return SignDigest(input, hashAlg);
			}

			/// <summary>
			/// n is the number of 0xFF fill bytes: the modulus length minus 3 header and separator
			/// bytes minus the DigestInfo and digest. With 256-byte blocks and MD5, n = 256-3-34 =
			/// 219. Any HashKind not handled in the switch leaves n at 0, which is rejected.
			/// </summary>
			public byte[] SignDigest(byte[] input, HashKind hashAlg)
			{
				int hashLength = input.Length;
				int n = 0;
				switch (hashAlg)
				{
					case HashKind.None:
						n = modulusBytes - 3 - hashLength;
						break;
					case HashKind.Md2:
					case HashKind.Md4:
					case HashKind.Md5:
						{
							if (hashLength != 16)
								throw new ArgumentException(Strings.FeatureSwitches.GetString(8494));

							n = modulusBytes - 3 - 0x22;
						}
						break;
					case HashKind.Sha1:
						{
							if (hashLength != 20)
								throw new ArgumentException(Strings.FeatureSwitches.GetString(8562));

							n = modulusBytes - 3 - 0x23;
						}
						break;
				}

				if (n < 8)
					throw new ArgumentException(Strings.FeatureSwitches.GetString(8632));

				byte[] block = new byte[modulusBytes];
				block[0] = 0x00;
				block[1] = 0x01;

				for (int i = 0; i < n; ++i)
					block[i + 2] = 0xff;

				// The 00 separator at index n+2 closes the fill. The block is complete because
				// 2+n+1 plus the payload length equals modulusBytes.
				block[n + 2] = 0x00;

				switch (hashAlg)
				{
					case HashKind.None:
						{
							Array.Copy(input, 0, block, n + 3, hashLength);
						}
						break;
					case HashKind.Md2:
					case HashKind.Md4:
					case HashKind.Md5:
						{
							Array.Copy(md5DigestInfo, 0, block, n + 3, 0x12);
							block[n + 3 + 13] = (byte)(int)hashAlg;
							Array.Copy(input, 0, block, n + 3 + 0x12, hashLength);
						}
						break;
					case HashKind.Sha1:
						{
							Array.Copy(sha1DigestInfo, 0, block, n + 3, 15);
							Array.Copy(input, 0, block, n + 3 + 15, hashLength);
						}
						break;
				}
				// Signing applies the private exponent to the type-1 block, so this result can
				// only be produced with privateD loaded.
				return RawPrivateDecrypt(block);
			}

			public bool VerifyHashByName(byte[] hash, string hashName, byte[] hashval)
			{
				HashKind hashAlg = HashKindFromName(hashName);
				return VerifyDigest(hash, hashval, hashAlg);
			}

			/// <summary>
			/// Applies the public exponent to the signature and walks the block: 0xFF bytes are
			/// skipped, and the first zero marks the payload. The payload length must then match
			/// the expected layout: 0x22 bytes for MD, 0x23 for SHA-1, or the digest length for
			/// None.
			/// </summary>
			public bool VerifyDigest(byte[] hash, byte[] hashval, HashKind hashAlg)
			{
				int hashlen = hashval.Length;
				if (hashlen != modulusBytes)
					return false;

				byte[] pad = RawPublicEncrypt(hashval);
				if (pad[0] != 0x00 || pad[1] != 0x01)
					return false;

				int total = pad.Length;
				for (int i = 2; i < total - 1; i++)
				{
					byte val = pad[i];

					if (val == 0)
					{
						i++;
						int bytes = total - i;
						// Validate hash
						if (bytes == 0x22 && (hashAlg == HashKind.Md2 || hashAlg == HashKind.Md4 || hashAlg == HashKind.Md5))
						{
							// Checks the algorithm byte on its own, then clears it before
							// comparing the rest of the prefix with md5DigestInfo.
							if (pad[i + 13] != (byte)(int)hashAlg)
								return false;

							pad[i + 13] = 0;
							if (!MatchBytes(pad, i, md5DigestInfo, 0, 0x12))
								return false;

							return MatchBytes(pad, i + 0x12, hash, 0, 0x10);

						}
						else if (bytes == 0x23 && hashAlg == HashKind.Sha1)
						{
							// Validate hash
							if (!MatchBytes(pad, i, sha1DigestInfo, 0, 15))
								return false;

							return MatchBytes(pad, i + 15, hash, 0, 0x14);
						}
						else if (bytes == hash.Length && hashAlg == HashKind.None)
							return MatchBytes(pad, i, hash, 0, bytes);

						return false;
					}
					else if (val != 0xff)
						break;
				}
				return false;
			}

			/// <summary>
			/// Hashes the data with the given algorithm object, then signs the digest; VerifyData
			/// below hashes the same way before checking.
			/// </summary>
			public byte[] SignData(byte[] rgb, HashAlgorithm hash)
			{
				HashKind hashAlg = HashKindFromAlgorithm(hash);
				byte[] rgbHash = hash.ComputeHash(rgb);
				return SignDigest(rgbHash, hashAlg);
			}

			public bool VerifyData(byte[] rgb, HashAlgorithm hash, byte[] rgbSignature)
			{
				HashKind hashAlg = HashKindFromAlgorithm(hash);
				byte[] rgbHash = hash.ComputeHash(rgb);
				return VerifyDigest(rgbHash, rgbSignature, hashAlg);
			}

			public override byte[] EncryptValue(byte[] rgb) { return RawPublicEncrypt(rgb); }

			public override byte[] DecryptValue(byte[] rgb) { return RawPrivateDecrypt(rgb); }

			public override string KeyExchangeAlgorithm { get { return Strings.FeatureSwitches.GetString(8664); } }

			public override string SignatureAlgorithm { get { return Strings.FeatureSwitches.GetString(8698); } }

			/// <summary>
			/// The size is fixed when the object is constructed; the default is 2048 bits, or 256
			/// bytes, and setting it always throws.
			/// </summary>
			public override int KeySize
			{
				get { return modulusBytes * 8; }
				set { throw new ArgumentException(); }
			}

			/// <summary>
			/// Drops the references to every key value, so later raw operations fail their null
			/// checks.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				PaddedRsa rsa = this;
				PaddedRsa rsaa = this;
				PaddedRsa rsab = this;
				PaddedRsa rsac = this;
				PaddedRsa rsad = this;
				PaddedRsa rsae = this;
				PaddedRsa rsaf = this;
				PaddedRsa rsag = this;
				BigNumber empty = null;
				rsag.privateD = null;
				rsa.modulus = rsaa.exponent = rsab.primeP = rsac.primeQ = rsad.dp = rsae.dq = rsaf.inverseQ = empty;
			}

			/// <summary>
			/// Stops at the first mismatch; callers must ensure both ranges lie within their
			/// arrays.
			/// </summary>
			private bool MatchBytes(byte[] source, int idx, byte[] compare, int compareIdx, int count)
			{
				for (int i = 0; i < count; i++)
					if (source[i + idx] != compare[i + compareIdx])
						return false;

				return true;
			}
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
