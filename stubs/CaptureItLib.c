/*
 * CaptureItLib.c: a stand-in for the maker's native page renderer CaptureItLib.dll, which is
 * Windows-only and can't be had here. It is not the renderer: it hands the drawing of a page to
 * Debian's wkhtmltoimage and gives the result back as the bitmap handle that CaptureItLib
 * (src/CaptureIt/CaptureItLib.cs) expects. Built by CaptureIt.csproj into libCaptureItLib.so
 * beside CaptureIt.exe; App.config maps CaptureItLib.dll and gdi32's DeleteObject to it.
 *
 * Under Mono an HBITMAP is a GDI+ bitmap (Image.FromHbitmap clones it), so the page is loaded
 * with libgdiplus. While wkhtmltoimage runs, the program's message loop keeps running through
 * System.Windows.Forms.Application.DoEvents, called with Mono's embedding API, as the
 * renderer's own loop did on Windows.
 */
#include <dlfcn.h>
#include <fcntl.h>
#include <signal.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <unistd.h>

/* The error that the renderer gives for a location that could not be found. */
#define ERROR_NOT_FOUND 0x800C0005u

extern char **environ;

typedef struct { int32_t Width; int32_t Height; } SIZE;

/* Mono's embedding API, exported by the mono executable. */
typedef struct _MonoImage MonoImage;
typedef struct _MonoClass MonoClass;
typedef struct _MonoMethod MonoMethod;
typedef struct _MonoObject MonoObject;
extern MonoImage *mono_image_loaded(const char *name);
extern MonoClass *mono_class_from_name(MonoImage *image, const char *name_space, const char *name);
extern MonoMethod *mono_class_get_method_from_name(MonoClass *klass, const char *name, int param_count);
extern MonoObject *mono_runtime_invoke(MonoMethod *method, void *obj, void **params, MonoObject **exc);

static uint32_t g_ErrorCode = 0;
static pid_t g_Renderer = 0;
static int g_Stopped = 0;

static void DoEvents(void)
{
	static MonoMethod *method = NULL;
	MonoObject *exc = NULL;

	if (method == NULL) {
		MonoImage *image = mono_image_loaded("System.Windows.Forms");
		MonoClass *klass = image ? mono_class_from_name(image, "System.Windows.Forms", "Application") : NULL;
		method = klass ? mono_class_get_method_from_name(klass, "DoEvents", 0) : NULL;
		if (method == NULL)
			return;
	}
	mono_runtime_invoke(method, NULL, NULL, &exc);
}

/* libgdiplus, loaded already by System.Drawing. */
static void *Gdiplus(const char *name)
{
	static void *lib = NULL;
	if (lib == NULL)
		lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
	return lib ? dlsym(lib, name) : NULL;
}

uint32_t GetErrorCode(void)
{
	return g_ErrorCode;
}

int32_t IsDownloading(void)
{
	return g_Renderer != 0;
}

int32_t StopDownloading(void)
{
	if (g_Renderer == 0)
		return 0;
	g_Stopped = 1;
	kill(g_Renderer, SIGKILL);
	return 1;
}

int32_t DeleteObject(void *handle)
{
	int (*dispose)(void *) = (int (*)(void *))Gdiplus("GdipDisposeImage");
	if (handle == NULL || dispose == NULL)
		return 0;
	return dispose(handle) == 0;
}

/* Starts wkhtmltoimage with Qt's offscreen platform and no output, by posix_spawn rather than
 * fork, as the program has threads of its own. */
static pid_t Spawn(char **argv)
{
	size_t count = 0, i, n = 0;
	pid_t pid = 0;
	char **env;
	posix_spawn_file_actions_t actions;

	while (environ[count] != NULL)
		count++;
	if ((env = calloc(count + 2, sizeof(char *))) == NULL)
		return 0;
	for (i = 0; i < count; i++)
		if (strncmp(environ[i], "QT_QPA_PLATFORM=", 16) != 0)
			env[n++] = environ[i];
	env[n] = "QT_QPA_PLATFORM=offscreen";
	posix_spawn_file_actions_init(&actions);
	posix_spawn_file_actions_addopen(&actions, 1, "/dev/null", O_WRONLY, 0);
	posix_spawn_file_actions_addopen(&actions, 2, "/dev/null", O_WRONLY, 0);
	if (posix_spawnp(&pid, argv[0], &actions, NULL, argv, env) != 0)
		pid = 0;
	posix_spawn_file_actions_destroy(&actions);
	free(env);
	return pid;
}

void *CreateImageFromURL(void *owner, const char *url, SIZE size, int32_t autoAdjust)
{
	char path[] = "/tmp/CaptureItXXXXXX.png";
	char width[16], height[16];
	int fd, status = 0;
	size_t i;
	pid_t pid;

	(void)owner;
	g_ErrorCode = ERROR_NOT_FOUND;
	if (url == NULL || g_Renderer != 0 || (fd = mkstemps(path, 4)) < 0)
		return NULL;
	close(fd);
	snprintf(width, sizeof(width), "%d", size.Width);
	snprintf(height, sizeof(height), "%d", size.Height);

	/* The page's own size: smart width, from the given width up, and the full height. */
	char *adjust[] = { "wkhtmltoimage", "-q", "-f", "png", "--width", width, (char *)url, path, NULL };
	char *strict[] = { "wkhtmltoimage", "-q", "-f", "png", "--width", width, "--height", height,
		"--disable-smart-width", (char *)url, path, NULL };
	pid = Spawn(autoAdjust ? adjust : strict);
	if (pid <= 0) {
		unlink(path);
		return NULL;
	}

	g_Renderer = pid;
	g_Stopped = 0;
	while (waitpid(pid, &status, WNOHANG) == 0) {
		DoEvents();
		usleep(10000);
	}
	g_Renderer = 0;

	void *bitmap = NULL;
	if (g_Stopped) {
		g_ErrorCode = 0;
	} else if (WIFEXITED(status) && WEXITSTATUS(status) == 0) {
		int (*load)(const uint16_t *, void **) =
			(int (*)(const uint16_t *, void **))Gdiplus("GdipCreateBitmapFromFile");
		uint16_t wpath[sizeof(path)];
		for (i = 0; i < sizeof(path); i++)
			wpath[i] = (unsigned char)path[i];
		if (load != NULL && load(wpath, &bitmap) == 0)
			g_ErrorCode = 0;
		else
			bitmap = NULL;
	}
	unlink(path);
	return bitmap;
}
