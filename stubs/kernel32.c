/* Stand-in for kernel32's GetShortPathName, written for this project: there are no short names
   here, so the path comes back as it is; 0 when the file does not exist. Backslashes in paths
   are folder separators. */
#include <string.h>
#include <unistd.h>

int GetShortPathName(const char *longPath, char *shortPath, int size)
{
	char path[4096];
	int i, n = (int)strlen(longPath);
	if (n >= (int)sizeof(path))
		return 0;
	for (i = 0; i <= n; i++)
		path[i] = longPath[i] == '\\' ? '/' : longPath[i];
	if (access(path, F_OK) != 0)
		return 0;
	if (n >= size)
		return n + 1;
	strcpy(shortPath, longPath);
	return n;
}
