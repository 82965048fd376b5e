// Replacement for the parts of OpenCV's C API that Debian's OpenCV 4.6 no longer serves:
// the capture functions of videoio and cvLoadImage of imgcodecs, written over OpenCV's C++ API
// (cv::VideoCapture, cv::imread). Built by WinFormsApp/WinFormsApp.csproj.
#include <opencv2/core/core_c.h>
#include <opencv2/imgcodecs.hpp>
#include <opencv2/videoio.hpp>

struct CvCapture
{
	cv::VideoCapture capture;
	cv::Mat frame; // keeps the pixels of the last frame alive behind its header
	IplImage header;
};

static CvCapture* open_capture(bool opened, CvCapture* c)
{
	if (opened)
		return c;
	delete c;
	return 0;
}

extern "C" {

CvCapture* cvCreateFileCapture(const char* filename)
{
	CvCapture* c = new CvCapture;
	return open_capture(c->capture.open(filename), c);
}

CvCapture* cvCreateCameraCapture(int index)
{
	CvCapture* c = new CvCapture;
	return open_capture(c->capture.open(index), c);
}

IplImage* cvQueryFrame(CvCapture* c)
{
	if (!c || !c->capture.read(c->frame) || c->frame.empty())
		return 0;
	c->header = cvIplImage(c->frame);
	return &c->header;
}

void cvReleaseCapture(CvCapture** c)
{
	if (c && *c)
	{
		delete *c;
		*c = 0;
	}
}

double cvGetCaptureProperty(CvCapture* c, int property_id)
{
	return c ? c->capture.get(property_id) : 0;
}

int cvSetCaptureProperty(CvCapture* c, int property_id, double value)
{
	return c ? c->capture.set(property_id, value) : 0;
}

IplImage* cvLoadImage(const char* filename, int iscolor)
{
	cv::Mat m = cv::imread(filename, iscolor > 0 ? cv::IMREAD_COLOR : iscolor == 0 ? cv::IMREAD_GRAYSCALE : cv::IMREAD_UNCHANGED);
	if (m.empty())
		return 0;
	IplImage header = cvIplImage(m);
	IplImage* image = cvCreateImage(cvSize(m.cols, m.rows), header.depth, header.nChannels);
	cvCopy(&header, image);
	return image;
}

}
