/*
 * Gathers member routines for the program's step, motor, focus, scope, string-buffer, vector and
 * result structures, reaching most fields through fixed byte offsets with pointers held as 32-bit
 * integers. The step wrappers all pass into RunMethod, and the motor routines keep speed,
 * micro-steps, direction, step delay and per-axis position in one Motors block. CreateFocusImage
 * must run before ComputeFocusScore so the Laplacian buffer matches the camera frame. The vector
 * routines share three pointers (first, last, end of storage): ReserveBuffer sets them,
 * ClearBuffer frees them and the iterator helpers check positions against them. The message boxes
 * share MsgCounter, so cancelling one silences the rest.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using std;

internal partial class Module1
{
	/// <summary>
	/// Each of these wrappers reinterprets its step as MethodN and hands it to RunMethod, so every
	/// step type must begin with MethodN's layout.
	/// </summary>
	internal unsafe static void RunFindDefectsOnFiberM3(Find_Defects_On_Fiber_M3* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindDefectsOnFiberM4(Find_Defects_On_Fiber_M4* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindDefectsOffFiberM5(Find_Defects_Off_Fiber_M5* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindDefectsOffFiberM6(Find_Defects_Off_Fiber_M6* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindScratchesM7(Find_Scratches_M7* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindScratchesM8(Find_Scratches_M8* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunEqualizeLightingM9(Equalize_Lighting_M9* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindLightSourceM10(Find_Light_Source_M10* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindBrightAverageM11(Find_Bright_Average_M11* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindThresholdsM12(Find_Thresholds_M12* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunVerifySpotContrastM13(Verify_Spot_Contrast_M13* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindFiberM14(Find_Fiber_M14* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindFiberM15(Find_Fiber_M15* self)
	{
		RunMethod((MethodN*)self);
	}

	internal unsafe static void RunFindFiberM16(Find_Fiber_M16* self)
	{
		RunMethod((MethodN*)self);
	}

	/// <summary>
	/// Stores met_idx at offset 0, then writes p1..p5 into row met_idx of a table of 40-byte rows
	/// (five doubles) starting at offset 1216, using the int at offset 1212 as the column counter.
	/// For met_idx 2, p1 lands at 1296 and p5 at 1328, and the counter ends at 5. Rows for other
	/// indices are left untouched.
	/// </summary>
	internal unsafe static void SetMethodParams(methodParam* self, int met_idx, double p1, double p2, double p3, double p4, double p5)
	{
		*(int*)self = met_idx;
		*(int*)((nint)self + 1212) = 0;
		*(double*)((nint)self + 1216 + *(int*)self * 40 + *(int*)((nint)self + 1212) * 8) = p1;
		*(int*)((nint)self + 1212) = *(int*)((nint)self + 1212) + 1;
		*(double*)((nint)self + 1216 + *(int*)self * 40 + *(int*)((nint)self + 1212) * 8) = p2;
		*(int*)((nint)self + 1212) = *(int*)((nint)self + 1212) + 1;
		*(double*)((nint)self + 1216 + *(int*)self * 40 + *(int*)((nint)self + 1212) * 8) = p3;
		*(int*)((nint)self + 1212) = *(int*)((nint)self + 1212) + 1;
		*(double*)((nint)self + 1216 + *(int*)self * 40 + *(int*)((nint)self + 1212) * 8) = p4;
		*(int*)((nint)self + 1212) = *(int*)((nint)self + 1212) + 1;
		*(double*)((nint)self + 1216 + *(int*)self * 40 + *(int*)((nint)self + 1212) * 8) = p5;
		*(int*)((nint)self + 1212) = *(int*)((nint)self + 1212) + 1;
	}

	internal unsafe static void ClearMethodParams(methodParam* self)
	{
	}

	internal unsafe static Motors* PassThroughMotors(Motors* self)
	{
		return self;
	}

	/// <summary>
	/// Speeds, micro-steps, direction bytes, step delays and positions each sit in their own array
	/// indexed by motor, at offsets 0, 12, 24, 28 and 64. Direction is 1 for zero or positive speed
	/// and 0 for negative speed. The delay uses integer division from left to right: speed 50 with
	/// 4 micro-steps gives 1000/50=20, 20/4=5, 5/2=2. Speed 300 with 4 micro-steps already
	/// truncates to 0.
	/// </summary>
	internal unsafe static void SetMotorConfig(Motors* self, int motor, int speed, int micro_steps)
	{
		*(int*)((nint)self + motor * 4) = speed;
		*(int*)((nint)self + 12 + motor * 4) = micro_steps;
		int direction;
		if (speed >= 0)
		{
			direction = 1;
		}
		else
		{
			direction = 0;
		}
		*(sbyte*)((nint)self + 24 + motor) = (sbyte)direction;
		// A stopped motor (speed 0) or one with no micro-steps has no step delay.
		*(int*)((nint)self + 28 + motor * 4) = speed == 0 || micro_steps == 0 ? 0 : 1000 / speed / micro_steps / 2;
	}

	internal unsafe static void ResetMotorPosition(Motors* self, int xyz)
	{
		*(int*)((nint)self + 64 + xyz * 4) = 0;
	}

	internal unsafe static void SetMotorPosition(Motors* self, int xyz, int position)
	{
		*(int*)((nint)self + 64 + xyz * 4) = position;
	}

	/// <summary>
	/// Reads the value written by SetMotorPosition, or the zero written by ResetMotorPosition, from
	/// the same position slot at offset 64 + xyz*4.
	/// </summary>
	internal unsafe static int GetMotorPosition(Motors* self, int xyz)
	{
		return *(int*)((nint)self + 64 + xyz * 4);
	}

	internal static void logMsgShow()
	{
	}

	internal unsafe static void InitObjectives(Objectives* self)
	{
	}

	internal unsafe static Pre_analyse* PassThroughPreAnalyse(Pre_analyse* self)
	{
		return self;
	}

	internal unsafe static void ResetPreAnalyse(Pre_analyse* self)
	{
	}

	/// <summary>
	/// Allocates the buffer that ComputeFocusScore fills. Its width and height match the camera
	/// image. It must be created again whenever the camera image changes size; the previous one is
	/// released.
	/// </summary>
	internal unsafe static void CreateFocusImage(Pre_analyse* self)
	{
		// The old buffer is released through a local copy, then camFocus is overwritten with the
		// new image. The width and height are read from offsets 40 and 44 of src_cam.
		_IplImage* old = camFocus;
		cvReleaseImage(&old);
		camFocus = cvCreateImage(cvSize(*(int*)((nint)src_cam + 40), *(int*)((nint)src_cam + 44)), -2147483632, 1);
	}

	/// <summary>
	/// Runs a Laplacian with aperture 1 over src_cam into camFocus and returns the largest
	/// response. Sharp edges give larger values, so a higher score means a better-focused frame.
	/// camFocus must already match src_cam's size.
	/// </summary>
	internal unsafe static double ComputeFocusScore(Pre_analyse* self)
	{
		cvLaplace(src_cam, camFocus, 1);
		int index = 0;
		short maxValue = -32767;
		short* pixels = (short*)camFocus->imageData;
		// imageSize counts bytes, so halving it gives the number of 16-bit values, including any
		// row padding. The scan starts from -32767, so a buffer with no larger value returns
		// -32767.
		for (index = 0; index < camFocus->imageSize / 2; index++)
		{
			if (*(short*)((nint)pixels + index * 2) > maxValue)
			{
				maxValue = *(short*)((nint)pixels + index * 2);
			}
		}
		return maxValue;
	}

	internal unsafe static void DisposeSysConfig(Sys_Cnfg* self)
	{
		ReleaseOfstream(&self->file);
	}

	internal unsafe static int BoolToInt(Sys_Cnfg* self, [MarshalAs(UnmanagedType.U1)] bool NN)
	{
		return NN ? 1 : 0;
	}

	internal unsafe static void FreeSysConfigBuffer(Sys_Cnfg* self)
	{
		ReleaseOstream((basic_ostream*)&self->file);
	}

	/// <summary>
	/// Always reports zero, whatever the arguments.
	/// </summary>
	internal unsafe static int GetScopeProfileCount(Scope_Profile* self, int w, int h, sbyte* suffix)
	{
		return 0;
	}

	internal unsafe static int BuildScopeProfile(Scope_Profile* self, int w, int h, sbyte* suffix)
	{
		// With w 640, h 480 and suffix "A", name becomes "SC640x480A" and image becomes
		// "SC640x480A.png". suffix must be a NUL-terminated string.
		string text = "SC" + w + "x" + h + new string(suffix);
		self->name = sys2chr(text);
		self->image = sys2chr(text + ".png");
		self->width = w;
		self->height = h;
		// The seven geometry entries are fixed and do not depend on w or h.
		self->geometry[0] = 125;
		self->geometry[1] = 125;
		self->geometry[2] = 320;
		self->geometry[3] = 200;
		self->geometry[4] = 320;
		self->geometry[5] = 200;
		self->geometry[6] = 2;
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsSentryActive(basic_ostream.sentry* self)
	{
		// The flag byte at offset 4 decides the result; any nonzero value counts as active.
		return *(byte*)((nint)self + 4) != 0;
	}

	/// <summary>
	/// The size passed to strcat_s includes the terminator, so the combined text can hold at most
	/// 199 characters. Returns the CRT error code, which is zero on success.
	/// </summary>
	internal unsafe static int AppendString200(Buffer200* _Dest, sbyte* _Source)
	{
		return strcat_s((sbyte*)_Dest, 200u, _Source);
	}

	internal unsafe static int CopyString10(Buffer10* _Dest, sbyte* _Source)
	{
		// Holds at most 9 characters plus the terminator.
		return strcpy_s((sbyte*)_Dest, 10u, _Source);
	}

	internal unsafe static void DecrementBatchCount(Result_Batch* self)
	{
		// The counter never drops below zero, so extra calls at zero leave it at zero.
		if (*(int*)((nint)self + 308240384) > 0)
		{
			*(int*)((nint)self + 308240384) = *(int*)((nint)self + 308240384) - 1;
		}
	}

	internal unsafe static void ResetResultBatch(Result_Batch* self)
	{
	}

	internal unsafe static void ClearResultBatch(Result_Batch* self)
	{
	}

	internal unsafe static void FinishResultBatch(Result_Batch* self)
	{
	}

	/// <summary>
	/// Copies ins to outs with each backslash (ASCII 92) turned into a forward slash (47). The
	/// output is the same length, so outs may be the same buffer as ins, and it needs strlen(ins)+1
	/// bytes.
	/// </summary>
	internal unsafe static void replace_bSlash(sbyte* outs, sbyte* ins)
	{
		int i = 0;
		for (i = 0; *(sbyte*)((nint)ins + i) != 0; i++)
		{
			if (*(sbyte*)((nint)ins + i) == 92)
			{
				*(sbyte*)((nint)outs + i) = 47;
			}
			else
			{
				*(sbyte*)((nint)outs + i) = *(sbyte*)((nint)ins + i);
			}
		}
		*(sbyte*)((nint)outs + i) = 0;
	}

	/// <summary>
	/// Reverses replace_bSlash by turning each forward slash back into a backslash. It keeps the
	/// same length and the same buffer rules.
	/// </summary>
	internal unsafe static void replace_bSlash_back(sbyte* outs, sbyte* ins)
	{
		int i = 0;
		for (i = 0; *(sbyte*)((nint)ins + i) != 0; i++)
		{
			if (*(sbyte*)((nint)ins + i) == 47)
			{
				*(sbyte*)((nint)outs + i) = 92;
			}
			else
			{
				*(sbyte*)((nint)outs + i) = *(sbyte*)((nint)ins + i);
			}
		}
		*(sbyte*)((nint)outs + i) = 0;
	}

	/// <summary>
	/// Escapes text so it holds no spaces, commas, line breaks or tabs. Space, comma, LF, CR and
	/// tab become "|0" to "|4", and a literal '|' becomes "||". For example, "a b,c" becomes
	/// "a|0b|1c". The output can be up to twice the input length plus the terminator, so outs must
	/// not overlap ins.
	/// </summary>
	internal unsafe static void replace_space_vbar(sbyte* outs, sbyte* ins)
	{
		int outIndex;
		int inIndex;
		for (inIndex = (outIndex = 0); *(sbyte*)((nint)ins + inIndex) != 0; outIndex++, inIndex++)
		{
			if (*(sbyte*)((nint)ins + inIndex) == 32)
			{
				*(sbyte*)((nint)outs + outIndex) = 124;
				outIndex++;
				*(sbyte*)((nint)outs + outIndex) = 48;
			}
			else if (*(sbyte*)((nint)ins + inIndex) == 44)
			{
				*(sbyte*)((nint)outs + outIndex) = 124;
				outIndex++;
				*(sbyte*)((nint)outs + outIndex) = 49;
			}
			else if (*(sbyte*)((nint)ins + inIndex) == 10)
			{
				*(sbyte*)((nint)outs + outIndex) = 124;
				outIndex++;
				*(sbyte*)((nint)outs + outIndex) = 50;
			}
			else if (*(sbyte*)((nint)ins + inIndex) == 13)
			{
				*(sbyte*)((nint)outs + outIndex) = 124;
				outIndex++;
				*(sbyte*)((nint)outs + outIndex) = 51;
			}
			else if (*(sbyte*)((nint)ins + inIndex) == 9)
			{
				*(sbyte*)((nint)outs + outIndex) = 124;
				outIndex++;
				*(sbyte*)((nint)outs + outIndex) = 52;
			}
			else if (*(sbyte*)((nint)ins + inIndex) == 124)
			{
				*(sbyte*)((nint)outs + outIndex) = 124;
				outIndex++;
				*(sbyte*)((nint)outs + outIndex) = 124;
			}
			else
			{
				*(sbyte*)((nint)outs + outIndex) = *(sbyte*)((nint)ins + inIndex);
			}
		}
		*(sbyte*)((nint)outs + outIndex) = 0;
	}

	/// <summary>
	/// Undoes replace_space_vbar, so decoding an encoded string gives back the original. A '|'
	/// followed by any other character becomes a space and the next character is copied as it is,
	/// so "|x" gives " x". A trailing lone '|' also becomes a space.
	/// </summary>
	internal unsafe static void replace_vbar_space(sbyte* outs, sbyte* ins)
	{
		int inIndex = 0;
		int outIndex = 0;
		for (; *(sbyte*)((nint)ins + inIndex) != 0; inIndex++, outIndex++)
		{
			if (*(sbyte*)((nint)ins + inIndex) != 124)
			{
				*(sbyte*)((nint)outs + outIndex) = *(sbyte*)((nint)ins + inIndex);
			}
			else if (*(sbyte*)((nint)ins + inIndex + 1) == 48)
			{
				*(sbyte*)((nint)outs + outIndex) = 32;
				// Skips the code digit so it is not copied as a normal character.
				inIndex++;
			}
			else if (*(sbyte*)((nint)ins + inIndex + 1) == 49)
			{
				*(sbyte*)((nint)outs + outIndex) = 44;
				inIndex++;
			}
			else if (*(sbyte*)((nint)ins + inIndex + 1) == 50)
			{
				*(sbyte*)((nint)outs + outIndex) = 10;
				inIndex++;
			}
			else if (*(sbyte*)((nint)ins + inIndex + 1) == 51)
			{
				*(sbyte*)((nint)outs + outIndex) = 13;
				inIndex++;
			}
			else if (*(sbyte*)((nint)ins + inIndex + 1) == 52)
			{
				*(sbyte*)((nint)outs + outIndex) = 9;
				inIndex++;
			}
			else if (*(sbyte*)((nint)ins + inIndex + 1) == 124)
			{
				*(sbyte*)((nint)outs + outIndex) = 124;
				inIndex++;
			}
			else
			{
				*(sbyte*)((nint)outs + outIndex) = 32;
			}
		}
		*(sbyte*)((nint)outs + outIndex) = 0;
	}

	/// <summary>
	/// Stores the result pointer at offset 4, clears the int at offset 0 and stores the sample
	/// number at offset 1016. InitXlsWriter uses the same layout.
	/// </summary>
	internal unsafe static void InitResultWriter(Result_Writer* self, int SampleN, FiberResult* result)
	{
		*(int*)((nint)self + 4) = (int)result;
		*(int*)self = 0;
		*(int*)((nint)self + 1016) = SampleN;
	}

	internal unsafe static void ResetXlsWriter(Result_Writer_Xls* self)
	{
	}

	internal unsafe static void InitXlsWriter(Result_Writer_Xls* self, int SampleN, FiberResult* result)
	{
		*(int*)((nint)self + 4) = (int)result;
		*(int*)self = 0;
		*(int*)((nint)self + 1016) = SampleN;
	}

	internal unsafe static uint GetUsedSize(vector* self)
	{
		// The vector keeps its first-element pointer at offset 12, last at 16 and end of storage
		// at 20, with the allocator at 8. Size is last minus first, in bytes.
		return (uint)(*(int*)((nint)self + 16) - *(int*)((nint)self + 12));
	}

	internal unsafe static sbyte* GetBufferAt(vector* self, uint _Pos)
	{
		// Positions from size upward go to the CRT invalid-parameter handler.
		if (_Pos >= GetUsedSize(self))
		{
			_invalid_parameter_noinfo();
		}
		return (sbyte*)*(int*)((nint)self + 12) + (int)_Pos;
	}

	internal unsafe static void ReleaseVectorBase(auy* self)
	{
		TidyVector((_Vector_val*)self);
	}

	internal unsafe static _Vector_iterator* AssignBeginIterator(vector* self, _Vector_iterator* iterator)
	{
		InitIterator(iterator, (sbyte*)*(int*)((nint)self + 12), (_Container_base_aux*)self);
		return iterator;
	}

	internal unsafe static _Vector_iterator* AssignEndIterator(vector* self, _Vector_iterator* iterator)
	{
		InitIterator(iterator, (sbyte*)*(int*)((nint)self + 16), (_Container_base_aux*)self);
		return iterator;
	}

	/// <summary>
	/// Clears all three pointers before anything else, so a zero capacity leaves an empty vector
	/// and returns false. A capacity above the allocator's maximum goes to ThrowVectorTooLong.
	/// Otherwise it allocates, sets first and last to the start and sets end of storage to start
	/// plus capacity. For example, capacity 64 gives end = first + 64.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveBuffer(vector* self, uint _Capacity)
	{
		*(int*)((nint)self + 12) = 0;
		*(int*)((nint)self + 16) = 0;
		*(int*)((nint)self + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (GetCapacity(self) < _Capacity)
			{
				ThrowVectorTooLong();
			}
			else
			{
				*(int*)((nint)self + 12) = (int)Allocate((allocator*)((nint)self + 8), _Capacity);
				*(int*)((nint)self + 16) = *(int*)((nint)self + 12);
				*(int*)((nint)self + 20) = *(int*)((nint)self + 12) + (int)_Capacity;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Destroys [first, last), frees the whole capacity (end minus first) and then zeroes all three
	/// pointers. A second call finds first zero and only rewrites the zeros.
	/// </summary>
	internal unsafe static void ClearBuffer(vector* self)
	{
		if (*(int*)((nint)self + 12) != 0)
		{
			DeallocateRange(self, (sbyte*)*(int*)((nint)self + 12), (sbyte*)*(int*)((nint)self + 16));
			Deallocate((allocator*)((nint)self + 8), (sbyte*)*(int*)((nint)self + 12), (uint)(*(int*)((nint)self + 20) - *(int*)((nint)self + 12)));
		}
		*(int*)((nint)self + 12) = 0;
		*(int*)((nint)self + 16) = 0;
		*(int*)((nint)self + 20) = 0;
	}

	internal unsafe static uint GetCapacity(vector* self)
	{
		return MaxAllocSize((allocator*)((nint)self + 8));
	}

	internal unsafe static void DeallocateRange(vector* self, sbyte* _First, sbyte* _Last)
	{
		DestroyRange(_First, _Last, (allocator*)((nint)self + 8));
	}

	internal unsafe static _Vector_iterator* InitIterator(_Vector_iterator* self, sbyte* _Ptr, _Container_base_aux* _Pvector)
	{
		InitIteratorBase((_Vector_const_iterator*)self);
		// Accepts any pointer from first through last inclusive, so an end iterator is valid. A
		// null container or an outside pointer goes to the invalid-parameter handler.
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
		{
			_invalid_parameter_noinfo();
		}
		SetIteratorContainer((_Iterator_base_aux*)self, _Pvector);
		*(int*)((nint)self + 4) = (int)_Ptr;
		return self;
	}

	/// <summary>
	/// Initialises the iterator base through the random-access tag down to the auxiliary base, then
	/// returns the same pointer.
	/// </summary>
	internal unsafe static _Vector_const_iterator* InitIteratorBase(_Vector_const_iterator* self)
	{
		InitIteratorBaseTag((_Ranit*)self);
		return self;
	}

	internal unsafe static _Ranit* InitIteratorBaseTag(_Ranit* self)
	{
		InitIteratorAux((_Iterator_base_aux*)self);
		return self;
	}

	internal unsafe static sbyte* CopyRangeTo(vector* self, _Vector_iterator _First, _Vector_iterator _Last, sbyte* _Ptr)
	{
		return CopyIteratorRange(_First, _Last, _Ptr, (allocator*)((nint)self + 8));
	}

	internal unsafe static kj* InitAllocatorRef(kj* self, allocator* allocator)
	{
		return self;
	}

	internal unsafe static _Scalar_ptr_iterator_tag SelectPtrIteratorTag(sbyte** first, sbyte** second)
	{
		return default(_Scalar_ptr_iterator_tag);
	}

	internal unsafe static void DeallocateBuffer(sbyte* _First, sbyte* _Last, allocator* _Al, _Scalar_ptr_iterator_tag tag)
	{
	}

	internal unsafe static sbyte* GetIteratorPointer(_Vector_iterator* _It)
	{
		_Different_checked_iterator_base_type_tag tag = default(_Different_checked_iterator_base_type_tag);
		return GetCheckedPointer(_It, tag);
	}

	internal unsafe static _Scalar_ptr_iterator_tag SelectPtrIteratorTagFromIt(_Vector_iterator* iterator, sbyte** pointer)
	{
		return default(_Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// memmove_s handles overlapping ranges. Returns the first byte past the copied data: copying 5
	/// bytes returns _Dest + 5, and an empty range returns _Dest without copying.
	/// </summary>
	internal unsafe static sbyte* CopyBytes(sbyte* _First, sbyte* _Last, sbyte* _Dest, allocator* allocator, _Scalar_ptr_iterator_tag iteratorTag, _Range_checked_iterator_tag checkedTag)
	{
		uint length = (uint)(int)((nint)_Last - (nint)_First);
		sbyte* result;
		sbyte* end = _Dest + (int)length;
		if (length > 0)
		{
			memmove_s(_Dest, length, _First, length);
		}
		result = end;
		return result;
	}

	internal unsafe static sbyte* GetCheckedPointer(_Vector_iterator* _It, _Different_checked_iterator_base_type_tag tag)
	{
		return GetIteratorPtr(_It);
	}

	internal unsafe static sbyte* GetIteratorPtr(_Vector_iterator* self)
	{
		return (sbyte*)*(int*)((nint)self + 4);
	}

	internal unsafe static void DestroyWriterF(Result_WriterF* self)
	{
		ReleaseOstream((basic_ostream*)self);
	}

	/// <summary>
	/// Initialises the writer as an output file stream; it must be released with ReleaseWriterF or
	/// DestroyWriterF.
	/// </summary>
	internal unsafe static Result_WriterF* InitWriterF(Result_WriterF* self)
	{
		InitOfstream((basic_ofstream*)self, 1);
		return self;
	}

	internal unsafe static void ReleaseWriterF(Result_WriterF* self)
	{
		ReleaseOfstream((basic_ofstream*)self);
	}

	internal unsafe static int CopyStringTo31(Buffer31* _Dest, sbyte* _Source)
	{
		return strcpy_s((sbyte*)_Dest, 31u, _Source);
	}

	internal unsafe static void ResetSample(Sample* self)
	{
	}

	internal unsafe static Scope* InitScope(Scope* self)
	{
		LoadScope(self);
		return self;
	}

	internal unsafe static void ResetScope(Scope* self)
	{
	}

	/// <summary>
	/// Moves count entries across all the scope's parallel arrays, which start with 30-byte name
	/// slots at offset 8. The offsets fit 20 entries per array, so from+count and to+count must
	/// stay within 20. Moving toward a lower index copies from the first entry forward, and moving
	/// toward a higher index copies from the last entry backward, so overlapping ranges are not
	/// overwritten before they are read. For example, from 2, to 5, count 3 copies 4→7, 3→6, then
	/// 2→5.
	/// </summary>
	internal unsafe static void MoveScopeEntries(Scope* self, int from, int to, int count)
	{
		if (from == to)
		{
			return;
		}
		int source;
		int target;
		int step;
		if (from > to)
		{
			source = from;
			target = to;
			step = 1;
		}
		else
		{
			source = from + count - 1;
			target = to + count - 1;
			step = -1;
		}
		int moved = 0;
		while (moved < count)
		{
			strcpy_s((Buffer30*)((nint)self + 8 + target * 30), (sbyte*)((nint)self + 8 + source * 30));
			*(int*)((nint)self + 608 + target * 4) = *(int*)((nint)self + 608 + source * 4);
			*(int*)((nint)self + 688 + target * 4) = *(int*)((nint)self + 688 + source * 4);
			*(double*)((nint)self + 768 + target * 8) = *(double*)((nint)self + 768 + source * 8);
			*(double*)((nint)self + 928 + target * 8) = *(double*)((nint)self + 928 + source * 8);
			*(double*)((nint)self + 1088 + target * 8) = *(double*)((nint)self + 1088 + source * 8);
			*(int*)((nint)self + 1248 + target * 4) = *(int*)((nint)self + 1248 + source * 4);
			*(byte*)((nint)self + 1328 + target) = *(byte*)((nint)self + 1328 + source);
			*(double*)((nint)self + 1352 + target * 8) = *(double*)((nint)self + 1352 + source * 8);
			*(int*)((nint)self + 1512 + target * 4) = *(int*)((nint)self + 1512 + source * 4);
			*(int*)((nint)self + 1592 + target * 4) = *(int*)((nint)self + 1592 + source * 4);
			*(int*)((nint)self + 1672 + target * 4) = *(int*)((nint)self + 1672 + source * 4);
			*(int*)((nint)self + 1752 + target * 4) = *(int*)((nint)self + 1752 + source * 4);
			*(int*)((nint)self + 1832 + target * 4) = *(int*)((nint)self + 1832 + source * 4);
			*(int*)((nint)self + 1912 + target * 4) = *(int*)((nint)self + 1912 + source * 4);
			*(int*)((nint)self + 1992 + target * 4) = *(int*)((nint)self + 1992 + source * 4);
			*(int*)((nint)self + 2072 + target * 4) = *(int*)((nint)self + 2072 + source * 4);
			*(int*)((nint)self + 2152 + target * 4) = *(int*)((nint)self + 2152 + source * 4);
			*(int*)((nint)self + 2232 + target * 4) = *(int*)((nint)self + 2232 + source * 4);
			*(double*)((nint)self + 2312 + target * 8) = *(double*)((nint)self + 2312 + source * 8);
			moved++;
			source += step;
			target += step;
		}
	}

	/// <summary>
	/// Shows the message only while the shared counter is 15 or less; after that, messages are
	/// dropped without notice.
	/// </summary>
	internal unsafe static void Msg(sbyte* MessageX)
	{
		if (MsgCounter <= 15)
		{
			System.Windows.Forms.MessageBox.Show(new string(MessageX), "Message", MessageBoxButtons.OK);
			MsgCounter++;
		}
	}

	/// <summary>
	/// Returns true when the user presses OK. Cancel sets the counter to 32767, which is above the
	/// limits of Msg, Msg2 and Msg3, so all three stay silent from then on. Past 1000 it returns
	/// false without showing anything.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool Msg2(sbyte* MessageX)
	{
		bool result;
		if (MsgCounter > 1000)
		{
			result = false;
		}
		else
		{
			MsgCounter++;
			if (System.Windows.Forms.MessageBox.Show(new string(MessageX), "Message", MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				result = true;
			}
			else
			{
				MsgCounter = 32767;
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Same as Msg2 but takes a managed string, and it shares the same counter and limits.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Msg3(string MessageX)
	{
		bool result;
		if (MsgCounter > 1000)
		{
			result = false;
		}
		else
		{
			MsgCounter++;
			if (System.Windows.Forms.MessageBox.Show(MessageX, "Message", MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				result = true;
			}
			else
			{
				MsgCounter = 32767;
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// atoi reads leading digits and stops at the first character that is not a digit, so "12ab"
	/// gives 12 and text with no digits gives 0.
	/// </summary>
	internal unsafe static int GetIntVal(string strConvert)
	{
		return atoi(sys2chr(strConvert));
	}

	/// <summary>
	/// _mkdir creates only the last folder in the path, so the parent folder must already exist.
	/// </summary>
	internal unsafe static void verify_folder(sbyte* path)
	{
		if (!Directory.Exists(new string(path)))
		{
			_mkdir(path);
		}
	}

	internal static int xls_write_block()
	{
		return 0;
	}
}
