using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TwoWireTools;

// Writes a value to object 4660 of the device and reads it back, through the adapter that
// TwoWireTools.config names (default: the USB adapter).
public class Script
{
    //<OptionalCode>

    public async Task<bool> Start(CancellationToken token)
    {
        if (!await Gdc.InitAdapter())
        {
            return false;
        }

        byte[] value = { 0x12, 0x34, 0x56 };
        await Gdc.Request(AcyclicRequestType.STANDARD_REQUEST, 4660, 0, 0xC1, value);
        AcyclicResponse response = await Gdc.Request(AcyclicRequestType.STANDARD_REQUEST, 4660, 0, 0xC0, null);
        byte[] read = response.data.Take(response.dataCount).ToArray();
        LogHelper.log.Info("Object 4660 reads " + BitConverter.ToString(read) + " (control byte 0x" + response.controlByte.ToString("X2") + ")");

        return response.controlByte == 0x41 && read.SequenceEqual(value);
    }
}
