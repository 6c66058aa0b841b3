/*
 * STAND-IN for the Windows shell and GDI (user32, shell32, ole32, Gdi32) and for the mail program
 * behind Simple MAPI (MAPI32.DLL), not the real things.
 * Built by build.sh into libuser32.so, libshell32.so, libole32.so, libGdi32.so and libMAPI32.DLL.so
 * beside the programs, so that Mono finds the functions that QuavoLix's declarations call.
 * Menus are recorded and printed (one line an item), DROPFILES blocks are parsed for real,
 * ReleaseStgMedium frees the HGLOBAL, the painting and notification calls do nothing, and
 * MAPISendMail prints the message it is given (subject, recipients, each attachment's path and
 * size) as the mail program would show it, and answers success.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define MF_POPUP 0x10u
#define MF_SEPARATOR 0x800u
#define TYMED_HGLOBAL 1u

typedef uint16_t WCHAR;

static uintptr_t next_menu = 0x1000;

/* Prints a UTF-16 string as UTF-8 (characters of the Basic Multilingual Plane). */
static void print_wide(const WCHAR *s)
{
	for (; s && *s; s++) {
		WCHAR c = *s;
		if (c < 0x80)
			putchar(c);
		else if (c < 0x800) {
			putchar(0xC0 | (c >> 6));
			putchar(0x80 | (c & 0x3F));
		} else {
			putchar(0xE0 | (c >> 12));
			putchar(0x80 | ((c >> 6) & 0x3F));
			putchar(0x80 | (c & 0x3F));
		}
	}
}

void *CreatePopupMenu(void)
{
	return (void *)next_menu++;
}

int InsertMenuW(void *menu, uint32_t position, uint32_t flags, uintptr_t id, const WCHAR *text)
{
	printf("menu %#lx [%u] ", (unsigned long)(uintptr_t)menu, position);
	if (flags & MF_SEPARATOR)
		printf("separator");
	else {
		if (flags & MF_POPUP)
			printf("popup %#lx ", (unsigned long)id);
		else
			printf("id %lu ", (unsigned long)id);
		putchar('"');
		print_wide(text);
		putchar('"');
	}
	putchar('\n');
	fflush(stdout);
	return 1;
}

int SetMenuItemBitmaps(void *menu, uint32_t position, uint32_t flags, void *unchecked, void *checked)
{
	return 1;
}

/* DROPFILES: DWORD pFiles; POINT pt; BOOL fNC; BOOL fWide; then the paths from pFiles, each
 * ended by a null, the list ended by a second null. */
uint32_t DragQueryFileW(const uint8_t *drop, uint32_t index, WCHAR *buffer, int32_t size)
{
	uint32_t offset = *(const uint32_t *)drop;
	int wide = *(const int32_t *)(drop + 16);
	const uint8_t *p = drop + offset;
	uint32_t n = 0;

	for (;;) {
		uint32_t len = 0;
		if (wide)
			while (((const WCHAR *)p)[len])
				len++;
		else
			while (p[len])
				len++;
		if (len == 0)
			return index == 0xFFFFFFFFu ? n : 0;
		if (n == index) {
			uint32_t i;
			if (buffer == NULL)
				return len;
			if (size <= 0)
				return 0;
			for (i = 0; i < len && i < (uint32_t)size - 1; i++)
				buffer[i] = wide ? ((const WCHAR *)p)[i] : p[i];
			buffer[i] = 0;
			return i;
		}
		p += (len + 1) * (wide ? 2 : 1);
		n++;
	}
}

/* Mono's System.Runtime.InteropServices.ComTypes.STGMEDIUM declares pUnkForRelease first, and
 * Mono marshals the fields in that order (Windows has tymed, the handle, then pUnkForRelease). */
typedef struct {
	void **unk_for_release;
	uint32_t tymed;
	void *handle;
} STGMEDIUM;

void ReleaseStgMedium(STGMEDIUM *medium)
{
	if (medium->unk_for_release) {
		/* IUnknown::Release is the third entry of the object's table. */
		uint32_t (*release)(void *) = ((uint32_t (**)(void *))*medium->unk_for_release)[2];
		release(medium->unk_for_release);
	} else if (medium->tymed == TYMED_HGLOBAL && medium->handle)
		free(medium->handle);
	medium->handle = NULL;
}

void SHChangeNotify(int32_t event, uint32_t flags, void *item1, void *item2)
{
}

int32_t SendMessage(void *window, int32_t message, void *wparam, int32_t lparam)
{
	return 0;
}

int32_t BitBlt(void *dest, int32_t x, int32_t y, int32_t width, int32_t height, void *source, int32_t sx, int32_t sy, uint32_t rop)
{
	return 0;
}

/* Simple MAPI's structures (ULONG is 32 bits, as on Windows). */
typedef struct {
	uint32_t reserved, recip_class;
	const char *name, *address;
	uint32_t entry_id_size;
	void *entry_id;
} MapiRecipDesc;

typedef struct {
	uint32_t reserved, flags, position;
	const char *path, *name;
	void *type;
} MapiFileDesc;

typedef struct {
	uint32_t reserved;
	const char *subject, *note, *message_type, *date_received, *conversation_id;
	uint32_t flags;
	MapiRecipDesc *originator;
	uint32_t recip_count;
	MapiRecipDesc *recips;
	uint32_t file_count;
	MapiFileDesc *files;
} MapiMessage;

uint32_t MAPISendMail(uintptr_t session, uintptr_t ui_param, const MapiMessage *message, uint32_t flags, uint32_t reserved)
{
	uint32_t i;
	printf("mail flags %#x subject \"%s\" body \"%s\"\n", flags, message->subject ? message->subject : "", message->note ? message->note : "");
	for (i = 0; i < message->recip_count; i++)
		printf("mail to (class %u) \"%s\" <%s>\n", message->recips[i].recip_class, message->recips[i].name ? message->recips[i].name : "",
			message->recips[i].address ? message->recips[i].address : "");
	for (i = 0; i < message->file_count; i++) {
		/* The path is a Windows one: its '\' are this system's '/'. */
		char path[4096];
		struct stat st;
		char *c;
		snprintf(path, sizeof path, "%s", message->files[i].path);
		for (c = path; *c; c++)
			if (*c == '\\')
				*c = '/';
		if (stat(path, &st) == 0)
			printf("mail attachment \"%s\" %lld bytes\n", message->files[i].path, (long long)st.st_size);
		else
			printf("mail attachment \"%s\" missing\n", message->files[i].path);
	}
	fflush(stdout);
	return 0;
}
