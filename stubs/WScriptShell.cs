// Stand-in for the Windows Script Host's "WScript.Shell" COM object, which this machine lacks.
// Only what Create_ShortCut calls: CreateShortcut(path) and the shortcut's TargetPath,
// WorkingDirectory, WindowStyle, IconLocation and Save(). Save writes a small text file of
// those values at the path (a "\" is read as a folder separator), not a Windows .lnk file. As
// on Windows, the folder must already exist.
using System.IO;
using System.Runtime.InteropServices;

namespace Stubs
{
	[ProgId("WScript.Shell")]
	public class WScriptShell
	{
		public WshShortcut CreateShortcut(string path)
		{
			return new WshShortcut { FullName = path };
		}
	}

	public class WshShortcut
	{
		public string FullName;
		public string TargetPath { get; set; }
		public string WorkingDirectory { get; set; }
		public int WindowStyle { get; set; }
		public string IconLocation { get; set; }

		public void Save()
		{
			string path = FullName.Replace('\\', Path.DirectorySeparatorChar);
			File.WriteAllLines(path, new[] {
				"TargetPath=" + TargetPath,
				"WorkingDirectory=" + WorkingDirectory,
				"WindowStyle=" + WindowStyle,
				"IconLocation=" + IconLocation });
		}
	}
}
