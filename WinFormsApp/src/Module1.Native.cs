/*
 * Describes the native structs that OpenCV's C API reads and writes, binds the core, imgproc,
 * compat and libc functions that Module1 calls, and rebuilds small value helpers in C#. The
 * structs are sequential so each field sits where the native code expects it; Module1's static
 * pointers such as src, storage and camFocus point at memory these functions allocate and are
 * passed straight back into them. An image from cvCreateImage or cvLoadImage is the caller's until
 * cvReleaseImage, which takes the pointer's address so it can set it to null.
 */
using System;
using System.Runtime.InteropServices;

// OpenCV's C API from Debian's OpenCV 4.6 libraries (core and imgproc), with the C structs in
// their real layout and the inline helpers of OpenCV's headers; what OpenCV no longer serves
// through C comes from stubs/cvcompat.cpp. The C library functions come from glibc.
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct _IplImage
{
	/// <summary>
	/// depth is the bits per channel passed to cvCreateImage, 8 for the grey images Module1 makes.
	/// </summary>
	public int nSize, ID, nChannels, alphaChannel, depth;
	public fixed sbyte colorModel[4], channelSeq[4];
	public int dataOrder, origin, align, width, height;
	public void* roi, maskROI, imageId, tileInfo;
	public int imageSize;
	/// <summary>
	/// An 8-bit grey pixel (x, y) lies at imageData[y * widthStep + x], as ln_walk reads it;
	/// cvCreateImage pads rows to four bytes, so a 638-wide image gets a widthStep of 640.
	/// </summary>
	public sbyte* imageData;
	public int widthStep;
	public fixed int BorderMode[4], BorderConst[4];
	public sbyte* imageDataOrigin;
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct CvSeq
{
	public int flags, header_size;
	/// <summary>
	/// h_next chains contours of one level; MeasureFocus follows it until null.
	/// </summary>
	public CvSeq* h_prev, h_next, v_prev, v_next;
	public int total, elem_size;
	public sbyte* block_max, ptr;
	public int delta_elems;
	public void* storage, free_blocks, first;
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct CvContour
{
	/// <summary>
	/// The CvSeq header comes first, so a CvContour* can be used as a CvSeq*.
	/// </summary>
	public CvSeq seq;
	public int x, y, width, height, color;
	public fixed int reserved[3];
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct CvHistogram
{
	public int type;
	public void* bins;
	public fixed float thresh[64];
	public float** thresh2;
}

/// <summary>
/// On a grey image only val[0] carries a value, as MeasureFocus reads the mean from cvAvg.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct CvScalar { public fixed double val[4]; }

[StructLayout(LayoutKind.Sequential)]
internal struct CvPoint { public int x, y; }

[StructLayout(LayoutKind.Sequential)]
internal struct CvSize { public int width, height; }

[StructLayout(LayoutKind.Sequential)]
internal struct CvRect { public int x, y, width, height; }

/// <summary>
/// Handles known only through pointers; their fields are not read here.
/// </summary>
internal struct CvCapture { }
internal struct CvMemStorage { }

internal unsafe partial class Module1
{
	/// <summary>
	/// The loader must find these exact file names; a library that is missing fails at the first
	/// call into it.
	/// </summary>
	const string core = "libopencv_core.so.406", imgproc = "libopencv_imgproc.so.406", compat = "libcvcompat.so", libc = "libc.so.6";

	[DllImport(core)] internal static extern _IplImage* cvCreateImage(CvSize size, int depth, int channels);
	[DllImport(core)] internal static extern void cvReleaseImage(_IplImage** image);
	[DllImport(core)] internal static extern CvSize cvGetSize(void* arr);
	[DllImport(core)] internal static extern void cvSetZero(void* arr);
	[DllImport(core)] internal static extern void cvCopy(void* src, void* dst, void* mask);
	[DllImport(core)] internal static extern void cvConvertScale(void* src, void* dst, double scale, double shift);
	[DllImport(core)] internal static extern void cvScaleAdd(void* src1, CvScalar scale, void* src2, void* dst);
	[DllImport(core)] internal static extern double cvGetReal1D(void* arr, int idx0);
	[DllImport(core)] internal static extern CvMemStorage* cvCreateMemStorage(int block_size);
	[DllImport(core)] internal static extern void cvClearMemStorage(CvMemStorage* storage);
	/// <summary>
	/// nuint matches the native size_t of the header and element sizes.
	/// </summary>
	[DllImport(core)] internal static extern CvSeq* cvCreateSeq(int seq_flags, nuint header_size, nuint elem_size, CvMemStorage* storage);
	[DllImport(core)] internal static extern void cvRectangle(void* img, CvPoint pt1, CvPoint pt2, CvScalar color, int thickness, int line_type, int shift);
	[DllImport(core)] internal static extern void cvDrawContours(void* img, CvSeq* contour, CvScalar external_color, CvScalar hole_color, int max_level, int thickness, int line_type, CvPoint offset);
	[DllImport(core)] internal static extern void cvSetImageROI(_IplImage* image, CvRect rect);
	[DllImport(core)] internal static extern void cvLine(void* img, CvPoint pt1, CvPoint pt2, CvScalar color, int thickness, int line_type, int shift);
	[DllImport(imgproc)] internal static extern void cvCvtColor(void* src, void* dst, int code);
	[DllImport(imgproc)] internal static extern void cvCanny(void* image, void* edges, double threshold1, double threshold2, int aperture_size);
	[DllImport(imgproc)] internal static extern double cvThreshold(void* src, void* dst, double threshold, double max_value, int threshold_type);
	[DllImport(imgproc)] internal static extern void cvAdaptiveThreshold(void* src, void* dst, double max_value, int adaptive_method, int threshold_type, int block_size, double param1);
	[DllImport(imgproc)] internal static extern int cvFindContours(void* image, CvMemStorage* storage, CvSeq** first_contour, int header_size, int mode, int method, CvPoint offset);
	/// <summary>
	/// The angle limits are in radians, and their defaults cover the whole half-turn.
	/// </summary>
	[DllImport(imgproc)] internal static extern CvSeq* cvHoughLines2(void* image, void* line_storage, int method, double rho, double theta, int threshold, double param1, double param2, double min_theta = 0, double max_theta = System.Math.PI);
	[DllImport(imgproc)] internal static extern void cvLaplace(void* src, void* dst, int aperture_size);
	[DllImport(imgproc)] internal static extern void cvNormalizeHist(CvHistogram* hist, double factor);
	[DllImport(imgproc)] internal static extern CvHistogram* cvCreateHist(int dims, int* sizes, int type, float** ranges, int uniform);
	[DllImport(imgproc)] internal static extern void cvCalcArrHist(void** arr, CvHistogram* hist, int accumulate, void* mask);
	[DllImport(imgproc)] internal static extern void cvReleaseHist(CvHistogram** hist);
	[DllImport(imgproc)] internal static extern CvRect cvBoundingRect(void* points, int update);
	[DllImport(core)] internal static extern CvScalar cvAvg(void* arr, void* mask);
	[DllImport(core)] internal static extern void cvMinMaxLoc(void* arr, double* min_val, double* max_val, CvPoint* min_loc, CvPoint* max_loc, void* mask);
	/// <summary>
	/// iscolor 0 loads the file as one grey channel, as load_src_image_even asks; null means the
	/// file could not be read.
	/// </summary>
	[DllImport(compat)] internal static extern _IplImage* cvLoadImage(sbyte* filename, int iscolor);
	[DllImport(compat)] internal static extern CvCapture* cvCreateCameraCapture(int index);
	[DllImport(compat)] internal static extern int cvSetCaptureProperty(CvCapture* capture, int property_id, double value);
	/// <summary>
	/// Both overloads reach the same native symbol: CvCapture* suits the camera handle, IntPtr the
	/// video handle in the capture field.
	/// </summary>
	[DllImport(compat)] internal static extern double cvGetCaptureProperty(IntPtr capture, int property_id);
	[DllImport(compat)] internal static extern int cvSetCaptureProperty(IntPtr capture, int property_id, double value);
	[DllImport(compat)] internal static extern IntPtr cvCreateFileCapture(string filename);
	/// <summary>
	/// The frame returned belongs to the capture and is overwritten by the next query, so it is not
	/// released.
	/// </summary>
	[DllImport(compat)] internal static extern _IplImage* cvQueryFrame(IntPtr capture);
	/// <summary>
	/// ref lets the native side clear the handle once it is freed.
	/// </summary>
	[DllImport(compat)] internal static extern void cvReleaseCapture(ref IntPtr capture);
	[DllImport(libc)] internal static extern int memcmp(void* a, void* b, nuint count);
	[DllImport(libc)] internal static extern int atoi(sbyte* text);
	[DllImport(libc)] internal static extern double floor(double x);
	[DllImport(libc)] internal static extern double ceil(double x);
	[DllImport(libc)] internal static extern double fabs(double x);
	[DllImport(libc)] internal static extern void abort();
	[DllImport(libc)] static extern int mkdir(sbyte* path, int mode);

	/// <summary>
	/// 0x1FF is octal 0777, read, write and run for everyone before the process umask; the result
	/// is 0 on success and -1 on failure.
	/// </summary>
	internal static int _mkdir(sbyte* path) { return mkdir(path, 0x1FF); }

	/// <summary>
	/// A fixed buffer can be written only through a variable, so the scalar is filled on a local
	/// and returned by value.
	/// </summary>
	internal static CvScalar cvScalar(double v0, double v1, double v2, double v3)
	{
		CvScalar s;
		s.val[0] = v0; s.val[1] = v1; s.val[2] = v2; s.val[3] = v3;
		return s;
	}

	/// <summary>
	/// Sets all four channels to the same value, as for a grey colour.
	/// </summary>
	internal static CvScalar cvScalarAll(double v) { return cvScalar(v, v, v, v); }

	internal static CvPoint cvPoint(int x, int y) { CvPoint p; p.x = x; p.y = y; return p; }

	internal static CvSize cvSize(int width, int height) { CvSize s; s.width = width; s.height = height; return s; }

	/// <summary>
	/// x and y are the top-left corner; load_src_image_even passes 0, 0 with the even width and
	/// height to crop.
	/// </summary>
	internal static CvRect cvRect(int x, int y, int width, int height) { CvRect r; r.x = x; r.y = y; r.width = width; r.height = height; return r; }

	/// <summary>
	/// Math.Round rounds halves to the even neighbour: 2.5 gives 2, 3.5 gives 4, and -1.5 gives -2.
	/// </summary>
	internal static int cvRound(double value) { return (int)System.Math.Round(value); }
}
