namespace BingoLogic.Properties
{
	#region Using directives.
	// ----------------------------------------------------------------------

using System.Diagnostics;
using System.Configuration;
using System.CodeDom.Compiler;

	// ----------------------------------------------------------------------
	#endregion


[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{

#region Main document method
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
		private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion


#region Public properties
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
		[global::System.Configuration.DefaultSettingValueAttribute("%AppData%\\CymeLia\\BingoLists\\")]
		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		public string BingoItemsDir
		{
			get
			{
				return ((string)(this["BingoItemsDir"]));
			}
			set
			{
				this["BingoItemsDir"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("%AppData%\\CymeLia\\Templates\\")]
		public string TemplateDir
		{
			get
			{
				return ((string)(this["TemplateDir"]));
			}
			set
			{
				this["TemplateDir"] = value;
			}
		}

		public Settings()
		{
		}

		/// <summary>
		/// Mono writes a setting that was never set as empty text, so each one is set to its own
		/// value before saving.
		/// </summary>
		public override void Save()
		{
			foreach (SettingsProperty property in Properties)
			{
				this[property.Name] = this[property.Name];
			}
			base.Save();
		}
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

	}
}
