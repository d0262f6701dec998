/*
 * Resolves file-system paths and describes system properties as serializable name/value records.
 * LMisc takes the application directory from the executing assembly's code base. ParsePath expands
 * placeholder tokens into the application, common-data, templates and roaming app-data folders.
 * SysProp, SysPropCollection and SysPropGroup hold named string properties grouped under a name.
 * Utilis.GetSystemInfo fills one SysPropGroup for each WMI instance it reads.
 */
using System;
using System.Management;
using System.Threading;
using System.IO;
using System.Security.Cryptography;

namespace KeyGenLogic {
	public static class LMisc {
		public const string AppStartPathToken = "%AppStart%";
		public const string CommonFilesToken = "%Common%";
		public const string TemplateFilesToken = "%Templates%";
		public const string AppDataFilesToken = "%AppData%";
		public const string DefaultThreadName = "No Name";

		/// <summary>
		/// CodeBase is a file URI, so the directory kept here still starts with its scheme.
		/// AppStartPathFixed and ParsePath remove a leading file:\ prefix from it.
		/// </summary>
		static LMisc() {
			System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
			System.Reflection.AssemblyName n = a.GetName();
			_AppStartPath = n.CodeBase;
			_AppStartPath = Path.GetDirectoryName(_AppStartPath);
		}

		private static string _AppStartPath;

		/// <summary>
		/// Returns the directory with its URI prefix still attached; use AppStartPathFixed for a
		/// plain path.
		/// </summary>
		public static string AppStartPath {
			get { return _AppStartPath; }
		}

		public static string AppStartPathFixed {
			get {
				return RemUriPrefix(LMisc.AppStartPath);
			}
		}

		/// <summary>
		/// Tokens are replaced first and the prefix is stripped afterwards, so a prefix is removed
		/// only if the result starts with it. For example, "%AppStart%\data.bin" becomes
		/// "file:\C:\App\data.bin" and then "C:\App\data.bin". A null pPath throws.
		/// </summary>
		public static string ParsePath(string pPath) {
			string result = pPath.Replace(AppStartPathToken, LMisc.AppStartPath);
			result = result.Replace(CommonFilesToken, LMisc.CommonFilesPath);
			result = result.Replace(TemplateFilesToken, TemplateFilesPath);
			result = result.Replace(AppDataFilesToken, AppDataFilesPath);

			result = RemUriPrefix(result);

			result = result.Replace('\\', Path.DirectorySeparatorChar);
			return result;
		}

		/// <summary>
		/// Case-sensitive match at the start only; at most one prefix is removed.
		/// </summary>
		private static string RemUriPrefix(string pPath) {
			string result = pPath;
			string pref = @"file:\";
			if (result.StartsWith(pref)) {
				result = result.Substring(pref.Length);
			}

			return result;
		}

		/// <summary>
		/// Anything that isn't a Thread becomes null through the as cast, so the default name is
		/// returned.
		/// </summary>
		public static string GetThreadName(object pObj) {
			return LMisc.GetThreadName(pObj as Thread);
		}
		/// <summary>
		/// Returns DefaultThreadName both for a null thread and for one with a null or empty name.
		/// </summary>
		public static string GetThreadName(Thread pThread) {
			if (!LMisc.IsNull(pThread) && !String.IsNullOrEmpty(pThread.Name)) {
				return pThread.Name;
			}
			return LMisc.DefaultThreadName;
		}

		private static bool IsNull(object pObj) {
			return (null == pObj);
		}

		/// <summary>
		/// These folder paths are read from Environment on every access and are not cached.
		/// </summary>
		public static string CommonFilesPath {
			get {
				return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			}
		}

		public static string TemplateFilesPath {
			get {
				return Environment.GetFolderPath(Environment.SpecialFolder.Templates);
			}
		}

		public static string AppDataFilesPath {
			get {
				return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			}
		}
	}

	// SERIALIZABLE System Property
	[Serializable()]
	public class SysProp {
		public SysProp() { }
		public SysProp(string pName, string pValue) {
			this.mName = pName;
			this.mValue = pValue;
		}

		#region Props
		private string mName;
		public string Name {
			get { return this.mName; }
			set { this.mName = value; }
		}

		private string mValue;
		public string Value {
			get { return this.mValue; }
			set { this.mValue = value; }
		}

		#region Overrides

		public override string ToString() {
			return string.Format("{0}={1}", (this.Name == null) ? "N/A" : this.Name, (this.Value == null) ? "N/A" : this.Value);
		}
		#endregion
		#endregion
	}

	// SERIALIZABLE System Property Collection
	[Serializable()]
	public class SysPropCollection : System.Collections.ObjectModel.KeyedCollection<string, SysProp> {
		/// <summary>
		/// Items are keyed by Name, so a name can appear only once.
		/// </summary>
		public SysPropCollection() {
		}

		/// <summary>
		/// Adding a second item with the same Name throws; GetSystemInfo catches this and keeps the
		/// first value.
		/// </summary>
		protected override string GetKeyForItem(SysProp item) {
			return item.Name;
		}

		#region Overrides

		public override string ToString() {
			return string.Format("SysPropCollection Count={0}", this.Count);
		}

		#endregion
	}

	// SYSTEM-PropertyGroup
	[Serializable()]
	public class SysPropGroup {
		#region ctrs
		/// <summary>
		/// Leaves Name null, and ToString then shows "N/A".
		/// </summary>
		protected SysPropGroup() { }
		public SysPropGroup(string pName) {
			this.mName = pName;
		}
		#endregion

		#region Props
		private readonly string mName;
		public string Name {
			get { return this.mName; }
		}

		/// <summary>
		/// Each group owns its own collection; the reference is fixed, but its contents can change.
		/// </summary>
		private readonly SysPropCollection mProps = new SysPropCollection();
		public SysPropCollection Props {
			get { return this.mProps; }
		}

		#region Overrides

		public override string ToString() {
			return string.Format("{0} ,{1} properties", this.Name == null ? "N/A" : this.Name, this.Props.Count);
		}
		#endregion
		#endregion
	}
}
