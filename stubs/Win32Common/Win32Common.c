/*
 * Stand-in for Win32Common.DLL, the native scan engine that Galvefen.Scada.PlcScan calls
 * (002_GalvefenScada/src/PlcScan.cs). Written from those calls only; built by
 * GalvefenScada.csproj into libWin32Common.so, which GalvefenScada.dll.config maps both
 * spellings "Win32Common.DLL" and "Win32Common.dll" to under Mono.
 *
 * It keeps a port table made by Init(ports). Each port has typed memory per address (WORD,
 * DWORD, FLOAT, INT64, DOUBLE, STRING, SYSTEM). AddWriteList queues a copy of the write item;
 * the queue is applied to that memory before the next call that reads it, so a value written
 * by PlcScan's Analog/Digital/BlockOutputToPlcScan is read back by the matching Get call.
 *   command 0 (digital): 0 or 1 into every numeric view at the address.
 *   command 1 (analog):  val into every numeric view at the address (converted per view).
 *   command 2 (block):   min(val, 512) bytes of array, unpacked by array_type into consecutive
 *                        addresses of the matching area (1 byte[] and 4 ushort[] -> WORD area as
 *                        raw little-endian bytes, 6 -> DWORD, 8 -> INT64, 9 -> FLOAT,
 *                        10 -> DOUBLE, 11 UTF-16LE text -> STRING[address] as UTF-8).
 * SYSTEM[address] counts the writes applied to that address of the port (nothing else writes it).
 * Items for ports outside the table, and addresses outside a port's memory, are dropped.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

#define ADDRS 4096   /* addresses per area and port */
#define STRLEN 256   /* bytes per STRING address, NUL included (PlcScan's buffer holds 256) */

#pragma pack(push, 1)
typedef struct {     /* PlcScan.SCAN_WRITE_EXCHANGE_ITEM, Pack=1, 620 bytes */
	int8_t command;
	char tag[40];
	int16_t port;
	int16_t station;
	uint32_t address;
	char sExtraAddr[40];
	uint16_t wExtraAddr;
	double val;
	uint8_t array[512];
	uint8_t array_type;
	int8_t bVipScanFlag;
	uint16_t wVipScanMemoryPort;
	int8_t cVipScanMemoryType;
	int32_t nVipScanMemoryPos;
} SCAN_WRITE_EXCHANGE_ITEM;
#pragma pack(pop)

typedef struct {     /* memory of one port, allocated on its first write */
	uint16_t word[ADDRS];
	uint32_t dword[ADDRS];
	float flt[ADDRS];
	uint64_t int64[ADDRS];
	double dbl[ADDRS];
	uint16_t sys[ADDRS];
	char str[ADDRS][STRLEN];
} PORT;

typedef struct NODE { SCAN_WRITE_EXCHANGE_ITEM item; struct NODE *next; } NODE;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static PORT **ports;
static int nPorts;
static NODE *head, *tail;

static void clear_list(void)
{
	while (head) { NODE *n = head->next; free(head); head = n; }
	tail = NULL;
}

static uint64_t le(const uint8_t *p, int n)
{
	uint64_t v = 0;
	while (n--) v = (v << 8) | p[n];
	return v;
}

static void store_number(PORT *m, uint32_t a, double v)
{
	int64_t i = (int64_t)v;
	m->word[a] = (uint16_t)i;
	m->dword[a] = (uint32_t)i;
	m->int64[a] = (uint64_t)i;
	m->flt[a] = (float)v;
	m->dbl[a] = v;
}

/* UTF-16LE code units to UTF-8, at most STRLEN-1 bytes, whole characters only */
static void store_text(char *dst, const uint8_t *src, int nbytes)
{
	int o = 0;
	for (int i = 0; i + 1 < nbytes; i += 2) {
		uint32_t c = (uint32_t)le(src + i, 2);
		if (c >= 0xD800 && c < 0xDC00 && i + 3 < nbytes) {
			uint32_t c2 = (uint32_t)le(src + i + 2, 2);
			if (c2 >= 0xDC00 && c2 < 0xE000) { c = 0x10000 + ((c - 0xD800) << 10) + (c2 - 0xDC00); i += 2; }
		}
		char b[4]; int k;
		if (c < 0x80) { b[0] = (char)c; k = 1; }
		else if (c < 0x800) { b[0] = (char)(0xC0 | c >> 6); b[1] = (char)(0x80 | (c & 0x3F)); k = 2; }
		else if (c < 0x10000) { b[0] = (char)(0xE0 | c >> 12); b[1] = (char)(0x80 | ((c >> 6) & 0x3F)); b[2] = (char)(0x80 | (c & 0x3F)); k = 3; }
		else { b[0] = (char)(0xF0 | c >> 18); b[1] = (char)(0x80 | ((c >> 12) & 0x3F)); b[2] = (char)(0x80 | ((c >> 6) & 0x3F)); b[3] = (char)(0x80 | (c & 0x3F)); k = 4; }
		if (o + k > STRLEN - 1) break;
		memcpy(dst + o, b, k);
		o += k;
	}
	dst[o] = 0;
}

static void apply(const SCAN_WRITE_EXCHANGE_ITEM *it)
{
	if (it->port < 0 || it->port >= nPorts || it->address >= ADDRS) return;
	if (!ports[it->port] && !(ports[it->port] = calloc(1, sizeof(PORT)))) return;
	PORT *m = ports[it->port];
	uint32_t a = it->address;
	m->sys[a]++;
	if (it->command == 0) { store_number(m, a, it->val != 0 ? 1 : 0); return; }
	if (it->command == 1) { store_number(m, a, it->val); return; }
	if (it->command != 2) return;
	int n = it->val < 0 ? 0 : it->val > 512 ? 512 : (int)it->val;
	int size;
	switch (it->array_type) {
	case 1: case 4: size = 1; break;
	case 6: case 9: size = 4; break;
	case 8: case 10: size = 8; break;
	case 11: store_text(m->str[a], it->array, n); return;
	default: return;
	}
	if (size == 1) {     /* raw bytes into the WORD area, two to an address, low byte first */
		for (int i = 0; i < n && a + i / 2 < ADDRS; i++) {
			uint16_t *w = &m->word[a + i / 2];
			*w = (i & 1) ? (uint16_t)((*w & 0x00FF) | it->array[i] << 8) : (uint16_t)((*w & 0xFF00) | it->array[i]);
		}
		return;
	}
	for (int i = 0; i + size <= n && a + i / size < ADDRS; i += size) {
		uint64_t v = le(it->array + i, size);
		uint32_t at = a + i / size;
		switch (it->array_type) {
		case 6: m->dword[at] = (uint32_t)v; break;
		case 8: m->int64[at] = v; break;
		case 9: { uint32_t b = (uint32_t)v; memcpy(&m->flt[at], &b, 4); break; }
		case 10: memcpy(&m->dbl[at], &v, 8); break;
		}
	}
}

/* applies the queued writes in order; caller holds the lock */
static void flush(void)
{
	for (NODE *n = head; n; n = n->next) apply(&n->item);
	clear_list();
}

void Init(int n)
{
	pthread_mutex_lock(&lock);
	for (int i = 0; i < nPorts; i++) free(ports[i]);
	free(ports);
	clear_list();
	nPorts = 0;
	ports = n > 0 ? calloc((size_t)n, sizeof(PORT *)) : NULL;
	if (ports) nPorts = n;
	pthread_mutex_unlock(&lock);
}

void UnInit(void)
{
	Init(0);
}

int IsPortUsing(int port)
{
	pthread_mutex_lock(&lock);
	int r = port >= 0 && port < nPorts;
	pthread_mutex_unlock(&lock);
	return r;
}

void AddWriteList(const SCAN_WRITE_EXCHANGE_ITEM *item)
{
	NODE *n = malloc(sizeof(NODE));
	if (!n) return;
	memcpy(&n->item, item, sizeof(n->item));
	n->next = NULL;
	pthread_mutex_lock(&lock);
	if (tail) tail->next = n; else head = n;
	tail = n;
	pthread_mutex_unlock(&lock);
}

/* Looks up port/address after applying the queue. Returns the port's memory (NULL when it was
 * never written: it reads as zeros) through *m, and 1 when port and address are valid. */
static int find(int port, int address, PORT **m)
{
	flush();
	*m = NULL;
	if (port < 0 || port >= nPorts || address < 0 || address >= ADDRS) return 0;
	*m = ports[port];
	return 1;
}

#define GETTER(NAME, TYPE, FIELD) \
int NAME(int port, int address, TYPE *val) \
{ \
	PORT *m; \
	pthread_mutex_lock(&lock); \
	int ok = find(port, address, &m); \
	*val = ok && m ? m->FIELD[address] : 0; \
	pthread_mutex_unlock(&lock); \
	return ok; \
}

GETTER(GetWORD, uint16_t, word)
GETTER(GetDWORD, uint32_t, dword)
GETTER(GetFLOAT, float, flt)
GETTER(GetINT64, uint64_t, int64)
GETTER(GetDOUBLE, double, dbl)
GETTER(GetSYSTEM, uint16_t, sys)

int GetSTRING(int port, int address, char *val)
{
	PORT *m;
	pthread_mutex_lock(&lock);
	int ok = find(port, address, &m);
	strcpy(val, ok && m ? m->str[address] : "");
	pthread_mutex_unlock(&lock);
	return ok;
}
