/*
 * Stand-in for the Windows user32.dll functions the program imports (comm/WinAPI.cs,
 * FrmMain.cs), for Mono on Linux. Mapped by <dllmap> in pbcmainui.exe.config.
 * A window handle here is a handle of Mono's Windows Forms (an X window id).
 * - SendMessage: handed to Mono's XplatUI.SendMessage, which runs the control's WndProc on
 *   the window's own thread: at once from that thread (returning its result), queued to it
 *   from another thread (returning 0 at once).
 * - FindWindow, ShowWindowAsync: top-level windows of the X display.
 * - GetWindowLong/SetWindowLong: the style of the control's CreateParams; a style set here is
 *   kept and read back (Mono's controls draw by their properties, not by these bits).
 * - GetDlgItem: Mono's dialogs have no control ids, so no item is found (NULL).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <mono/jit/jit.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/debug-helpers.h>
#include <mono/metadata/object.h>
#include <mono/metadata/threads.h>

#define CB_INSERTSTRING 0x14A
#define CB_FINDSTRING 0x14C
#define GWL_EXSTYLE (-20)
#define GWL_STYLE (-16)

static MonoMethod *find_method(const char *name)
{
	MonoImage *image = mono_image_loaded("System.Windows.Forms");
	MonoMethodDesc *desc;
	MonoMethod *method;
	if (image == NULL)
		return NULL;
	desc = mono_method_desc_new(name, 1);
	method = mono_method_desc_search_in_image(desc, image);
	mono_method_desc_free(desc);
	return method;
}

/* A thread calling in from managed code stays in its application domain (e.g. a test
 * runner's); another thread is attached to the root domain. */
static void attach(void)
{
	if (mono_domain_get() == NULL)
		mono_thread_attach(mono_get_root_domain());
}

static MonoObject *invoke(MonoMethod *method, void *obj, void **args)
{
	MonoObject *exc = NULL;
	MonoObject *ret = mono_runtime_invoke(method, obj, args, &exc);
	return exc != NULL ? NULL : ret;
}

/* HWNDs come as int from the program (Handle.ToInt32()). */
int SendMessage(intptr_t hWnd, unsigned int msg, int wParam, intptr_t lParam)
{
	static MonoMethod *send;
	intptr_t hwnd = (int)hWnd, wp = wParam, lp = lParam;
	void *args[4];
	MonoObject *ret;

	attach();
	if (send == NULL)
		send = find_method("System.Windows.Forms.XplatUI:SendMessage(intptr,System.Windows.Forms.Msg,intptr,intptr)");
	if (send == NULL || hwnd == 0)
		return 0;
	/* lParam is a string pointer only for these messages; otherwise it is an int. */
	if (msg != CB_FINDSTRING && msg != CB_INSERTSTRING)
		lp = (int)lParam;
	args[0] = &hwnd;
	args[1] = &msg;
	args[2] = &wp;
	args[3] = &lp;
	ret = invoke(send, NULL, args);
	return ret != NULL ? (int)*(intptr_t *)mono_object_unbox(ret) : 0;
}

/* Our own connection to the X display, one thread at a time. */
static pthread_mutex_t xlock = PTHREAD_MUTEX_INITIALIZER;

static Display *display(void)
{
	static Display *dpy;
	if (dpy == NULL)
		dpy = XOpenDisplay(NULL);
	return dpy;
}

static int window_matches(Display *dpy, Window w, const char *cls, const char *title)
{
	XClassHint hint;
	XTextProperty prop;
	char **list = NULL;
	int n = 0, ok = 1;
	if (cls != NULL) {
		ok = XGetClassHint(dpy, w, &hint) && strcmp(hint.res_class, cls) == 0;
		if (ok) {
			XFree(hint.res_name);
			XFree(hint.res_class);
		}
	}
	if (ok && title != NULL) {
		ok = 0;
		if (XGetTextProperty(dpy, w, &prop, XInternAtom(dpy, "_NET_WM_NAME", False)) || XGetWMName(dpy, w, &prop)) {
			if (Xutf8TextPropertyToTextList(dpy, &prop, &list, &n) >= 0 && n > 0)
				ok = strcmp(list[0], title) == 0;
			if (list != NULL)
				XFreeStringList(list);
			XFree(prop.value);
		}
	}
	return ok;
}

int FindWindow(const char *lpClassName, const char *lpWindowName)
{
	Display *dpy;
	Window root, parent, *children = NULL;
	unsigned int n, i;
	int found = 0;
	pthread_mutex_lock(&xlock);
	if ((dpy = display()) != NULL && XQueryTree(dpy, DefaultRootWindow(dpy), &root, &parent, &children, &n)) {
		for (i = 0; i < n && found == 0; i++)
			if (window_matches(dpy, children[i], lpClassName, lpWindowName))
				found = (int)children[i];
		XFree(children);
	}
	pthread_mutex_unlock(&xlock);
	return found;
}

int ShowWindowAsync(intptr_t hWnd, int nCmdShow)
{
	Display *dpy;
	pthread_mutex_lock(&xlock);
	if (hWnd != 0 && (dpy = display()) != NULL) {
		if (nCmdShow == 0)
			XUnmapWindow(dpy, (Window)hWnd);
		else
			XMapRaised(dpy, (Window)hWnd);
		XFlush(dpy);
	}
	pthread_mutex_unlock(&xlock);
	return hWnd != 0;
}

/* Styles set by SetWindowLong, per window and index. */
struct style { int hwnd, index, value; struct style *next; };
static struct style *styles;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static struct style *find_style(int hWnd, int nIndex)
{
	struct style *s;
	for (s = styles; s != NULL; s = s->next)
		if (s->hwnd == hWnd && s->index == nIndex)
			return s;
	return NULL;
}

/* The style Mono's control was created with: Control.FromHandle(h).CreateParams.Style/ExStyle. */
static int created_style(int hWnd, int nIndex)
{
	MonoMethod *from = find_method("System.Windows.Forms.Control:FromHandle(intptr)");
	MonoMethod *cp = find_method("System.Windows.Forms.Control:get_CreateParams()");
	MonoMethod *get = find_method(nIndex == GWL_STYLE ? "System.Windows.Forms.CreateParams:get_Style()" : "System.Windows.Forms.CreateParams:get_ExStyle()");
	intptr_t h = hWnd;
	void *args[1] = { &h };
	MonoObject *ctl, *params, *ret;
	if (from == NULL || cp == NULL || get == NULL)
		return 0;
	ctl = invoke(from, NULL, args);
	if (ctl == NULL)
		return 0;
	params = invoke(mono_object_get_virtual_method(ctl, cp), ctl, NULL);
	if (params == NULL)
		return 0;
	ret = invoke(get, params, NULL);
	return ret != NULL ? *(int *)mono_object_unbox(ret) : 0;
}

int GetWindowLong(int hWnd, int nIndex)
{
	struct style *s;
	int value = 0, found;
	if (nIndex != GWL_STYLE && nIndex != GWL_EXSTYLE)
		return 0;
	pthread_mutex_lock(&lock);
	if ((found = (s = find_style(hWnd, nIndex)) != NULL))
		value = s->value;
	pthread_mutex_unlock(&lock);
	if (!found) {
		attach();
		value = created_style(hWnd, nIndex);
	}
	return value;
}

int SetWindowLong(int hWnd, int nIndex, int dwNewLong)
{
	int old = GetWindowLong(hWnd, nIndex);
	struct style *s;
	if (nIndex != GWL_STYLE && nIndex != GWL_EXSTYLE)
		return 0;
	pthread_mutex_lock(&lock);
	s = find_style(hWnd, nIndex);
	if (s == NULL) {
		s = calloc(1, sizeof *s);
		s->hwnd = hWnd;
		s->index = nIndex;
		s->next = styles;
		styles = s;
	}
	s->value = dwNewLong;
	pthread_mutex_unlock(&lock);
	return old;
}

intptr_t GetDlgItem(intptr_t hDlg, int nIDDlgItem)
{
	return 0;
}
