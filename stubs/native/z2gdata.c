/*
 * Stand-in for the CAD host's native bridge Z2Gdata.DLL (the host cannot run here). It answers
 * the calls of Zip2GoNS.CHook from the environment that stubs/HostRunner sets up:
 *   Z2G_HOST_DIR  the host's installation folder
 *   Z2G_REGKEY    the host's registry key name
 *   Z2G_PART      the open part's description, a Zip2GoData XML file (unset: no part is open)
 *   Z2G_UNITS     "metric" or "mm" for metric parts, anything else for inch
 *   Z2G_DIRTY     "1" when the part has unsaved changes
 * The string table is the text file Zip2GoRes.txt beside this library. Help and mail requests
 * are appended to Zip2GoHost.log in the host folder (there is no help viewer and no mail
 * client). The licence key it reports is a stand-in with no licence and no products.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { int id; char *text; } ResString;

static ResString *resStrings = NULL;
static int resCount = 0;

static const char *env(const char *name)
{
    const char *value = getenv(name);
    return value ? value : "";
}

/* Copies a folder name and ends it with a separator, as the host gives its folders. */
static int copy_folder(char *out, const char *folder)
{
    size_t length = strlen(folder);
    strcpy(out, folder);
    if (length > 0 && folder[length - 1] != '/')
        strcpy(out + length++, "/");
    return (int)length;
}

int GetMainWelrivikDir(char *dir)
{
    return copy_folder(dir, env("Z2G_HOST_DIR"));
}

int GetCHookDir(char *dir)
{
    Dl_info info;
    char folder[4096];
    dladdr((void *)GetCHookDir, &info);
    strncpy(folder, info.dli_fname, sizeof folder - 1);
    folder[sizeof folder - 1] = '\0';
    char *slash = strrchr(folder, '/');
    if (slash)
        slash[1] = '\0';
    else
        strcpy(folder, "./");
    return copy_folder(dir, folder);
}

int GetResourceFilePath(char *filePath)
{
    GetCHookDir(filePath);
    strcat(filePath, "Zip2GoRes.txt");
    return (int)strlen(filePath);
}

int GetXRegKeyName(char *key)
{
    strcpy(key, env("Z2G_REGKEY"));
    return (int)strlen(key);
}

/* Writes the open part's description to xmlFileName; false when no part is open. */
int GetZip2GoData(const char *xmlFileName)
{
    FILE *in = fopen(env("Z2G_PART"), "rb");
    if (!in)
        return 0;
    FILE *out = fopen(xmlFileName, "wb");
    if (!out)
    {
        fclose(in);
        return 0;
    }
    char buffer[8192];
    size_t count;
    while ((count = fread(buffer, 1, sizeof buffer, in)) > 0)
        fwrite(buffer, 1, count, out);
    fclose(in);
    fclose(out);
    return 1;
}

/* Writes the stand-in key: no licence, no products. */
int64_t GetHASPinfo(const char *xmlFileName)
{
    FILE *out = fopen(xmlFileName, "w");
    if (!out)
        return 0;
    fputs("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n"
          "<HASPdata>\n"
          "  <Number>0</Number>\n"
          "  <Type>None</Type>\n"
          "  <UserType>None</UserType>\n"
          "  <Timed>false</Timed>\n"
          "  <DaysLeft>0</DaysLeft>\n"
          "  <MastercamCONNECT><Enabled>false</Enabled><DaysLeft>0</DaysLeft><ExpirationDate /><Expired>false</Expired></MastercamCONNECT>\n"
          "  <Products />\n"
          "  <ProductOptions><Solids>false</Solids><FiveAxis>false</FiveAxis></ProductOptions>\n"
          "</HASPdata>\n", out);
    fclose(out);
    return 1;
}

static void log_request(const char *request, const char *file, int id)
{
    char path[4096];
    copy_folder(path, env("Z2G_HOST_DIR"));
    strcat(path, "Zip2GoHost.log");
    FILE *log = fopen(path, "a");
    if (!log)
        return;
    if (id >= 0)
        fprintf(log, "%s\t%s\t%d\n", request, file, id);
    else
        fprintf(log, "%s\t%s\n", request, file);
    fclose(log);
}

void GetDialogHelp(const char *helpFileName, int hlpID)
{
    log_request("help", helpFileName, hlpID);
}

void MailArchive(const char *fileName)
{
    log_request("mail", fileName, -1);
}

int IsMetricUnits(void)
{
    return strcasecmp(env("Z2G_UNITS"), "metric") == 0 || strcasecmp(env("Z2G_UNITS"), "mm") == 0;
}

int IsFileDirty(void)
{
    return strcmp(env("Z2G_DIRTY"), "1") == 0;
}

void FreeResDLL(void)
{
    for (int i = 0; i < resCount; i++)
        free(resStrings[i].text);
    free(resStrings);
    resStrings = NULL;
    resCount = 0;
}

/* Loads the string table: one "<id><TAB><text>" a line, "#" lines are comments. */
int InitResDLL(const char *fileName)
{
    FILE *in = fopen(fileName, "r");
    if (!in)
        return 0;
    FreeResDLL();
    char line[4096];
    while (fgets(line, sizeof line, in))
    {
        char *tab = strchr(line, '\t');
        if (line[0] == '#' || !tab)
            continue;
        line[strcspn(line, "\r\n")] = '\0';
        char *text = malloc(strlen(tab + 1) + 1), *to = text;
        for (const char *from = tab + 1; *from; from++)
        {
            if (from[0] == '\\' && from[1] == 'n')
            {
                *to++ = '\n';
                from++;
            }
            else
                *to++ = *from;
        }
        *to = '\0';
        resStrings = realloc(resStrings, (resCount + 1) * sizeof(ResString));
        resStrings[resCount].id = atoi(line);
        resStrings[resCount++].text = text;
    }
    fclose(in);
    return resCount > 0;
}

int GetResStr(int resID, char *resString)
{
    for (int i = 0; i < resCount; i++)
    {
        if (resStrings[i].id == resID)
        {
            strcpy(resString, resStrings[i].text);
            return 1;
        }
    }
    resString[0] = '\0';
    return 0;
}
