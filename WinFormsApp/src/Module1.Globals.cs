using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal unsafe partial class Module1
{
	// The current image and the working images made to its size.
	internal static _IplImage* src, edge, msk, edge_sp, color_dst, c_dst2;
	// The camera frame, its copy for analysis and the Laplacian buffer of ComputeFocusScore.
	internal static _IplImage* src_cam, src_cam_m, camFocus;
	internal static CvMemStorage* storage;
	internal static CvSeq* lines;
	internal static CvCapture* camCapture;
	// The video that Load_Video plays, its sliders (0 to 10, 5 leaves a frame as it is) and
	// whether its frames can be sought.
	internal static IntPtr capture;
	internal static int vid_brightness = 5, vid_contrast = 5;
	internal static bool fast_ok;
	internal static int src_old_width, src_old_height;
	internal static int hist_size_HR = 256;
	internal static int MsgCounter;
	internal static double dpiScaleX = 1.0, dpiScaleY = 1.0;
	internal static double CamSharpTotal, CamSharpMax;
	internal static bool use_Camone, SnapShot_Triggered;
	internal static int devCount;
	internal static int focus_defect_type = 1;
	// The line defects: the ones found, those of the fiber, and the reference line.
	internal static int Ln_Ctr, Ln_CtrM, show_line_n, show_line_m;
	internal static bool Ln_Save = true;
	internal static float dbg_bright;
	internal static LnRef lineRef;
	internal static LnTriangle* ln_Tris = (LnTriangle*)Marshal.AllocHGlobal(FiberResult.MaxLines * sizeof(LnTriangle));
	internal static LnTriangle* ln_TrisM = (LnTriangle*)Marshal.AllocHGlobal(FiberResult.MaxLines * sizeof(LnTriangle));
	// The system configuration, read at start from the file beside the program.
	internal static Sys_Cnfg* Sys = (Sys_Cnfg*)Marshal.AllocHGlobal(sizeof(Sys_Cnfg));
	internal static string SysCnfgFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysConfig.txt");
	static readonly string[] sys_numbers = { "fiberID_DTime", "barcode4PASS", "barcode4FAIL", "discard_fail" };
	internal static readonly string[] sys_texts = { "barcode_printer", "BatchDir", "Batch2Dir", "ImageDir", "ExpDir", "VideoDir", "NewBatchSerial", "RecentBatchSerial" };

	/// <summary>
	/// Opens the form named by the first argument, or Form_Setup2, as the program opens its
	/// dialogs.
	/// </summary>
	[STAThread]
	internal static void Main(string[] args)
	{
		read_sys_cnfg();
		((Form)Activator.CreateInstance(Type.GetType("WinFormsApp." + (args.Length > 0 ? args[0] : "Form_Setup2"), true))).ShowDialog();
	}

	internal static int* sys_number(string key)
	{
		return &Sys->fiberID_DTime + Array.IndexOf(sys_numbers, key);
	}

	internal static sbyte* sys_text(string key)
	{
		switch (key)
		{
			case "barcode_printer": return Sys->barcode_printer;
			case "BatchDir": return Sys->BatchDir;
			case "Batch2Dir": return Sys->Batch2Dir;
			case "ImageDir": return Sys->ImageDir;
			case "ExpDir": return Sys->ExpDir;
			case "VideoDir": return Sys->VideoDir;
			case "NewBatchSerial": return Sys->NewBatchSerial;
			default: return Sys->RecentBatchSerial;
		}
	}

	/// <summary>Copies the text into the buffer of size bytes, cut to fit.</summary>
	internal static void str2buf(sbyte* dest, int size, string value)
	{
		byte[] bytes = System.Text.Encoding.Default.GetBytes(value);
		int length = Math.Min(bytes.Length, size - 1);
		Marshal.Copy(bytes, 0, (IntPtr)dest, length);
		dest[length] = 0;
	}

	internal static void set_sys_text(string key, string value)
	{
		str2buf(sys_text(key), key == "RecentBatchSerial" ? 5 * Sys_Cnfg.PathLength : Sys_Cnfg.PathLength, value);
	}

	/// <summary>
	/// Reads the configuration file, one "key=value" line a value. A value the file lacks keeps
	/// its default (0, no text, and folders beside the program for the directories), and a
	/// number that is not one reads as 0.
	/// </summary>
	internal static void read_sys_cnfg()
	{
		*Sys = default(Sys_Cnfg);
		var values = new Dictionary<string, string>();
		if (File.Exists(SysCnfgFile))
		{
			foreach (string line in File.ReadAllLines(SysCnfgFile))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}
		string value;
		foreach (string key in sys_numbers)
			*sys_number(key) = values.TryGetValue(key, out value) ? GetIntVal(value) : 0;
		foreach (string key in sys_texts)
		{
			if (!values.TryGetValue(key, out value))
				value = key.EndsWith("Dir") ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, key.Substring(0, key.Length - 3)) : "";
			set_sys_text(key, value);
		}
	}

	internal static void write_sys_cnfg()
	{
		var lines = new List<string>();
		foreach (string key in sys_numbers)
			lines.Add(key + "=" + *sys_number(key));
		foreach (string key in sys_texts)
			lines.Add(key + "=" + new string(sys_text(key)));
		File.WriteAllLines(SysCnfgFile, lines);
	}

	internal static sbyte* sys2chr(string text)
	{
		return (sbyte*)Marshal.StringToHGlobalAnsi(text);
	}

	/// <summary>
	/// Loads the file into src as an 8-bit grey image cut to an even width and height; -1 when
	/// the file cannot be read.
	/// </summary>
	internal static int load_src_image_even(sbyte* filename)
	{
		_IplImage* image = cvLoadImage(filename, 0);
		if (image == null)
			return -1;
		int width = image->width & ~1, height = image->height & ~1;
		if (width != image->width || height != image->height)
		{
			cvSetImageROI(image, cvRect(0, 0, width, height));
			_IplImage* even = cvCreateImage(cvSize(width, height), 8, 1);
			cvCopy(image, even, null);
			cvReleaseImage(&image);
			image = even;
		}
		_IplImage* old = src;
		cvReleaseImage(&old);
		src = image;
		return 0;
	}

	internal static void release_images_after_src()
	{
		_IplImage* image;
		image = edge; cvReleaseImage(&image);
		image = color_dst; cvReleaseImage(&image);
		image = c_dst2; cvReleaseImage(&image);
		image = msk; cvReleaseImage(&image);
		image = edge_sp; cvReleaseImage(&image);
		image = src_cam_m; cvReleaseImage(&image);
		edge = color_dst = c_dst2 = msk = edge_sp = src_cam_m = null;
	}

	/// <summary>
	/// Draws the picture to show into color_dst: the source when sh_src is set, else black.
	/// </summary>
	internal static void show_image_src(sbyte sh_src, sbyte sh_spot, sbyte sh_scratch, sbyte sh_fiber, sbyte sh_fiber2, int sampleN)
	{
		if (sh_src != 0)
			cvCvtColor(src, color_dst, 8);
		else
			cvSetZero(color_dst);
	}

	/// <summary>The base of every analysis method's run: the methods hold no steps of their own.</summary>
	internal static void RunMethod(MethodN* self)
	{
	}

	/// <summary>The offset for three or more edges: towards the strongest one.</summary>
	internal static int GetMultiFocusOffset(FocusLList* a)
	{
		return GetPeakFocusOffset(a, FindMaxFocusIndex(a));
	}

	/// <summary>The motor position of edge i.</summary>
	internal static int GetEdgePosition(FocusLList* a, int i)
	{
		return a->ePosition[i];
	}

	/// <summary>The focus value of edge i.</summary>
	internal static int GetEdgeFocusValue(FocusLList* a, int i)
	{
		return a->eFocusValue[i];
	}

	/// <summary>The side of the current position that edge i lies on: -1 below, 1 above, 0 at it.</summary>
	internal static int GetEdgeSide(FocusLList* a, int i)
	{
		return Math.Sign(GetEdgePosition(a, i) - GetEdgePosition(a, a->index));
	}

	/// <summary>A line defect's type is its width in pixels; -1 when no type is that wide.</summary>
	internal static int GetLnDefectType(Ln_Defect_Type* a, LnPair pair, FiberResult* result)
	{
		double dx = (pair.right.x1 + pair.right.x2 - pair.left.x1 - pair.left.x2) / 2;
		double dy = (pair.right.y1 + pair.right.y2 - pair.left.y1 - pair.left.y2) / 2;
		int width = (int)Math.Sqrt(dx * dx + dy * dy);
		return width < result->m_LnCount ? width : -1;
	}

	/// <summary>
	/// The Scope constructor: the profiles from the profiles file, or with no file the one that
	/// BuildScopeProfile builds with the dialog's defaults.
	/// </summary>
	internal static void LoadScope(Scope* self)
	{
		*self = default(Scope);
		if (File.Exists(ScopeFile))
		{
			foreach (string line in File.ReadAllLines(ScopeFile))
			{
				if (line.Trim().Length > 0 && self->scopeN < Scope.MaxProfiles)
					read_scope_profile(self, self->scopeN++, line);
			}
		}
		if (self->scopeN == 0)
		{
			Scope_Profile profile;
			sbyte* suffix = stackalloc sbyte[1];
			suffix[0] = 0;
			BuildScopeProfile(&profile, 640, 480, suffix);
			self->scopeN = 1;
			str2buf(self->name, 30, new string(profile.name));
			self->width[0] = profile.width;
			self->height[0] = profile.height;
			for (int k = 0; k < 7; k++)
				self->geometry[k * Scope.MaxProfiles] = profile.geometry[k];
			self->zoom_um_pixel[0] = 1.0;
			self->hori_stretch[0] = 1.0;
			self->noise_filter[0] = 20;
			self->sensitivity_reduction[0] = 3;
			Marshal.FreeHGlobal((IntPtr)profile.name);
			Marshal.FreeHGlobal((IntPtr)profile.image);
		}
	}

	// The scope profiles, read when first needed from the profiles file beside the program.
	internal static string ScopeFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScopeProfiles.txt");
	static Scope* scope;

	internal static Scope* get_scope()
	{
		if (scope == null)
			scope = InitScope((Scope*)Marshal.AllocHGlobal(sizeof(Scope)));
		return scope;
	}

	/// <summary>
	/// Profile i as one line of the profiles file: the name escaped by replace_space_vbar, then
	/// width, height, zoom, stretch, sensitivity reduction, noise filter, flag, dirt SRA, the ten
	/// geometry values and dirt SRB, separated by spaces.
	/// </summary>
	internal static string scope_profile_line(Scope* s, int i)
	{
		var ic = System.Globalization.CultureInfo.InvariantCulture;
		sbyte* escaped = stackalloc sbyte[61];
		replace_space_vbar(escaped, s->name + i * 30);
		var fields = new List<string> { new string(escaped), s->width[i].ToString(), s->height[i].ToString(),
			s->zoom_um_pixel[i].ToString("R", ic), s->hori_stretch[i].ToString("R", ic), s->sensitivity_reduction[i].ToString("R", ic),
			s->noise_filter[i].ToString(), s->flag[i].ToString(), s->dirt_SRA[i].ToString("R", ic) };
		for (int k = 0; k < 10; k++)
			fields.Add(s->geometry[k * Scope.MaxProfiles + i].ToString());
		fields.Add(s->dirt_SRB[i].ToString("R", ic));
		return string.Join(" ", fields);
	}

	internal static void read_scope_profile(Scope* s, int i, string line)
	{
		var ic = System.Globalization.CultureInfo.InvariantCulture;
		string[] f = line.Trim().Split(' ');
		sbyte* escaped = sys2chr(f[0]);
		replace_vbar_space(s->name + i * 30, escaped);
		Marshal.FreeHGlobal((IntPtr)escaped);
		s->width[i] = int.Parse(f[1]);
		s->height[i] = int.Parse(f[2]);
		s->zoom_um_pixel[i] = double.Parse(f[3], ic);
		s->hori_stretch[i] = double.Parse(f[4], ic);
		s->sensitivity_reduction[i] = double.Parse(f[5], ic);
		s->noise_filter[i] = int.Parse(f[6]);
		s->flag[i] = byte.Parse(f[7]);
		s->dirt_SRA[i] = double.Parse(f[8], ic);
		for (int k = 0; k < 10; k++)
			s->geometry[k * Scope.MaxProfiles + i] = int.Parse(f[9 + k]);
		s->dirt_SRB[i] = double.Parse(f[19], ic);
	}

	/// <summary>Writes count profiles from first on to the file, one line each.</summary>
	internal static void write_scope(Scope* s, string path, int first, int count)
	{
		var lines = new List<string>();
		for (int i = first; i < first + count; i++)
			lines.Add(scope_profile_line(s, i));
		File.WriteAllLines(path, lines);
	}

	/// <summary>The line at distance rho + err along the normal angle theta, running along barTheta.</summary>
	internal static void Ln_polar_to_line(double rho, double err, double theta, double barTheta, LnLine* line)
	{
		double x = (rho + err) * Math.Cos(theta), y = (rho + err) * Math.Sin(theta);
		double dx = 1000 * Math.Cos(barTheta), dy = 1000 * Math.Sin(barTheta);
		line->x1 = x - dx; line->y1 = y - dy;
		line->x2 = x + dx; line->y2 = y + dy;
	}

	internal static void LnRef_Set(LnLine line)
	{
		double dx = line.x2 - line.x1, dy = line.y2 - line.y1, length = Math.Sqrt(dx * dx + dy * dy);
		lineRef.line = line;
		lineRef.nx = length > 0 ? -dy / length : 0;
		lineRef.ny = length > 0 ? dx / length : 0;
	}

	internal static LnLine ln_shift_line(LnRef lineRef, int offset)
	{
		LnLine line = lineRef.line;
		line.x1 += offset * lineRef.nx; line.x2 += offset * lineRef.nx;
		line.y1 += offset * lineRef.ny; line.y2 += offset * lineRef.ny;
		return line;
	}

	/// <summary>Calls visit with the grey value of each pixel of src on the line; returns their count.</summary>
	static int ln_walk(LnLine line, Action<double> visit)
	{
		int steps = (int)Math.Max(Math.Abs(line.x2 - line.x1), Math.Abs(line.y2 - line.y1)), count = 0;
		for (int i = 0; i <= steps; i++)
		{
			int x = (int)Math.Round(line.x1 + (line.x2 - line.x1) * i / Math.Max(steps, 1));
			int y = (int)Math.Round(line.y1 + (line.y2 - line.y1) * i / Math.Max(steps, 1));
			if (x < 0 || y < 0 || x >= src->width || y >= src->height)
				continue;
			visit(((byte*)src->imageData)[y * src->widthStep + x]);
			count++;
		}
		return count;
	}

	internal static float ln_raw_mean(LnLine line)
	{
		double sum = 0;
		int count = ln_walk(line, v => sum += v);
		return count == 0 ? 0f : (float)(sum / count);
	}

	/// <summary>The share of the line's pixels darker than the threshold.</summary>
	internal static double ln_dark_score(LnLine line, int ln_threshold)
	{
		int dark = 0;
		int count = ln_walk(line, v => { if (v < ln_threshold) dark++; });
		return count == 0 ? 0.0 : (double)dark / count;
	}

	/// <summary>
	/// Steps out from the reference line towards the sign of skip, at most |skip| pixels, to the
	/// first line whose mean falls more than width_max below mean; returns that distance.
	/// </summary>
	internal static int ln_find_width_bright(LnRef lineRef, float mean, float width_max, int skip)
	{
		int i;
		for (i = 1; i < Math.Abs(skip); i++)
		{
			if (ln_raw_mean(ln_shift_line(lineRef, Math.Sign(skip) * i)) < mean - width_max)
				break;
		}
		return i;
	}

	static void ln_save_tri(LnTriangle* list, ref int counter, LnLine right_line, LnLine left_line, LnRef lineRef, int right_offset, int left_offset)
	{
		if (counter >= FiberResult.MaxLines)
			return;
		LnTriangle* t = list + counter++;
		t->edgeTheta = Math.Atan2(lineRef.ny, lineRef.nx);
		t->edgeRho = lineRef.line.x1 * lineRef.nx + lineRef.line.y1 * lineRef.ny;
		t->barTheta = t->edgeTheta + Math.PI / 2;
		t->edgeErr1 = right_offset;
		t->edgeErr3 = left_offset;
		t->ink1 = right_line;
		t->ink2 = lineRef.line;
		t->ink3 = left_line;
	}

	internal static void Ln_Save_Tri_Lines_M(int mm, LnLine right_line, LnLine left_line, LnRef lineRef, int right_offset, int left_offset)
	{
		ln_save_tri(ln_TrisM, ref Ln_CtrM, right_line, left_line, lineRef, right_offset, left_offset);
	}

	internal static void Ln_Save_Tri_Lines(LnLine right_line, LnLine left_line, LnRef lineRef, int right_offset, int left_offset)
	{
		ln_save_tri(ln_Tris, ref Ln_Ctr, right_line, left_line, lineRef, right_offset, left_offset);
	}

	/// <summary>Outlines the box between the two lines in color_dst, in green.</summary>
	internal static void ln_draw_line_box(LnLine right_line, LnLine left_line)
	{
		if (color_dst == null)
			return;
		CvScalar green = cvScalar(0, 255, 0, 0);
		cvLine(color_dst, cvPoint((int)right_line.x1, (int)right_line.y1), cvPoint((int)right_line.x2, (int)right_line.y2), green, 1, 8, 0);
		cvLine(color_dst, cvPoint((int)left_line.x1, (int)left_line.y1), cvPoint((int)left_line.x2, (int)left_line.y2), green, 1, 8, 0);
		cvLine(color_dst, cvPoint((int)right_line.x1, (int)right_line.y1), cvPoint((int)left_line.x1, (int)left_line.y1), green, 1, 8, 0);
		cvLine(color_dst, cvPoint((int)right_line.x2, (int)right_line.y2), cvPoint((int)left_line.x2, (int)left_line.y2), green, 1, 8, 0);
	}

	internal static void Ln_Copy(LnTriangle ln_Tri, LnPair* pair)
	{
		pair->left = ln_Tri.ink1;
		pair->right = ln_Tri.ink3;
	}

	internal static void Ln_Copy(LnPair* pair, int* cnt)
	{
		Ln_Copy(ln_TrisM, Ln_CtrM, pair, cnt);
	}

	/// <summary>
	/// Measures the focus sample in src_cam_m, the image AnalyzeFocusFile loaded: sharpness as
	/// the largest Laplacian response (sharp1 as ComputeFocusScore scores it, sharp3 with
	/// aperture 3); brightness: the mean, the ferrule as the median grey, the fiber as the grey
	/// the brightest 5% reach, and their difference; and the fiber's diameter, the sides of the
	/// box around the largest outline at the grey midway between ferrule and fiber. Position
	/// and region come from the focus motor and are not measured here.
	/// </summary>
	internal static int MeasureFocus(FocusAnalysis* a)
	{
		src_cam = src_cam_m;
		CreateFocusImage(null);
		a->sharp1 = ComputeFocusScore(null);
		double min, max;
		cvLaplace(src_cam, camFocus, 3);
		cvMinMaxLoc(camFocus, &min, &max, null, null, null);
		a->sharp3 = max;

		CvScalar mean = cvAvg(src_cam_m, null);
		a->Bmean = mean.val[0];
		int size = hist_size_HR;
		float* range = stackalloc float[] { 0, 256 };
		CvHistogram* hist = cvCreateHist(1, &size, 0, &range, 1);
		void* image = src_cam_m;
		cvCalcArrHist(&image, hist, 0, null);
		a->Bferrule = find_percentile_lower(hist, 500);
		a->Bfiber = find_percentile_upper(hist, 50);
		a->Bdiff = a->Bfiber - a->Bferrule;
		cvReleaseHist(&hist);

		if (storage == null)
			storage = cvCreateMemStorage(0);
		cvClearMemStorage(storage);
		CvSeq* contour;
		contour_at_threshold(&contour, (int)(a->Bferrule + a->Bfiber) / 2);
		CvRect largest = default(CvRect);
		for (; contour != null; contour = contour->h_next)
		{
			CvRect box = cvBoundingRect(contour, 0);
			if (box.width * box.height > largest.width * largest.height)
				largest = box;
		}
		a->DiaHigh = Math.Max(largest.width, largest.height);
		a->DiaLow = Math.Min(largest.width, largest.height);
		a->analysed = 1;
		return 0;
	}
}
