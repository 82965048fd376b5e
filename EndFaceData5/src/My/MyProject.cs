using Microsoft.VisualBasic.Devices;

namespace EndFaceData5.My
{
	// The members of Visual Basic's generated My.MyProject that Form1 uses: the computer
	// (file system, special folders) and the forms' default instances.
	internal static class MyProject
	{
		internal static readonly Computer Computer = new Computer();

		internal static class Forms
		{
			private static global::EndFaceData5.Form1 m_Form1;

			internal static global::EndFaceData5.Form1 Form1
			{
				get
				{
					if (m_Form1 == null || m_Form1.IsDisposed)
						m_Form1 = new global::EndFaceData5.Form1();
					return m_Form1;
				}
			}
		}
	}
}
