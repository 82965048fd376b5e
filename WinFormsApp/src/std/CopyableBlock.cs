using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 28)]
[MiscellaneousBits(64)]
[NativeCppClass]
[DebugInfoInPDB]
public struct CopyableBlock
{
	[SpecialName]
	public unsafe static void Assign(CopyableBlock* self, CopyableBlock* other)
	{
		Module1.fbr(self, other);
	}

	[SpecialName]
	public unsafe static void Reset(CopyableBlock* self)
	{
		Module1.fbs(self);
	}
}
