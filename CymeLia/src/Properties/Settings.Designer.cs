namespace CymeLia.Properties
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
		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("2000-01-01")]
		public System.DateTime LRT
		{
			get
			{
				return ((System.DateTime)(this["LRT"]));
			}
			set
			{
				this["LRT"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("2000-01-01")]
		public System.DateTime FRT
		{
			get
			{
				return ((System.DateTime)(this["FRT"]));
			}
			set
			{
				this["FRT"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("2000-01-01")]
		public System.DateTime AppFirstRun
		{
			get
			{
				return ((System.DateTime)(this["AppFirstRun"]));
			}
			set
			{
				this["AppFirstRun"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("True")]
		public bool IsAppFirstRun
		{
			get
			{
				return ((bool)(this["IsAppFirstRun"]));
			}
			set
			{
				this["IsAppFirstRun"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("True")]
		public bool IsFirstRun
		{
			get
			{
				return ((bool)(this["IsFirstRun"]));
			}
			set
			{
				this["IsFirstRun"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("False")]
		public bool AffiliateVersion
		{
			get
			{
				return ((bool)(this["AffiliateVersion"]));
			}
			set
			{
				this["AffiliateVersion"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("False")]
		public bool UseWelcomeWebScreenOnFirstUse
		{
			get
			{
				return ((bool)(this["UseWelcomeWebScreenOnFirstUse"]));
			}
			set
			{
				this["UseWelcomeWebScreenOnFirstUse"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("http://www.cymelia.example/")]
		public string LinkCymeLiaHome
		{
			get
			{
				return ((string)(this["LinkCymeLiaHome"]));
			}
			set
			{
				this["LinkCymeLiaHome"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("http://www.cymelia.example/support.html")]
		public string LinkCymeLiaSupport
		{
			get
			{
				return ((string)(this["LinkCymeLiaSupport"]));
			}
			set
			{
				this["LinkCymeLiaSupport"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("http://www.cymelia.example/welcome-affiliates.html")]
		public string LinkCymeLiaWelcomeAffiliates
		{
			get
			{
				return ((string)(this["LinkCymeLiaWelcomeAffiliates"]));
			}
			set
			{
				this["LinkCymeLiaWelcomeAffiliates"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("http://www.cymelia.example/welcome.html")]
		public string LinkCymeLiaWelcome
		{
			get
			{
				return ((string)(this["LinkCymeLiaWelcome"]));
			}
			set
			{
				this["LinkCymeLiaWelcome"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("http://www.cymelia.example/purchase.html")]
		public string LinkCymeLiaPurchase
		{
			get
			{
				return ((string)(this["LinkCymeLiaPurchase"]));
			}
			set
			{
				this["LinkCymeLiaPurchase"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("en-GB")]
		public string Culture
		{
			get
			{
				return ((string)(this["Culture"]));
			}
			set
			{
				this["Culture"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("http://www.cymelia.example/files/lastversion.html")]
		public string LinkCymeLiaVersionInfo
		{
			get
			{
				return ((string)(this["LinkCymeLiaVersionInfo"]));
			}
			set
			{
				this["LinkCymeLiaVersionInfo"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("http://www.cymelia.example/files/cymeliasetup.exe")]
		public string LinkCymeLiaInstaller
		{
			get
			{
				return ((string)(this["LinkCymeLiaInstaller"]));
			}
			set
			{
				this["LinkCymeLiaInstaller"] = value;
			}
		}

		[DebuggerNonUserCode()]
		[UserScopedSetting()]
		[DefaultSettingValue("{7FD3EB1B-5325-4CE1-ADE0-B1677CCFE83C}")]
		public string ProductCode
		{
			get
			{
				return ((string)(this["ProductCode"]));
			}
			set
			{
				this["ProductCode"] = value;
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
