// Stand-in for OpenCV's C++ types (namespace cv) as the 32-bit build laid them out: empty
// structs of the size and field offsets that Module1 reads and writes by byte offset.
using System.Runtime.InteropServices;

namespace cv
{
	[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct Mat { }
	[StructLayout(LayoutKind.Sequential, Size = 280)] internal struct MatND { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SparseMat { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct SparseMatConstIterator { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct SparseMatIterator { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FileNode { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Point2f { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Size2f { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Point2i { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Size2i { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct Rect2i { }
	[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct Vec4d { }
	[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct Scalar { }
	[StructLayout(LayoutKind.Sequential, Size = 56)] internal struct iv { }
	[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct KeyPoint { }
	[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct Exception { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CvMatrix { }
