/*
 * Wraps a 28-byte native string whose assignment and reset are handled by Module1.AssignString and
 * Module1.ResetString.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 28)]
[MiscellaneousBits(64)]
[NativeCppClass]
[DebugInfoInPDB]
public struct basic_string
{
	[SpecialName]
	public unsafe static void Assign(basic_string* self, basic_string* other)
	{
		Module1.AssignString(self, other);
	}

	/// <summary>
	/// Resetting goes through Module1.ResetString; this wrapper adds nothing of its own.
	/// </summary>
	[SpecialName]
	public unsafe static void Reset(basic_string* self)
	{
		Module1.ResetString(self);
	}
}
