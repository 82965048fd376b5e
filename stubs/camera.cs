// Stand-in for the DirectShow camera (a device this machine lacks): no DirectShow or VFW device
// is ever found, and the sample grabber callback object holds nothing.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SampleGrabberCallback { }

internal partial class Module1
{
	internal static bool Vid_main(int camera_N) { return false; }
	internal static bool devNIsDirectX(int N) { return false; }
	internal static bool devNIsVFW(int N) { return false; }
}
