/* Stand-in for the two INI calls of Windows' kernel32 that cIni imports. The INI work is handed
   on to GLib's GKeyFile; file names come in Windows form, so '\' is read as a path separator. */
#include <glib.h>
#include <string.h>

static GKeyFile *load(const char *file, char **path)
{
	GKeyFile *kf = g_key_file_new();
	*path = g_strdelimit(g_strdup(file), "\\", '/');
	g_key_file_load_from_file(kf, *path, G_KEY_FILE_KEEP_COMMENTS, NULL);
	return kf;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
	char *path;
	GKeyFile *kf = load(file, &path);
	char **names = section == NULL ? g_key_file_get_groups(kf, NULL)
		: key == NULL ? g_key_file_get_keys(kf, section, NULL, NULL) : NULL;
	GString *out = g_string_new(NULL);
	if (names != NULL) {
		/* every name ends in '\0' */
		for (char **n = names; *n != NULL; n++)
			g_string_append_len(out, *n, strlen(*n) + 1);
	} else if (key != NULL) {
		char *value = g_key_file_get_value(kf, section, key, NULL);
		g_string_append(out, value != NULL ? value : def != NULL ? def : "");
		g_free(value);
	}
	int n = size > 0 ? MIN((int)out->len, size - 1) : 0;
	if (size > 0) {
		memcpy(buf, out->str, n);
		buf[n] = '\0';
	}
	g_strfreev(names);
	g_string_free(out, TRUE);
	g_key_file_free(kf);
	g_free(path);
	return n;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	char *path;
	GKeyFile *kf = load(file, &path);
	if (key == NULL)
		g_key_file_remove_group(kf, section, NULL);
	else if (value == NULL)
		g_key_file_remove_key(kf, section, key, NULL);
	else
		g_key_file_set_value(kf, section, key, value);
	int ok = g_key_file_save_to_file(kf, path, NULL);
	g_key_file_free(kf);
	g_free(path);
	return ok;
}
