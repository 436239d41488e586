/*
 * Stand-in for Windows' user32.dll, of which the program calls GetLastInputInfo alone. Built to
 * libuser32.so beside the program, where Mono finds it for "user32.dll". The moment of the last
 * input comes from the X display's screen-saver extension, in the clock of Environment.TickCount
 * under Mono (milliseconds of the monotonic clock). With no display it returns 0.
 */
#include <stdint.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

typedef struct
{
	uint32_t cbSize;
	uint32_t dwTime;
} LASTINPUTINFO;

int GetLastInputInfo(LASTINPUTINFO *info)
{
	Display *display = XOpenDisplay(NULL);
	XScreenSaverInfo *saver;
	struct timespec now;
	int event_base, error_base, ok = 0;

	if (display == NULL)
		return 0;

	if (XScreenSaverQueryExtension(display, &event_base, &error_base) && (saver = XScreenSaverAllocInfo()) != NULL)
	{
		if (XScreenSaverQueryInfo(display, DefaultRootWindow(display), saver))
		{
			clock_gettime(CLOCK_MONOTONIC, &now);
			info->dwTime = (uint32_t)((uint64_t)now.tv_sec * 1000 + now.tv_nsec / 1000000 - saver->idle);
			ok = 1;
		}
		XFree(saver);
	}
	XCloseDisplay(display);
	return ok;
}
