/* Stand-in for the card reader's plug-in ic_mwrf.dll: a device these machines lack.
   The card on the reader is the file that IC_MWRF_CARD names; with it unset there is no reader. */
#include <errno.h>
#include <fcntl.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static int opened;

static int open_card(int flags)
{
    int fd = open(getenv("IC_MWRF_CARD"), flags);
    return fd >= 0 ? fd : errno == ENOENT ? -2 : -5;
}

void GetPlugName(char *szbuffer)
{
    strcpy(szbuffer, "ic_mwrf stub");
}

int GetPlugInfo(void)
{
    return 1;
}

int OpenDevice(const char *szOpenStr)
{
    opened = getenv("IC_MWRF_CARD") != NULL;
    return opened;
}

int CloseDevice(void)
{
    opened = 0;
    return 0;
}

int Read(char *szBuffer, int iMaxLen)
{
    if (!opened)
        return -1;
    if (iMaxLen < 16)
        return -4;
    int fd = open_card(O_RDONLY);
    if (fd < 0)
        return fd;
    int n = read(fd, szBuffer, iMaxLen);
    close(fd);
    if (n < 0)
        return -5;
    szBuffer[n] = 0;
    return n;
}

int Write(const char *szBuffer, int iLen)
{
    if (!opened)
        return -1;
    int fd = open_card(O_WRONLY | O_TRUNC);
    if (fd < 0)
        return fd;
    int n = strnlen(szBuffer, iLen);
    int written = write(fd, szBuffer, n);
    close(fd);
    return written == n ? n : -5;
}
