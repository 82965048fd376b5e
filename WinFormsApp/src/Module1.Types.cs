using System.Runtime.InteropServices;

// The program's own types, laid out as the 32-bit build's byte offsets imply.

/// <summary>
/// The scope profiles, up to 20: each value is an array of 20 at the offset that
/// MoveScopeEntries copies, and the profile count and the selected profile come first.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 2472)]
internal unsafe struct Scope
{
	internal const int MaxProfiles = 20;
	[FieldOffset(0)] public int scopeN;
	[FieldOffset(4)] public int scope_i;
	[FieldOffset(8)] public fixed sbyte name[MaxProfiles * 30];
	[FieldOffset(608)] public fixed int width[MaxProfiles];
	[FieldOffset(688)] public fixed int height[MaxProfiles];
	[FieldOffset(768)] public fixed double zoom_um_pixel[MaxProfiles];
	[FieldOffset(928)] public fixed double hori_stretch[MaxProfiles];
	[FieldOffset(1088)] public fixed double sensitivity_reduction[MaxProfiles];
	[FieldOffset(1248)] public fixed int noise_filter[MaxProfiles];
	[FieldOffset(1328)] public fixed byte flag[MaxProfiles];
	[FieldOffset(1352)] public fixed double dirt_SRA[MaxProfiles];
	// The seven geometry values of BuildScopeProfile, one array of 20 each, then three more.
	[FieldOffset(1512)] public fixed int geometry[10 * MaxProfiles];
	[FieldOffset(2312)] public fixed double dirt_SRB[MaxProfiles];
}

/// <summary>One profile as BuildScopeProfile fills it: name, image name, size, geometry.</summary>
internal unsafe struct Scope_Profile
{
	public sbyte* name, image;
	public int width, height;
	public fixed int geometry[7];
}

/// <summary>The system configuration; its output file stream sits at 20.</summary>
[StructLayout(LayoutKind.Explicit, Size = 3228)]
internal unsafe struct Sys_Cnfg
{
	internal const int PathLength = 260;
	// Fiber ID format: 0 batch id + serial, 1 snapshot date and time.
	[FieldOffset(0)] public int fiberID_DTime;
	[FieldOffset(4)] public int barcode4PASS;
	[FieldOffset(8)] public int barcode4FAIL;
	[FieldOffset(12)] public int discard_fail;
	[FieldOffset(20)] public std.basic_ofstream file;
	[FieldOffset(108)] public fixed sbyte barcode_printer[PathLength];
	[FieldOffset(368)] public fixed sbyte BatchDir[PathLength];
	[FieldOffset(628)] public fixed sbyte Batch2Dir[PathLength];
	[FieldOffset(888)] public fixed sbyte ImageDir[PathLength];
	[FieldOffset(1148)] public fixed sbyte ExpDir[PathLength];
	[FieldOffset(1408)] public fixed sbyte VideoDir[PathLength];
	[FieldOffset(1668)] public fixed sbyte NewBatchSerial[PathLength];
	// The recent batch files, separated by '|'.
	[FieldOffset(1928)] public fixed sbyte RecentBatchSerial[5 * PathLength];
}

/// <summary>
/// Three motors, read by byte offset: speeds at 0, micro steps at 12, directions at 24, step
/// delays at 28, positions at 64.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 76)] internal struct Motors { }

/// <summary>The method index, the slot counter at 1212 and a row of five doubles a method at 1216.</summary>
[StructLayout(LayoutKind.Explicit, Size = 2016)]
internal unsafe struct methodParam
{
	[FieldOffset(0)] public int met_idx;
	[FieldOffset(1212)] public int paramN;
	[FieldOffset(1216)] public fixed double param[20 * 5];
}

/// <summary>What every analysis method starts with; the Find_* methods share it.</summary>
internal unsafe struct MethodN { public int methodN; }
internal unsafe struct Find_Fiber_M2 { public MethodN method; }
internal unsafe struct Find_Defects_On_Fiber_M3 { public MethodN method; }
internal unsafe struct Find_Defects_On_Fiber_M4 { public MethodN method; }
internal unsafe struct Find_Defects_Off_Fiber_M5 { public MethodN method; }
internal unsafe struct Find_Defects_Off_Fiber_M6 { public MethodN method; }
internal unsafe struct Find_Scratches_M7 { public MethodN method; }
internal unsafe struct Find_Scratches_M8 { public MethodN method; }
internal unsafe struct Equalize_Lighting_M9 { public MethodN method; }
internal unsafe struct Find_Light_Source_M10 { public MethodN method; }
internal unsafe struct Find_Bright_Average_M11 { public MethodN method; }
internal unsafe struct Find_Thresholds_M12 { public MethodN method; }
internal unsafe struct Verify_Spot_Contrast_M13 { public MethodN method; }
internal unsafe struct Find_Fiber_M14 { public MethodN method; }
internal unsafe struct Find_Fiber_M15 { public MethodN method; }
internal unsafe struct Find_Fiber_M16 { public MethodN method; }

/// <summary>One focus sample: its image file and the measures an analysis fills.</summary>
internal unsafe struct FocusAnalysis
{
	public fixed sbyte strFileName[260];
	public int analysed;
	public double Bmean, Bdiff, inflat, blurness, sharp3, sharp1, Bferrule, Bfiber, DiaHigh, DiaLow;
}

/// <summary>The edges found while focusing: the motor position and focus value of each.</summary>
internal unsafe struct FocusLList
{
	internal const int MaxEdges = 100;
	public int eCount, index, offset, m_bEdgePeakValRead, bEdgePeaking;
	public bool bEdgeMaxLeft, bEdgeMaxRight, bEdgePeakLeft, bEdgePeakRight;
	public int edgeMinPeakingPeakDistance, edgeMinPeakingPeakThreshold, edgeMaxPeakingPeakThreshold;
	public fixed int ePosition[MaxEdges];
	public fixed int eFocusValue[MaxEdges];
}

internal struct FocusVal
{
	public double averageValueOut, focusValOutY, focusValOutX, zLevelOut, speedOut, angleOut, cumulativeOut;
	public int indexOut;
	public double contrastOut, focusValOutZ, focusValOutDefault, targetUmOut, autoFocusCmdOut, motorPosOut;
}

internal unsafe struct FocusValSet { public FocusVal* pFocusVal; }
internal struct FocusDB { }
internal struct FocusMove { }
internal struct Objectives { }
internal struct Pre_analyse { }
internal struct Sample { }
internal struct label { }
internal struct Ln_Defect_Type { }

internal unsafe struct filter_lightT { public int cnt; public CvScalar tot_scale; public _IplImage* tot; }

/// <summary>A line segment in image coordinates.</summary>
internal struct LnLine { public double x1, y1, x2, y2; }

/// <summary>A reference line and its unit normal, along which lines are shifted.</summary>
internal struct LnRef { public LnLine line; public double nx, ny; }

/// <summary>The two bounding lines of a line defect.</summary>
internal struct LnPair { public LnLine left, right; }

/// <summary>A line defect in polar form with its three ink lines.</summary>
internal struct LnTriangle
{
	public double edgeRho, edgeErr1, edgeErr2, edgeErr3, edgeTheta, barTheta;
	public LnLine ink1, ink2, ink3;
}

internal unsafe struct FiberResult
{
	internal const int MaxLines = 100;
	public int m_LnCount;
	public fixed int Ln_Weight[MaxLines];
	public fixed sbyte Ln_Type[MaxLines];
	public LnPair* Ln_DefectLoc;
	public int Ln_DefectCount;
}

/// <summary>The batch of results; DecrementBatchCount keeps its count at byte 308240384.</summary>
internal struct Result_Batch { }

[StructLayout(LayoutKind.Explicit, Size = 1020)]
internal struct Result_Writer { [FieldOffset(0)] public int row; [FieldOffset(4)] public int result; [FieldOffset(1016)] public int SampleN; }

[StructLayout(LayoutKind.Explicit, Size = 1020)]
internal struct Result_Writer_Xls { [FieldOffset(0)] public int row; [FieldOffset(4)] public int result; [FieldOffset(1016)] public int SampleN; }

[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct Result_WriterF { }

[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct Buffer20 { }
[StructLayout(LayoutKind.Sequential, Size = 50)] internal struct Buffer50 { }
[StructLayout(LayoutKind.Sequential, Size = 60)] internal struct Buffer60 { }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct Buffer80 { }
[StructLayout(LayoutKind.Sequential, Size = 100)] internal struct Buffer100 { }
[StructLayout(LayoutKind.Sequential, Size = 4000)] internal struct Buffer4000 { }
[StructLayout(LayoutKind.Sequential, Size = 30)] internal struct Buffer30 { }
[StructLayout(LayoutKind.Sequential, Size = 200)] internal struct Buffer200 { }
[StructLayout(LayoutKind.Sequential, Size = 306)] internal struct Buffer306 { }
[StructLayout(LayoutKind.Sequential, Size = 10)] internal struct Buffer10 { }
[StructLayout(LayoutKind.Sequential, Size = 31)] internal struct Buffer31 { }
