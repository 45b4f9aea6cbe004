/*
 * Stand-in for ReservedFeedHandler.exe, the IPC feed handler that the server starts in MIS
 * mode with Enable_IPC_Channel once its delivery server listens. That program is not on this
 * machine; this one only keeps running under its name until it is killed, so the start, the
 * "already running" check and the kill on exit can be seen.
 */
#include <stdio.h>
#include <unistd.h>

int main(void)
{
	printf("ReservedFeedHandler stand-in running, pid %d\n", (int)getpid());
	fflush(stdout);
	for (;;)
		pause();
	return 0;
}
