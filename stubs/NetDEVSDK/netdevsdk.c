/*
 * Stand-in for the camera vendor's native device SDK, NetDEVSDK.dll (a device: the cameras and
 * recorders on the LAN). Built as libNetDEVSDK.so so that Mono's DllImport("NetDEVSDK.dll") in
 * Torrolor.LANVATRA.DeviceCommunication.SDKV3 binds to it. Only the entry points the jobs reach
 * are here: init/cleanup/last error, discovery callback + discovery, login/logout, channel list,
 * real play / stop / decode callback, picture fluency, snapshot, sound on/off, voice com, log path.
 *
 * The devices come from a settings file: $NETDEVSDK_SETTINGS, else netdevsdk.ini beside this
 * library. Lines are key=value; '#' starts a comment. Keys before the first [device] section are
 * global (user, password: the only credentials login accepts); each [device] section lists
 * address, port, serial, mac, version, name, type (NETDEV_DEVICETYPE_E: 1 IPC, 2 NVR), channels
 * and width/height (the picture size a snapshot has).
 *
 * Calls return 1 (TRUE) or a non-null handle on success, 0 / NULL on failure with the code kept
 * for NETDEV_GetLastError (codes as in ErrorInfo: 358 bad argument, 459 no such device,
 * 460 wrong user or password, 462 not initialised, 261 no such stream, 557 voice talk busy,
 * 674 file not written).
 */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define E_BAD_ARG 358
#define E_NO_DEVICE 459
#define E_BAD_PASSWORD 460
#define E_NOT_INIT 462
#define E_NO_STREAM 261
#define E_VOICE_FULL 557
#define E_WRITE_FILE 674

#define LEN 64
#define MAX_DEV 64
#define MAX_HANDLES 32

/* Layouts match the managed declarations in NETDEVSDK (031 NETDEVSDK.cs). */
typedef struct {
	char szDevAddr[LEN];
	char szDevModule[LEN];
	char szDevSerailNum[LEN];
	char szDevMac[LEN];
	char szDevName[LEN];
	char szDevVersion[LEN];
	int32_t enDevType;
	int32_t dwDevPort;
	uint8_t byRes[64];
} DISCOVERY_DEVINFO;

typedef struct {
	int32_t dwDevType;
	int16_t wAlarmInPortNum;
	int16_t wAlarmOutPortNum;
	int32_t dwChannelNum;
	uint8_t byRes[48];
} DEVICE_INFO;

typedef struct {
	char szIPAddr[260];
	int32_t dwPort;
	char szUserName[132];
	char szPassword[128];
	int32_t dwLoginProto;
	int32_t dwDeviceType;
	uint8_t byRes[256];
} LOGIN_INFO;

typedef struct {
	int32_t dwChannelID;
	int32_t bPtzSupported;
	int32_t enStatus;
	int32_t dwStreamNum;
	int32_t enChannelType;
	int32_t enVideoFormat;
	char szChnName[LEN];
	uint8_t byRes[40];
} VIDEO_CHL_DETAIL;

typedef struct {
	int32_t dwChannelID;
	int32_t dwStreamType;
	int32_t dwLinkMode;
	void *hPlayWnd;
	int32_t dwFluency;
	int32_t dwStreamMode;
	int32_t dwLiveMode;
	int32_t dwDisTributeCloud;
	uint8_t byRes[256];
} PREVIEWINFO;

typedef void (*discovery_cb)(void *pstDevInfo, void *lpUserData);

typedef struct {
	char address[LEN], serial[LEN], mac[LEN], version[LEN], name[LEN];
	int port, type, channels, width, height;
} device_t;

typedef struct { int used; int device; } session_t;
typedef struct { int used; session_t *session; int channel; int sound; void *decode_cb; void *decode_user; int fluency; } play_t;
typedef struct { int used; session_t *session; int channel; } talk_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
/* Per thread, so one caller's failure is not read as another's. */
static __thread int last_error;
static int initialised;
static char cfg_user[LEN], cfg_password[LEN];
static device_t devices[MAX_DEV];
static int device_count;
static discovery_cb discovery_callback;
static void *discovery_user;
static char log_path[260];
static session_t sessions[MAX_HANDLES];
static play_t plays[MAX_HANDLES];
static talk_t talks[MAX_HANDLES];

static int fail(int code) { last_error = code; return 0; }

static void copy(char *dst, const char *src, size_t size)
{
	snprintf(dst, size, "%s", src ? src : "");
}

static char *trim(char *s)
{
	while (*s == ' ' || *s == '\t') s++;
	char *e = s + strlen(s);
	while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
	return s;
}

static void settings_path(char *out, size_t size)
{
	const char *env = getenv("NETDEVSDK_SETTINGS");
	Dl_info info;
	if (env && *env) { copy(out, env, size); return; }
	out[0] = 0;
	if (dladdr((void *)settings_path, &info) && info.dli_fname) {
		copy(out, info.dli_fname, size);
		char *slash = strrchr(out, '/');
		if (slash) slash[1] = 0; else out[0] = 0;
	}
	strncat(out, "netdevsdk.ini", size - strlen(out) - 1);
}

/* Re-read on every Init, Discovery and Login, so the listed devices and credentials are current. */
static void load_settings(void)
{
	char path[512], line[512];
	device_t *dev = NULL;
	settings_path(path, sizeof path);
	cfg_user[0] = cfg_password[0] = 0;
	device_count = 0;
	FILE *f = fopen(path, "r");
	if (!f) return;
	while (fgets(line, sizeof line, f)) {
		char *s = trim(line), *eq;
		if (*s == '#' || *s == 0) continue;
		if (strcmp(s, "[device]") == 0) {
			dev = device_count < MAX_DEV ? &devices[device_count++] : NULL;
			if (dev) { memset(dev, 0, sizeof *dev); dev->port = 80; dev->type = 1; dev->channels = 1; }
			continue;
		}
		if (!(eq = strchr(s, '='))) continue;
		*eq = 0;
		char *key = trim(s), *val = trim(eq + 1);
		if (!dev) {
			if (!strcmp(key, "user")) copy(cfg_user, val, LEN);
			else if (!strcmp(key, "password")) copy(cfg_password, val, LEN);
		} else if (!strcmp(key, "address")) copy(dev->address, val, LEN);
		else if (!strcmp(key, "serial")) copy(dev->serial, val, LEN);
		else if (!strcmp(key, "mac")) copy(dev->mac, val, LEN);
		else if (!strcmp(key, "version")) copy(dev->version, val, LEN);
		else if (!strcmp(key, "name")) copy(dev->name, val, LEN);
		else if (!strcmp(key, "port")) dev->port = atoi(val);
		else if (!strcmp(key, "type")) dev->type = atoi(val);
		else if (!strcmp(key, "channels")) dev->channels = atoi(val);
		else if (!strcmp(key, "width")) dev->width = atoi(val);
		else if (!strcmp(key, "height")) dev->height = atoi(val);
	}
	fclose(f);
}

static void log_line(const char *what, const char *detail)
{
	if (!log_path[0]) return;
	char path[300];
	snprintf(path, sizeof path, "%s/netdevsdk.log", log_path);
	FILE *f = fopen(path, "a");
	if (f) { fprintf(f, "%s %s\n", what, detail ? detail : ""); fclose(f); }
}

/* "a.b.c.d" or "a.b.c.d:port" -> host order; 0 when unparsable. */
static uint32_t ip_value(const char *text)
{
	char host[LEN];
	struct in_addr a;
	copy(host, text, sizeof host);
	char *colon = strchr(host, ':');
	if (colon) *colon = 0;
	return inet_pton(AF_INET, trim(host), &a) == 1 ? ntohl(a.s_addr) : 0;
}

int NETDEV_Init(void)
{
	pthread_mutex_lock(&lock);
	initialised = 1;
	load_settings();
	pthread_mutex_unlock(&lock);
	return 1;
}

int NETDEV_Cleanup(void)
{
	pthread_mutex_lock(&lock);
	int was = initialised;
	initialised = 0;
	discovery_callback = NULL;
	memset(sessions, 0, sizeof sessions);
	memset(plays, 0, sizeof plays);
	memset(talks, 0, sizeof talks);
	pthread_mutex_unlock(&lock);
	return was ? 1 : fail(E_NOT_INIT);
}

int NETDEV_GetLastError(void) { return last_error; }

int NETDEV_SetLogPath(const char *path)
{
	if (!path) return fail(E_BAD_ARG);
	copy(log_path, path, sizeof log_path);
	return 1;
}

int NETDEV_SetDiscoveryCallBack(discovery_cb cb, void *user)
{
	if (!cb) return fail(E_BAD_ARG);
	pthread_mutex_lock(&lock);
	discovery_callback = cb;
	discovery_user = user;
	pthread_mutex_unlock(&lock);
	return 1;
}

/* Reports every listed device whose address lies in [begin, end]; 0.0.0.0 - 0.0.0.0 means all. */
int NETDEV_Discovery(const char *begin, const char *end)
{
	if (!begin || !end) return fail(E_BAD_ARG);
	uint32_t lo = ip_value(begin), hi = ip_value(end);
	pthread_mutex_lock(&lock);
	if (!initialised) { pthread_mutex_unlock(&lock); return fail(E_NOT_INIT); }
	load_settings();
	discovery_cb cb = discovery_callback;
	void *user = discovery_user;
	int count = device_count;
	device_t found[MAX_DEV];
	memcpy(found, devices, sizeof found);
	pthread_mutex_unlock(&lock);
	if (!cb) return fail(E_BAD_ARG);
	log_line("discovery", begin);
	for (int i = 0; i < count; i++) {
		uint32_t ip = ip_value(found[i].address);
		if ((lo || hi) && (ip < lo || ip > hi)) continue;
		DISCOVERY_DEVINFO info;
		memset(&info, 0, sizeof info);
		copy(info.szDevAddr, found[i].address, LEN);
		copy(info.szDevSerailNum, found[i].serial, LEN);
		copy(info.szDevMac, found[i].mac, LEN);
		copy(info.szDevName, found[i].name, LEN);
		copy(info.szDevVersion, found[i].version, LEN);
		info.enDevType = found[i].type;
		info.dwDevPort = found[i].port;
		cb(&info, user);
	}
	return 1;
}

static void *login(const char *ip, const char *user, const char *password, DEVICE_INFO *out)
{
	if (!ip || !user || !password) return (void *)(intptr_t)fail(E_BAD_ARG);
	pthread_mutex_lock(&lock);
	void *handle = NULL;
	int i, code = 0;
	if (!initialised) code = E_NOT_INIT;
	else {
		load_settings();
		uint32_t want = ip_value(ip);
		for (i = 0; i < device_count && (!want || ip_value(devices[i].address) != want); i++);
		if (!want || i == device_count) code = E_NO_DEVICE;
		else if (!cfg_user[0] || strcmp(user, cfg_user) || strcmp(password, cfg_password)) code = E_BAD_PASSWORD;
		else {
			int s;
			for (s = 0; s < MAX_HANDLES && sessions[s].used; s++);
			if (s == MAX_HANDLES) code = E_BAD_ARG;
			else { sessions[s].used = 1; sessions[s].device = i; handle = &sessions[s]; }
			if (handle && out) { out->dwDevType = devices[i].type; out->dwChannelNum = devices[i].channels; }
		}
	}
	pthread_mutex_unlock(&lock);
	log_line(handle ? "login" : "login refused", ip);
	if (!handle) fail(code);
	return handle;
}

void *NETDEV_Login(const char *ip, int16_t port, const char *user, const char *password, DEVICE_INFO *pstDevInfo)
{
	(void)port;
	return login(ip, user, password, pstDevInfo);
}

void *NETDEV_Login_V30(LOGIN_INFO *info, void *pstSELogInfo)
{
	(void)pstSELogInfo;
	if (!info) return (void *)(intptr_t)fail(E_BAD_ARG);
	return login(info->szIPAddr, info->szUserName, info->szPassword, NULL);
}

/* A handle is valid only while it points at a used slot of its table. */
static session_t *session_of(void *h)
{
	session_t *s = h;
	return s >= sessions && s < sessions + MAX_HANDLES && s->used ? s : NULL;
}

static play_t *play_of(void *h)
{
	play_t *p = h;
	return p >= plays && p < plays + MAX_HANDLES && p->used ? p : NULL;
}

int NETDEV_Logout(void *dev)
{
	pthread_mutex_lock(&lock);
	session_t *s = session_of(dev);
	if (s) {
		for (int i = 0; i < MAX_HANDLES; i++) {
			if (plays[i].session == s) memset(&plays[i], 0, sizeof plays[i]);
			if (talks[i].session == s) memset(&talks[i], 0, sizeof talks[i]);
		}
		s->used = 0;
	}
	pthread_mutex_unlock(&lock);
	return s ? 1 : fail(E_BAD_ARG);
}

/* Fills up to *count records (the capacity) with the device's channels 1..n, all online. */
int NETDEV_QueryVideoChlDetailList(void *dev, int32_t *count, VIDEO_CHL_DETAIL *list)
{
	if (!count || !list) return fail(E_BAD_ARG);
	pthread_mutex_lock(&lock);
	session_t *s = session_of(dev);
	int n = s ? devices[s->device].channels : 0;
	pthread_mutex_unlock(&lock);
	if (!s) return fail(E_BAD_ARG);
	if (n > *count) n = *count;
	memset(list, 0, sizeof *list * (size_t)*count);
	for (int i = 0; i < n; i++) {
		list[i].dwChannelID = i + 1;
		list[i].enStatus = 1;
		list[i].dwStreamNum = 1;
		snprintf(list[i].szChnName, LEN, "Channel %d", i + 1);
	}
	*count = n;
	return 1;
}

void *NETDEV_RealPlay(void *dev, PREVIEWINFO *info, void *cb, void *user)
{
	(void)cb; (void)user;
	if (!info) return (void *)(intptr_t)fail(E_BAD_ARG);
	pthread_mutex_lock(&lock);
	session_t *s = session_of(dev);
	play_t *p = NULL;
	int code = E_BAD_ARG;
	if (s && info->dwChannelID >= 1 && info->dwChannelID <= devices[s->device].channels) {
		for (int i = 0; i < MAX_HANDLES && !p; i++)
			if (!plays[i].used) p = &plays[i];
		if (p) { memset(p, 0, sizeof *p); p->used = 1; p->session = s; p->channel = info->dwChannelID; }
		else code = E_NO_STREAM;
	}
	pthread_mutex_unlock(&lock);
	if (!p) fail(code);
	return p;
}

int NETDEV_StopRealPlay(void *play)
{
	pthread_mutex_lock(&lock);
	play_t *p = play_of(play);
	if (p) p->used = 0;
	pthread_mutex_unlock(&lock);
	return p ? 1 : fail(E_NO_STREAM);
}

/* The stand-in has no video, so the callback is only kept with its stream. */
int NETDEV_SetPlayDecodeVideoCB(void *play, void *cb, int32_t bContinue, void *user)
{
	(void)bContinue;
	pthread_mutex_lock(&lock);
	play_t *p = play_of(play);
	if (p) { p->decode_cb = cb; p->decode_user = user; }
	pthread_mutex_unlock(&lock);
	return p ? 1 : fail(E_NO_STREAM);
}

int NETDEV_SetPictureFluency(void *play, int32_t fluency)
{
	pthread_mutex_lock(&lock);
	play_t *p = play_of(play);
	if (p) p->fluency = fluency;
	pthread_mutex_unlock(&lock);
	return p ? 1 : fail(E_NO_STREAM);
}

static void put16(uint8_t *p, unsigned v) { p[0] = v & 0xff; p[1] = v >> 8 & 0xff; }
static void put32(uint8_t *p, unsigned v) { put16(p, v & 0xffff); put16(p + 2, v >> 16); }

/* The stand-in has no sensor: a snapshot is a uniform grey frame of the device's width x height. */
static int write_bmp(FILE *f, int w, int h)
{
	int row = (w * 3 + 3) & ~3;
	uint8_t head[54] = { 'B', 'M' };
	put32(head + 2, 54u + (unsigned)row * h);
	put32(head + 10, 54);
	put32(head + 14, 40);
	put32(head + 18, w);
	put32(head + 22, h);
	put16(head + 26, 1);
	put16(head + 28, 24);
	put32(head + 34, (unsigned)row * h);
	if (fwrite(head, sizeof head, 1, f) != 1) return 0;
	uint8_t *line = malloc(row);
	if (!line) return 0;
	memset(line, 0x80, row);
	int ok = 1;
	for (int y = 0; y < h && ok; y++) ok = fwrite(line, row, 1, f) == 1;
	free(line);
	return ok;
}

/* Baseline grey-scale JPEG. Mid-grey makes every 8x8 block's coefficients zero, so each block is
 * the one-bit DC code (difference 0) and the one-bit AC code (end of block) of one-symbol tables. */
static int write_jpeg(FILE *f, int w, int h)
{
	uint8_t dqt[71] = { 0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0 }, head[] = {
		0xFF, 0xC0, 0, 11, 8, h >> 8, h & 0xff, w >> 8, w & 0xff, 1, 1, 0x11, 0,
		0xFF, 0xC4, 0, 20, 0x00, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
		0xFF, 0xC4, 0, 20, 0x10, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
		0xFF, 0xDA, 0, 8, 1, 1, 0x00, 0, 63, 0,
	};
	memset(dqt + 7, 1, 64);
	if (fwrite(dqt, sizeof dqt, 1, f) != 1) return 0;
	if (fwrite(head, sizeof head, 1, f) != 1) return 0;
	long bits = 2L * ((w + 7) / 8) * ((h + 7) / 8);
	for (long i = 0; i < bits / 8; i++) if (fputc(0, f) == EOF) return 0;
	if (bits % 8 && fputc(0xFF >> (bits % 8), f) == EOF) return 0;
	return fputc(0xFF, f) != EOF && fputc(0xD9, f) != EOF;
}

/* Writes a picture of a playing stream to the named file (a NUL-padded buffer of up to 260 bytes,
 * backslashes taken as '/'); mode 0 BMP, 1 JPEG. */
int NETDEV_CapturePicture(void *play, const char *file, int32_t mode)
{
	char path[261];
	int w = 0, h = 0;
	if (!file || mode < 0 || mode > 1) return fail(E_BAD_ARG);
	pthread_mutex_lock(&lock);
	play_t *p = play_of(play);
	if (p) { w = devices[p->session->device].width; h = devices[p->session->device].height; }
	pthread_mutex_unlock(&lock);
	if (!p) return fail(E_NO_STREAM);
	if (w <= 0 || h <= 0 || w > 65535 || h > 65535) return fail(E_BAD_ARG);
	size_t n = strnlen(file, 260);
	for (size_t i = 0; i < n; i++) path[i] = file[i] == '\\' ? '/' : file[i];
	path[n] = 0;
	FILE *f = fopen(path, "wb");
	if (!f) return fail(E_WRITE_FILE);
	int ok = mode == 0 ? write_bmp(f, w, h) : write_jpeg(f, w, h);
	if (fclose(f) != 0) ok = 0;
	log_line(ok ? "capture" : "capture failed", path);
	return ok ? 1 : fail(E_WRITE_FILE);
}

static int set_sound(void *play, int on)
{
	pthread_mutex_lock(&lock);
	play_t *p = play_of(play);
	if (p) p->sound = on;
	pthread_mutex_unlock(&lock);
	return p ? 1 : fail(E_NO_STREAM);
}

int NETDEV_OpenSound(void *play) { return set_sound(play, 1); }

int NETDEV_CloseSound(void *play) { return set_sound(play, 0); }

/* One talk session per device login. */
void *NETDEV_StartVoiceCom(void *dev, int32_t channel, void *cb, void *user)
{
	(void)cb; (void)user;
	pthread_mutex_lock(&lock);
	session_t *s = session_of(dev);
	talk_t *t = NULL;
	int code = E_BAD_ARG, i;
	if (s && channel >= 1 && channel <= devices[s->device].channels) {
		for (i = 0; i < MAX_HANDLES && !(talks[i].used && talks[i].session == s); i++);
		if (i < MAX_HANDLES) code = E_VOICE_FULL;
		else {
			for (i = 0; i < MAX_HANDLES && !t; i++)
				if (!talks[i].used) t = &talks[i];
			if (t) { t->used = 1; t->session = s; t->channel = channel; }
		}
	}
	pthread_mutex_unlock(&lock);
	if (!t) fail(code);
	return t;
}

int NETDEV_StopVoiceCom(void *talk)
{
	pthread_mutex_lock(&lock);
	talk_t *t = talk;
	int ok = t >= talks && t < talks + MAX_HANDLES && t->used;
	if (ok) t->used = 0;
	pthread_mutex_unlock(&lock);
	return ok ? 1 : fail(E_BAD_ARG);
}
