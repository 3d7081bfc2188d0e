/* Stand-in helper for the servo controller's serial line: a pseudo-terminal has no modem lines,
 * so Mono's SerialPort.Open fails with ENOTTY on the DTR/RTS ioctls. Loaded with LD_PRELOAD,
 * this turns that failure into success for the modem-line ioctls only.
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, req);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int r = real(fd, req, arg);
	if (r == -1 && (errno == ENOTTY || errno == EINVAL)
		&& (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC))
	{
		if (req == TIOCMGET && arg) *(int *)arg = TIOCM_DTR | TIOCM_RTS;
		return 0;
	}
	return r;
}
