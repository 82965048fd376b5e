// Stand-in for the internals of MSVC's C++ standard library (namespace std) that Module1 and
// std/ call: the checked-iterator bases, the vector and its iterator, the locale facet list,
// the exception types and the streams, as empty structs of the 32-bit layout.
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct _Container_base_aux { public _Aux_cont* _Myownedaux; }
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct _Aux_cont { public _Container_base_aux* _Mycont; }
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct _Iterator_base_aux { public _Aux_cont* _Myaux; }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Fac_node { }
	internal struct locale { [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct facet { } }
	[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
	[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct runtime_error { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct jl { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct jp { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct jv { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct vector { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Vector_iterator { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct auy { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _Vector_val { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Vector_const_iterator { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Ranit { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct kj { }
	internal struct _Scalar_ptr_iterator_tag { }
	internal struct _Range_checked_iterator_tag { }
	internal struct _Different_checked_iterator_base_type_tag { }
	[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct basic_ofstream { }
	[StructLayout(LayoutKind.Sequential, Size = 88)]
	internal struct basic_ostream { [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct sentry { } }
}

internal unsafe partial class Module1
{
	// std::string (28 bytes in the 32-bit build): the text sits inline at 4 while the capacity
	// at 24 is below 16, else at the pointer stored at 4; the length is at 20.
	internal static sbyte* GetStringText(std.basic_string* self)
	{
		byte* p = (byte*)self;
		return *(int*)(p + 24) < 16 ? (sbyte*)(p + 4) : (sbyte*)(nint)(*(int*)(p + 4));
	}

	internal static void AssignString(std.basic_string* self, std.basic_string* other)
	{
		if (self != other)
			*self = *other;
	}

	internal static void ResetString(std.basic_string* self)
	{
		*(int*)((byte*)self + 20) = 0;
		*(int*)((byte*)self + 24) = 15;
		*((byte*)self + 4) = 0;
	}

	// CvMatrix::addref: raises the reference count of the CvMat it wraps.
	internal static void AddCvMatrixRef(CvMatrix* self)
	{
		int* mat = (int*)(nint)(*(int*)self);
		if (mat != null && mat[2] != 0)
			AtomicAdd(mat[2], 1);
	}

	// cv::Mat::create for the 32-bit header: flags, rows, cols, step, data, refcount,
	// datastart, dataend; the reference count sits after the data.
	internal static void AllocateMatData(cv.Mat* self, int rows, int cols, int type)
	{
		int elemSize = (((type & 504) >> 3) + 1) << ((0xFA50 >> ((type & 7) * 2)) & 3);
		int size = rows * cols * elemSize;
		byte* data = (byte*)@new((uint)(size + 4));
		int* m = (int*)self;
		m[0] = 0x42FF0000 | (type & 4095);
		m[1] = rows;
		m[2] = cols;
		m[3] = cols * elemSize;
		m[4] = (int)(nint)data;
		m[5] = (int)(nint)(data + size);
		*(int*)(data + size) = 1;
		m[6] = m[4];
		m[7] = m[4] + size;
	}

	internal static void TidyVector(std._Vector_val* self) { ClearBuffer((std.vector*)self); }

	internal static void ThrowVectorTooLong() { throw new System.InvalidOperationException("vector<T> too long"); }

	internal static void DestroyRange(sbyte* first, sbyte* last, std.allocator* allocator)
	{
		DeallocateBuffer(first, last, allocator, SelectPtrIteratorTag(&first, &last));
	}

	internal static sbyte* CopyIteratorRange(std._Vector_iterator first, std._Vector_iterator last, sbyte* dest, std.allocator* allocator)
	{
		return CopyBytes(GetIteratorPointer(&first), GetIteratorPointer(&last), dest, allocator, default(std._Scalar_ptr_iterator_tag), default(std._Range_checked_iterator_tag));
	}

	// CV_XADD: adds delta to the count at the address and returns the count before.
	internal static int AtomicAdd(int address, int delta)
	{
		return System.Threading.Interlocked.Add(ref *(int*)(nint)address, delta) - delta;
	}

	internal static void FreeData(int address) { @delete((void*)(nint)address); }

	internal static void InitOfstream(std.basic_ofstream* self, int mode) { *self = default(std.basic_ofstream); }

	internal static void ReleaseOfstream(std.basic_ofstream* self) { *self = default(std.basic_ofstream); }

	internal static void ReleaseOstream(std.basic_ostream* self) { *self = default(std.basic_ostream); }

	internal static void Deallocate(std.allocator* self, sbyte* pointer, uint count) { @delete(pointer); }

	internal static sbyte* Allocate(std.allocator* self, uint count) { return (sbyte*)@new(count); }

	internal static uint MaxAllocSize(std.allocator* self) { return int.MaxValue; }
}
