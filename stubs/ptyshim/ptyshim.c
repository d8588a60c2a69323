/* Stand-in for the modem-line and parity support a pty lacks: LD_PRELOAD shim so TIOCMBIS/TIOCMBIC/TIOCMSET/TIOCMGET
   and tcsetattr with parity succeed on a pty. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

typedef int (*ioctl_fn)(int, unsigned long, ...);

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real_ioctl;
    va_list ap;
    void *arg;
    int rc;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");
    rc = real_ioctl(fd, request, arg);
    if (rc == -1 && (errno == ENOTTY || errno == EINVAL)
        && (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
        /* a pty has no modem lines: report DSR, CTS and CD present, accept any change */
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD | TIOCM_DTR | TIOCM_RTS;
        errno = 0;
        rc = 0;
    }
    return rc;
}

typedef int (*tcsetattr_fn)(int, int, const struct termios *);

/* a pty has no parity: glibc's EINVAL for the dropped PARENB is taken as success without it */
int tcsetattr(int fd, int act, const struct termios *t)
{
    static tcsetattr_fn real_tcsetattr;
    int rc;

    if (!real_tcsetattr)
        real_tcsetattr = (tcsetattr_fn)dlsym(RTLD_NEXT, "tcsetattr");
    rc = real_tcsetattr(fd, act, t);
    if (rc == -1 && errno == EINVAL && (t->c_cflag & PARENB)) {
        struct termios n = *t;
        n.c_cflag &= ~PARENB;
        rc = real_tcsetattr(fd, act, &n);
    }
    return rc;
}
