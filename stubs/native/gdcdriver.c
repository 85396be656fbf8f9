/* Stands in for the GDC USB driver behind TwoWireTools.NativeMethods: one adapter (USB number 0, hex address 1)
 * with the plain device of device.h behind it. Requests, custom telegrams and downloads run on a driver thread
 * that calls the caller's callbacks; while monitoring, the monitor callback gets every telegram carried.
 * Writing monitor records to GTS files is not supported by this stand-in. */
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/time.h>
#include "device.h"

#define PACKED __attribute__((packed))
enum { GDC_OK = 0, GDC_ERROR_UNKNOWN_HEX_ADDRESS = 100100, GDC_ERROR_UNKNOWN_USB_ADDRESS = 100101,
       GDC_ERROR_ADAPTER_ALREADY_IN_USE = 100102, GDC_ERROR_ADAPTER_NOT_LOGGED_IN = 100108,
       GDC_ERROR_INVALID_THREAD_INDEX = 100500, GDC_ERROR_INVALID_ARRAY_SIZE = 100502,
       GDC_ERROR_INI_FILE_PARAMETER_NOT_FOUND = 100701, GDC_ERROR_NOT_SUPPORTED = 100910 };
enum { GDC_ERROR = 2 };
enum { HEX = 0, CyUSB = 2 };
enum { STANDARD_REQUEST = 5, BROADCAST = 7 };
enum { TELEGRAM_ACYCLIC_REQUEST = 5, TELEGRAM_ACYCLIC_RESPONSE = 6, TELEGRAM_BROADCAST = 7 };
enum { CRC_GDC = 0, CRC_MODBUS = 1 };
enum { CRC_16 = 4 };
enum { DOWNLOAD_STEPS, DOWNLOAD_STEP_FINISHED, PENDING_TASK, PROGRESS_OF_PENDING_TASK, DOWNLOAD_FINISHED, DOWNLOAD_FAILED };
#define MAX_INDEX 16

typedef struct PACKED { int32_t usbNo, hexPort, type; char usbName[13]; } AdapterInfo;
typedef struct PACKED { int32_t index, gdcEventCode, gdcEventType; char timestamp[13], sender[50], message[512]; } GdcEvent;
typedef struct PACKED { int32_t error, objectNo, subNo, controlByte, delay, dataCount; unsigned char data[128]; } AcyclicResponse;
typedef struct PACKED { int32_t type, objectNo, subNo, controlByte, dataCount; unsigned char data[128]; } AcyclicRequest;
typedef struct PACKED { int32_t dataCount; unsigned char data[136]; } CustomAcyclicTelegram;
typedef struct
{
    uint8_t isChecksumValid, isSafeChecksumValid;
    double doubleValue;
    uint8_t isDelayedResponse, isSafeTelegram, isSafeTypeValid;
    int64_t telegramTimestamp;
    uint8_t isTelegramTimestampEnabled;
    char *description, *safeDescription, *broadcastText;
    unsigned char rawData[136];
    float floatValue;
    int32_t node, controlByte, dataOffset, type, safeType, rawCount, dataCount, objectNo, subNo, maxWaitingTimeForDelayedResponse;
    uint32_t status, timestamp, safeChecksum;
    int32_t checksumType;
    uint16_t checksum;
} GdcTelegram;
_Static_assert(sizeof(GdcTelegram) == 264, "GdcTelegram layout");

typedef void (*CallbackGdcEvent)(void *pt2Object, GdcEvent *gdcEvent);
typedef void (*CallbackAcyclic)(void *context, int32_t index, AcyclicResponse *response);
typedef void (*CallbackSoftwareDownloadStatus)(void *context, int32_t index, int32_t code, const char *message);
typedef void (*CallbackMonitor)(void *pt2Object, int32_t index, int32_t telegramArraySize, GdcTelegram *telegramArray);

typedef struct Job
{
    struct Job *next;
    int kind, index;
    unsigned char telegram[136];
    int broadcast;
    CallbackAcyclic acyclic;
    CallbackSoftwareDownloadStatus download;
    void *context;
    char target[256], file[4096];
} Job;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t wake = PTHREAD_COND_INITIALIZER;
static pthread_t worker;
static int loaded, stopping;
static Job *jobs;
static int verbose;
static char outputPath[4096], firmwarePath[4096], downloadConfigFile[4096];
static CallbackGdcEvent eventCallback;
static void *eventObject;
static int selectedIndex = -1, loggedIn;
static CallbackMonitor monitorCallback;
static void *monitorObject;
static int monitoring;
static struct timeval loadTime;

static void copyPath(char *to, const char *from, size_t size)
{
    snprintf(to, size, "%s", from ? from : "");
    for (; *to; to++) if (*to == '\\') *to = '/';
}

static int reportError(int index, int code, const char *format, ...)
{
    GdcEvent gdcEvent;
    va_list args;
    memset(&gdcEvent, 0, sizeof(gdcEvent));
    gdcEvent.index = index;
    gdcEvent.gdcEventCode = code;
    gdcEvent.gdcEventType = GDC_ERROR;
    snprintf(gdcEvent.sender, sizeof(gdcEvent.sender), "GdcDriver");
    va_start(args, format);
    vsnprintf(gdcEvent.message, sizeof(gdcEvent.message), format, args);
    va_end(args);
    if (verbose) fprintf(stderr, "GdcDriver: %s\n", gdcEvent.message);
    if (eventCallback) eventCallback(eventObject, &gdcEvent);
    return code;
}

static uint16_t crc16(const unsigned char *data, int length, int crcType)
{
    uint16_t crc = 0xFFFF;
    int i, bit;
    for (i = 0; i < length; i++)
    {
        if (crcType == CRC_MODBUS)
        {
            crc ^= data[i];
            for (bit = 0; bit < 8; bit++) crc = (crc & 1) ? (crc >> 1) ^ 0xA001 : crc >> 1;
        }
        else
        {
            crc ^= (uint16_t)(data[i] << 8);
            for (bit = 0; bit < 8; bit++) crc = (crc & 0x8000) ? (uint16_t)((crc << 1) ^ 0x1021) : (uint16_t)(crc << 1);
        }
    }
    return crc;
}

uint16_t VRFY_CRC_CCITT16(int32_t length, const unsigned char *data, int32_t crcType)
{
    return crc16(data, length, crcType);
}

/* A GDC telegram: head (0xa2 request, 0xe2 broadcast), length (4 + payload), sub, object low/high, control, payload, CRC. */
static int buildTelegram(unsigned char *raw, int head, int objectNo, int subNo, int controlByte, const unsigned char *data, int dataCount)
{
    uint16_t crc;
    raw[0] = (unsigned char)head;
    raw[1] = (unsigned char)(4 + dataCount);
    raw[2] = (unsigned char)subNo;
    raw[3] = (unsigned char)objectNo;
    raw[4] = (unsigned char)(objectNo >> 8);
    raw[5] = (unsigned char)controlByte;
    memcpy(raw + 6, data, dataCount);
    crc = crc16(raw, 6 + dataCount, CRC_GDC);
    raw[6 + dataCount] = (unsigned char)crc;
    raw[7 + dataCount] = (unsigned char)(crc >> 8);
    return 8 + dataCount;
}

static void monitorTelegram(GdcTelegram *telegram, const unsigned char *raw, int type, int checksumValid)
{
    struct timeval now;
    int dataCount = raw[1] - 4;
    gettimeofday(&now, NULL);
    memset(telegram, 0, sizeof(*telegram));
    telegram->telegramTimestamp = (now.tv_sec - loadTime.tv_sec) * 1000000LL + (now.tv_usec - loadTime.tv_usec);
    memcpy(telegram->rawData, raw, dataCount + 8);
    telegram->rawCount = dataCount + 8;
    telegram->dataOffset = 6;
    telegram->dataCount = dataCount;
    telegram->subNo = raw[2];
    telegram->objectNo = raw[3] | (raw[4] << 8);
    telegram->controlByte = raw[5];
    telegram->type = type;
    telegram->checksumType = CRC_16;
    telegram->checksum = (uint16_t)(raw[6 + dataCount] | (raw[7 + dataCount] << 8));
    telegram->isChecksumValid = (uint8_t)checksumValid;
}

/* Carries one telegram to the device and its answer back, as the monitor sees them. */
static void carryTelegram(Job *job)
{
    const unsigned char *raw = job->telegram;
    int dataCount = raw[1] - 4 < 0 ? 0 : raw[1] - 4 > 128 ? 128 : raw[1] - 4;
    int valid = crc16(raw, 6 + dataCount, CRC_GDC) == (raw[6 + dataCount] | (raw[7 + dataCount] << 8));
    int broadcast = raw[0] == 0xe2;
    int objectNo = raw[3] | (raw[4] << 8);
    GdcTelegram telegrams[2];
    int count = 0, answerCount = 0, answerControl = 0;
    unsigned char answer[128], answerRaw[136];
    AcyclicResponse response;

    monitorTelegram(&telegrams[count++], raw, broadcast ? TELEGRAM_BROADCAST : TELEGRAM_ACYCLIC_REQUEST, valid);
    if (valid)
    {
        answerCount = device_request(objectNo, raw[2], raw[5], raw + 6, dataCount, answer, &answerControl);
        if (!broadcast)
        {
            buildTelegram(answerRaw, 0xa2, objectNo, raw[2], answerControl, answer, answerCount);
            monitorTelegram(&telegrams[count++], answerRaw, TELEGRAM_ACYCLIC_RESPONSE, 1);
        }
    }
    if (monitoring && monitorCallback) monitorCallback(monitorObject, job->index, count, telegrams);
    if (!valid) return; /* the device does not answer a telegram with a wrong checksum */

    memset(&response, 0, sizeof(response));
    response.error = GDC_OK;
    response.objectNo = objectNo;
    response.subNo = raw[2];
    if (!broadcast)
    {
        response.controlByte = answerControl;
        response.dataCount = answerCount;
        memcpy(response.data, answer, answerCount);
    }
    if (job->acyclic) job->acyclic(job->context, job->index, &response);
}

static void status(Job *job, int code, const char *format, ...)
{
    char message[4200];
    va_list args;
    va_start(args, format);
    vsnprintf(message, sizeof(message), format, args);
    va_end(args);
    job->download(job->context, job->index, code, message);
}

/* Reads the software file and hands it to the device block by block, reporting each step. */
static void download(Job *job)
{
    FILE *file = fopen(job->file, "rb");
    unsigned char block[4096];
    long size, done = 0;
    int progress = 0;
    uint16_t crc = 0xFFFF;

    status(job, DOWNLOAD_STEPS, "3");
    status(job, PENDING_TASK, "Reading %s", job->file);
    if (!file)
    {
        status(job, DOWNLOAD_FAILED, "Software download failed: cannot open %s", job->file);
        return;
    }
    fseek(file, 0, SEEK_END);
    size = ftell(file);
    fseek(file, 0, SEEK_SET);
    status(job, DOWNLOAD_STEP_FINISHED, "1/3 Software file read (%ld bytes)", size);
    status(job, PENDING_TASK, "Downloading to %s", job->target);
    while (done < size)
    {
        size_t n = fread(block, 1, sizeof(block), file);
        if (n == 0) break;
        for (size_t i = 0; i < n; i++)
        {
            int bit;
            crc ^= (uint16_t)(block[i] << 8);
            for (bit = 0; bit < 8; bit++) crc = (crc & 0x8000) ? (uint16_t)((crc << 1) ^ 0x1021) : (uint16_t)(crc << 1);
        }
        done += (long)n;
        if (done * 100 / size > progress)
        {
            progress = (int)(done * 100 / size);
            status(job, PROGRESS_OF_PENDING_TASK, "%d", progress);
        }
    }
    fclose(file);
    if (done != size)
    {
        status(job, DOWNLOAD_FAILED, "Software download failed: %s could not be read", job->file);
        return;
    }
    status(job, DOWNLOAD_STEP_FINISHED, "2/3 Software downloaded");
    status(job, DOWNLOAD_STEP_FINISHED, "3/3 Download verified (CRC 0x%04X)", crc);
    status(job, DOWNLOAD_FINISHED, "Software download was successful");
}

static void *work(void *unused)
{
    (void)unused;
    pthread_mutex_lock(&lock);
    for (;;)
    {
        Job *job;
        while (!jobs && !stopping) pthread_cond_wait(&wake, &lock);
        if (stopping) break;
        job = jobs;
        jobs = job->next;
        pthread_mutex_unlock(&lock);
        if (job->download) download(job); else carryTelegram(job);
        free(job);
        pthread_mutex_lock(&lock);
    }
    while (jobs) { Job *job = jobs; jobs = job->next; free(job); }
    pthread_mutex_unlock(&lock);
    return NULL;
}

static int queue(Job *job)
{
    Job **last;
    pthread_mutex_lock(&lock);
    for (last = &jobs; *last; last = &(*last)->next) ;
    *last = job;
    pthread_cond_signal(&wake);
    pthread_mutex_unlock(&lock);
    return GDC_OK;
}

static int checkLoggedIn(int index)
{
    if (index < 0 || index >= MAX_INDEX) return reportError(index, GDC_ERROR_INVALID_THREAD_INDEX, "Invalid thread index %d", index);
    if (!loaded || index != selectedIndex || !loggedIn) return reportError(index, GDC_ERROR_ADAPTER_NOT_LOGGED_IN, "No adapter logged in on index %d", index);
    return GDC_OK;
}

void BGDC_EnableVerboseMode(uint8_t enable) { verbose = enable; }

void BGDC_SetOutputPath(const char *path) { copyPath(outputPath, path, sizeof(outputPath)); }

int32_t BGDC_ScanUSB(void) { return 1; }

int32_t BGDC_ScanAdapter(int32_t adapterCount, AdapterInfo *adapterInfo)
{
    if (adapterCount < 1 || !adapterInfo) return GDC_ERROR_INVALID_ARRAY_SIZE;
    memset(adapterInfo, 0, sizeof(*adapterInfo));
    adapterInfo->usbNo = 0;
    adapterInfo->hexPort = 1;
    adapterInfo->type = CyUSB;
    snprintf(adapterInfo->usbName, sizeof(adapterInfo->usbName), "GDC-USB 0");
    return GDC_OK;
}

void BGDC_DriverUnload(void)
{
    int wasLoaded;
    pthread_mutex_lock(&lock);
    wasLoaded = loaded;
    loaded = 0;
    stopping = 1;
    pthread_cond_signal(&wake);
    pthread_mutex_unlock(&lock);
    if (wasLoaded && !pthread_equal(worker, pthread_self())) pthread_join(worker, NULL);
    else if (wasLoaded) pthread_detach(worker);
    selectedIndex = -1;
    loggedIn = 0;
    monitoring = 0;
    eventCallback = NULL;
}

int32_t BGDC_DriverLoad(int32_t adapterCount, uint8_t lockAdapters, const char *pathAdapterFirmware, CallbackGdcEvent callback, void *pt2Object)
{
    (void)adapterCount; (void)lockAdapters;
    BGDC_DriverUnload();
    copyPath(firmwarePath, pathAdapterFirmware, sizeof(firmwarePath));
    eventCallback = callback;
    eventObject = pt2Object;
    gettimeofday(&loadTime, NULL);
    device_reset();
    stopping = 0;
    loaded = 1;
    pthread_create(&worker, NULL, work, NULL);
    return GDC_OK;
}

int32_t BGDC_SelectAdapter(int32_t index, int32_t type, int32_t address, uint8_t exclusive)
{
    (void)exclusive;
    if (index < 0 || index >= MAX_INDEX) return reportError(index, GDC_ERROR_INVALID_THREAD_INDEX, "Invalid thread index %d", index);
    if (type == HEX && address != 1) return reportError(index, GDC_ERROR_UNKNOWN_HEX_ADDRESS, "No adapter with hex address %d", address);
    if (type != HEX && address != 0) return reportError(index, GDC_ERROR_UNKNOWN_USB_ADDRESS, "No adapter with USB number %d", address);
    if (selectedIndex >= 0 && selectedIndex != index) return reportError(index, GDC_ERROR_ADAPTER_ALREADY_IN_USE, "Adapter in use by index %d", selectedIndex);
    selectedIndex = index;
    loggedIn = 0;
    return GDC_OK;
}

int32_t BGDC_IsAdapterReadyForUse(int32_t index) { return loaded && index == selectedIndex; }

int32_t BGDC_SetToken(int32_t index, int32_t token, int32_t nextToken)
{
    (void)token; (void)nextToken;
    if (!loaded || index != selectedIndex) return reportError(index, GDC_ERROR_INVALID_THREAD_INDEX, "No adapter selected on index %d", index);
    loggedIn = 1;
    return GDC_OK;
}

int32_t BGDC_IsAdapterLoggedIn(int32_t index) { return loaded && index == selectedIndex && loggedIn; }

int32_t BGDC_StartMonitoring(int32_t index, char **gtsFileName, uint8_t writeToGtsFile, CallbackMonitor callback, void *pt2Object)
{
    int result = checkLoggedIn(index);
    if (result != GDC_OK) return result;
    if (writeToGtsFile) return reportError(index, GDC_ERROR_NOT_SUPPORTED, "GTS files are not supported");
    if (gtsFileName) *gtsFileName = NULL;
    monitorCallback = callback;
    monitorObject = pt2Object;
    monitoring = 1;
    return GDC_OK;
}

int32_t BGDC_StopMonitoring(int32_t index)
{
    int result = checkLoggedIn(index);
    if (result == GDC_OK) monitoring = 0;
    return result;
}

int32_t BGDC_SendAcyclicRequest(int32_t index, const AcyclicRequest *request, CallbackAcyclic callback, void *context)
{
    int result = checkLoggedIn(index);
    Job *job;
    if (result != GDC_OK) return result;
    if (request->dataCount < 0 || request->dataCount > 128) return reportError(index, GDC_ERROR_INVALID_ARRAY_SIZE, "Invalid data count %d", request->dataCount);
    job = calloc(1, sizeof(Job));
    job->index = index;
    job->acyclic = callback;
    job->context = context;
    buildTelegram(job->telegram, request->type == BROADCAST ? 0xe2 : 0xa2, request->objectNo, request->subNo, request->controlByte, request->data, request->dataCount);
    return queue(job);
}

int32_t TEST_SendCustomAcyclicTelegram(int32_t index, const CustomAcyclicTelegram *telegram, CallbackAcyclic callback, void *context)
{
    int result = checkLoggedIn(index);
    Job *job;
    int length;
    if (result != GDC_OK) return result;
    length = telegram->data[1] + 2 > 134 ? 134 : telegram->data[1] + 2;
    job = calloc(1, sizeof(Job));
    job->index = index;
    job->acyclic = callback;
    job->context = context;
    memcpy(job->telegram, telegram->data, length);
    job->telegram[length] = telegram->data[134];
    job->telegram[length + 1] = telegram->data[135];
    return queue(job);
}

int32_t BGDC_SetDownloadConfigFile(const char *path)
{
    FILE *file;
    copyPath(downloadConfigFile, path, sizeof(downloadConfigFile));
    file = fopen(downloadConfigFile, "r");
    if (!file)
    {
        downloadConfigFile[0] = 0;
        return reportError(-1, GDC_ERROR_INI_FILE_PARAMETER_NOT_FOUND, "Cannot read download configuration %s", path);
    }
    fclose(file);
    return GDC_OK;
}

int32_t BGDC_InitialiseDownload(int32_t index, const char *downloadTarget, const char *fileName, uint8_t overwrite, CallbackSoftwareDownloadStatus callback, void *context)
{
    int result = checkLoggedIn(index);
    Job *job;
    (void)overwrite;
    if (result != GDC_OK) return result;
    if (!downloadConfigFile[0]) return reportError(index, GDC_ERROR_INI_FILE_PARAMETER_NOT_FOUND, "No download configuration set");
    job = calloc(1, sizeof(Job));
    job->index = index;
    job->download = callback;
    job->context = context;
    copyPath(job->target, downloadTarget, sizeof(job->target));
    copyPath(job->file, fileName, sizeof(job->file));
    return queue(job);
}
