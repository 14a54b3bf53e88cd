/*
 * Stand-in for the Windows functions (KERNEL32) that the module calls: pointer encoding for
 * the exit lists, and the debugger output, which goes to standard error here.
 */
#include <stdint.h>
#include <stdio.h>
#include <sys/random.h>

static uintptr_t secret;

/* The secret is drawn once a process, before any pointer is encoded. */
__attribute__((constructor)) static void init_secret(void)
{
	if (getrandom(&secret, sizeof secret, 0) != sizeof secret || secret == 0)
		secret = (uintptr_t)&secret;
}

void *EncodePointer(void *ptr)
{
	return (void *)((uintptr_t)ptr ^ secret);
}

void *DecodePointer(void *ptr)
{
	return (void *)((uintptr_t)ptr ^ secret);
}

void OutputDebugStringA(const char *text)
{
	fputs(text, stderr);
	fflush(stderr);
}
