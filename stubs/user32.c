/* Stand-in for Windows' user32 SendMessage: there is no shell to tell here, so the message is
   reported on standard error and nothing else happens. */
#include <stdio.h>

int SendMessage(int hWnd, int msg, int wParam, int lParam)
{
	fprintf(stderr, "SendMessage hWnd=0x%x msg=0x%x wParam=0x%x lParam=%d\n", hWnd, msg, wParam, lParam);
	return 0;
}
