/* Stand-in for the Windows kernel32.dll calls that src/Borland/Vcl/Units/Windows.cs imports, built
   as libkernel32.dll.so: the serial port over a POSIX terminal device, the time zone from the C
   library's current zone (TZ), and Sleep. A handle is the file descriptor; 0 is never handed out. */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

typedef struct {
    uint32_t DCBlength, BaudRate, Flags;
    uint16_t wReserved, XonLim, XoffLim;
    uint8_t ByteSize, Parity, StopBits;
    char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
    uint16_t wReserved1;
} DCB;

typedef struct { uint32_t Flags, cbInQue, cbOutQue; } COMSTAT;

typedef struct {
    uint32_t ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant;
    uint32_t WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant;
} COMMTIMEOUTS;

typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

typedef struct {
    int32_t Bias;
    uint16_t StandardName[32];
    SYSTEMTIME StandardDate;
    int32_t StandardBias;
    uint16_t DaylightName[32];
    SYSTEMTIME DaylightDate;
    int32_t DaylightBias;
} TIME_ZONE_INFORMATION;

enum { fBinary = 0x1, fParity = 0x2 };
enum { NOPARITY, ODDPARITY, EVENPARITY, MARKPARITY, SPACEPARITY };
enum { PURGE_TXCLEAR = 0x4, PURGE_RXCLEAR = 0x8 };

static const struct { uint32_t rate; speed_t speed; } Speeds[] = {
    {110, B110}, {300, B300}, {600, B600}, {1200, B1200}, {2400, B2400}, {4800, B4800}, {9600, B9600},
    {19200, B19200}, {38400, B38400}, {57600, B57600}, {115200, B115200}, {230400, B230400}};

/* "\\.\COMn" opens the path that the environment variable COMn names, else /dev/ttyS(n-1). */
int CreateFile(const char *lpFileName, uint32_t dwDesiredAccess, uint32_t dwShareMode, void *lpSecurityAttributes,
               uint32_t dwCreationDisposition, uint32_t dwFlagsAndAttributes, int hTemplateFile)
{
    const char *port = strrchr(lpFileName, '\\');
    const char *setting;
    char path[4096];
    int fd;
    port = port ? port + 1 : lpFileName;
    setting = getenv(port);
    if (setting)
        snprintf(path, sizeof path, "%s", setting);
    else if (strncasecmp(port, "COM", 3) == 0 && atoi(port + 3) > 0)
        snprintf(path, sizeof path, "/dev/ttyS%d", atoi(port + 3) - 1);
    else {
        errno = ENOENT;
        return -1;
    }
    fd = open(path, O_RDWR | O_NOCTTY);
    if (fd == 0) {
        int moved = fcntl(fd, F_DUPFD, 1);
        close(fd);
        fd = moved;
    }
    return fd;
}

int SetupComm(int hFile, uint32_t dwInQueue, uint32_t dwOutQueue)
{
    return isatty(hFile);
}

int GetCommState(int hFile, DCB *lpDCB)
{
    struct termios t;
    size_t i;
    if (tcgetattr(hFile, &t) != 0)
        return 0;
    memset(lpDCB, 0, sizeof *lpDCB);
    lpDCB->DCBlength = sizeof *lpDCB;
    for (i = 0; i < sizeof Speeds / sizeof *Speeds; i++)
        if (Speeds[i].speed == cfgetospeed(&t))
            lpDCB->BaudRate = Speeds[i].rate;
    lpDCB->Flags = fBinary | ((t.c_cflag & PARENB) ? fParity : 0);
    lpDCB->ByteSize = (t.c_cflag & CSIZE) == CS5 ? 5 : (t.c_cflag & CSIZE) == CS6 ? 6 : (t.c_cflag & CSIZE) == CS7 ? 7 : 8;
    if (!(t.c_cflag & PARENB))
        lpDCB->Parity = NOPARITY;
    else if (t.c_cflag & CMSPAR)
        lpDCB->Parity = (t.c_cflag & PARODD) ? MARKPARITY : SPACEPARITY;
    else
        lpDCB->Parity = (t.c_cflag & PARODD) ? ODDPARITY : EVENPARITY;
    lpDCB->StopBits = (t.c_cflag & CSTOPB) ? 2 : 0;
    return 1;
}

/* Raw (binary) mode with the DCB's rate, data bits, parity and stop bits; 1.5 stop bits are sent
   as the device's long stop (CSTOPB). A rate the device lacks fails. */
int SetCommState(int hFile, const DCB *lpDCB)
{
    static const tcflag_t Sizes[] = {CS5, CS6, CS7, CS8};
    struct termios t;
    size_t i;
    speed_t speed = 0;
    for (i = 0; i < sizeof Speeds / sizeof *Speeds; i++)
        if (Speeds[i].rate == lpDCB->BaudRate)
            speed = Speeds[i].speed;
    if (!speed || lpDCB->ByteSize < 5 || lpDCB->ByteSize > 8 || lpDCB->Parity > SPACEPARITY || lpDCB->StopBits > 2) {
        errno = EINVAL;
        return 0;
    }
    if (tcgetattr(hFile, &t) != 0)
        return 0;
    cfmakeraw(&t);
    cfsetispeed(&t, speed);
    cfsetospeed(&t, speed);
    t.c_cflag &= ~(CSIZE | PARENB | PARODD | CMSPAR | CSTOPB);
    t.c_cflag |= Sizes[lpDCB->ByteSize - 5] | CLOCAL | CREAD;
    if (lpDCB->Parity != NOPARITY)
        t.c_cflag |= PARENB;
    if (lpDCB->Parity == ODDPARITY || lpDCB->Parity == MARKPARITY)
        t.c_cflag |= PARODD;
    if (lpDCB->Parity == MARKPARITY || lpDCB->Parity == SPACEPARITY)
        t.c_cflag |= CMSPAR;
    if (lpDCB->StopBits != 0)
        t.c_cflag |= CSTOPB;
    return tcsetattr(hFile, TCSANOW, &t) == 0;
}

/* The device keeps its own timing: a read asks only for the bytes already queued, and nothing here
   writes, so the timeouts are taken as they are. */
int SetCommTimeouts(int hFile, const COMMTIMEOUTS *lpCommTimeouts)
{
    return isatty(hFile);
}

int ClearCommError(int hFile, uint32_t *lpErrors, COMSTAT *lpStat)
{
    int in = 0, out = 0;
    *lpErrors = 0;
    memset(lpStat, 0, sizeof *lpStat);
    if (ioctl(hFile, FIONREAD, &in) != 0 || ioctl(hFile, TIOCOUTQ, &out) != 0)
        return 0;
    lpStat->cbInQue = (uint32_t) in;
    lpStat->cbOutQue = (uint32_t) out;
    return 1;
}

int ReadFile(int hFile, uint8_t *Buffer, uint32_t nNumberOfBytesToRead, uint32_t *lpNumberOfBytesRead, void *lpOverlapped)
{
    ssize_t n = read(hFile, Buffer, nNumberOfBytesToRead);
    *lpNumberOfBytesRead = n > 0 ? (uint32_t) n : 0;
    return n >= 0;
}

int PurgeComm(int hFile, uint32_t dwFlags)
{
    int queue = (dwFlags & PURGE_RXCLEAR) && (dwFlags & PURGE_TXCLEAR) ? TCIOFLUSH : (dwFlags & PURGE_RXCLEAR) ? TCIFLUSH : TCOFLUSH;
    if (hFile <= 0) { /* 0 is no handle, never standard input */
        errno = EBADF;
        return 0;
    }
    return tcflush(hFile, queue) == 0;
}

int CloseHandle(int hObject)
{
    return close(hObject) == 0;
}

void Sleep(uint32_t dwMilliseconds)
{
    struct timespec t = {dwMilliseconds / 1000, (long) (dwMilliseconds % 1000) * 1000000L};
    nanosleep(&t, NULL);
}

static void Widen(uint16_t *To, const char *From)
{
    int i;
    for (i = 0; i < 31 && From && From[i]; i++)
        To[i] = (unsigned char) From[i];
}

/* Bias, StandardBias and DaylightBias in minutes, UTC = local time + bias. Returns 0 for a zone
   without daylight saving time this year, else 1 in standard time and 2 in daylight time. */
uint32_t GetTimeZoneInformation(TIME_ZONE_INFORMATION *lpTimeZoneInformation)
{
    time_t now = time(NULL), t;
    struct tm local, probe;
    long standard, daylight_offset = 0;
    int month, has_daylight = 0;
    memset(lpTimeZoneInformation, 0, sizeof *lpTimeZoneInformation);
    tzset();
    localtime_r(&now, &local);
    standard = local.tm_gmtoff;
    for (month = 0; month < 12; month++) {
        t = now + (time_t) month * 31 * 24 * 3600;
        localtime_r(&t, &probe);
        if (probe.tm_isdst > 0) {
            has_daylight = 1;
            daylight_offset = probe.tm_gmtoff;
        } else
            standard = probe.tm_gmtoff;
    }
    lpTimeZoneInformation->Bias = (int32_t) (-standard / 60);
    Widen(lpTimeZoneInformation->StandardName, tzname[0]);
    Widen(lpTimeZoneInformation->DaylightName, tzname[1]);
    if (!has_daylight)
        return 0;
    lpTimeZoneInformation->DaylightBias = (int32_t) (-(daylight_offset - standard) / 60);
    return local.tm_isdst > 0 ? 2 : 1;
}
