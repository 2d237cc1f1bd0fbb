/* Stand-in for the Windows DLLs that the clock calls through DllImport (user32, kernel32,
 * advapi32, wininet, winmm). BlackAlarmClock2.exe.config maps them here. Each function writes one
 * line to standard error with its name and the argument that matters and reports success: nothing
 * is locked, logged off, shut down or played. */
#include <stdio.h>
#include <string.h>

int LockWorkStation(void)
{
	fprintf(stderr, "win32 stand-in: LockWorkStation\n");
	return 1;
}

int ExitWindowsEx(int flags, int reason)
{
	fprintf(stderr, "win32 stand-in: ExitWindowsEx %d\n", flags);
	return 1;
}

void *GetCurrentProcess(void)
{
	fprintf(stderr, "win32 stand-in: GetCurrentProcess\n");
	return (void *)-1;
}

int OpenProcessToken(void *process, int access, void **token)
{
	fprintf(stderr, "win32 stand-in: OpenProcessToken %d\n", access);
	*token = (void *)1;
	return 1;
}

int LookupPrivilegeValue(const char *host, const char *name, long long *luid)
{
	fprintf(stderr, "win32 stand-in: LookupPrivilegeValue %s\n", name);
	*luid = 19;
	return 1;
}

int AdjustTokenPrivileges(void *token, int disableAll, void *newState, int length, void *previous, void *returnLength)
{
	fprintf(stderr, "win32 stand-in: AdjustTokenPrivileges\n");
	return 1;
}

/* Reports a connection, as a machine online would; offline, the clock accepts a licence file
 * without asking the licence server. */
int InternetGetConnectedState(int *description, int reserved)
{
	fprintf(stderr, "win32 stand-in: InternetGetConnectedState\n");
	*description = 0;
	return 1;
}

int sndPlaySoundA(const char *sound, int flags)
{
	fprintf(stderr, "win32 stand-in: sndPlaySoundA %s\n", sound);
	return 1;
}

/* With SND_MEMORY (4) the sound is a wave image in memory: its first four bytes name it. */
int PlaySound(const char *sound, void *module, int flags)
{
	if (flags & 4)
		fprintf(stderr, "win32 stand-in: PlaySound %.4s in memory, flags %d\n", sound, flags);
	else
		fprintf(stderr, "win32 stand-in: PlaySound %s, flags %d\n", sound, flags);
	return 1;
}

int CloseHandle(void *handle)
{
	fprintf(stderr, "win32 stand-in: CloseHandle\n");
	return 1;
}
