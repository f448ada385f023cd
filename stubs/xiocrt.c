/*
 * xiocrt.c - stand-in for the Win32 API and the MSVC C runtime used by XIO,
 * built into libxiocrt.so beside XIO.dll:
 *     cc -shared -fPIC -fno-builtin -O2 -Wall -o libxiocrt.so stubs/xiocrt.c
 *
 * XIO's native objects keep their 32-bit Windows layouts, so every pointer
 * handed out here fits in 31 bits: the allocators carve memory from chunks
 * mapped below 2 GiB.  FILE* and HANDLE are small objects/values of this
 * file's own over POSIX file descriptors (a FILE holds the fd, a HANDLE is
 * fd + 1); there is no stdio buffering, every call goes straight to the fd.
 *
 * Only the functions XIO's jobs call are here.  Left out: share modes,
 * security attributes, overlapped I/O, CreateFileA flags and templates (all
 * ignored); DeviceIoControl requests other than IOCTL_DISK_GET_DRIVE_GEOMETRY
 * and IOCTL_DISK_GET_LENGTH_INFO; text-mode translation ('t' is ignored);
 * GetLastError (errors are left in errno); FILE locking; coalescing free
 * blocks or giving memory back to the OS; and the other entry points XIO
 * declares (fopen, fopen_s, _wfopen_s, fseek, remove, DeleteFileW, ...).
 *
 * Exported names clash with libc (malloc, free, fread...), so <stdio.h> and
 * <stdlib.h> are not included and no function here calls an exported name:
 * the work is done by static helpers.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <string.h>
#include <errno.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <sys/ioctl.h>
#include <linux/fs.h>
#include <pthread.h>

#ifndef MAP_FIXED_NOREPLACE
#define MAP_FIXED_NOREPLACE 0x100000
#endif

/* ---- memory below 2 GiB: one allocator behind all the entry points ---- */

#define LOW_START 0x10000000UL
#define LOW_END   0x80000000UL
#define CHUNK_MIN (1UL << 20)
#define HDR       sizeof(struct hdr)

struct hdr { uint64_t size; struct hdr *next; };   /* 16 bytes; next used while free */

static pthread_mutex_t low_lock = PTHREAD_MUTEX_INITIALIZER;
static struct hdr *free_list;
static uintptr_t bump, bump_end, next_hint = LOW_START;

/* Map a new chunk of at least len bytes below LOW_END (called locked). */
static int low_grow(uintptr_t len)
{
    uintptr_t page = (uintptr_t)sysconf(_SC_PAGESIZE), addr;
    len = (len + page - 1) & ~(page - 1);
    for (addr = next_hint; addr + len <= LOW_END; addr += CHUNK_MIN) {
        void *p = mmap((void *)addr, len, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (p == MAP_FAILED && errno != EEXIST) return 0;
        if (p == MAP_FAILED) continue;
        if ((uintptr_t)p != addr) { munmap(p, len); continue; }  /* taken as a hint */
        if (addr != bump_end) bump = addr;   /* an adjacent chunk just extends */
        bump_end = next_hint = addr + len;
        return 1;
    }
    return 0;
}

static void *low_alloc(uint32_t n)
{
    uint64_t need = n ? ((uint64_t)n + 15) & ~(uint64_t)15 : 16;
    struct hdr **pp, *h = 0, *r;
    pthread_mutex_lock(&low_lock);
    for (pp = &free_list; *pp && (*pp)->size < need; pp = &(*pp)->next) ;
    if ((h = *pp)) {                         /* first fit; split off a big tail */
        *pp = h->next;
        if (h->size >= need + 2 * HDR) {
            r = (struct hdr *)((char *)(h + 1) + need);
            r->size = h->size - need - HDR;
            r->next = *pp;
            *pp = r;
            h->size = need;
        }
    } else if (bump_end - bump >= need + HDR ||
               low_grow(need + HDR > CHUNK_MIN ? need + HDR : CHUNK_MIN)) {
        h = (struct hdr *)bump;
        h->size = need;
        bump += need + HDR;
    }
    pthread_mutex_unlock(&low_lock);
    if (!h) { errno = ENOMEM; return 0; }
    return h + 1;
}

static void low_free(void *p)
{
    struct hdr *h = (struct hdr *)p - 1;
    if (!p) return;
    pthread_mutex_lock(&low_lock);
    h->next = free_list;
    free_list = h;
    pthread_mutex_unlock(&low_lock);
}

void *new(uint32_t n)     { return low_alloc(n); }
void delete(void *p)      { low_free(p); }
void DeleteArray(void *p) { low_free(p); }
void *malloc(uint32_t n)  { return low_alloc(n); }
void free(void *p)        { low_free(p); }

void *realloc(void *p, uint32_t n)
{
    uint64_t old;
    void *q;
    if (!p) return low_alloc(n);
    if ((old = ((struct hdr *)p - 1)->size) >= n) return p;
    if (!(q = low_alloc(n))) return 0;       /* the old block stays valid */
    memcpy(q, p, old);
    low_free(p);
    return q;
}

/* ---- critical sections: the 24-byte CRITICAL_SECTION holds a mutex pointer ---- */

static pthread_mutex_t *cs_mutex(void *cs)
{
    pthread_mutex_t *m;
    memcpy(&m, cs, sizeof m);
    return m;
}

void InitializeCriticalSection(void *cs)
{
    pthread_mutex_t *m = low_alloc(sizeof *m);
    pthread_mutexattr_t a;
    if (m) {                                 /* Win32 sections are recursive */
        pthread_mutexattr_init(&a);
        pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
        pthread_mutex_init(m, &a);
        pthread_mutexattr_destroy(&a);
    }
    memset(cs, 0, 24);
    memcpy(cs, &m, sizeof m);
}

void EnterCriticalSection(void *cs) { if (cs_mutex(cs)) pthread_mutex_lock(cs_mutex(cs)); }
void LeaveCriticalSection(void *cs) { if (cs_mutex(cs)) pthread_mutex_unlock(cs_mutex(cs)); }

void DeleteCriticalSection(void *cs)
{
    pthread_mutex_t *m = cs_mutex(cs);
    if (!m) return;
    pthread_mutex_destroy(m);
    low_free(m);
    memset(cs, 0, sizeof m);
}

/* ---- fd I/O shared by the C runtime and Win32 sides ---- */

/* Loop read()/write() over n bytes; returns bytes done, *err set on error. */
static uint64_t fd_io(int fd, void *buf, uint64_t n, int writing, int *err)
{
    uint64_t done = 0;
    ssize_t r;
    for (*err = 0; done < n; done += r) {
        r = writing ? write(fd, (char *)buf + done, n - done)
                    : read(fd, (char *)buf + done, n - done);
        if (r < 0 && errno == EINTR) { r = 0; continue; }
        if (r < 0 || (r == 0 && writing)) { *err = 1; break; }
        if (r == 0) break;                   /* EOF */
    }
    return done;
}

/* ---- C runtime files ---- */

struct xfile { int fd; };
#define FFD(f) (((struct xfile *)(f))->fd)

/* UTF-16 (surrogate pairs; lone ones become U+FFFD) to a low-allocated UTF-8 string. */
static char *utf8_of(const uint16_t *s)
{
    uint32_t n = 0, i, c;
    char *out, *o;
    while (s[n]) n++;
    if (!(o = out = low_alloc(n * 3 + 1))) return 0;
    for (i = 0; i < n; i++) {
        c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        else if (c >= 0xD800 && c < 0xE000)
            c = 0xFFFD;
        if (c < 0x80) { *o++ = c; continue; }
        if (c < 0x800) *o++ = 0xC0 | c >> 6;
        else if (c < 0x10000) { *o++ = 0xE0 | c >> 12; *o++ = 0x80 | (c >> 6 & 0x3F); }
        else { *o++ = 0xF0 | c >> 18; *o++ = 0x80 | (c >> 12 & 0x3F); *o++ = 0x80 | (c >> 6 & 0x3F); }
        *o++ = 0x80 | (c & 0x3F);
    }
    *o = 0;
    return out;
}

/* fopen mode to open(2) flags, -1 if invalid: r / w / a, '+' for both, b/t ignored. */
static int mode_flags(const char *m)
{
    int fl;
    if (*m == 'r') fl = O_RDONLY;
    else if (*m == 'w') fl = O_WRONLY | O_CREAT | O_TRUNC;
    else if (*m == 'a') fl = O_WRONLY | O_CREAT | O_APPEND;
    else return -1;
    for (m++; *m; m++)
        if (*m == '+') fl = (fl & ~O_ACCMODE) | O_RDWR;
        else if (*m != 'b' && *m != 't') return -1;
    return fl | O_CLOEXEC;
}

void *_wfopen(const uint16_t *path, const uint16_t *mode)
{
    char *p = path ? utf8_of(path) : 0, *m = mode ? utf8_of(mode) : 0;
    struct xfile *f = 0;
    int fl, fd = -1, e;
    if (!p || !m) errno = path && mode ? ENOMEM : EINVAL;
    else if ((fl = mode_flags(m)) < 0) errno = EINVAL;
    else if ((fd = open(p, fl, 0666)) >= 0 && (f = low_alloc(sizeof *f))) f->fd = fd;
    else if (fd >= 0) { close(fd); errno = ENOMEM; }
    e = errno;
    low_free(p);
    low_free(m);
    errno = e;
    return f;
}

int fclose(void *f)
{
    int r = f ? close(FFD(f)) : (errno = EINVAL, -1);
    low_free(f);
    return r ? -1 : 0;
}

/* Whole elements only, like the CRT. */
uint32_t fread(void *buf, uint32_t size, uint32_t count, void *f)
{
    int err;
    return f && size ? fd_io(FFD(f), buf, (uint64_t)size * count, 0, &err) / size : 0;
}

uint32_t fwrite(const void *buf, uint32_t size, uint32_t count, void *f)
{
    int err;
    return f && size ? fd_io(FFD(f), (void *)buf, (uint64_t)size * count, 1, &err) / size : 0;
}

int _fseeki64(void *f, int64_t offset, int32_t origin)   /* origin 0/1/2 = SEEK_SET/CUR/END */
{
    if (!f || origin < 0 || origin > 2) { errno = EINVAL; return -1; }
    return lseek(FFD(f), offset, origin) < 0 ? -1 : 0;
}

int64_t _ftelli64(void *f)    { return f ? lseek(FFD(f), 0, SEEK_CUR) : (errno = EINVAL, -1); }

int fflush(void *f)      { return 0; }       /* nothing is ever buffered */

/* ---- Win32 files and devices: a HANDLE is fd + 1, so never 0 ---- */

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define GENERIC_READ  0x80000000u
#define GENERIC_WRITE 0x40000000u
#define IOCTL_DISK_GET_DRIVE_GEOMETRY 0x00070000u
#define IOCTL_DISK_GET_LENGTH_INFO    0x0007405Cu

struct disk_geometry {                       /* DISK_GEOMETRY, 24 bytes */
    int64_t cylinders;
    int32_t media_type;
    uint32_t tracks_per_cylinder, sectors_per_track, bytes_per_sector;
};

static int handle_fd(void *h)
{
    if (!h || h == INVALID_HANDLE_VALUE) { errno = EBADF; return -1; }
    return (int)((intptr_t)h - 1);
}

void *CreateFileA(const char *path, uint32_t access, uint32_t share, void *security,
                  uint32_t disposition, uint32_t flags, void *templ)
{
    /* CREATE_NEW, CREATE_ALWAYS, OPEN_EXISTING, OPEN_ALWAYS, TRUNCATE_EXISTING */
    static const int disp[] = { 0, O_CREAT | O_EXCL, O_CREAT | O_TRUNC, 0, O_CREAT, O_TRUNC };
    int fl = (access & GENERIC_WRITE) ? (access & GENERIC_READ) ? O_RDWR : O_WRONLY : O_RDONLY;
    int fd;
    if (!path || disposition < 1 || disposition > 5) { errno = EINVAL; return INVALID_HANDLE_VALUE; }
    fd = open(path, fl | disp[disposition] | O_CLOEXEC, 0666);
    return fd < 0 ? INVALID_HANDLE_VALUE : (void *)(intptr_t)(fd + 1);
}

int ReadFile(void *h, void *buf, uint32_t n, uint32_t *got, void *overlapped)
{
    int fd = handle_fd(h), err = 1;
    uint32_t done = fd < 0 ? 0 : fd_io(fd, buf, n, 0, &err);
    if (got) *got = done;
    return !err;                             /* a short read at EOF still succeeds */
}

int WriteFile(void *h, const void *buf, uint32_t n, uint32_t *put, void *overlapped)
{
    int fd = handle_fd(h), err = 1;
    uint32_t done = fd < 0 ? 0 : fd_io(fd, (void *)buf, n, 1, &err);
    if (put) *put = done;
    return !err;
}

/* The LARGE_INTEGER passed by value arrives like an int64_t on x86-64 and arm64. */
int SetFilePointerEx(void *h, int64_t distance, int64_t *newpos, uint32_t method)
{
    int fd = handle_fd(h);
    off_t pos;
    if (fd >= 0 && method > 2) errno = EINVAL;   /* FILE_BEGIN/CURRENT/END = SEEK_* */
    if (fd < 0 || method > 2 || (pos = lseek(fd, distance, method)) < 0) return 0;
    if (newpos) *newpos = pos;
    return 1;
}

/* Length and sector size of a regular file (512-byte sectors) or a block device. */
static int disk_info(int fd, uint64_t *len, uint32_t *sector)
{
    struct stat st;
    int ss;
    if (fstat(fd, &st) < 0) return 0;
    if (S_ISREG(st.st_mode)) { *len = st.st_size; *sector = 512; return 1; }
    if (!S_ISBLK(st.st_mode)) { errno = ENOTTY; return 0; }
    if (ioctl(fd, BLKSSZGET, &ss) < 0 || ioctl(fd, BLKGETSIZE64, len) < 0) return 0;
    *sector = ss;
    return 1;
}

int DeviceIoControl(void *h, uint32_t code, void *in, uint32_t inSize, void *out,
                    uint32_t outSize, uint32_t *returned, void *overlapped)
{
    int fd = handle_fd(h);
    uint32_t need, sector;
    uint64_t len;
    struct disk_geometry g;
    if (returned) *returned = 0;
    if (fd < 0) return 0;
    if (code == IOCTL_DISK_GET_DRIVE_GEOMETRY) need = sizeof g;
    else if (code == IOCTL_DISK_GET_LENGTH_INFO) need = sizeof(int64_t);
    else { errno = ENOTSUP; return 0; }
    if (!out || outSize < need) { errno = EINVAL; return 0; }
    if (!disk_info(fd, &len, &sector)) return 0;
    if (code == IOCTL_DISK_GET_LENGTH_INFO) {
        memcpy(out, &len, sizeof len);
    } else {                                 /* a made-up 255-head, 63-sector layout */
        g.cylinders = len / ((uint64_t)sector * 63 * 255);
        g.media_type = 12;                   /* FixedMedia */
        g.tracks_per_cylinder = 255;
        g.sectors_per_track = 63;
        g.bytes_per_sector = sector;
        memcpy(out, &g, sizeof g);
    }
    if (returned) *returned = need;
    return 1;
}

int CloseHandle(void *h)
{
    int fd = handle_fd(h);
    return fd >= 0 && close(fd) == 0;
}
