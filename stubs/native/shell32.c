/*
 * Stand-in for the Windows shell (shell32.dll), over the real file system. An item ID list is a
 * malloc'd path: absolute for a full list, a bare name for an item that a folder enumerates. The
 * desktop is the user's home folder. IShellFolder and IEnumIDList are plain vtables.
 */
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define S_OK 0
#define S_FALSE 1
#define E_NOTIMPL ((int)0x80004001)
#define E_FAIL ((int)0x80004005)

#define SHGFI_DISPLAYNAME 0x200
#define SHGFI_TYPENAME 0x400
#define SHGFI_SYSICONINDEX 0x4000
#define SHGFI_PIDL 0x8
#define SHGFI_USEFILEATTRIBUTES 0x10

#define SHCONTF_NONFOLDERS 0x40

#define SFGAO_DROPTARGET 0x100
#define SFGAO_LINK 0x10000
#define SFGAO_FILESYSANCESTOR 0x10000000
#define SFGAO_FOLDER 0x20000000
#define SFGAO_FILESYSTEM 0x40000000
#define SFGAO_HASSUBFOLDER 0x80000000u

typedef struct
{
    intptr_t hIcon;
    int iIcon;
    unsigned int dwAttributes;
    char szDisplayName[260];
    char szTypeName[80];
} SHFILEINFO;

typedef struct ShellFolder ShellFolder;
typedef struct EnumIDList EnumIDList;

struct ShellFolder
{
    void **vtable;
    int refs;
    char *path;
};

struct EnumIDList
{
    void **vtable;
    int refs;
    char **names;
    int count;
    int next;
};

static const char *home(void)
{
    const char *path = getenv("HOME");
    return path ? path : "/";
}

/* A name relative to the folder, or an absolute path as it is. */
static char *join(const char *folder, const char *name)
{
    if (name[0] == '/')
        return strdup(name);
    size_t length = strlen(folder);
    char *path = malloc(length + strlen(name) + 2);
    strcpy(path, folder);
    if (length == 0 || folder[length - 1] != '/')
        strcat(path, "/");
    strcat(path, name);
    return path;
}

static int is_folder(const char *path)
{
    struct stat info;
    return stat(path, &info) == 0 && S_ISDIR(info.st_mode);
}

/* Lists the entries of a folder that are not hidden: sub-folders, and files too if asked. */
static int list_folder(const char *path, int withFiles, char ***names)
{
    int count = 0;
    *names = NULL;
    DIR *dir = opendir(path);
    if (!dir)
        return 0;
    struct dirent *entry;
    while ((entry = readdir(dir)) != NULL)
    {
        if (entry->d_name[0] == '.')
            continue;
        char *full = join(path, entry->d_name);
        int folder = is_folder(full);
        free(full);
        if (!folder && !withFiles)
            continue;
        *names = realloc(*names, (count + 1) * sizeof(char *));
        (*names)[count++] = strdup(entry->d_name);
    }
    closedir(dir);
    return count;
}

static void free_names(char **names, int count)
{
    for (int i = 0; i < count; i++)
        free(names[i]);
    free(names);
}

/* ---- IEnumIDList ---- */

static int enum_QueryInterface(EnumIDList *self, const void *riid, void **object)
{
    (void)riid;
    self->refs++;
    *object = self;
    return S_OK;
}

static unsigned int enum_AddRef(EnumIDList *self)
{
    return ++self->refs;
}

static unsigned int enum_Release(EnumIDList *self)
{
    if (--self->refs > 0)
        return self->refs;
    free_names(self->names, self->count);
    free(self);
    return 0;
}

static int enum_Next(EnumIDList *self, unsigned int celt, char **rgelt, int *fetched)
{
    (void)celt;
    if (self->next >= self->count)
    {
        *rgelt = NULL;
        *fetched = 0;
        return S_FALSE;
    }
    *rgelt = strdup(self->names[self->next++]);
    *fetched = 1;
    return S_OK;
}

static int enum_Skip(EnumIDList *self, unsigned int celt)
{
    self->next += (int)celt;
    return self->next <= self->count ? S_OK : S_FALSE;
}

static int enum_Reset(EnumIDList *self)
{
    self->next = 0;
    return S_OK;
}

static int enum_Clone(EnumIDList *self, void **clone)
{
    (void)self;
    *clone = NULL;
    return E_NOTIMPL;
}

static void *enumVtable[] = {
    enum_QueryInterface, enum_AddRef, enum_Release, enum_Next, enum_Skip, enum_Reset, enum_Clone
};

/* ---- IShellFolder ---- */

static void *folderVtable[];

static ShellFolder *new_folder(char *path)
{
    ShellFolder *folder = malloc(sizeof(ShellFolder));
    folder->vtable = folderVtable;
    folder->refs = 1;
    folder->path = path;
    return folder;
}

static int folder_QueryInterface(ShellFolder *self, const void *riid, void **object)
{
    (void)riid;
    self->refs++;
    *object = self;
    return S_OK;
}

static unsigned int folder_AddRef(ShellFolder *self)
{
    return ++self->refs;
}

static unsigned int folder_Release(ShellFolder *self)
{
    if (--self->refs > 0)
        return self->refs;
    free(self->path);
    free(self);
    return 0;
}

static int folder_NotImplemented(void)
{
    return E_NOTIMPL;
}

static int folder_EnumObjects(ShellFolder *self, void *hwnd, unsigned int flags, EnumIDList **enumerator)
{
    (void)hwnd;
    EnumIDList *list = malloc(sizeof(EnumIDList));
    list->vtable = enumVtable;
    list->refs = 1;
    list->next = 0;
    list->count = list_folder(self->path, (flags & SHCONTF_NONFOLDERS) != 0, &list->names);
    *enumerator = list;
    return S_OK;
}

static int folder_BindToObject(ShellFolder *self, const char *pidl, void *pbc, const void *riid, ShellFolder **folder)
{
    (void)pbc; (void)riid;
    char *path = join(self->path, pidl);
    if (!is_folder(path))
    {
        free(path);
        *folder = NULL;
        return E_FAIL;
    }
    *folder = new_folder(path);
    return S_OK;
}

static int folder_CompareIDs(ShellFolder *self, intptr_t lParam, const char *pidl1, const char *pidl2)
{
    (void)self; (void)lParam;
    return strcmp(pidl1, pidl2);
}

static int folder_GetAttributesOf(ShellFolder *self, int cidl, char **apidl, unsigned int *attributes)
{
    (void)cidl;
    char *path = join(self->path, *apidl);
    struct stat info;
    *attributes = 0;
    if (lstat(path, &info) == 0 && S_ISLNK(info.st_mode))
        *attributes |= SFGAO_LINK;
    if (is_folder(path))
    {
        char **names;
        int count = list_folder(path, 0, &names);
        free_names(names, count);
        *attributes |= SFGAO_FOLDER | SFGAO_FILESYSTEM | SFGAO_FILESYSANCESTOR;
        if (count > 0)
            *attributes |= SFGAO_HASSUBFOLDER;
        if (access(path, W_OK) == 0)
            *attributes |= SFGAO_DROPTARGET;
    }
    free(path);
    return S_OK;
}

static void *folderVtable[] = {
    folder_QueryInterface, folder_AddRef, folder_Release,
    folder_NotImplemented,      /* ParseDisplayName */
    folder_EnumObjects,
    folder_BindToObject,
    folder_NotImplemented,      /* BindToStorage */
    folder_CompareIDs,
    folder_NotImplemented,      /* CreateViewObject */
    folder_GetAttributesOf,
    folder_NotImplemented,      /* GetUIObjectOf */
    folder_NotImplemented,      /* GetDisplayNameOf */
    folder_NotImplemented       /* SetNameOf */
};

/* ---- shell32 exports ---- */

int SHGetDesktopFolder(ShellFolder **folder)
{
    *folder = new_folder(strdup(home()));
    return S_OK;
}

/* The desktop is the home folder; other special folders are no file-system locations. */
int SHGetSpecialFolderLocation(void *hwndOwner, unsigned int folder, char **pidl)
{
    (void)hwndOwner;
    *pidl = strdup(folder == 0 ? home() : "");
    return S_OK;
}

char *ILCombine(const char *parent, const char *child)
{
    return join(parent, child);
}

int SHGetPathFromIDList(const char *pidl, char *path)
{
    if (!pidl || pidl[0] != '/')
    {
        path[0] = '\0';
        return 0;
    }
    strcpy(path, pidl);
    return 1;
}

int ILIsEqual(const char *pidl1, const char *pidl2)
{
    return pidl1 && pidl2 && strcmp(pidl1, pidl2) == 0;
}

/* Display name, type name and icon index; the return value stands for the shell's image list. */
intptr_t SHGetFileInfo(const char *path, unsigned int fileAttributes, SHFILEINFO *info, unsigned int size, int flags)
{
    (void)fileAttributes; (void)size;
    int folder = !(flags & SHGFI_USEFILEATTRIBUTES) && is_folder(path);
    const char *name = strrchr(path, '/');
    name = (name && name[1]) ? name + 1 : path;
    if (flags & SHGFI_DISPLAYNAME)
    {
        strncpy(info->szDisplayName, name, sizeof info->szDisplayName - 1);
        info->szDisplayName[sizeof info->szDisplayName - 1] = '\0';
    }
    if (flags & SHGFI_TYPENAME)
    {
        const char *extension = strrchr(name, '.');
        if (folder)
            strcpy(info->szTypeName, "File folder");
        else if (extension && extension[1] && strlen(extension) < 60)
        {
            int i = 0;
            for (extension++; *extension; extension++)
                info->szTypeName[i++] = (char)toupper((unsigned char)*extension);
            strcpy(info->szTypeName + i, " File");
        }
        else
            strcpy(info->szTypeName, "File");
    }
    if (flags & SHGFI_SYSICONINDEX)
    {
        info->iIcon = folder ? 1 : 0;
        return 1;
    }
    return 1;
}
