/*
 * Stands in for the Windows user32.dll function mouse_event: synthesizes the mouse motion and left,
 * right and middle button presses it is given on the X server (XTest, loaded at run time).
 */
#include <dlfcn.h>
#include <X11/Xlib.h>

#define MOUSEEVENTF_MOVE 0x0001
#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP 0x0010
#define MOUSEEVENTF_MIDDLEDOWN 0x0020
#define MOUSEEVENTF_MIDDLEUP 0x0040
#define MOUSEEVENTF_ABSOLUTE 0x8000

typedef int (*ButtonFn)(Display *, unsigned int, Bool, unsigned long);
typedef int (*MotionFn)(Display *, int, int, int, unsigned long);
typedef int (*RelativeFn)(Display *, int, int, unsigned long);

void mouse_event(int flags, int dx, int dy, int data, int extraInfo)
{
    static void *xtst;
    Display *display = XOpenDisplay(NULL);
    ButtonFn button;

    if (!xtst)
        xtst = dlopen("libXtst.so.6", RTLD_NOW);
    if (!display || !xtst) {
        if (display)
            XCloseDisplay(display);
        return;
    }
    button = (ButtonFn)dlsym(xtst, "XTestFakeButtonEvent");
    if (flags & MOUSEEVENTF_MOVE) {
        if (flags & MOUSEEVENTF_ABSOLUTE) {
            Screen *s = DefaultScreenOfDisplay(display);
            ((MotionFn)dlsym(xtst, "XTestFakeMotionEvent"))(display, -1,
                (int)((long)dx * WidthOfScreen(s) / 65536), (int)((long)dy * HeightOfScreen(s) / 65536), 0);
        } else {
            ((RelativeFn)dlsym(xtst, "XTestFakeRelativeMotionEvent"))(display, dx, dy, 0);
        }
    }
    if (flags & MOUSEEVENTF_LEFTDOWN) button(display, 1, True, 0);
    if (flags & MOUSEEVENTF_LEFTUP) button(display, 1, False, 0);
    if (flags & MOUSEEVENTF_RIGHTDOWN) button(display, 3, True, 0);
    if (flags & MOUSEEVENTF_RIGHTUP) button(display, 3, False, 0);
    if (flags & MOUSEEVENTF_MIDDLEDOWN) button(display, 2, True, 0);
    if (flags & MOUSEEVENTF_MIDDLEUP) button(display, 2, False, 0);
    XFlush(display);
    XCloseDisplay(display);
}
