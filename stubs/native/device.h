/* The plain field device that every device stand-in of stubs/ answers as (shared by the C stand-ins):
 * a write (control byte & 3 == 1) stores the payload under its object and sub number, any other request reads
 * what was stored. Both are answered FINAL_DONE (0x41). */
#ifndef DEVICE_H
#define DEVICE_H
#include <string.h>

#define FINAL_DONE 0x41
#define MAX_OBJECTS 256

static struct { int objectNo; int subNo; int length; unsigned char data[128]; } device_objects[MAX_OBJECTS];
static int device_objectCount = 0;

static void device_reset(void) { device_objectCount = 0; }

/* Handles one request, writes the answer's payload to answer, returns its length; *controlByte gets the answer's. */
static int device_request(int objectNo, int subNo, int controlByte, const unsigned char *data, int dataCount, unsigned char *answer, int *answerControlByte)
{
    int i;
    if (dataCount < 0) dataCount = 0;
    if (dataCount > 128) dataCount = 128;
    for (i = 0; i < device_objectCount && (device_objects[i].objectNo != objectNo || device_objects[i].subNo != subNo); i++) ;
    *answerControlByte = FINAL_DONE;
    if ((controlByte & 3) == 1)
    {
        if (i == device_objectCount)
        {
            if (i == MAX_OBJECTS) return 0;
            device_objectCount++;
            device_objects[i].objectNo = objectNo;
            device_objects[i].subNo = subNo;
        }
        device_objects[i].length = dataCount;
        memcpy(device_objects[i].data, data, dataCount);
        return 0;
    }
    if (i == device_objectCount) return 0;
    memcpy(answer, device_objects[i].data, device_objects[i].length);
    return device_objects[i].length;
}
#endif
