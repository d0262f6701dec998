using System;
using System.IO;
using System.Windows.Forms;
using KeyGenLogic;

namespace keymng {
	/// <summary>
	/// Checks the stored licence key and shows the key dialog.
	/// </summary>
	public static class SNUtil {
		/// <summary>
		/// The key file, in the user's local application data folder.
		/// </summary>
		public static string KeyFilePath {
			get {
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bingsn.dll");
			}
		}

		/// <summary>
		/// Validates a key. With pCheckRegCode a key whose stored registry code does not match is
		/// tampered; with pResetTampered the key file and the code are then reset. The mode is None
		/// unless the key is valid.
		/// </summary>
		public static KeyValidation TestKey(string pKeyStr, DateTime pFirstRun, bool pCheckRegCode, bool pResetTampered, out KeyGenModes pMode) {
			pMode = KeyGenModes.None;
			if (string.IsNullOrEmpty(pKeyStr)) {
				return KeyValidation.EmptyKey;
			}
			if (pCheckRegCode && Utilis.GetRegKey() != KeyGenUtil.SumSNChars(pKeyStr)) {
				if (pResetTampered) {
					KeyGenUtil.WriteKey(KeyFilePath, string.Empty);
					Utilis.DelRegKey();
				}
				return KeyValidation.KeyValidationTampered;
			}
			KeyValidation result = KeyGenUtil.IsKeyValid(pKeyStr, pFirstRun, out pMode);
			if (result != KeyValidation.Valid) {
				pMode = KeyGenModes.None;
			}
			return result;
		}

		/// <summary>
		/// Shows the key dialog. An accepted key is stored and its mode returned; otherwise the mode is
		/// None, and a missing key file is created empty.
		/// </summary>
		public static void ShowKeyForm(DateTime pFirstRun, out KeyGenModes pMode) {
			using (KeyManagerForm form = new KeyManagerForm(pFirstRun)) {
				if (form.ShowDialog() == DialogResult.OK) {
					pMode = form.Mode;
					return;
				}
			}
			pMode = KeyGenModes.None;
			if (!File.Exists(KeyFilePath)) {
				KeyGenUtil.WriteKey(KeyFilePath, string.Empty);
			}
		}
	}
}
