/*
 * Stand-in for the customisation file encryption library OdmISPFileEncrypt_x64.dll / _x86.dll (012
 * ZipSecurityHelper: MW_EncryptFile, MW_DecryptFile, MW_EncryptPassword) and for the two kernel32.dll
 * calls its Init makes (SetDllDirectory, LoadLibrary), built as libOdmISPFileEncrypt.so for Mono on Linux.
 * Not the vendor's cipher: files are turned into "ODMX" + the bytes XORed with a fixed key, and decrypted
 * back; a file without that header is copied unchanged. Passwords become the hex of the XORed bytes.
 * The callers pass GB2312 bytes of a .NET string ending in a NUL; the read stops there, and at the
 * length in the managed array header just before the data (Mono and .NET keep the element count there).
 */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static const unsigned char KEY[] = "OdmStandIn";
static const char MAGIC[] = "ODMX";

/* Managed byte[] passed as a pointer: copy it as a NUL-terminated Unix path ('\\' -> '/'). */
static void arg_path(const unsigned char *data, char *dst, size_t size)
{
	size_t len = *(const size_t *)(data - sizeof(size_t)), i;
	if (len >= size)
		len = size - 1;
	for (i = 0; i < len && data[i]; i++)
		dst[i] = data[i] == '\\' ? '/' : (char)data[i];
	dst[i] = 0;
}

static unsigned char *read_all(const char *path, long *len)
{
	FILE *f = fopen(path, "rb");
	unsigned char *buf;
	if (!f) return NULL;
	fseek(f, 0, SEEK_END);
	*len = ftell(f);
	fseek(f, 0, SEEK_SET);
	buf = malloc(*len + 1);
	if (buf && fread(buf, 1, *len, f) != (size_t)*len) { free(buf); buf = NULL; }
	fclose(f);
	return buf;
}

static void xor_key(unsigned char *buf, long len)
{
	long i;
	for (i = 0; i < len; i++)
		buf[i] ^= KEY[i % (sizeof KEY - 1)];
}

static void *transform(const unsigned char *src, const unsigned char *dst, int encrypt)
{
	char in[4096], out[4096];
	long len;
	unsigned char *buf;
	FILE *f;
	int skip = 0, sealed;
	arg_path(src, in, sizeof in);
	arg_path(dst, out, sizeof out);
	buf = read_all(in, &len);
	if (!buf) return NULL;
	sealed = len >= 4 && memcmp(buf, MAGIC, 4) == 0;
	f = fopen(out, "wb");
	if (!f) { free(buf); return NULL; }
	if (encrypt) {
		fwrite(MAGIC, 1, 4, f);
		xor_key(buf, len);
	} else if (sealed) {
		skip = 4;
		xor_key(buf + 4, len - 4);
	}
	fwrite(buf + skip, 1, len - skip, f);
	fclose(f);
	free(buf);
	return (void *)1;
}

void *MW_EncryptFile(const unsigned char *sourcePath, const unsigned char *targetPath)
{
	return transform(sourcePath, targetPath, 1);
}

void *MW_DecryptFile(const unsigned char *sourcePath, const unsigned char *targetPath)
{
	return transform(sourcePath, targetPath, 0);
}

void *MW_EncryptPassword(const unsigned char *plaintext, unsigned char *ciphertext, int *ciphertextLen)
{
	size_t len = *(const size_t *)(plaintext - sizeof(size_t)), i;
	static const char hex[] = "0123456789ABCDEF";
	if (len > 250) len = 250;
	for (i = 0; i < len && plaintext[i]; i++) {
		unsigned char c = plaintext[i] ^ KEY[i % (sizeof KEY - 1)];
		ciphertext[2 * i] = hex[c >> 4];
		ciphertext[2 * i + 1] = hex[c & 15];
	}
	*ciphertextLen = (int)(2 * i);
	return (void *)1;
}

static char dll_directory[4096];

int SetDllDirectory(const char *path)
{
	size_t i;
	if (!path) { dll_directory[0] = 0; return 1; }
	for (i = 0; path[i] && i + 1 < sizeof dll_directory; i++)
		dll_directory[i] = path[i] == '\\' ? '/' : path[i];
	dll_directory[i] = 0;
	return 1;
}

/* NULL when the file can't be loaded, as the Windows call does; the DllImports then bind by name. */
void *LoadLibrary(const char *file)
{
	char path[4096];
	size_t i;
	if (!file) return NULL;
	for (i = 0; file[i] && i + 1 < sizeof path; i++)
		path[i] = file[i] == '\\' ? '/' : file[i];
	path[i] = 0;
	return dlopen(path, RTLD_NOW);
}

int SetDllDirectoryA(const char *path) { return SetDllDirectory(path); }
void *LoadLibraryA(const char *file) { return LoadLibrary(file); }
