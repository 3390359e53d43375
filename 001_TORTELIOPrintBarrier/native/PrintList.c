/*
 * PrintList.Dll (libPrintList.so here): the program's printer list and its pipe to the server.
 * CreatePrinterInfoFile writes the printer list file, one line per printer of this machine
 * (from CUPS):  printer name <TAB> driver (make and model) <TAB> paper names, comma-separated
 * GetPrintList, GetPrnDriver and GetPaperList2 read the printer names, a printer's driver and a
 * driver's paper names back from that file, into the callers' buffers.
 * PipeComm sends a division to the server over its pipe, a Unix socket at PIPE_PATH, as one
 * line, and the server answers "OK" or "NG".
 * Paths may come with Windows separators ('\'); they are read as '/'.
 */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <sys/un.h>

#define PIPE_PATH "/tmp/pbcsrv/pipe"

typedef struct { char *name, *value; } cups_option_t;
typedef struct { char *name, *instance; int is_default, num_options; cups_option_t *options; } cups_dest_t;

static char *unix_path(const char *path)
{
	char *p = strdup(path), *c;
	for (c = p; *c; c++)
		if (*c == '\\')
			*c = '/';
	return p;
}

/* Paper names of a PPD file: the text of each "*PageSize Name/Text:" line (else its name). */
static void write_papers(FILE *out, const char *ppd)
{
	FILE *in = fopen(ppd, "r");
	char line[1024], *name, *end;
	int n = 0;
	if (in == NULL)
		return;
	while (fgets(line, sizeof line, in))
		if (strncmp(line, "*PageSize ", 10) == 0 && (end = strchr(line, ':')) != NULL) {
			*end = 0;
			name = strchr(line + 10, '/');
			name = name != NULL ? name + 1 : line + 10;
			fprintf(out, "%s%s", n++ ? "," : "", name);
		}
	fclose(in);
}

int CreatePrinterInfoFile(const char *lpFilePath)
{
	char *path = unix_path(lpFilePath);
	FILE *out = fopen(path, "w");
	void *cups = dlopen("libcups.so.2", RTLD_NOW);
	int (*getDests)(cups_dest_t **);
	void (*freeDests)(int, cups_dest_t *);
	const char *(*getOption)(const char *, int, cups_option_t *);
	const char *(*getPPD)(const char *);
	cups_dest_t *dests = NULL;
	int i, n = 0;

	free(path);
	if (out == NULL)
		return 0;
	if (cups != NULL) {
		getDests = dlsym(cups, "cupsGetDests");
		freeDests = dlsym(cups, "cupsFreeDests");
		getOption = dlsym(cups, "cupsGetOption");
		getPPD = dlsym(cups, "cupsGetPPD");
		n = getDests(&dests);
		for (i = 0; i < n; i++) {
			const char *model = getOption("printer-make-and-model", dests[i].num_options, dests[i].options);
			const char *ppd = getPPD(dests[i].name);
			fprintf(out, "%s\t%s\t", dests[i].name, model != NULL ? model : dests[i].name);
			if (ppd != NULL) {
				write_papers(out, ppd);
				unlink(ppd);
			}
			fputc('\n', out);
		}
		freeDests(n, dests);
		/* libcups stays loaded: unloading it crashes the process at exit. */
	}
	return fclose(out) == 0;
}

/* Reads the printer list file line by line; each line is split into its three fields and
 * passed to match, until match returns nonzero. Returns that value, 0 when none matched. */
static int read_list(const char *lpFilePath, int (*match)(char **, const char *, char *), const char *key, char *out)
{
	char *path = unix_path(lpFilePath);
	FILE *in = fopen(path, "r");
	char line[8192], *f[3];
	int ret = 0;

	free(path);
	if (in == NULL)
		return 0;
	while (!ret && fgets(line, sizeof line, in)) {
		line[strcspn(line, "\r\n")] = 0;
		f[0] = line;
		if ((f[1] = strchr(f[0], '\t')) == NULL || (f[2] = strchr(++f[1], '\t')) == NULL)
			continue;
		f[1][-1] = 0;
		*f[2]++ = 0;
		ret = match(f, key, out);
	}
	fclose(in);
	return ret;
}

/* Printer names, comma-separated (FrmPrinterSelect's buffer: 8192 bytes). */
static int add_name(char **f, const char *key, char *out)
{
	size_t n = strlen(out);
	snprintf(out + n, 8192 - n, "%s%s", n ? "," : "", f[0]);
	return 0;
}

int GetPrintList(const char *lpFilePath, char *lpPrintNames)
{
	*lpPrintNames = 0;
	read_list(lpFilePath, add_name, NULL, lpPrintNames);
	return *lpPrintNames != 0;
}

/* A printer's driver (FrmPrinterSelect's buffer: 512 bytes). */
static int driver_of(char **f, const char *printer, char *out)
{
	return strcmp(f[0], printer) == 0 && snprintf(out, 512, "%s", f[1]) >= 0;
}

int GetPrnDriver(const char *lpFilePath, const char *lpPrintName, char *lpPrnDrvName)
{
	return read_list(lpFilePath, driver_of, lpPrintName, lpPrnDrvName);
}

/* A driver's paper names, comma-separated (FrmLimitSet's buffer: 2048 bytes). */
static int papers_of(char **f, const char *driver, char *out)
{
	return strcmp(f[1], driver) == 0 && *f[2] && snprintf(out, 2048, "%s", f[2]) >= 0;
}

int GetPaperList2(const char *lpFilePath, const char *lpDrvName, char *lpPaperName)
{
	return read_list(lpFilePath, papers_of, lpDrvName, lpPaperName);
}

int PipeComm(const char *lpDivision)
{
	struct sockaddr_un addr = { AF_UNIX, PIPE_PATH };
	char reply[8] = "";
	int fd = socket(AF_UNIX, SOCK_STREAM, 0), n, ok;

	if (fd < 0)
		return 0;
	ok = connect(fd, (struct sockaddr *)&addr, sizeof addr) == 0
		&& dprintf(fd, "%s\n", lpDivision) > 0
		&& (n = read(fd, reply, sizeof reply - 1)) > 0
		&& strncmp(reply, "OK", 2) == 0;
	close(fd);
	return ok;
}
