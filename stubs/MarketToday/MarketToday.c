/*
 * Stand-in for MarketToday.UI.exe, the Market Today program that the server starts in MIS
 * mode once its delivery server listens. That program is not on this machine; this one only
 * keeps running under its name until it is killed, so the start, the "already running" check
 * and the kill on exit can be seen.
 */
#include <stdio.h>
#include <unistd.h>

int main(void)
{
	printf("MarketToday.UI stand-in running, pid %d\n", (int)getpid());
	fflush(stdout);
	for (;;)
		pause();
	return 0;
}
