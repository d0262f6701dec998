/*
 * Gathers hardware identity through WMI and stores or protects data for licensing. GetSystemInfo
 * converts every instance of a WMI class into a SysPropGroup of trimmed string properties.
 * GetHddSerialNumbers and GetMacAddresses take distinct values from those groups, and ExtractSN
 * picks one identifier from them. WriteHddSN DES-encrypts the first disk serial into a file with a
 * fixed key, and CheckHDDSerials later decrypts that file and compares it with the current first
 * serial, so a write must come first. Binary serialization helpers and an integer value under a
 * current-user registry key complete the set.
 */
using System;
using System.IO;
using System.Management;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace KeyGenLogic {
	public static class Utilis {
		public const string Win32_NetworkAdapterConfiguration = "Win32_NetworkAdapterConfiguration";
		public const string Win32_PhysicalMedia = "Win32_PhysicalMedia";
		public const string Win32_DiskDrive = "Win32_DiskDrive";
		public const string MACAddressPropName = "MACAddress";
		public const string SerialNumberPropName = "SerialNumber";

		#region Randomness

		private static Random _Rnd = new Random();

		public static Random Rnd {
			get {
				return _Rnd;
			}
		}

		#endregion

		#region configuration

		/// <summary>
		/// Built from AppStartPathFixed, so the path has no file:\ prefix.
		/// </summary>
		public static string PrimaryConfigFilePath {
			get {
				string path = LMisc.AppStartPathFixed;
				string file = System.IO.Path.Combine(path, "config.ini");
				return file;
			}
		}

		#endregion

		#region Hardware Info

		/// <summary>
		/// Order of preference: first disk serial, then first MAC address, then "#NA". "First"
		/// follows the WMI enumeration order.
		/// </summary>
		public static string ExtractSN() {
			List<string> hddSNs = Utilis.GetHddSerialNumbers();
			string sn = hddSNs.Count > 0 ? hddSNs[0] : "#NA";

			if (hddSNs.Count == 0) {
				List<string> macs = Utilis.GetMacAddresses();
				sn = macs.Count > 0 ? macs[0] : "#NA";
			}
			return sn;
		}

		public static string GetMachineName() {
			try {
				return Environment.MachineName;
			} catch (Exception) {
				return "Unknown";
			}
		}

		/// <summary>
		/// Null properties are dropped, so adapters without a MAC contribute nothing. Duplicates
		/// are removed and first-seen order is kept.
		/// </summary>
		public static List<string> GetMacAddresses() {
			List<SysPropGroup> groups = Utilis.GetSystemInfo(Win32_NetworkAdapterConfiguration, true);

			List<String> macs = new List<string>();
			string mac = null;

			foreach (SysPropGroup g in groups) {
				if (g.Props.Contains(MACAddressPropName)) {
					mac = g.Props[MACAddressPropName].Value;
					if (!macs.Contains(mac)) macs.Add(mac);
				}
			}

			return macs;
		}

		/// <summary>
		/// Win32_DiskDrive is queried only when Win32_PhysicalMedia yields no serials at all.
		/// Values are trimmed, so an all-blank serial is added as "".
		/// </summary>
		public static List<string> GetHddSerialNumbers() {
			List<string> sns = new List<string>();

			List<SysPropGroup> groups = Utilis.GetSystemInfo(Win32_PhysicalMedia, true);

			string sn = null;

			foreach (SysPropGroup g in groups) {
				if (g.Props.Contains(SerialNumberPropName)) {
					sn = g.Props[SerialNumberPropName].Value;
					if (!sns.Contains(sn)) sns.Add(sn);
				}
			}

			if (sns.Count == 0) {
				groups = Utilis.GetSystemInfo(Win32_DiskDrive, true);

				sn = null;

				foreach (SysPropGroup g in groups) {
					if (g.Props.Contains(SerialNumberPropName)) {
						sn = g.Props[SerialNumberPropName].Value;
						if (!sns.Contains(sn)) sns.Add(sn);
					}
				}
			}

			return sns;
		}

		/// <summary> Queries WMI info for specific computer system properties based on specified key. </summary>
		public static List<SysPropGroup> GetSystemInfo(string pKey, bool pDontInsertNull) {
			List<SysPropGroup> result = new List<SysPropGroup>();

			#region WMI Info

			System.Management.ManagementObjectSearcher q = null;
			string qur = string.Format("select * from {0}", pKey);
			q = new ManagementObjectSearcher(qur);
			try {
				SysPropGroup group;
				string groupName;
				string qval;
				SysProp sp;

				// Any failure while querying or enumerating falls to the outer catch, which
				// returns the groups collected so far.
				foreach (ManagementObject hddinfo in q.Get()) {
					try {
						groupName = hddinfo["Name"].ToString();
					} catch {
						groupName = hddinfo.ToString();
					}

					group = new SysPropGroup(groupName);


					foreach (PropertyData pr in hddinfo.Properties) {
						if (pr.Value != null) {
							Type t = pr.Value.GetType();
							StringBuilder sb = new StringBuilder();

							// Array elements are each followed by a space, and the Trim below
							// removes the last one: { "a", "b" } gives "a b".
							if (t.IsArray) {
								foreach (object o in (Array)pr.Value) {
									sb.AppendFormat("{0} ", o.ToString());
								}
								qval = sb.ToString();
							} else {
								qval = pr.Value.ToString();
							}
						} else {
							// With pDontInsertNull set, null properties are omitted; otherwise
							// they get a placeholder text.
							if (pDontInsertNull) {
								continue;
							}
							qval = "No Information available";
						}

						sp = new SysProp(pr.Name, qval.Trim());
						try {
							group.Props.Add(sp);
						} catch (Exception) {
							// properties with a duplicate name are skipped
						}
					}

					result.Add(group);
				}
				#endregion
			} catch (Exception) {
			}
			return result;
		}

		#endregion

		#region Serialization

		public static void Serialize(string pPath, object pGraph) {
			using (Stream s = File.Create(pPath)) {
				Utilis.Serialize(s, pGraph);
			}
		}

		public static void Serialize(Stream pStream, object pGraph) {
			BinaryFormatter f = new BinaryFormatter();
			f.Serialize(pStream, pGraph);
		}

		/// <summary>
		/// GetBuffer returns the whole internal buffer, which can be longer than the data written,
		/// so only Position bytes are copied out.
		/// </summary>
		public static byte[] Serialize(object pGraph) {
			byte[] bytes;

			using (MemoryStream s = new MemoryStream()) {
				Utilis.Serialize(s, pGraph);
				s.Flush();

				byte[] buf = s.GetBuffer();
				bytes = new byte[s.Position];
				Array.Copy(buf, 0, bytes, 0, bytes.Length);
			}

			return bytes;
		}

		public static object Deserialize(string pPath) {
			object result = null;

			using (Stream stream = File.OpenRead(pPath)) {
				result = Deserialize(stream);
			}

			return result;
		}

		public static object Deserialize(byte[] pBytes) {
			object result = null;

			using (MemoryStream s = new MemoryStream(pBytes, false)) {
				result = Deserialize(s);
			}

			return result;
		}

		public static object Deserialize(Stream pStream) {
			BinaryFormatter f = new BinaryFormatter();
			object result = f.Deserialize(pStream);
			return result;
		}

		#endregion

		#region Encryption

		public static void EncryptStream(string pSourceFile, string pDestinationFile, string pKey8chars) {
			using (Stream input = File.OpenRead(pSourceFile)) {
				using (Stream output = File.OpenWrite(pDestinationFile)) {
					Utilis.EncryptStream(input, output, pKey8chars);
				}
			}
		}

		/// <summary>
		/// Key and IV both come from the same ASCII string, so it must be exactly 8 bytes for DES
		/// or setting them throws. The loop stops after Length bytes, so the input must report its
		/// length.
		/// </summary>
		public static void EncryptStream(Stream pStreamInput, Stream pStreamOutput, string pKey8chars) {
			DESCryptoServiceProvider c = new DESCryptoServiceProvider();
			c.Key = Encoding.ASCII.GetBytes(pKey8chars);
			c.IV = Encoding.ASCII.GetBytes(pKey8chars);

			ICryptoTransform cf = c.CreateEncryptor();

			using (CryptoStream cs = new CryptoStream(pStreamOutput, cf, CryptoStreamMode.Write)) {
				long len = pStreamInput.Length;
				long chunk = 0;
				int bytesRead = 0;
				int bufSz = SuggestBufferSize(len);
				byte[] buf = new byte[bufSz];

				while (chunk < len) {
					bytesRead = pStreamInput.Read(buf, 0, bufSz);
					cs.Write(buf, 0, bytesRead);
					cs.Flush();
					chunk += bytesRead;
				}

				// Writes the padded last block. With the default PKCS7 padding, the output rounds
				// up to the next multiple of 8: 5 bytes give 8, and 8 bytes give 16.
				cs.FlushFinalBlock();
			}
		}

		public static void DecryptStream(string pSourceFile, string pDestinationFile, string pKey8chars) {
			using (Stream input = File.OpenRead(pSourceFile)) {
				using (Stream output = File.OpenWrite(pDestinationFile)) {
					Utilis.DecryptStream(input, output, pKey8chars);
				}
			}
		}
		/// <summary>
		/// Padding is removed at FlushFinalBlock; a wrong key or corrupt input usually throws
		/// there.
		/// </summary>
		public static void DecryptStream(Stream pStreamInput, Stream pStreamOutput, string pKey8chars) {
			DESCryptoServiceProvider c = new DESCryptoServiceProvider();
			c.Key = Encoding.ASCII.GetBytes(pKey8chars);
			c.IV = Encoding.ASCII.GetBytes(pKey8chars);

			ICryptoTransform cf = c.CreateDecryptor();

			using (CryptoStream cs = new CryptoStream(pStreamOutput, cf, CryptoStreamMode.Write)) {
				long len = pStreamInput.Length;
				long chunk = 0;
				int bytesRead = 0;
				int bufSz = SuggestBufferSize(len);
				byte[] buf = new byte[bufSz];

				while (chunk < len) {
					bytesRead = pStreamInput.Read(buf, 0, bufSz);
					cs.Write(buf, 0, bytesRead); //Decrypted
					chunk += bytesRead;
				}

				// The rewind happens before the CryptoStream is disposed, which also closes the
				// output stream.
				cs.FlushFinalBlock();

				//Reset position in output stream
				pStreamOutput.Seek(0, SeekOrigin.Begin);
			}
		}

		/// <summary>
		/// Picks a buffer from the stream length: under 1 KB gives 100 bytes, under 1 MB gives 32
		/// KB, under 10 MB gives 128 KB, and anything larger gives 1 MB. For example, 2000 bytes
		/// gives 32768.
		/// </summary>
		public static int SuggestBufferSize(long pStreamLength) {
			int size;

			if (pStreamLength < 1024L) {
				size = 100;
			} else if (pStreamLength < 1048576L) {
				size = 32768;
			} else if (pStreamLength < 10485760L) {
				size = 131072;
			} else {
				size = 1048576; //10mb+
			}

			return size;
		}

		#endregion

		#region HddSerial
		/// <summary>
		/// Builds a fixed 8-character string, which matches the DES key length that EncryptStream
		/// and DecryptStream require.
		/// </summary>
		public static string CreateDefault() {
			char[] chars = new char[] { 'P', 'L', 'A', 'C', 'E', 'H', 'L', '1' };
			string defaultKey = new string(chars);
			return defaultKey;
		}

		/// <summary>
		/// ReadHddSNFromFile and WriteHddSN both use this key, so changing it makes existing serial
		/// files unreadable.
		/// </summary>
		public static string CreateDefaultHdd() {
			char[] chars = new char[] { 'P', 'L', 'A', 'C', 'E', 'H', 'L', '2' };
			string defaultKey = new string(chars);
			return defaultKey;
		}

		/// <summary>
		/// If no serial is detected now, a fixed fallback string is compared instead. Any
		/// exception, such as a missing file or a failed decryption, gives false.
		/// </summary>
		public static bool CheckHDDSerials(string pPath) {
			try {
				string last = Utilis.ReadHddSNFromFile(pPath);
				List<string> sns = Utilis.GetHddSerialNumbers();
				string primary = sns.Count > 0 ? sns[0] : "010100";
				return primary.CompareTo(last) == 0;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// The MemoryStream writes straight into bytes and cannot grow, so plaintext over 4096
		/// bytes throws. The unused tail stays zero and TrimEnd removes it.
		/// </summary>
		public static string ReadHddSNFromFile(string pPath) {
			string encKey = Utilis.CreateDefaultHdd();
			byte[] bytes = new byte[4096];

			using (MemoryStream ms = new MemoryStream(bytes)) {
				using (FileStream input = File.OpenRead(pPath)) {
					Utilis.DecryptStream(input, ms, encKey);
				};
			}

			// read the decoded value
			string text = System.Text.Encoding.ASCII.GetString(bytes);
			return text.TrimEnd('\0');
		}

		/// <summary>
		/// Throws if no disk serial is found. Non-ASCII characters are stored as '?', and an
		/// existing file is overwritten.
		/// </summary>
		public static void WriteHddSN(string pPath) {
			List<string> sns = Utilis.GetHddSerialNumbers();
			string sn = sns[0];
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(sn);
			string encKey = Utilis.CreateDefaultHdd();

			using (MemoryStream ms = new MemoryStream(bytes)) {
				using (FileStream output = File.Create(pPath)) {
					Utilis.EncryptStream(ms, output, encKey);
					// EncryptStream closes the stream
				};
			}
		}

		#endregion

		#region windows registry code

		/// <summary>
		/// Stored as an integer value under a current-user subkey that is created if it is missing.
		/// </summary>
		public static void SetRegKey(int pCode) {
			RegistryKey k = Utilis.GetCodeRegKey();
			k.SetValue("dubs", pCode);
		}

		/// <summary>
		/// A missing value or a non-int value makes the cast throw, so -1 is returned for both.
		/// </summary>
		public static int GetRegKey() {
			try {
				RegistryKey k = Utilis.GetCodeRegKey();
				return (int)k.GetValue("dubs");
			} catch {
				return -1; // invalid code
			}
		}

		/// <summary>
		/// Does not delete anything; it stores -1, which GetRegKey returns the same way as a
		/// missing value.
		/// </summary>
		public static void DelRegKey() {
			Utilis.SetRegKey(-1);
		}

		/// <summary>
		/// CreateSubKey opens the subkey if it exists and creates it otherwise, with read/write
		/// access on each call.
		/// </summary>
		private static RegistryKey GetCodeRegKey() {
			RegistryKey rk = Registry.CurrentUser;
			rk = rk.CreateSubKey("velretor_key", RegistryKeyPermissionCheck.ReadWriteSubTree);
			return rk;
		}

		#endregion
	}
}
