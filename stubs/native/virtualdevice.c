/* Stands in for the virtual device library that GdcAdapterBinary loads through VirtualDevice (x.db -> x.dll):
 * the eleven functions VirtualDevice looks up. GdcRequest answers as the plain device of device.h; the other
 * calls keep what is set and hand it back: requester id; per enum index the smallest and largest value set
 * (GetDvMinMax); the HMI selection lists the cyclic device variables in the order they were first set; the
 * 128x64 monochrome display frame buffer shows the last key pressed (byte 0) and the tick count (bytes 4-7). */
#include <stdint.h>
#include "device.h"

typedef struct
{
    int objId;
    int sub;
    int ctrl;
    int payloadLength;
    unsigned char payload[128];
} BinaryGdcTelegram;

#define FRAMEBUFFER_SIZE (128 * 64 / 8)
#define MAX_DV 64

static unsigned char requesterId;
static int lastKey;
static uint32_t ticks;
static int enumSet[MAX_DV];
static float enumMin[MAX_DV], enumMax[MAX_DV];
static int selection[6];
static int selectionCount;

void Init(void)
{
    device_reset();
    requesterId = 0;
    lastKey = 0;
    ticks = 0;
    memset(enumSet, 0, sizeof(enumSet));
    selectionCount = 0;
}

void GdcRequest(BinaryGdcTelegram request, BinaryGdcTelegram *response)
{
    memset(response, 0, sizeof(*response));
    response->objId = request.objId;
    response->sub = request.sub;
    response->payloadLength = device_request(request.objId, request.sub, request.ctrl, request.payload, request.payloadLength, response->payload, &response->ctrl);
}

void GetDisplayFramebuffer(unsigned char *displayFramebuffer, int *displayFrameBufferSize)
{
    memset(displayFramebuffer, 0, FRAMEBUFFER_SIZE);
    displayFramebuffer[0] = (unsigned char)lastKey;
    memcpy(displayFramebuffer + 4, &ticks, sizeof(ticks));
    *displayFrameBufferSize = FRAMEBUFFER_SIZE;
}

void PressKey(int key) { lastKey = key; }

void Tick(void) { ticks++; }

void SetRequesterId(unsigned char id) { requesterId = id; }

unsigned char GetRequesterId(void) { return requesterId; }

int GetDvMinMax(int dvEnumIndex, float *min, float *max)
{
    if (dvEnumIndex < 0 || dvEnumIndex >= MAX_DV || !enumSet[dvEnumIndex]) return 0;
    *min = enumMin[dvEnumIndex];
    *max = enumMax[dvEnumIndex];
    return 1;
}

void SetDvCyclic(int dvCyclicIndex, float value)
{
    int i;
    for (i = 0; i < selectionCount && selection[i] != dvCyclicIndex; i++) ;
    if (i == selectionCount && selectionCount < 6) selection[selectionCount++] = dvCyclicIndex;
}

void SetDvEnum(int dvEnumIndex, float value)
{
    if (dvEnumIndex < 0 || dvEnumIndex >= MAX_DV) return;
    if (!enumSet[dvEnumIndex] || value < enumMin[dvEnumIndex]) enumMin[dvEnumIndex] = value;
    if (!enumSet[dvEnumIndex] || value > enumMax[dvEnumIndex]) enumMax[dvEnumIndex] = value;
    enumSet[dvEnumIndex] = 1;
}

void GetHmiDvSelection(int *page1_1st, int *page1_2nd, int *page1_3rd, int *page2_1st, int *page2_2nd, int *page2_3rd)
{
    int *out[6] = { page1_1st, page1_2nd, page1_3rd, page2_1st, page2_2nd, page2_3rd };
    int i;
    for (i = 0; i < 6; i++) *out[i] = i < selectionCount ? selection[i] : -1;
}
