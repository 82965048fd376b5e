/*
 * Collects static helpers that measure focus and lines in grayscale images through OpenCV's C API,
 * set up cameras, and provide bounded Win32-style string formatting. Histogram percentiles and
 * light accumulation work on OpenCV structures directly: AccumulateLight is called once per frame,
 * and ThresholdLight is called after it and releases the accumulator. The focus helpers turn a
 * list of detected edges into a signed motor offset, and FindMaxFocusIndex and GetPeakFocusOffset
 * pick and step around the sharpest edge. The line helpers compare intervals, measure dark or
 * bright line widths from bin arrays, and build bounding lines around a reference line. State is
 * shared through static fields such as src, src_cam_m, camCapture, use_Camone, lineRef,
 * CamSharpTotal and CamSharpMax.
 */
using System;
using System.Runtime.InteropServices;

unsafe partial class Module1
{
  /// <summary>
  /// Returns the lowest bin at which the running sum from bin 0 reaches pcx10. The histogram is
  /// first normalized in place to sum to 1000, so pcx10 is the percentile times ten; for example,
  /// 950 asks for the 95th percentile. If the sum never reaches pcx10, for instance when pcx10
  /// exceeds 1000, the result stays 0.
  /// </summary>
  internal static unsafe int find_percentile_lower(CvHistogram* hist, int pcx10)
  {
    int i;
    var percentile = 0;

    // This changes the caller's histogram, so a later reader of the bins sees the normalized
    // counts and not the raw ones.
    cvNormalizeHist(hist, 1000.0);

    var total = 0.0;
    for (i = 0; i < hist_size_HR; i = i + 1)
    {
      var bin = cvGetReal1D(hist->bins, i);

      total = total + bin; // sum up percentiles

      if (total >= pcx10)
      {
         percentile = i;
         break;
      }
    }
    return percentile;
  }

  /// <summary>
  /// This is the mirror of find_percentile_lower. It sums bins from the top down and returns the
  /// first bin where the sum from the top reaches pcx10 per mille; pcx10 = 50 finds the bin below
  /// which 95% of the mass lies. It also falls back to 0 when the threshold is never reached.
  /// </summary>
  internal static unsafe int find_percentile_upper(CvHistogram* hist, int pcx10)
  {
    int i;
    var percentile = 0;

    cvNormalizeHist(hist, 1000.0);

    var total = 0.0;
    for (i = hist_size_HR - 1; i >= 0; i = i - 1)
    {
      var bin = cvGetReal1D(hist->bins, i);

      total = total + bin; // sum up percentiles

      if (total >= pcx10)
      {
         percentile = i;
         break;
      }
    }
    return percentile;
  }

  /// <summary>
  /// Adds one frame into the running accumulator: tot becomes src_cam * tot_scale + tot, and cnt
  /// counts the frames added. tot must already exist and match src_cam in size, or OpenCV raises an
  /// error.
  /// </summary>
  internal static unsafe void AccumulateLight(filter_lightT* a, _IplImage* src_cam)
  {
    a->cnt = a->cnt + 1;

    cvScaleAdd(src_cam, a->tot_scale, a->tot, a->tot);
  }

  /// <summary>
  /// Makes a binary image from the accumulated light. A pixel becomes 255 when its accumulated
  /// value is above the mean of its 15x15 neighbourhood minus 40, and 0 otherwise.
  /// </summary>
  internal static unsafe void ThresholdLight(filter_lightT* a, _IplImage* to_img, int threshold_value)
  {
    const int CV_THRESH_BINARY = 0;
    const int CV_ADAPTIVE_THRESH_MEAN_C = 0;

    cvSetZero(to_img);

    // The name is misleading: this is the constant that OpenCV's adaptive threshold subtracts from
    // each local mean, not a mean.
    var mean = 40.0;
    var blockSize = 15;

    cvAdaptiveThreshold(a->tot, to_img, 255.0, CV_THRESH_BINARY, CV_ADAPTIVE_THRESH_MEAN_C, blockSize,
                        mean);
    // This frees the accumulator and sets a->tot to null, so tot must be created again before
    // AccumulateLight is called.
    cvReleaseImage(&a->tot);
  }

  internal static unsafe double GetParam(Find_Defects_On_Fiber_M4* a, int paramN)
  {
    return 0.0;
  }

  internal static unsafe double GetParam(Find_Fiber_M2* a, int paramN)
  {
    return 0.0;
  }

  internal static unsafe double GetParam(Find_Scratches_M7* a, int paramN)
  {
    return 0.0;
  }

  internal static unsafe double GetParam(Find_Scratches_M8* a, int paramN)
  {
    return 0.0;
  }

  /// <summary>
  /// Each strcpy_s/strcat_s overload casts a fixed-size buffer struct to a byte pointer and passes
  /// the capacity that the type name gives, such as 200 for Buffer200, so the bounded copy is
  /// limited to that size.
  /// </summary>
  internal static unsafe int strcpy_s(Buffer200* _Dest, sbyte* _Source)
  {
    return strcpy_s((sbyte*) _Dest, 200u, _Source);
  }

  internal static unsafe int strcpy_s(Buffer100* _Dest, sbyte* _Source)
  {
    return strcpy_s((sbyte*) _Dest, 100u, _Source);
  }

  internal static unsafe int strcat_s(Buffer100* _Dest, sbyte* _Source)
  {
    return strcat_s((sbyte*) _Dest, 100u, _Source);
  }

  internal static unsafe int strcpy_s(Buffer30* _Dest, sbyte* _Source)
  {
    return strcpy_s((sbyte*) _Dest, 30u, _Source);
  }

  internal static unsafe int strcpy_s(Buffer80* _Dest, sbyte* _Source)
  {
    return strcpy_s((sbyte*) _Dest, 80u, _Source);
  }

  internal static unsafe FocusAnalysis* InitFocusAnalysis(FocusAnalysis* a)
  {
    return a;
  }

  internal static unsafe void ReleaseFocusAnalysis(FocusAnalysis* a)
  {
  }

  internal static unsafe int AnalyzeFocusFile(FocusAnalysis* a)
  {
    // Loads the file into src as grayscale, then copies it into the camera buffer so MeasureFocus
    // sees it as a live frame; src_cam_m must match src in size and type.
    load_src_image(a->strFileName);

    cvCopy(src, src_cam_m, null);

    return MeasureFocus(a);
  }

  internal static unsafe FocusDB* InitFocusDB(FocusDB* a)
  {
    return a;
  }

  /// <summary>
  /// Clearing comes first so that the edge count and flags start at zero, and the peak-detection
  /// limits are set after it. Those limits are a minimum peak distance of 1 and peak thresholds of
  /// 40 to 2000.
  /// </summary>
  internal static unsafe FocusLList* InitFocusLList(FocusLList* a)
  {
    ClearFocusLList(a);
    a->edgeMinPeakingPeakDistance = 1;
    a->edgeMinPeakingPeakThreshold = 40;
    a->edgeMaxPeakingPeakThreshold = 2000;

    return a;
  }

  internal static unsafe void ClearFocusLList(FocusLList* a)
  {
    a->eCount = 0;
    a->m_bEdgePeakValRead = 0;
    ClearEdgeFlags(a);
  }

  internal static unsafe void ClearEdgeFlags(FocusLList* a)
  {
    a->bEdgeMaxLeft = false;
    a->bEdgeMaxRight = false;
    a->bEdgePeakLeft = false;
    a->bEdgePeakRight = false;

    a->bEdgePeaking = 0;
  }

  /// <summary>
  /// Returns the index of the strictly largest edge focus value. On ties the earliest index wins:
  /// for values [5, 9, 9] the result is 1. If eCount is 0 or no value is above 0, the result is 0.
  /// </summary>
  internal static unsafe int FindMaxFocusIndex(FocusLList* a)
  {
    int i;
    var value = 0;
    var imax = 0;

    for (i = 0; i < a->eCount; i = i + 1)
    {
      if (GetEdgeFocusValue(a, i) > value)
      {
        value = GetEdgeFocusValue(a, i);
        imax = i;
      }
    }
    return imax;
  }

  /// <summary>
  /// Chooses the offset rule by edge count: one edge, two edges, or three or more. When eCount is 0
  /// or negative, none of the branches runs and the offset is 0.
  /// </summary>
  internal static unsafe int GetFocusOffset(FocusLList* a)
  {
    var result = 0;

    if (a->eCount == 1)
    {
      result = GetSingleFocusOffset(a);
    }
    else
    if (a->eCount == 2)
    {
      result = GetPairFocusOffset(a);
    }
    else
    if (a->eCount >= 3)
    {
      result = GetMultiFocusOffset(a);
    }
    return result;
  }

  internal static unsafe int GetNoFocusOffset(FocusLList* a)
  {
    return 0;
  }

  /// <summary>
  /// Turns the side of the first edge into a fixed step. Side -1 gives +20, side 1 gives -20, and
  /// side 0 gives +10. Any other side value gives 0.
  /// </summary>
  internal static unsafe int GetSingleFocusOffset(FocusLList* a)
  {
    var offset = 0;
    var nOffsetSide = GetEdgeSide(a, 0);

    if (nOffsetSide != 0)
    {
      if (nOffsetSide == -1)
      {
        offset = 20;
      }
      else
      if (nOffsetSide == 1)
      {
        offset = -20;
      }
      else
      {
        offset = 0;
      }
    }
    else
    {
      offset = 10;
    }
    return offset;
  }

  /// <summary>
  /// Applies the same side-to-step mapping as the single-edge case, but reads the side of the
  /// second edge (index 1).
  /// </summary>
  internal static unsafe int GetPairFocusOffset(FocusLList* a)
  {
    var offset = 0;
    var nOffsetSide = GetEdgeSide(a, 1);

    if (nOffsetSide != 0)
    {
      if (nOffsetSide == -1)
      {
        offset = 20;
      }
      else
      if (nOffsetSide == 1)
      {
        offset = -20;
      }
      else
      {
        offset = 0;
      }
    }
    else
    {
      offset = 10;
    }
    return offset;
  }

  /// <summary>
  /// Picks a target position beside the peak edge, trying steps of 150, then 75, then 37. At each
  /// step size the gap to the left neighbour is tested before the gap to the right neighbour. A
  /// missing left neighbour always takes the -150 branch. For positions [100, 400, 450] and ipeak =
  /// 1, the left gap is 300, which is over 150, so the target is 250. The stored and returned
  /// offset is that target minus the position of the edge at a-&gt;index.
  /// </summary>
  internal static unsafe int GetPeakFocusOffset(FocusLList* a, int ipeak)
  {
    int iPeakLeft;
    int iPeakRight;

    iPeakLeft = ipeak - 1;
    iPeakRight = ipeak + 1;

    // A neighbour outside the list is marked -1, and is tested before GetEdgePosition is called
    // with it.
    if (iPeakLeft < 0)
    {
      iPeakLeft = -1;
    }
    if (iPeakRight >= a->eCount)
    {
      iPeakRight = -1;
    }

    var ofocusValue = 0;
    if (iPeakLeft < 0 || GetEdgePosition(a, ipeak) - GetEdgePosition(a, iPeakLeft) > 150)
    {
      ofocusValue = GetEdgePosition(a, ipeak) - 150;
    }
    else
    if (iPeakRight < 0 || GetEdgePosition(a, iPeakRight) - GetEdgePosition(a, ipeak) > 150)
    {
      ofocusValue = GetEdgePosition(a, ipeak) + 150;
    }
    else
    if (iPeakLeft < 0 || GetEdgePosition(a, ipeak) - GetEdgePosition(a, iPeakLeft) > 75)
    {
      ofocusValue = GetEdgePosition(a, ipeak) - 75;
    }
    else
    if (iPeakRight < 0 || GetEdgePosition(a, iPeakRight) - GetEdgePosition(a, ipeak) > 75)
    {
      ofocusValue = GetEdgePosition(a, ipeak) + 75;
    }
    else
    if (iPeakLeft < 0 || GetEdgePosition(a, ipeak) - GetEdgePosition(a, iPeakLeft) > 37)
    {
      ofocusValue = GetEdgePosition(a, ipeak) - 37;
    }
    else
    if (iPeakRight < 0 || GetEdgePosition(a, iPeakRight) - GetEdgePosition(a, ipeak) > 37)
    {
      ofocusValue = GetEdgePosition(a, ipeak) + 37;
    }
    else
    {
      // Both neighbours are within 37 of the peak, so no step fits; the offset is cleared and 0 is
      // returned.
      a->offset = 0;

      return 0;
    }
    a->offset = ofocusValue - GetEdgePosition(a, a->index);

    return a->offset;
  }

  internal static unsafe FocusMove* InitFocusMove(FocusMove* a)
  {
    return a;
  }

  internal static unsafe void ReleaseFocusMove(FocusMove* a)
  {
  }

  /// <summary>
  /// Copies cnt records inside pFocusVal and handles overlapping ranges the way memmove does. When
  /// the destination lies after the source, the copy runs backwards from the last element, so no
  /// source record is overwritten before it is read. For example, with iSrc 0, iDest 1 and cnt 3,
  /// the copies are 2→3, then 1→2, then 0→1. Only the fourteen fields listed below are copied.
  /// </summary>
  internal static unsafe void MoveFocusValues(FocusValSet* a, int iSrc, int iDest, int cnt)
  {
    var di = 1;
    if (iSrc < iDest)
    {
      di = -1;
      iSrc = iSrc + (cnt - 1);
      iDest = iDest + (cnt - 1);
    }
    while (cnt > 0)
    {
      a->pFocusVal[iDest].averageValueOut = a->pFocusVal[iSrc].averageValueOut;
      a->pFocusVal[iDest].focusValOutY = a->pFocusVal[iSrc].focusValOutY;
      a->pFocusVal[iDest].focusValOutX = a->pFocusVal[iSrc].focusValOutX;
      a->pFocusVal[iDest].zLevelOut = a->pFocusVal[iSrc].zLevelOut;
      a->pFocusVal[iDest].speedOut = a->pFocusVal[iSrc].speedOut;
      a->pFocusVal[iDest].angleOut = a->pFocusVal[iSrc].angleOut;
      a->pFocusVal[iDest].cumulativeOut = a->pFocusVal[iSrc].cumulativeOut;
      a->pFocusVal[iDest].indexOut = a->pFocusVal[iSrc].indexOut;
      a->pFocusVal[iDest].contrastOut = a->pFocusVal[iSrc].contrastOut;
      a->pFocusVal[iDest].focusValOutZ = a->pFocusVal[iSrc].focusValOutZ;
      a->pFocusVal[iDest].focusValOutDefault = a->pFocusVal[iSrc].focusValOutDefault;
      a->pFocusVal[iDest].targetUmOut = a->pFocusVal[iSrc].targetUmOut;
      a->pFocusVal[iDest].autoFocusCmdOut = a->pFocusVal[iSrc].autoFocusCmdOut;
      a->pFocusVal[iDest].motorPosOut = a->pFocusVal[iSrc].motorPosOut;

      cnt = cnt - 1;
      iSrc = iSrc + di;
      iDest = iDest + di;
    }
  }

  /// <summary>
  /// Rounds half up to five decimals. The fraction test is made on the scaled value, so halves
  /// always round toward positive infinity, and negative numbers round the same way. Binary
  /// floating point can still move a value that looks like an exact half to either side.
  /// </summary>
  internal static double round_5d(double n)
  {
    var d = n * 100000.0;
    if (d - floor(d) >= 0.5)
       d = ceil(d);
    else
       d = floor(d);

    d = d / 100000.0;

    return d;
  }

  /// <summary>
  /// This is the same half-up rounding as round_5d, at six decimals.
  /// </summary>
  internal static double round_6d(double n)
  {
    var d = n * 1000000.0;
    if (d - floor(d) >= 0.5)
       d = ceil(d);
    else
       d = floor(d);

    d = d / 1000000.0;

    return d;
  }

  /// <summary>
  /// Values below 1 keep six decimals and all others keep five; for example, 0.1234567 becomes
  /// 0.123457 and 1.234567 becomes 1.23457.
  /// </summary>
  internal static double round_umpp(double n)
  {
    var Result = 0.0;

    if (n < 1.0)
    {
      Result = round_6d(n);
    }
    else
    {
      Result = round_5d(n);
    }
    return Result;
  }

  /// <summary>
  /// Reads the screen's horizontal and vertical logical DPI and stores each as a factor of the
  /// 96-DPI baseline; at 144 DPI both scales are 1.5. The screen DC is released right after the two
  /// reads.
  /// </summary>
  internal static unsafe void setDPIscale()
  {
    const int LOGPIXELSX = 88;
    const int LOGPIXELSY = 90;

    var h_DC = GetDC(null);

    var h_Size = GetDeviceCaps(h_DC, LOGPIXELSX);
    var v_Size = GetDeviceCaps(h_DC, LOGPIXELSY);

    ReleaseDC(null, h_DC);

    dpiScaleX = h_Size / 96.0;
    dpiScaleY = v_Size / 96.0;
  }

  internal static double abs(double _X)
  {
    return fabs(_X);
  }

  /// <summary>
  /// Asks the capture for 640x480 frames. The driver may not accept the request, so the real frame
  /// size has to be read from the frames.
  /// </summary>
  internal static unsafe void setCapturePros(CvCapture* captureX)
  {
    const int CV_CAP_PROP_FRAME_WIDTH = 3;
    const int CV_CAP_PROP_FRAME_HEIGHT = 4;

    var width = 640.0;

    cvSetCaptureProperty(captureX, CV_CAP_PROP_FRAME_WIDTH, width);

    var height = 480.0;

    cvSetCaptureProperty(captureX, CV_CAP_PROP_FRAME_HEIGHT, height);
  }

  /// <summary>
  /// For DirectX devices the Vid_main path is tried first, and use_Camone records that it
  /// succeeded. Otherwise, or for other devices, an OpenCV camera capture is opened into
  /// camCapture. The return value tells whether either path produced a device.
  /// </summary>
  internal static unsafe bool captureCAM(int camera_N)
  {
    if (devNIsDirectX(camera_N))
    {
      if (Vid_main(camera_N))
      {
        use_Camone = true;
        return true;
      }
      else
      {
        use_Camone = false;
        camCapture = cvCreateCameraCapture(camera_N);
        setCapturePros(camCapture);

        if (camCapture == null)
        {
          return false;
        }
        return true;
      }
    }
    else
    {
      use_Camone = false;
      camCapture = cvCreateCameraCapture(camera_N);
      setCapturePros(camCapture);

      if (camCapture == null)
      {
        return false;
      }
      return true;
    }
  }

  /// <summary>
  /// Stores sharpness as is below 10. From 10 upward it stores 10·log10(sharpness), rounded, so
  /// 1000 gives 30, and at 10 both formulas give 10. CamSharpMax keeps the highest value seen, and
  /// nothing here resets it.
  /// </summary>
  internal static void camSharp_Update(double sharpness)
  {
    if (sharpness < 10.0)
    {
      CamSharpTotal = sharpness;
    }
    else
    {
      CamSharpTotal = cvRound(10.0 * Math.Log10(sharpness));
    }

    if (CamSharpMax < CamSharpTotal)
    {
      CamSharpMax = CamSharpTotal;
    }
  }

  internal static void camSharp_Update1(double sharpness)
  {
    camSharp_Update(sharpness);
  }

  internal static unsafe int strcpy_s(Buffer50* _Dest, sbyte* _Source)
  {
    return strcpy_s((sbyte*) _Dest, 50u, _Source);
  }

  internal static unsafe int strcpy_s(Buffer60* _Dest, sbyte* _Source)
  {
    return strcpy_s((sbyte*) _Dest, 60u, _Source);
  }

  internal static unsafe int strcpy_s(Buffer20* _Dest, sbyte* _Source)
  {
    return strcpy_s((sbyte*) _Dest, 20u, _Source);
  }

  internal static void devInit()
  {
    devCount = 0;
  }

  /// <summary>
  /// A device number counts as known when either the DirectX or the VFW check accepts it.
  /// </summary>
  internal static bool dev_known(int N)
  {
    var result = false;

    if (devNIsDirectX(N) || devNIsVFW(N))
    {
      return true;
    }
    else
    {
      return result;
    }
  }

  /// <summary>
  /// Compares the two GUIDs byte by byte over their 16 bytes and returns 1 when they match and 0
  /// otherwise, as an int in place of a bool.
  /// </summary>
  internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
  {
    var result = 0;

    if (memcmp(rguid1, rguid2, 16u) == 0)
    {
      result = 1;
    }
    return result;
  }

  internal static unsafe int GuidEquals(_GUID* guidOne, _GUID* guidOther)
  {
    return IsEqualGUID(guidOne, guidOther);
  }

  internal static unsafe int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, UInt32 uType)
  {
    return MessageBoxW(hWnd, lpText, lpCaption, uType);
  }

  /// <summary>
  /// Only the destination size is checked first: it must be nonzero and no more than 2147483647. No
  /// length is requested, so the destination's current contents are never scanned. The formatting
  /// worker runs only when that check passes.
  /// </summary>
  internal static unsafe int StringCchVPrintfW(char* pszDest, UInt32 cchDest, char* pszFormat, sbyte* argList)
  {
    var hr = StringValidateDestAndLengthW(pszDest, cchDest, null, 2147483647u);

    if (hr >= 0)
    {
      hr = StringVPrintfWorkerW(pszDest, cchDest, null, pszFormat, argList);
    }
    return hr;
  }

  /// <summary>
  /// Counts characters up to the terminator but scans no more than cchMax of them. For "abc" with
  /// cchMax 10, the length is 3. If no terminator appears within cchMax, a negative error code is
  /// returned and the reported length is 0.
  /// </summary>
  internal static unsafe int StringLengthWorkerW(char* psz, UInt32 cchMax, UInt32* pcchLength)
  {
    var hr = 0;
    var cchOriginalMax = cchMax;

    while ((cchMax > 0) && (*psz != '\0'))
    {
      psz = psz + 1;
      cchMax = cchMax - 1;
    }
    if (cchMax == 0)
    {
      hr = -2147024809;
    }
    if (pcchLength != null)
    {
      if (hr >= 0)
      {
        pcchLength[0] = (cchOriginalMax - cchMax);
      }
      else
      {
        pcchLength[0] = 0;
      }
    }
    return hr;
  }

  /// <summary>
  /// When a length pointer is given, a valid size leads on to the length scan, and an invalid size
  /// sets the reported length to 0.
  /// </summary>
  internal static unsafe int StringValidateDestAndLengthW(char* pszDest, UInt32 cchDest, UInt32* pcchDestLength, UInt32 cchMax)
  {
    var hr = 0;

    if ((cchDest == 0) || (cchDest > cchMax))
    {
      hr = -2147024809;
    }
    if (pcchDestLength != null)
    {
      if (hr >= 0)
      {
        hr = StringLengthWorkerW(pszDest, cchDest, pcchDestLength);
      }
      else
      {
        pcchDestLength[0] = 0;
      }
    }
    return hr;
  }

  /// <summary>
  /// Formats into at most cchDest - 1 characters, which keeps the last slot free for the
  /// terminator.
  /// </summary>
  internal static unsafe int StringVPrintfWorkerW(char* pszDest, UInt32 cchDest, UInt32* pcchNewDestLength, char* pszFormat, sbyte* argList)
  {
    UInt32 cch;
    var hr = 0;
    UInt32 cchNewDestLength = 0;
    cch = (cchDest - 1);

    var length = _vsnwprintf(pszDest, cch, pszFormat, argList);

    // A negative or too-large length means the output was truncated. The result is terminated at
    // cch and a negative error code is returned. For example, with cchDest 5, formatting "hello"
    // leaves "hell".
    if (length < 0 || length > cch)
    {
      pszDest = pszDest + cch;

      *pszDest = '\0';
      cchNewDestLength = cch;
      hr = -2147024774;
    }
    else
    if (length == cch)
    {
      pszDest = pszDest + cch;

      *pszDest = '\0';
      cchNewDestLength = cch;
    }
    else
    {
      cchNewDestLength = (UInt32) length;
    }
    if (pcchNewDestLength != null)
    {
      pcchNewDestLength[0] = cchNewDestLength;
    }
    return hr;
  }

  internal static unsafe UInt32 SampleGrabberAddRef(SampleGrabberCallback* a)
  {
    return 1;
  }

  internal static unsafe UInt32 SampleGrabberRelease(SampleGrabberCallback* a)
  {
    return 2;
  }

  /// <summary>
  /// Only the size of the buffer is used: any non-empty sample sets SnapShot_Triggered, and its
  /// bytes are not read. The method returns 0 in every case.
  /// </summary>
  internal static unsafe int SampleGrabberBufferCB(SampleGrabberCallback* a, double Time, byte* pBuffer, int BufferLen)
  {
    var result = 0;

    if (BufferLen == 0)
    {
      result = 0;
    }
    else
    {
      SnapShot_Triggered = true;
    }
    return result;
  }

  internal static unsafe void ReleaseLabel(label* a)
  {
  }

  internal static unsafe int strcat_s(Buffer4000* _Dest, sbyte* _Source)
  {
    return strcat_s((sbyte*) _Dest, 4000u, _Source);
  }

  internal static unsafe Ln_Defect_Type* InitLnDefectType(Ln_Defect_Type* a)
  {
    return a;
  }

  /// <summary>
  /// Rebuilds the per-type weight histogram. First the m_LnCount weights are cleared. Then Ln_Copy
  /// refreshes the defect locations and count. Each location is classified, and a negative type
  /// means unclassified and is skipped. Every other type increments the weight at its own index, so
  /// types must stay below the size of Ln_Weight.
  /// </summary>
  internal static unsafe void ClassifyLnDefects(Ln_Defect_Type* a, FiberResult* result)
  {
    int i;

    for (i = 0; i < result->m_LnCount; i = i + 1)
    {
      result->Ln_Weight[i] = 0;
    }
    Ln_Copy(result->Ln_DefectLoc, &result->Ln_DefectCount);

    for (i = 0; i < result->Ln_DefectCount; i = i + 1)
    {
      result->Ln_Type[i] = (sbyte) GetLnDefectType(a, result->Ln_DefectLoc[i], result);

      if (result->Ln_Type[i] < 0)
      {
        continue;
      }
      result->Ln_Weight[result->Ln_Type[i]] = result->Ln_Weight[result->Ln_Type[i]] + 1;
    }
    Ln_Copy(result->Ln_DefectLoc, &result->Ln_DefectCount);
  }

  /// <summary>
  /// This overload runs the same classification and weighting steps as the two-argument
  /// ClassifyLnDefects.
  /// </summary>
  internal static unsafe void ClassifyLnDefects(Ln_Defect_Type* a, FiberResult* result, LnTriangle ln_TrisM_MFP, int Ln_CtrM_MFP)
  {
    int i;

    for (i = 0; i < result->m_LnCount; i = i + 1)
    {
      result->Ln_Weight[i] = 0;
    }
    Ln_Copy(result->Ln_DefectLoc, &result->Ln_DefectCount);

    for (i = 0; i < result->Ln_DefectCount; i = i + 1)
    {
      result->Ln_Type[i] = (sbyte) GetLnDefectType(a, result->Ln_DefectLoc[i], result);

      if (result->Ln_Type[i] < 0)
      {
        continue;
      }
      result->Ln_Weight[result->Ln_Type[i]] = result->Ln_Weight[result->Ln_Type[i]] + 1;
    }
    Ln_Copy(result->Ln_DefectLoc, &result->Ln_DefectCount);
  }

  /// <summary>
  /// Puts each interval into start ≤ end order, then reports overlap or a gap of at most 20. For
  /// example, [0,10] and [25,40] match because 10 + 20 ≥ 25, but [0,10] and [31,40] do not.
  /// </summary>
  internal static bool Ln_overlap(double @as, double ae, double bs, double be)
  {
    double temp;

    if (ae < @as)
    {
      temp = @as;
      @as = ae;
      ae = temp;
    }
    if (be < bs)
    {
      temp = bs;
      bs = be;
      be = temp;
    }
    if (@as <= bs)
    {
      if (ae + 20.0 >= bs)
      {
        return true;
      }
    }
    else
    if (be + 20.0 >= @as)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// This is the same test as Ln_overlap, with a gap tolerance of 4 instead of 20.
  /// </summary>
  internal static bool Ln_overlap_RHO(double @as, double ae, double bs, double be)
  {
    double temp;

    if (ae < @as)
    {
      temp = @as;
      @as = ae;
      ae = temp;
    }
    if (be < bs)
    {
      temp = bs;
      bs = be;
      be = temp;
    }
    if (@as <= bs)
    {
      if (ae + 4.0 >= bs)
      {
        return true;
      }
    }
    else
    if (be + 4.0 >= @as)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// After the endpoints are ordered, the intervals fail only when either one starts more than err
  /// past the end of the other. Intervals that touch, or that have a gap of exactly err, still
  /// match.
  /// </summary>
  internal static bool Ln_overlap(double @as, double ae, double bs, double be, int err)
  {
    double temp;

    if (ae < @as)
    {
      temp = @as;
      @as = ae;
      ae = temp;
    }
    if (be < bs)
    {
      temp = bs;
      bs = be;
      be = temp;
    }
    if (bs - ae > err)
    {
      return false;
    }
    if (@as - be > err)
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Uses a fixed absolute tolerance: values count as equal when they differ by less than 0.06,
  /// whatever their size.
  /// </summary>
  internal static bool Ln_equal(double a, double b)
  {
    var value = false;

    if (fabs(a - b) < 0.06)
    {
      value = true;
    }
    else
    {
      value = false;
    }
    return value;
  }

  /// <summary>
  /// Widens [as, ae] in place until it covers [bs, be]. Endpoints that are already outside that
  /// range are left as they are.
  /// </summary>
  internal static unsafe void Ln_extend(double* @as, double* ae, double bs, double be)
  {
    if (@as[0] > bs)
    {
      @as[0] = bs;
    }
    if (ae[0] < be)
    {
      ae[0] = be;
    }
  }

  /// <summary>
  /// Moves an endpoint only halfway toward the wider bound. For example, as = 10 and bs = 4 give as
  /// = 7, so the interval grows more slowly than with Ln_extend.
  /// </summary>
  internal static unsafe void Ln_extend_avg(double* @as, double* ae, double bs, double be)
  {
    if (@as[0] > bs)
    {
      @as[0] = (bs + @as[0]) / 2.0;
    }
    if (ae[0] < be)
    {
      ae[0] = (be + ae[0]) / 2.0;
    }
  }

  /// <summary>
  /// Unlike Ln_extend_avg, both endpoints are averaged every time, whether that makes the interval
  /// wider or narrower.
  /// </summary>
  internal static unsafe void Ln_mean(double* @as, double* ae, double bs, double be)
  {
    @as[0] = (bs + @as[0]) / 2.0;
    ae[0] = (be + ae[0]) / 2.0;
  }

  internal static unsafe void Ln_mean(double* a, double b)
  {
    a[0] = (a[0] + b) / 2.0;
  }

  /// <summary>
  /// Builds three lines for each triangle from its shared edge rho and its two angles, one for each
  /// of the edge error offsets, and stores them in ink1 to ink3.
  /// </summary>
  internal static unsafe void Ln_Align_Bounding_Lines(LnTriangle* ln_TrisM, int Ln_CtrM)
  {
    int i;

    for (i = 0; i < Ln_CtrM; i = i + 1)
    {
      Ln_polar_to_line(ln_TrisM[i].edgeRho, ln_TrisM[i].edgeErr1, ln_TrisM[i].edgeTheta, ln_TrisM[i].barTheta, &ln_TrisM[i].ink1);
      Ln_polar_to_line(ln_TrisM[i].edgeRho, ln_TrisM[i].edgeErr2, ln_TrisM[i].edgeTheta, ln_TrisM[i].barTheta, &ln_TrisM[i].ink2);
      Ln_polar_to_line(ln_TrisM[i].edgeRho, ln_TrisM[i].edgeErr3, ln_TrisM[i].edgeTheta, ln_TrisM[i].barTheta, &ln_TrisM[i].ink3);
    }
  }

  /// <summary>
  /// The pair array must have room for Ln_CtrM_MFP entries. The count is written after the copy.
  /// </summary>
  internal static unsafe void Ln_Copy(LnTriangle * ln_TrisM_MFP, int Ln_CtrM_MFP, LnPair * pair, int * cnt)
  {
    int j;

    for (j = 0; j < Ln_CtrM_MFP; j = j + 1)
    {
      Ln_Copy(ln_TrisM_MFP[j], pair + j);
    }
    cnt[0] = Ln_CtrM_MFP;
  }

  /// <summary>
  /// A line counts as dark when its dark score is above 0.7.
  /// </summary>
  internal static unsafe bool ln_valid_dark_line(LnLine line, int ln_threshold)
  {
    double ln_dark_ness_thresh = 0.7;

    if (ln_dark_score(line, ln_threshold) > ln_dark_ness_thresh)
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// The background counts as bright when the dark score is below 1 - 0.65 = 0.35. Scores between
  /// 0.35 and 0.7 are neither dark nor bright.
  /// </summary>
  internal static unsafe bool ln_valid_bright_bkg(LnLine line, int ln_threshold)
  {
    double ln_dark_ness_thresh = 0.65;

    if (ln_dark_score(line, ln_threshold) < (1 - ln_dark_ness_thresh))
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Counts the consecutive dark lines to the left, starting at offset -2 so that the reference
  /// line and its nearest neighbour are not counted. The scan stops at the first line that is not
  /// dark. With ln_width_max 5, offsets -2 to -6 are checked, so the result ranges from 0 to 5.
  /// </summary>
  internal static int ln_find_width_left(LnRef lineRef, int ln_threshold, int ln_width_max)
  {
    var counter = 0;

    for (var i = 2; i < (ln_width_max + 2); i = i + 1)
    {
      if (ln_valid_dark_line(ln_shift_line(lineRef, 0 - i), ln_threshold))
      {
        counter = counter + 1;

        continue;
      }
      break;
    }
    return counter;
  }

  /// <summary>
  /// This is the mirror of ln_find_width_left, scanning offsets +2 onward.
  /// </summary>
  internal static int ln_find_width_right(LnRef lineRef, int ln_threshold, int ln_width_max)
  {
    var counter = 0;

    for (var i = 2; i < (ln_width_max + 2); i = i + 1)
    {
      if (ln_valid_dark_line(ln_shift_line(lineRef, i), ln_threshold))
      {
        counter = counter + 1;

        continue;
      }
      break;
    }
    return counter;
  }

  /// <summary>
  /// ln_bins is indexed by i * dir[0] from -2 upward, so the pointer must have valid bins on both
  /// sides. The first loop skips bins above 1; if the bin at -2 is not above 1, there is no leading
  /// bright run and the result is 0. Next, bins equal to 1 are skipped. Then the dark run of bins
  /// below 1 is counted, with start and end set at its edges. Last, bins of 1 or less are counted
  /// until a bin above 1 closes the run. For bins 2,2,1,0,0,1,2 at i = -2 to 4, with dir 1, the
  /// result is start 1, end 2 and width 3.
  /// </summary>
  internal static unsafe int ln_find_dark_width(LnRef lineRef, int ln_threshold, int ln_width_max, int * ln_bins, int * dir, int * start, int * end)
  {
    int i;
    var width = 0;
    var begin_scan = -2;

    for (i = begin_scan; i <= ln_width_max && ln_bins[i * dir[0]] > 1; i = i + 1)
    {
    }
    if (i == begin_scan)
    {
      return 0;
    }
    else
    {
      for (; i <= ln_width_max && ln_bins[i * dir[0]] >= 1; i = i + 1)
      {
      }
      start[0] = i * dir[0];

      for (; i <= ln_width_max; i = i + 1)
      {
        if (ln_bins[i * dir[0]] >= 1)
        {
          break;
        }
        width = width + 1;
      }
      end[0] = i * dir[0] - dir[0];

      for (; i <= ln_width_max; i = i + 1)
      {
        if (ln_bins[i * dir[0]] > 1)
        {
          break;
        }
        width = width + 1;
      }
      // No closing bin above 1 turned up within ln_width_max, so the run is rejected.
      if (i > ln_width_max)
      {
        width = 0;
      }
      return width;
    }
  }

  /// <summary>
  /// This mirrors ln_find_dark_width with the comparisons reversed. It needs a leading run of bins
  /// below 1, skips bins equal to 1, and counts the run of bins above 1 between start and end. It
  /// then extends through bins of 1 or more until a bin below 1 closes the run, and returns 0 when
  /// no closing bin appears before ln_width_max.
  /// </summary>
  internal static unsafe int ln_find_bright_width(LnRef lineRef, int ln_threshold, int ln_width_max, int * ln_bins, int * dir, int * start, int * end)
  {
    int i;
    var width = 0;
    var begin_scan = -2;

    for (i = begin_scan; i <= ln_width_max && ln_bins[i * dir[0]] < 1; i = i + 1)
    {
    }
    if (i == begin_scan)
    {
      return 0;
    }
    else
    {
      for (; i <= ln_width_max && ln_bins[i * dir[0]] <= 1; i = i + 1)
      {
      }
      start[0] = i * dir[0];

      for (; i <= ln_width_max; i = i + 1)
      {
        if (ln_bins[i * dir[0]] <= 1)
        {
          break;
        }
        width = width + 1;
      }
      end[0] = i * dir[0] - dir[0];

      for (; i <= ln_width_max; i = i + 1)
      {
        if (ln_bins[i * dir[0]] < 1)
        {
          break;
        }
        width = width + 1;
      }
      if (i > ln_width_max)
      {
        width = 0;
      }
      return width;
    }
  }

  /// <summary>
  /// Tries the dark pattern first and the bright pattern only when the dark result is 0. When the
  /// final result is 0, start and end may hold values left by a scan that failed, or may be
  /// untouched.
  /// </summary>
  internal static unsafe int ln_find_line_width(LnRef lineRef, int ln_threshold, int ln_width_max, int * ln_bins, int * dir, int * start, int * end)
  {
    var width = ln_find_dark_width(lineRef, ln_threshold, ln_width_max, ln_bins, dir, start, end);

    if (width != 0)
    {
      return width;
    }
    else
    {
      width = ln_find_bright_width(lineRef, ln_threshold, ln_width_max, ln_bins, dir, start, end);

      return width;
    }
  }

  internal static void ln_save_line_pair(LnLine line_left, LnLine line_right)
  {
  }

  /// <summary>
  /// Sets the shared lineRef from the line and uses the line's raw mean as the brightness threshold
  /// for both side scans. dbg_bright is raised to mean + 2 whenever the mean goes above it.
  /// right_line is lineRef shifted by -left_offset and left_line is lineRef shifted by
  /// +right_offset, and the pair is saved only when Ln_Save is set. The method always returns 1.
  /// </summary>
  internal static int ln_validate_width_bright_M(int mm, LnLine line)
  {
    float mean;
    LnLine left_line;
    LnLine right_line;
    var right_offset = 0;
    var left_offset = 0;

    var skip_many = 20;
    var ln_width_max = 2.0f;

    LnRef_Set(line);

    mean = ln_raw_mean(line);

    if (mean > dbg_bright)
    {
      dbg_bright = mean + 2;
    }
    left_offset = ln_find_width_bright(lineRef, mean, ln_width_max, 0 - skip_many);
    right_offset = ln_find_width_bright(lineRef, mean, ln_width_max, skip_many);

    right_line = ln_shift_line(lineRef, 0 - left_offset);
    left_line = ln_shift_line(lineRef, right_offset);

    if (Ln_Save)
    {
      Ln_Save_Tri_Lines_M(mm, right_line, left_line, lineRef, 0 - left_offset, right_offset);
    }
    ln_draw_line_box(right_line, left_line);

    return 1;
  }

  /// <summary>
  /// Both offsets are fixed at 0, so both bounding lines are lineRef shifted by 0, which produces a
  /// box of zero width around the line. The method always returns 1.
  /// </summary>
  internal static int ln_validate_width0(LnLine line)
  {
    LnRef_Set(line);

    LnLine left_line;
    LnLine right_line;
    var right_offset = 0;
    var left_offset = 0;

    right_offset = 0;
    left_offset = 0;

    right_line = ln_shift_line(lineRef, right_offset);
    left_line = ln_shift_line(lineRef, left_offset);

    if (Ln_Save)
    {
      Ln_Save_Tri_Lines(right_line, left_line, lineRef, right_offset, left_offset);
    }
    ln_draw_line_box(right_line, left_line);

    return 1;
  }

  internal static byte ln_at_cladding(LnLine line)
  {
    return 0;
  }

  /// <summary>
  /// Resets the line counters and the indexes of the lines shown, so that the next detection pass
  /// starts with an empty list.
  /// </summary>
  internal static void Ln_Init()
  {
    Ln_Ctr = 0;
    Ln_CtrM = 0;
    show_line_n = 0;
    show_line_m = 0;
  }

  /// <summary>
  /// The UTF-16 path is converted to an unmanaged ANSI string for cvLoadImage, and flag 0 loads the
  /// image as grayscale. The finally block frees the unmanaged copy even if loading throws.
  /// </summary>
  internal static unsafe void loadImage(char* filename)
  {
    var ansiName = Marshal.StringToHGlobalAnsi(new string(filename));
    try
    {
      src = cvLoadImage((sbyte*) ansiName, 0);
    }
    finally
    {
      Marshal.FreeHGlobal(ansiName);
    }
  }

  internal static unsafe void loadImage(sbyte* filename)
  {
    src = cvLoadImage(filename, 0);
  }

  internal static float fabs(float _X)
  {
    return fabsf(_X);
  }

  internal static unsafe std._Aux_cont* InitAuxCont(std._Aux_cont* a, std._Container_base_aux* _Pcont)
  {
    a->_Mycont = _Pcont;

    return a;
  }

  internal static unsafe std._Container_base_aux* GetAuxContainer(std._Aux_cont* a)
  {
    return a->_Mycont;
  }

  internal static unsafe std._Container_base_aux* InitContainerAux(std._Container_base_aux* a)
  {
    return a;
  }

  internal static unsafe void ReleaseContainerAux(std._Container_base_aux* a)
  {
  }

  /// <summary>
  /// The iterator starts with no link to any container until SetIteratorContainer is called.
  /// </summary>
  internal static unsafe std._Iterator_base_aux* InitIteratorAux(std._Iterator_base_aux* a)
  {
    a->_Myaux = null;

    return a;
  }

  /// <summary>
  /// Copies the container's owned aux pointer into the iterator, not a pointer to the container
  /// itself. _Pcont must not be null.
  /// </summary>
  internal static unsafe void SetIteratorContainer(std._Iterator_base_aux* a, std._Container_base_aux* _Pcont)
  {
    a->_Myaux = _Pcont->_Myownedaux;
  }
}
