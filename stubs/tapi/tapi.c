/*
 * Stand-in for the phone's telephony API (TAPI in coredll and cellcore on Windows Mobile):
 * a phone with one line device, whose identity comes from the environment variables
 * PHONE_MANUFACTURER, PHONE_MODEL, PHONE_REVISION, PHONE_IMEI and PHONE_IMSI.
 * Only the calls SmartDevice.DeviceInfo makes are here. The build compiles this file
 * into both libcoredll.so and libcellcore.so.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define LINEERR_BADDEVICEID            0x80000002
#define LINEERR_INCOMPATIBLEAPIVERSION 0x8000000C
#define LINEERR_INVALAPPHANDLE         0x80000015
#define LINEERR_INVALLINEHANDLE        0x8000002B
#define LINEERR_INVALPOINTER           0x80000035
#define LINEERR_STRUCTURETOOSMALL      0x8000004D

#define API_LOW  0x00010004
#define API_HIGH 0x00020000
#define NUM_DEVS 1
#define GENERAL_INFO_HEADER 52 /* 13 DWORDs: total, needed, used, then five size/offset pairs */

typedef struct {
    uint32_t dwTotalSize, dwNeededSize, dwUsedSize, dwOptions;
    void *hEvent, *hCompletionPort;
    uint32_t dwCompletionKey;
} LINEINITIALIZEEXPARAMS;

static int app_token, line_token;
static int app_open, line_open;

int lineInitializeEx(void **lphLineApp, void *hInstance, void *lpfnCallback, const char *friendlyName,
                     int32_t *lpdwNumDevs, int32_t *lpdwAPIVersion, LINEINITIALIZEEXPARAMS *params)
{
    if (!lphLineApp || !lpdwNumDevs || !lpdwAPIVersion || !params)
        return (int)LINEERR_INVALPOINTER;
    if (params->dwTotalSize < sizeof(LINEINITIALIZEEXPARAMS))
        return (int)LINEERR_STRUCTURETOOSMALL;
    params->dwNeededSize = params->dwUsedSize = sizeof(LINEINITIALIZEEXPARAMS);
    app_open = 1;
    *lphLineApp = &app_token;
    *lpdwNumDevs = NUM_DEVS;
    *lpdwAPIVersion = API_HIGH;
    return 0;
}

int lineNegotiateAPIVersion(void *hLineApp, int32_t deviceId, int32_t low, int32_t high,
                            int32_t *lpdwAPIVersion, void *lpExtensionID)
{
    if (hLineApp != &app_token || !app_open)
        return (int)LINEERR_INVALAPPHANDLE;
    if (deviceId < 0 || deviceId >= NUM_DEVS)
        return (int)LINEERR_BADDEVICEID;
    if (high < API_LOW || low > API_HIGH)
        return (int)LINEERR_INCOMPATIBLEAPIVERSION;
    *lpdwAPIVersion = high < API_HIGH ? high : API_HIGH;
    memset(lpExtensionID, 0, 4 * sizeof(void *));
    return 0;
}

int lineOpen(void *hLineApp, int32_t deviceId, void **lphLine, int32_t apiVersion, int32_t extVersion,
             void *callbackInstance, int32_t privileges, int32_t mediaModes, void *callParams)
{
    if (hLineApp != &app_token || !app_open)
        return (int)LINEERR_INVALAPPHANDLE;
    if (deviceId < 0 || deviceId >= NUM_DEVS)
        return (int)LINEERR_BADDEVICEID;
    if (apiVersion < API_LOW || apiVersion > API_HIGH)
        return (int)LINEERR_INCOMPATIBLEAPIVERSION;
    line_open = 1;
    *lphLine = &line_token;
    return 0;
}

static const char *setting(const char *name, const char *plain)
{
    const char *value = getenv(name);
    return value ? value : plain;
}

static void put32(uint8_t *buffer, int at, uint32_t value)
{
    memcpy(buffer + at, &value, 4);
}

/* Fills LINEGENERALINFO: a buffer smaller than dwNeededSize gets the header only, as TAPI does. */
int lineGetGeneralInfo(void *hLine, uint8_t *buffer)
{
    const char *fields[5];
    uint32_t total, needed = GENERAL_INFO_HEADER;
    int i;

    if (!hLine)
        return (int)LINEERR_INVALLINEHANDLE;
    if (!buffer)
        return (int)LINEERR_INVALPOINTER;
    memcpy(&total, buffer, 4);
    if (total < GENERAL_INFO_HEADER)
        return (int)LINEERR_STRUCTURETOOSMALL;
    fields[0] = setting("PHONE_MANUFACTURER", "Stand-in Phones");
    fields[1] = setting("PHONE_MODEL", "WM6 Stand-in");
    fields[2] = setting("PHONE_REVISION", "1.0");
    fields[3] = setting("PHONE_IMEI", "350000000000001");
    fields[4] = setting("PHONE_IMSI", "460000000000001");
    for (i = 0; i < 5; i++)
        needed += 2 * (uint32_t)(strlen(fields[i]) + 1);
    memset(buffer + 4, 0, GENERAL_INFO_HEADER - 4);
    put32(buffer, 4, needed);
    put32(buffer, 8, GENERAL_INFO_HEADER);
    if (total < needed)
        return 0;
    uint32_t offset = GENERAL_INFO_HEADER;
    for (i = 0; i < 5; i++) {
        /* Each string is UTF-16LE and NUL-ended; the settings are taken as plain ASCII. */
        uint32_t length = (uint32_t)strlen(fields[i]) + 1, k;
        for (k = 0; k < length; k++) {
            buffer[offset + 2 * k] = (uint8_t)fields[i][k];
            buffer[offset + 2 * k + 1] = 0;
        }
        put32(buffer, 12 + 8 * i, 2 * length);
        put32(buffer, 16 + 8 * i, offset);
        offset += 2 * length;
    }
    put32(buffer, 8, needed);
    return 0;
}

int lineClose(void *hLine)
{
    if (hLine != &line_token || !line_open)
        return (int)LINEERR_INVALLINEHANDLE;
    line_open = 0;
    return 0;
}

int lineShutdown(void *hLineApp)
{
    if (hLineApp != &app_token || !app_open)
        return (int)LINEERR_INVALAPPHANDLE;
    app_open = line_open = 0;
    return 0;
}
