using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std;

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct BufferAllocator
{
	[SpecialName]
	public unsafe static void Move(BufferAllocator* self, BufferAllocator* other)
	{
		Module1.AssignBr(self, other);
	}
}
