/*
 * Stands in for the Windows user32.dll functions that the suite calls by P/Invoke and Mono lacks
 * (GetForegroundWindow, FlashWindowEx, RegisterWindowMessage, SetWindowLong(Ptr), ShowScrollBar,
 * ShowWindowAsync, SetForegroundWindow). Under Mono a window handle is an X11 window id (the
 * client window of a form, a child of the form's top-level window), so each call does its job on
 * the X server through Xlib.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef struct {
    uint32_t cbSize;
    void *hwnd;
    uint32_t dwFlags;
    uint32_t uCount;
    uint32_t dwTimeout;
} FLASHWINFO;

static Display *dpy;
static int (*old_handler)(Display *, XErrorEvent *);

static int ignore_error(Display *d, XErrorEvent *e) { return 0; }

/* Opens the display once and keeps X errors (a stale handle) from ending the process. */
static Display *begin(void)
{
    if (!dpy) dpy = XOpenDisplay(NULL);
    if (dpy) old_handler = XSetErrorHandler(ignore_error);
    return dpy;
}

static void end(void)
{
    XSync(dpy, False);
    XSetErrorHandler(old_handler);
}

static int has_property(Window w, const char *name)
{
    Atom type = None;
    int format;
    unsigned long n, after;
    unsigned char *data = NULL;
    XGetWindowProperty(dpy, w, XInternAtom(dpy, name, False), 0, 1, False, AnyPropertyType,
                       &type, &format, &n, &after, &data);
    if (data) XFree(data);
    return type != None;
}

static Window parent_of(Window w)
{
    Window root, parent = None, *children = NULL;
    unsigned int n;
    if (!XQueryTree(dpy, w, &root, &parent, &children, &n)) return None;
    if (children) XFree(children);
    return parent == root ? None : parent;
}

static Window first_child(Window w)
{
    Window root, parent, *children = NULL, child = None;
    unsigned int n = 0;
    if (XQueryTree(dpy, w, &root, &parent, &children, &n) && n > 0) child = children[n - 1];
    if (children) XFree(children);
    return child;
}

/* The managed top-level window holding w: the first ancestor carrying WM_PROTOCOLS, else the
 * child of the root window. */
static Window toplevel_of(Window w)
{
    Window p;
    while (w && !has_property(w, "WM_PROTOCOLS") && (p = parent_of(w)) != None) w = p;
    return w;
}

/* The window that has the keyboard: the active window named by a window manager, else the
 * focus window, else (focus follows the pointer) the top-level window under the pointer. */
static Window active_toplevel(void)
{
    Window root = DefaultRootWindow(dpy), w = None, child = None, r;
    Atom type = None;
    int format, revert, x, y;
    unsigned long n = 0, after;
    unsigned char *data = NULL;
    unsigned int mask;

    XGetWindowProperty(dpy, root, XInternAtom(dpy, "_NET_ACTIVE_WINDOW", False), 0, 1, False,
                       XA_WINDOW, &type, &format, &n, &after, &data);
    if (data && n == 1) w = *(Window *)data;
    if (data) XFree(data);
    if (w == None) {
        XGetInputFocus(dpy, &w, &revert);
        if (w == PointerRoot || w == None) {
            w = None;
            if (XQueryPointer(dpy, root, &r, &child, &x, &y, &x, &y, &mask)) w = child;
        }
    }
    if (w == None) return None;
    w = toplevel_of(w);
    /* a window manager's frame: go down to the window the program made */
    while (w && !has_property(w, "WM_PROTOCOLS")) {
        Window c = first_child(w);
        if (c == None) break;
        w = c;
    }
    return w;
}

int32_t GetForegroundWindow(void)
{
    Window w, client;
    if (!begin()) return 0;
    w = active_toplevel();
    /* a form's handle is the client window inside its top-level window */
    client = w ? first_child(w) : None;
    end();
    return (int32_t)(client ? client : w);
}

int32_t FlashWindowEx(FLASHWINFO *info)
{
    Window w;
    XWMHints *hints;
    int wasActive;
    if (!info || !begin()) return 0;
    w = toplevel_of((Window)(uintptr_t)info->hwnd);
    wasActive = w != None && w == active_toplevel();
    hints = XGetWMHints(dpy, w);
    if (!hints) hints = XAllocWMHints();
    if (hints) {
        /* flashing the caption or the taskbar button is the urgency hint; 0 (stop) clears it */
        if (info->dwFlags & 3) hints->flags |= XUrgencyHint;
        else hints->flags &= ~XUrgencyHint;
        XSetWMHints(dpy, w, hints);
        XFree(hints);
    }
    end();
    return wasActive;
}

/* One id per name (case-insensitive) for every program on the display: the name's X atom. */
int32_t RegisterWindowMessageW(const uint16_t *name)
{
    char buf[256];
    size_t i = 0;
    Atom atom;
    if (!name || !name[0] || !begin()) return 0;
    for (; name[i] && i < sizeof buf - 16; i++)
        buf[i] = name[i] < 128 ? (char)((name[i] >= 'A' && name[i] <= 'Z') ? name[i] + 32 : name[i]) : '_';
    buf[i] = 0;
    memmove(buf + 15, buf, i + 1);
    memcpy(buf, "_WIN32_MESSAGE_", 15);
    atom = XInternAtom(dpy, buf, False);
    end();
    return atom && atom < 0x4000 ? (int32_t)(0xC000 + atom) : 0;
}

/* The window's extra data lives in a property of the window; the old value is returned. */
intptr_t SetWindowLongPtr(void *hwnd, int32_t index, intptr_t value)
{
    char name[40];
    Atom prop, type = None;
    int format;
    unsigned long n = 0, after;
    unsigned char *data = NULL;
    long old = 0, v = (long)value;
    if (!begin()) return 0;
    snprintf(name, sizeof name, "_WIN32_WINDOW_LONG_%d", index);
    prop = XInternAtom(dpy, name, False);
    XGetWindowProperty(dpy, (Window)(uintptr_t)hwnd, prop, 0, 1, False, XA_INTEGER, &type, &format,
                       &n, &after, &data);
    if (data && n == 1) old = *(long *)data;
    if (data) XFree(data);
    XChangeProperty(dpy, (Window)(uintptr_t)hwnd, prop, XA_INTEGER, 32, PropModeReplace,
                    (unsigned char *)&v, 1);
    end();
    return (intptr_t)old;
}

int32_t SetWindowLong(void *hwnd, int32_t index, int32_t value)
{
    return (int32_t)SetWindowLongPtr(hwnd, index, value);
}

/* Bars are the child windows lying along the bottom (horizontal) or right (vertical) edge. */
int32_t ShowScrollBar(void *hwnd, int32_t bar, int32_t show)
{
    Window w = (Window)(uintptr_t)hwnd, root, parent, *children = NULL, r;
    unsigned int n = 0, i, width, height, cw, ch, bw, depth;
    int x, y, done = 0;
    if (!begin()) return 0;
    if (bar == 2) {
        if (show) XMapWindow(dpy, w); else XUnmapWindow(dpy, w);
        done = 1;
    } else if (XGetGeometry(dpy, w, &r, &x, &y, &width, &height, &bw, &depth) &&
               XQueryTree(dpy, w, &root, &parent, &children, &n)) {
        for (i = 0; i < n; i++) {
            if (!XGetGeometry(dpy, children[i], &r, &x, &y, &cw, &ch, &bw, &depth)) continue;
            int horizontal = cw > 2 * ch && y + (int)ch >= (int)height - 1;
            int vertical = ch > 2 * cw && x + (int)cw >= (int)width - 1;
            if ((horizontal && (bar == 0 || bar == 3)) || (vertical && (bar == 1 || bar == 3))) {
                if (show) XMapWindow(dpy, children[i]); else XUnmapWindow(dpy, children[i]);
                done = 1;
            }
        }
        if (children) XFree(children);
    }
    end();
    return done;
}

int32_t ShowWindowAsync(void *hwnd, int32_t cmd)
{
    Window w;
    XWindowAttributes a;
    int visible = 0;
    if (!begin()) return 0;
    w = toplevel_of((Window)(uintptr_t)hwnd);
    if (w && XGetWindowAttributes(dpy, w, &a)) {
        visible = a.map_state == IsViewable;
        if (cmd == 0) XUnmapWindow(dpy, w);                            /* SW_HIDE */
        else if (cmd == 2 || cmd == 6 || cmd == 7 || cmd == 11)         /* minimize */
            XIconifyWindow(dpy, w, DefaultScreen(dpy));
        else XMapRaised(dpy, w);                                        /* show, restore */
    }
    end();
    return visible;
}

int32_t SetForegroundWindow(void *hwnd)
{
    Window w;
    XWindowAttributes a;
    int done = 0;
    if (!begin()) return 0;
    w = toplevel_of((Window)(uintptr_t)hwnd);
    if (w && XGetWindowAttributes(dpy, w, &a) && a.map_state == IsViewable) {
        XRaiseWindow(dpy, w);
        XSetInputFocus(dpy, w, RevertToParent, CurrentTime);
        done = 1;
    }
    end();
    return done;
}
