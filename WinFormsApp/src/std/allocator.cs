/*
 * Gives the native allocator an assignment hook that forwards both pointers to
 * Module1.AssignAllocator.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std;

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct allocator
{
	[SpecialName]
	public unsafe static void Move(allocator* self, allocator* other)
	{
		Module1.AssignAllocator(self, other);
	}
}
