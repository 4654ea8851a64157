/*
 * Stand-in for the two Windows kernel32.dll calls that NETSDKPrivate's static constructor makes
 * (SetDllDirectory, LoadLibraryA), built as libkernel32.so beside libNetDEVSDK.so so that Mono's
 * DllImport("kernel32.dll") finds them on Linux. Windows paths are taken with '/' for '\'.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

static char dll_directory[4096];

static void unix_path(char *dst, const char *src, size_t size)
{
	size_t i;
	for (i = 0; src[i] && i + 1 < size; i++)
		dst[i] = src[i] == '\\' ? '/' : src[i];
	dst[i] = 0;
}

int SetDllDirectory(const char *path)
{
	if (!path) { dll_directory[0] = 0; return 1; }
	unix_path(dll_directory, path, sizeof dll_directory);
	return 1;
}

/* NULL when the file can't be loaded, as the Windows call does; the SDK then binds by name. */
void *LoadLibraryA(const char *file)
{
	char path[4096];
	if (!file) return NULL;
	unix_path(path, file, sizeof path);
	return dlopen(path, RTLD_NOW);
}
