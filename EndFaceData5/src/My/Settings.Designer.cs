using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;


namespace EndFaceData5.My
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal sealed class MySettings : System.Configuration.ApplicationSettingsBase
	{
		private static MySettings defaultInstance = ((MySettings)(System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));

		[DebuggerNonUserCode()]
		public MySettings()
		{
		}

		public static MySettings Default
		{
			get
			{
				return defaultInstance;
			}
		}
	}

	[global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
	[DebuggerNonUserCode()]
	[HideModuleName()]
	internal sealed class MySettingsProperty
	{
		[global::System.ComponentModel.Design.HelpKeyword("My.Settings")]
		internal static global::EndFaceData5.My.MySettings Settings
		{
			get
			{
				return global::EndFaceData5.My.MySettings.Default;
			}
		}
	}
}
