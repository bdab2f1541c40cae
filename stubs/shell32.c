/* Stand-in for the shell's PickIconDlg: the Windows dialog is not rebuilt. It shows the icon file
   it was given and reads the pick as one line from standard input: a number picks that icon of
   the same file, "file,index" an icon of another file; an empty line or the end of input cancels. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int PickIconDlg(int hWnd, char *path, int size, int *index)
{
	char line[4096];
	fprintf(stderr, "Icon file: %s\nPick an icon (index, or file,index; empty to cancel): ", path);
	if (fgets(line, sizeof line, stdin) == NULL)
		return 0;
	line[strcspn(line, "\r\n")] = '\0';
	if (line[0] == '\0')
		return 0;
	char *comma = strrchr(line, ',');
	if (comma != NULL) {
		*comma = '\0';
		snprintf(path, size, "%s", line);
		*index = atoi(comma + 1);
	} else {
		*index = atoi(line);
	}
	return 1;
}
