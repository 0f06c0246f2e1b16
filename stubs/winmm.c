/* Stand-in for winmm's mciSendString, written for this project, for the commands that the
   program sends: open <file> type MPEGVideo alias <a>, play <a> from 0, stop <a>, close <a>, and
   status "<file>" length (a WAV file's length in milliseconds). 0 on success, an MCI error number
   otherwise. There is no sound device: playing only marks the device as playing. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_FILE_NOT_FOUND 275
#define MCIERR_MISSING_PARAMETER 279
#define DEVICES 16

static struct { char alias[256]; char file[4096]; int playing; } devices[DEVICES];

static void unix_path(char *path)
{
	for (; *path; path++)
		if (*path == '\\')
			*path = '/';
}

static int find(const char *alias)
{
	int i;
	for (i = 0; i < DEVICES; i++)
		if (devices[i].alias[0] && strcmp(devices[i].alias, alias) == 0)
			return i;
	return -1;
}

/* Length of a WAV file in milliseconds, from its fmt and data chunks; -1 when it is none. */
static long wav_length(const char *file)
{
	unsigned char head[12], chunk[8], fmt[16];
	unsigned long size, rate = 0;
	long length = -1;
	FILE *f = fopen(file, "rb");
	if (!f)
		return -1;
	if (fread(head, 1, 12, f) == 12 && memcmp(head, "RIFF", 4) == 0 && memcmp(head + 8, "WAVE", 4) == 0)
		while (fread(chunk, 1, 8, f) == 8) {
			size = chunk[4] | chunk[5] << 8 | chunk[6] << 16 | (unsigned long)chunk[7] << 24;
			if (memcmp(chunk, "data", 4) == 0) {
				long here = ftell(f), end;
				fseek(f, 0, SEEK_END);
				end = ftell(f);
				if ((unsigned long)(end - here) < size)
					size = end - here;
				if (rate > 0)
					length = (long)(size * 1000.0 / rate);
				break;
			}
			if (memcmp(chunk, "fmt ", 4) == 0 && size >= 16) {
				if (fread(fmt, 1, 16, f) != 16)
					break;
				rate = fmt[8] | fmt[9] << 8 | fmt[10] << 16 | (unsigned long)fmt[11] << 24;
				size -= 16;
			}
			fseek(f, size + (size & 1), SEEK_CUR);
		}
	fclose(f);
	return length;
}

int mciSendString(const char *command, char *ret, int retLength, void *callback)
{
	char verb[32] = "", target[4096] = "", rest[4096] = "", file[4096];
	int i;
	if (ret && retLength > 0)
		ret[0] = 0;
	if (sscanf(command, "%31s", verb) != 1)
		return MCIERR_UNRECOGNIZED_COMMAND;
	command += strspn(command, " ") + strlen(verb);
	command += strspn(command, " ");
	if (*command == '"') {
		const char *end = strchr(command + 1, '"');
		if (!end)
			return MCIERR_MISSING_PARAMETER;
		snprintf(target, sizeof(target), "%.*s", (int)(end - command - 1), command + 1);
		command = end + 1;
	} else if (sscanf(command, "%4095s", target) == 1)
		command += strlen(target);
	else
		return MCIERR_MISSING_PARAMETER;
	snprintf(rest, sizeof(rest), "%s", command + strspn(command, " "));

	if (strcmp(verb, "open") == 0) {
		const char *alias = strstr(rest, "alias ");
		FILE *f;
		if (!alias)
			return MCIERR_MISSING_PARAMETER;
		alias += 6;
		snprintf(file, sizeof(file), "%s", target);
		unix_path(file);
		if (!(f = fopen(file, "rb")))
			return MCIERR_FILE_NOT_FOUND;
		fclose(f);
		if (find(alias) >= 0)
			return MCIERR_INVALID_DEVICE_NAME;
		for (i = 0; i < DEVICES && devices[i].alias[0]; i++)
			;
		if (i == DEVICES)
			return MCIERR_INVALID_DEVICE_NAME;
		snprintf(devices[i].alias, sizeof(devices[i].alias), "%s", alias);
		snprintf(devices[i].file, sizeof(devices[i].file), "%s", file);
		devices[i].playing = 0;
		return 0;
	}
	if (strcmp(verb, "status") == 0) {
		long length;
		if (strcmp(rest, "length") != 0)
			return MCIERR_UNRECOGNIZED_COMMAND;
		snprintf(file, sizeof(file), "%s", target);
		unix_path(file);
		if ((length = wav_length(file)) < 0)
			return MCIERR_FILE_NOT_FOUND;
		if (ret && retLength > 0)
			snprintf(ret, retLength, "%ld", length);
		return 0;
	}
	if ((i = find(target)) < 0)
		return MCIERR_INVALID_DEVICE_NAME;
	if (strcmp(verb, "play") == 0)
		devices[i].playing = 1;
	else if (strcmp(verb, "stop") == 0)
		devices[i].playing = 0;
	else if (strcmp(verb, "close") == 0)
		devices[i].alias[0] = 0;
	else
		return MCIERR_UNRECOGNIZED_COMMAND;
	return 0;
}
