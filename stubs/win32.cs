// Stand-in for the Win32 calls that Module1 makes: the screen's device context and its
// resolution, MessageBoxW and Sleep, over System.Drawing, Windows Forms and threads.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HDC__ { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { }

internal unsafe partial class Module1
{
	internal static HDC__* GetDC(HWND__* hWnd)
	{
		return (HDC__*)GCHandle.ToIntPtr(GCHandle.Alloc(Graphics.FromHwnd((IntPtr)hWnd))).ToPointer();
	}

	/// <summary>
	/// Any index but 88 gives the vertical DPI here, whereas Win32 GetDeviceCaps answers each index
	/// with its own capability.
	/// </summary>
	internal static int GetDeviceCaps(HDC__* hdc, int index)
	{
		var graphics = (Graphics)GCHandle.FromIntPtr((IntPtr)hdc).Target;
		return (int)(index == 88 ? graphics.DpiX : graphics.DpiY);
	}

	internal static int ReleaseDC(HWND__* hWnd, HDC__* hdc)
	{
		GCHandle handle = GCHandle.FromIntPtr((IntPtr)hdc);
		((Graphics)handle.Target).Dispose();
		handle.Free();
		return 1;
	}

	internal static int MessageBoxW(HWND__* hWnd, char* text, char* caption, uint type)
	{
		return (int)System.Windows.Forms.MessageBox.Show(new string(text), new string(caption), (System.Windows.Forms.MessageBoxButtons)(type & 15));
	}

	internal static void Sleep(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }
}
